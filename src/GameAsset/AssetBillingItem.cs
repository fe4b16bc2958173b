namespace GameAsset
{
    public class AssetBillingItem
    {
        public int ID;
        public int _code;
        public int _index;
        public int _innateNumber;
        public string _ProductID;
        public int _BuyCash;
        public int _BonusCash;
        public string _name;
        public float _cost;
        public int _itemIndex;
        public int _itemCount;
        public int _rewardType;
        public int _firstTimeCash;
        public int _type;
        public int _vipPoint;
        public string _CountryCode;
        public string _platform;
        public int _eventType;
        public string _icon;

        public AssetBillingItem()
        {
            _ProductID = string.Empty;
            _name = string.Empty;
            _CountryCode = string.Empty;
            _platform = string.Empty;
            _icon = string.Empty;
        }

        public AssetBillingItem(int ID, int _code, int _index, int _innateNumber, string _ProductID, int _BuyCash, int _BonusCash, string _name, float _cost, int _itemIndex, int _itemCount, int _rewardType, int _firstTimeCash, int _type, int _vipPoint, string _CountryCode, string _platform, int _eventType, string _icon)
        {
            this.ID = ID;
            this._code = _code;
            this._index = _index;
            this._innateNumber = _innateNumber;
            this._ProductID = _ProductID;
            this._BuyCash = _BuyCash;
            this._BonusCash = _BonusCash;
            this._name = _name;
            this._cost = _cost;
            this._itemIndex = _itemIndex;
            this._itemCount = _itemCount;
            this._rewardType = _rewardType;
            this._firstTimeCash = _firstTimeCash;
            this._type = _type;
            this._vipPoint = _vipPoint;
            this._CountryCode = _CountryCode;
            this._platform = _platform;
            this._eventType = _eventType;
            this._icon = _icon;
        }
    }
}
