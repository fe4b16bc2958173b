/*
 * Handles the server's replies to stage score load and save requests. The load reply is copied
 * into singleton managers: per-stage records go to ScoreManager, and the weekly knight list plus
 * the weekly equip and level-up rates go to StageManager. The save reply is only checked for
 * success, and nothing further is applied on the client.
 */
using System.Collections.Generic;

using EventType = GameDefine.EventDefine;

using GameAsset;

using UnityEngine;

using TalvoLio;
using EvvafenStd;
using PacketModel;


namespace PrinoNia
{
	public class NetStage
	{
		public static void Recv_LoadStageScore(eNetReceiveType type, GameAction gameAction)
		{
			ActionResult ret = gameAction.GetResponseData();

			int resultCode = (int)ret["resultCode"];
			// A nonzero resultCode returns before anything is read, leaving both managers
			// untouched.
			if (0 != resultCode) return;

			// The stage entries arrive as the nested child list named Children_1 and are handed to
			// ScoreManager as one batch.
			ActionResult[] lstStage = (ActionResult[])ret["Children_1"];
            EvvafenStd.Singleton<TalvoLio.ScoreManager>.Instance.LoadNetData(lstStage);

            string weeklyData = (string)ret["WeeklyDataJson"];
            // An empty or missing weekly JSON keeps StageManager's existing list, but the six rate
            // fields below are still overwritten from the reply.
            if (!string.IsNullOrEmpty(weeklyData))
            {
                List<PacketModel.CWeeklyKnight> l = LitJson.JsonMapper.ToObject<List<PacketModel.CWeeklyKnight>>(weeklyData);
                EvvafenStd.Singleton<StageManager>.Instance.SetWeeklyList(l);
            }

            EvvafenStd.Singleton<StageManager>.Instance.m_weeklyEquipItemRate1 = (int)ret["WeeklyEquipItemRate1"];
            EvvafenStd.Singleton<StageManager>.Instance.m_weeklyEquipItemRate2 = (int)ret["WeeklyEquipItemRate2"];
            EvvafenStd.Singleton<StageManager>.Instance.m_weeklyEquipItemRate3 = (int)ret["WeeklyEquipItemRate3"];
            EvvafenStd.Singleton<StageManager>.Instance.m_weeklyEquipItemRate4 = (int)ret["WeeklyEquipItemRate4"];
            EvvafenStd.Singleton<StageManager>.Instance.m_weeklyEquipItemRate5 = (int)ret["WeeklyEquipItemRate5"];
            // Unlike the five integer equip rates, the level-up rate is read as a float.
            EvvafenStd.Singleton<StageManager>.Instance.m_weeklyLevelupRate = (float)ret["WeeklyLevelupRate"];
		}
			
		public static void Recv_SaveStageScore(eNetReceiveType type, GameAction gameAction)
		{
			ActionResult ret = gameAction.GetResponseData();

			int resultCode = (int)ret["resultCode"];
			// Success needs no client-side follow-up, so the method ends either way.
			if (0 != resultCode) return;
		}
	}
}
