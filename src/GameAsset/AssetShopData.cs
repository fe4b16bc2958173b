/*
 * Holds one shop row: identifiers, shop and goods classification, three separate prices, a grade
 * range and goods quantities. All are Int32 public fields, filled by the full constructor or
 * zeroed by the default one.
 */
using System;

namespace GameAsset
{
    public class AssetShopData
    {
        public AssetShopData()
        {
            /// Default Constructor
            ID = 0;
            _code = 0;
            _index = 0;
            _shopType = 0;
            _goodsType = 0;
            _goodsIndex = 0;
            _equipType = 0;
            _buyGold = 0;
            _buyGem = 0;
            _buyCoin = 0;
            _minGrade = 0;
            _maxGrade = 0;
            _goodsAmount = 0;
            _goodsCount = 0;
        }

        /// <summary>
        /// All fourteen parameters are Int32 and bound by position, so swapping two arguments still
        /// compiles; keep call sites in the declared order.
        /// </summary>
        public AssetShopData( System.Int32 ID, System.Int32 _code, System.Int32 _index, System.Int32 _shopType, System.Int32 _goodsType, System.Int32 _goodsIndex, System.Int32 _equipType, System.Int32 _buyGold, System.Int32 _buyGem, System.Int32 _buyCoin, System.Int32 _minGrade, System.Int32 _maxGrade, System.Int32 _goodsAmount, System.Int32 _goodsCount )
        {
            this.ID = ID;
            this._code = _code;
            this._index = _index;
            this._shopType = _shopType;
            this._goodsType = _goodsType;
            this._goodsIndex = _goodsIndex;
            this._equipType = _equipType;
            this._buyGold = _buyGold;
            this._buyGem = _buyGem;
            this._buyCoin = _buyCoin;
            this._minGrade = _minGrade;
            this._maxGrade = _maxGrade;
            this._goodsAmount = _goodsAmount;
            this._goodsCount = _goodsCount;
        }

        ~AssetShopData()
        {
        }


        public System.Int32 ID;
        public System.Int32 _code;
        public System.Int32 _index;
        public System.Int32 _shopType;
        public System.Int32 _goodsType;
        public System.Int32 _goodsIndex;
        public System.Int32 _equipType;
        /// <summary>
        /// Gold, gem and coin prices are independent fields; nothing here stops more than one of
        /// them from being nonzero.
        /// </summary>
        public System.Int32 _buyGold;
        public System.Int32 _buyGem;
        public System.Int32 _buyCoin;
        /// <summary>
        /// _minGrade and _maxGrade are stored as given; this class does not check that the minimum
        /// is at most the maximum.
        /// </summary>
        public System.Int32 _minGrade;
        public System.Int32 _maxGrade;
        public System.Int32 _goodsAmount;
        public System.Int32 _goodsCount;
    }
}
