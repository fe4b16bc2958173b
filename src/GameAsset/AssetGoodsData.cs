/*
 * Holds one read-only record of a goods entry: identifiers, a name, type, grade, level, a chance
 * value and the reward it grants. Values are set once through one of two constructors and can only
 * be read afterwards.
 */
using UnityEngine;

namespace GameAsset
{
    public class AssetGoodsData
    {

        // ----------------------------------------------------------------------------------------------------
        // constructor
        // ----------------------------------------------------------------------------------------------------
        public AssetGoodsData()
        {
            // The default constructor gives every numeric field zero, so an unfilled record reads
            // as all zeros.
            ID = 0;
            _code = 0;
            _shopCode = 0;
            _index = 0;
            // Set to an empty string rather than left null, so callers can read the name of a
            // default record without a null check.
            _name = string.Empty;
            _goodsType = 0;
            _goodsGrade = 0;
            _goodsLevel = 0;
            _chance = 0;
            _rewardType = 0;
            _rewardCode = 0;
            _rewardCount = 0;
        }

        /// <summary>
        /// Takes all twelve values in property order and stores them without validation, so a null
        /// name or a negative count is kept exactly as passed.
        /// </summary>
        public AssetGoodsData(int ID, int _code, int _shopCode, int _index, string _name, int _goodsType, int _goodsGrade, int _goodsLevel, int _chance, int _rewardType, int _rewardCode, int _rewardCount)
        {
            // The this prefix is required because each parameter shares its property's name;
            // without it the parameter would be assigned to itself.
            this.ID = ID;
            this._code = _code;
            this._shopCode = _shopCode;
            this._index = _index;
            this._name = _name;
            this._goodsType = _goodsType;
            this._goodsGrade = _goodsGrade;
            this._goodsLevel = _goodsLevel;
            this._chance = _chance;
            this._rewardType = _rewardType;
            this._rewardCode = _rewardCode;
            this._rewardCount = _rewardCount;
        }


        // ----------------------------------------------------------------------------------------------------
        // destructor
        // ----------------------------------------------------------------------------------------------------
        ~AssetGoodsData()
        { }


        // ----------------------------------------------------------------------------------------------------
        // property
        // ----------------------------------------------------------------------------------------------------
        public int ID             { get; private set; }
        /// <summary>
        /// The private setters mean only code inside this class can assign these values.
        /// </summary>
        public int _code          { get; private set; }
        public int _shopCode      { get; private set; }
        public int _index         { get; private set; }
        public string _name       { get; private set; }
        public int _goodsType     { get; private set; }
        public int _goodsGrade    { get; private set; }
        public int _goodsLevel    { get; private set; }
        /// <summary>
        /// Stored as the raw integer passed in, with no range check.
        /// </summary>
        public int _chance        { get; private set; }
        public int _rewardType    { get; private set; }
        public int _rewardCode    { get; private set; }
        public int _rewardCount   {get; private set; }
    }
}
