/*
 * Registers the item reward paid by each default shop row, linking reward to shop through
 * _shopCode.
 */
using TalvoLio;

namespace GameAsset
{
    public class AssetShopReward_Helper : AssetHelper<AssetShopReward>
    {
        public AssetShopReward_Helper() { }

        public bool RegistData(int ID, int _code, int _shopCode, int _index, short _rewardNum, short _rewardType, int _rewardCode, int _rewardcount)
        {
            AssetShopReward data = new AssetShopReward(ID, _code, _shopCode, _index, _rewardNum, _rewardType, _rewardCode, _rewardcount);
            // Add is keyed by ID, code and _index. _shopCode is stored in the row but is not part
            // of that key.
            return Add(ID, _code, _index, data);
        }

        public override void RegistryDefaultData()
        {
            // The shop codes 80000001 to 80000003 match the rows registered by
            // AssetShopData_Helper, one item reward each.
            RegistData(670000001, 670000001, 80000001, 1, 1, defRewardType.Item, 10004101, 1);
            RegistData(670000002, 670000002, 80000002, 2, 1, defRewardType.Item, 10004201, 1);
            RegistData(670000003, 670000003, 80000003, 3, 1, defRewardType.Item, 10006101, 1);
        }
    }
}
