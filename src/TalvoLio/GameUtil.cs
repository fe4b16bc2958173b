/*
 * Computes heart regeneration from server time ticks. UpdateHeartData advances a heart count and
 * its charge start time in place. One heart is added per full MaxChargeTime elapsed, and the start
 * time moves forward only by the time used up, so partial progress carries over.
 * GetHeartRemainTime reads the same pair to report the time left until the next heart.
 */
using UnityEngine;


namespace TalvoLio
{
	public class GameUtil
    {
        // 하트 회복 상태 갱신.
        public static void UpdateHeartData(ref int rHeartCount, ref long rChargeTime, int MaxHeartCount, long MaxChargeTime)
        {
            // 하트 카운트가 최대인 경우.
            if (rHeartCount >= MaxHeartCount)
            {
                // Zero marks the idle timer, which the next call below the maximum treats as a
                // fresh start.
                rChargeTime = 0;
                return;
            }

            long currServerTick = UserManager.Instance.GetServerTimeTick();

            // 최초 회복 상태.
            if (rChargeTime == 0)
            {
                // Only starts the timer; no hearts are granted on this call.
                rChargeTime = currServerTick;
                return;
            }

            // 타임 보정 하며 회복 시간 경과.
            if (rChargeTime > currServerTick)
                rChargeTime = currServerTick;

            // A start time later than now has just been clamped, so this difference cannot be
            // negative.
            long timePass = currServerTick - rChargeTime;

            if (timePass >= MaxChargeTime)
            {
                // 회복한 하트 카운트.
                long restoreHeartCount = timePass / MaxChargeTime;

                // 최대 카운트를 오버 하는 경우 MAX 로 설정.
                if (restoreHeartCount > MaxHeartCount)
                    rHeartCount = MaxHeartCount;
                else
                    rHeartCount += (short)restoreHeartCount;

                // If the added hearts pass the maximum, the count is capped and the timer returns
                // to idle.
                if (rHeartCount > MaxHeartCount)
                {
                    rHeartCount = MaxHeartCount;
                    rChargeTime = 0;    // 초기화.
                }
                else
                {
                    // For example, with MaxChargeTime 300, a start of 1000 and now at 1750, 2
                    // hearts are added and the start becomes 1600, leaving 150 toward the next
                    // heart.
                    rChargeTime += restoreHeartCount * MaxChargeTime;
                }
            }
        }
        
        public static long GetHeartRemainTime(long heartCount, long chargeTime, long MaxHeartCount, long MaxChargeTime)
        {
            // 하트 카운트가 최대인 경우.
            if (heartCount >= MaxHeartCount)
            {
                return 0;
            }
            
            if (chargeTime > 0)
            {
                long currServerTick = UserManager.Instance.GetServerTimeTick();
                if (chargeTime > currServerTick)
                {
                    // A start time still in the future reports a full charge period.
                    return MaxChargeTime;
                }

                long timePass = currServerTick - chargeTime;

                if (timePass > MaxChargeTime)
                {
                    // A heart is already due here, but it is added only when UpdateHeartData runs.
                    return 0;
                }
                // For example, with MaxChargeTime 300 and 120 elapsed, 180 remains.
                long remainTime = MaxChargeTime - timePass;
                return remainTime;
            }
            return 0;
        }
	}
}
