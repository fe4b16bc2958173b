namespace GameAsset
{
    public class AssetArenaBuffdata
    {
        public int ID;
        public int _code;
        public int _index;
        /// <summary>
        /// DayOfWeek (0 = 일요일)
        /// </summary>
        public int _day;
        public int _attribute;
        /// <summary>
        /// % 단위
        /// </summary>
        public int _buff;

        public AssetArenaBuffdata() { }

        public AssetArenaBuffdata(int ID, int _code, int _index, int _day, int _attribute, int _buff)
        {
            this.ID = ID;
            this._code = _code;
            this._index = _index;
            this._day = _day;
            this._attribute = _attribute;
            this._buff = _buff;
        }
    }

    public class AssetArenaBuffdata_Helper : AssetHelper<AssetArenaBuffdata>
    {
        public AssetArenaBuffdata_Helper() { }

        public bool RegistData(int ID, int _code, int _index, int _day, int _attribute, int _buff)
        {
            return Add(ID, _code, _index, new AssetArenaBuffdata(ID, _code, _index, _day, _attribute, _buff));
        }

        // 요일마다 한 속성 +20%, 다른 한 속성 -10%
        public override void RegistryDefaultData()
        {
            for (int day = 0; day < 7; day++)
            {
                for (int attribute = defAttribute.Melee; attribute <= defAttribute.Magic; attribute++)
                {
                    int buff = 0;
                    if (attribute == day % 4 + 1) buff = 20;
                    else if (attribute == (day + 2) % 4 + 1) buff = -10;
                    RegistData(day * 10 + attribute, 0, day * 10 + attribute, day, attribute, buff);
                }
            }
        }
    }
}
