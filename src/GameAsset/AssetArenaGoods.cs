using System.Collections.Generic;

namespace GameAsset
{
    public class AssetArenaGoods : AssetMeterialGoods
    {
        public AssetArenaGoods() { }

        public AssetArenaGoods(int ID, int _code, int _index, string _name, int _goodsType, int _itemGrade, int _itemIndex, int _buyType, int _buyCost, int _property, int _rewardType, int _rewardCode, int _rewardCount)
            : base(ID, _code, _index, _name, _goodsType, _itemGrade, _itemIndex, _buyType, _buyCost, _property, _rewardType, _rewardCode, _rewardCount) { }
    }

    public class AssetArenaGoods_Helper : AssetHelper<AssetArenaGoods>
    {
        public AssetArenaGoods_Helper() { }

        public bool RegistData(int ID, int _code, int _index, string _name, int _goodsType, int _itemGrade, int _itemIndex, int _buyType, int _buyCost, int _property, int _rewardType, int _rewardCode, int _rewardCount)
        {
            AssetArenaGoods data = new AssetArenaGoods(ID, _code, _index, _name, _goodsType, _itemGrade, _itemIndex, _buyType, _buyCost, _property, _rewardType, _rewardCode, _rewardCount);
            return Add(ID, _code, _index, data);
        }

        // 레드큐브 상점 (구매타입 4 = 레드큐브)
        public override void RegistryDefaultData()
        {
            RegistData(700000101, 700000101, 101, "재료_아이템3_1", 10, 1, 0, 4, 10, 300, 20, 10001301, 3);
            RegistData(700000102, 700000102, 102, "재료_아이템3_2", 10, 1, 1, 4, 10, 300, 20, 10001302, 3);
            RegistData(700000103, 700000103, 103, "재료_아이템3_3", 10, 1, 2, 4, 10, 300, 20, 10001303, 3);
            RegistData(700000104, 700000104, 104, "재료_아이템3_4", 10, 1, 3, 4, 10, 300, 20, 10001304, 3);
            RegistData(700000201, 700000201, 201, "물약_2_1", 10, 2, 0, 4, 20, 100, 20, 10004201, 3);
            RegistData(700000202, 700000202, 202, "물약_2_2", 10, 2, 1, 4, 20, 100, 20, 10004202, 3);
            RegistData(700000301, 700000301, 301, "마법석_1", 10, 3, 0, 4, 50, 30, 20, 10006101, 1);
            RegistData(700000302, 700000302, 302, "마법석_2", 10, 3, 1, 4, 50, 30, 20, 10006102, 1);
        }

        public void FindGradeList(int _grade, out List<AssetArenaGoods> _outList)
        {
            _outList = new List<AssetArenaGoods>();

            List<AssetContext> items = assetDataList.FindAll(item => item._assetData._itemGrade == _grade);
            for (int i = 0; i < items.Count; i++)
            {
                _outList.Add(items[i]._assetData);
            }
        }
    }
}
