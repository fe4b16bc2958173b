/*
 * Registers a 28-day attendance reward table by repeating one seven-day pattern over four weeks,
 * multiplying the amounts by the week number.
 */
namespace GameAsset
{
    public class AssetTodayReward_Helper : AssetHelper<AssetTodayReward>
    {
        public AssetTodayReward_Helper() { }

        public bool RegistData(int ID, int _code, short _index, int _dayCount, short _rewardType, int _rewardCode, int _rewardValue, int _vipValue)
        {
            AssetTodayReward data = new AssetTodayReward(ID, _code, _index, _dayCount, _rewardType, _rewardCode, _rewardValue, _vipValue);
            return Add(ID, _code, _index, data);
        }

        // 출석 28일 (7일 x 4주), 주차마다 보상량 증가
        public override void RegistryDefaultData()
        {
            short[] rewardType = { 1, 9, 20, 1, 9, 20, 2 };
            int[] rewardCode = { 0, 0, 10003102, 0, 0, 10003103, 0 };
            int[] rewardValue = { 10000, 10, 3, 20000, 20, 3, 10 };

            for (short i = 0; i < 28; i++)
            {
                // Day i uses pattern slot i % 7 in week i / 7 + 1. For i = 10 that is slot 3 in
                // week 2, giving 20000 * 2 = 40000. Only slot 6 sets the VIP value to 1.
                int day = i % 7;
                int week = i / 7 + 1;
                RegistData(370000101 + i, 370000101 + i, i, i + 1, rewardType[day], rewardCode[day], rewardValue[day] * week, (day == 6) ? 1 : 0);
            }
        }
    }
}
