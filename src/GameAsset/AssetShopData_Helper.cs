/*
 * Registers one default shop row per tab. RegistData wraps the fourteen fields in an AssetShopData
 * and passes it to the inherited Add.
 */
using TalvoLio;

namespace GameAsset
{
    public class AssetShopData_Helper : AssetHelper<AssetShopData>
    {
        public AssetShopData_Helper() { }

        public bool RegistData(int ID, int _code, int _index, int _shopType, int _goodsType, int _goodsIndex, int _equipType, int _buyGold, int _buyGem, int _buyCoin, int _minGrade, int _maxGrade, int _goodsAmount, int _goodsCount)
        {
            AssetShopData data = new AssetShopData(ID, _code, _index, _shopType, _goodsType, _goodsIndex, _equipType, _buyGold, _buyGem, _buyCoin, _minGrade, _maxGrade, _goodsAmount, _goodsCount);
            return Add(ID, _code, _index, data);
        }

        // 상점 탭마다 한 개 (골드, 보석, 훈장)
        public override void RegistryDefaultData()
        {
            // Each row prices its goods in one currency only, following the argument order
            // _buyGold, _buyGem, _buyCoin: 5000 gold here, then 10 gems, then 10 coins.
            RegistData(80000001, 80000001, 1, 1, defRewardType.Item, 1, 0, 5000, 0, 0, 1, 1, 1, 1);
            RegistData(80000002, 80000002, 2, 2, defRewardType.Item, 2, 0, 0, 10, 0, 1, 2, 1, 1);
            RegistData(80000003, 80000003, 3, 3, defRewardType.Item, 3, 0, 0, 0, 10, 1, 3, 1, 1);
        }
    }
}
