namespace GameAsset
{
    public class AssetCasinoGoods
    {
        public int ID;
        public int _code;
        public int _index;
        public int _rewardType;
        public int _rewardCode;
        public int _rewardCount;
        /// <summary>
        /// 0~1000 : 룰렛 결과값보다 크면 당첨 후보
        /// </summary>
        public int _chance;

        public AssetCasinoGoods() { }

        public AssetCasinoGoods(int ID, int _code, int _index, int _rewardType, int _rewardCode, int _rewardCount, int _chance)
        {
            this.ID = ID;
            this._code = _code;
            this._index = _index;
            this._rewardType = _rewardType;
            this._rewardCode = _rewardCode;
            this._rewardCount = _rewardCount;
            this._chance = _chance;
        }
    }

    public class AssetCasinoGoods_Helper : AssetHelper<AssetCasinoGoods>
    {
        public AssetCasinoGoods_Helper() { }

        public bool RegistData(int ID, int _code, int _index, int _rewardType, int _rewardCode, int _rewardCount, int _chance)
        {
            AssetCasinoGoods data = new AssetCasinoGoods(ID, _code, _index, _rewardType, _rewardCode, _rewardCount, _chance);
            return Add(ID, _code, _index, data);
        }

        // 룰렛 12칸
        public override void RegistryDefaultData()
        {
            RegistData(360000001, 360000001, 0, 20, 10001101, 3, 1000);
            RegistData(360000002, 360000002, 1, 20, 10001102, 3, 1000);
            RegistData(360000003, 360000003, 2, 20, 10001103, 3, 1000);
            RegistData(360000004, 360000004, 3, 20, 10001104, 3, 1000);
            RegistData(360000005, 360000005, 4, 20, 10004101, 2, 700);
            RegistData(360000006, 360000006, 5, 20, 10004102, 2, 700);
            RegistData(360000007, 360000007, 6, 20, 10001201, 2, 500);
            RegistData(360000008, 360000008, 7, 20, 10001202, 2, 500);
            RegistData(360000009, 360000009, 8, 20, 10003103, 5, 300);
            RegistData(360000010, 360000010, 9, 20, 10006101, 1, 200);
            RegistData(360000011, 360000011, 10, 20, 10001301, 1, 100);
            RegistData(360000012, 360000012, 11, 20, 10005505, 1, 50);
        }
    }
}
