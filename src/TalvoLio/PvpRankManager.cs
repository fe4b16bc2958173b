/*
 * Keeps the player's PvP rank and the ranking list. Send_RefreshPvpRankList sends request 2012,
 * and Recv_PvpRankList rebuilds the stored packet from the response and then calls the single
 * callback set with SetRefreshCallBack.
 */
using System.Collections.Generic;
using EvvafenStd;

namespace TalvoLio
{
	/// <summary>
	/// PvP ranking (2012), kept like DefenceRankManager's.
	/// </summary>
	public class PvpRankManager : Singleton<PvpRankManager>
	{
		Packet_PvpRank m_pvpRankInfo = new Packet_PvpRank();
		/// <summary>
		/// One callback only; setting a new one replaces the old, and a call does not clear it.
		/// </summary>
		System.Action callback;

		public int GetMyRank()
		{
			return m_pvpRankInfo.myRank;
		}

		public void SetRank(int _rank)
		{
			m_pvpRankInfo.myRank = _rank;
		}

		public List<Packet_RankData> GetRankList()
		{
			return m_pvpRankInfo.rankList;
		}

		public void SetRefreshCallBack(System.Action _callBack)
		{
			callback = _callBack;
		}

		public void Send_RefreshPvpRankList()
		{
			GameAction.Send(2012, new ActionParam(), false, Recv_PvpRankList);
		}

		public void Recv_PvpRankList(eNetReceiveType type, GameAction gameAction)
		{
			ActionResult result = gameAction.GetResponseData();
			// The explicit casts throw InvalidCastException if a response field has another type.
			SetRank((int)result["myRank"]);

			// Each row of Children_1 becomes one Packet_RankData, in response order.
			ActionResult[] rankArray = (ActionResult[])result["Children_1"];
			List<Packet_RankData> rankList = new List<Packet_RankData>();
			for (int i = 0; i < rankArray.Length; i++)
			{
				ActionResult item = rankArray[i];
				Packet_RankData rankData = new Packet_RankData();
				rankData.RankIdx = (int)item["RankIdx"];
				rankData.UserId = (int)item["UserId"];
				rankData.PvpPoint = (int)item["PvpPoint"];
				rankData.GuildLevel = (int)item["GuildLevel"];
				rankData.Nickname = (string)item["Nickname"];
				rankData.BestJobType = (int)item["BestJobType"];
				rankData.BestKnightLevel = (int)item["BestKnightLevel"];
				rankData.VipPoint = (int)item["VipPoint"];
				rankData.KnightCount = (int)item["KnightCount"];
				rankData.KnightTotalAttack = (int)item["KnightTotalAttack"];
				rankData.ClanName = (string)item["ClanName"];
				rankList.Add(rankData);
			}
			// The list is replaced as a whole, so a list taken earlier from GetRankList keeps the
			// old rows.
			m_pvpRankInfo.rankList = rankList;

			if (callback != null)
				callback();
		}
	}
}
