using System.Collections.Generic;
using TalvoLio;

namespace GameAsset
{
    public class AssetBuildReward_Helper : AssetHelper<AssetBuildReward>
    {
        public AssetBuildReward_Helper() { }

        public bool RegistData(int ID, short _index, int _code, int _buildCode, short _rewardLevel, int _probability, short _rewardType, int _rewardItemCode, int _rewardItemCount, int _subType)
        {
            AssetBuildReward data = new AssetBuildReward(ID, _index, _code, _buildCode, _rewardLevel, _probability, _rewardType, _rewardItemCode, _rewardItemCount, _subType);
            return Add(ID, _code, _index, data);
        }

        // 활동 건물마다 주사위 보상 3등급 (확률 1000분율 : 1000, 300, 100)
        void RegistDice(int _buildCode, int _itemCode1, int _itemCode2, int _itemCode3)
        {
            int[] itemCode = { _itemCode1, _itemCode2, _itemCode3 };
            int[] probability = { 1000, 300, 100 };
            for (short i = 0; i < 3; i++)
            {
                short index = (short)GetCount();
                RegistData(51000001 + index, index, 51000001 + index, _buildCode, (short)(i + 1), probability[i], (short)eRewardPrototype.dice, itemCode[i], 1, 0);
            }
        }

        public override void RegistryDefaultData()
        {
            RegistDice(50000001, 10001101, 10001201, 10001301);
            RegistDice(50000002, 10001102, 10001202, 10001302);
            RegistDice(50000003, 10001103, 10001203, 10001303);
            RegistDice(50000004, 10001104, 10001204, 10001304);
            RegistDice(50000005, 10001105, 10001205, 10001305);
            RegistDice(50000006, 10001106, 10001206, 10001306);
            RegistDice(50000008, 10003102, 10003103, 10007101);
            RegistDice(50000009, 10006101, 10006102, 10006103);
            RegistDice(50000010, 10004101, 10004102, 10004201);
            RegistDice(50000011, 10005501, 10005502, 10005503);
        }

        public void FindRewardList(int _buildCode, out List<AssetBuildReward> _outList)
        {
            _outList = new List<AssetBuildReward>();

            List<AssetContext> items = assetDataList.FindAll(item => item._assetData._buildCode == _buildCode);
            for (int i = 0; i < items.Count; i++)
            {
                _outList.Add(items[i]._assetData);
            }
        }
    }
}
