/*
 * Plain record for one material-goods row. It has a parameterless constructor and a full
 * constructor that copies each argument into the field of the same name.
 */
namespace GameAsset
{
    public class AssetMeterialGoods
    {
        public int ID;
        public int _code;
        public int _index;
        public string _name;
        public int _goodsType;
        public int _itemGrade;
        public int _itemIndex;
        public int _buyType;
        public int _buyCost;
        public int _property;
        public int _rewardType;
        public int _rewardCode;
        public int _rewardCount;

        public AssetMeterialGoods()
        {
            // Only the name needs setting here. Every numeric field stays 0, and _name becomes
            // empty instead of null, so readers of a default-built row can use it directly.
            _name = string.Empty;
        }

        /// <summary>
        /// Arguments map one to one onto fields in declaration order. No value is checked or
        /// converted.
        /// </summary>
        public AssetMeterialGoods(int ID, int _code, int _index, string _name, int _goodsType, int _itemGrade, int _itemIndex, int _buyType, int _buyCost, int _property, int _rewardType, int _rewardCode, int _rewardCount)
        {
            this.ID = ID;
            this._code = _code;
            this._index = _index;
            this._name = _name;
            this._goodsType = _goodsType;
            this._itemGrade = _itemGrade;
            this._itemIndex = _itemIndex;
            this._buyType = _buyType;
            this._buyCost = _buyCost;
            this._property = _property;
            this._rewardType = _rewardType;
            this._rewardCode = _rewardCode;
            this._rewardCount = _rewardCount;
        }
    }
}
