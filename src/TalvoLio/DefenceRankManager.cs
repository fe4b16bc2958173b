/*
 * Keeps the player's own PvP rank and the list of ranked players, along with the previous values
 * and the time each was last set. Send_RefreshRankList sends a request whose response is routed to
 * Recv_RankList. Recv_RankList turns the result into Packet_RankData entries and stores them
 * through SetRank and SetRankList. SetRankList then invokes the one registered refresh callback,
 * so a listener runs only after the new list is in place.
 */
using System;
using System.Collections.Generic;
using EvvafenStd;

namespace TalvoLio
{
    public class DefenceRankManager : Singleton<DefenceRankManager>
    {
        public Packet_PvpRank m_pvpRankInfo { get; private set; }

        /// <summary>
        /// Starts at 0, which is also the starting value of the current rank, so the first SetRank
        /// leaves it at 0.
        /// </summary>
        public int m_prev_myRank;
        /// <summary>
        /// DateTime.MinValue means SetRank has never run; every SetRank call resets it, even when
        /// the rank is unchanged.
        /// </summary>
        public DateTime m_myRankUpdateDate;

        public List<Packet_RankData> m_prev_rankList;
        public DateTime m_RankListUpdateDate;

        /// <summary>
        /// A single slot: each SetRefreshCallBack call replaces the previous listener, and null
        /// disables notification.
        /// </summary>
        System.Action callback;

        public DefenceRankManager()
        {
            m_pvpRankInfo = new Packet_PvpRank();

            m_prev_myRank = 0;
            m_myRankUpdateDate = DateTime.MinValue;
            m_prev_rankList = new List<Packet_RankData>();
            m_RankListUpdateDate = DateTime.MinValue;
        }

        public int GetRank()
        {
            return m_pvpRankInfo.myRank;
        }

        /// <summary>
        /// The previous rank moves only on a real change; for example, ranks 5 then SetRank(3) give
        /// prev 5, and a second SetRank(3) keeps prev at 5.
        /// </summary>
        public void SetRank(int _rank)
        {
            if (_rank != m_pvpRankInfo.myRank)
            {
                m_prev_myRank = m_pvpRankInfo.myRank;
            }
            m_pvpRankInfo.myRank = _rank;
            m_myRankUpdateDate = DateTime.Now;
        }

        public List<Packet_RankData> GetRankList()
        {
            // Returns null until SetRankList has run, because rankList has no initializer.
            return m_pvpRankInfo.rankList;
        }

        public void SetRankList(List<Packet_RankData> newRankList)
        {
            // The outgoing list is kept rather than copied, so on the first call m_prev_rankList
            // receives that initial null.
            m_prev_rankList = m_pvpRankInfo.rankList;
            m_pvpRankInfo.rankList = newRankList;
            m_RankListUpdateDate = DateTime.Now;

            // Runs synchronously after the swap, so GetRankList inside the callback already
            // returns the new list.
            if (callback != null)
                callback();
        }

        
        public void SetRefreshCallBack( System.Action _callBack )
        {
            callback = _callBack;
        }

        // 랭킹 정보 갱신.
        public void Send_RefreshRankList()
        {
            ActionParam param = new ActionParam();

            // The request carries an empty parameter set; the response is handled by
            // Recv_RankList.
            GameAction.Send(2013, param, false, Recv_RankList);
        }

        // 랭킹 정보 획득.
        public void Recv_RankList(eNetReceiveType type, GameAction gameAction)
        {
            ActionResult result = gameAction.GetResponseData();

            Packet_PvpRank _rankInfo = new Packet_PvpRank();

            // 내 순위
            int _myRank = (int)result["myRank"];
            SetRank(_myRank);

            // 랭킹 정보 리스트
            ActionResult[] _rankList = (ActionResult[])result["Children_1"];
            List<Packet_RankData> _newRankList = new List<Packet_RankData>();
            // Entries are added in the order the response lists them, so list position follows the
            // server's order.
            for (int i = 0; i < _rankList.Length; i++)
            {
                ActionResult item = _rankList[i];
                Packet_RankData _rankData = new Packet_RankData();
                _rankData.RankIdx = (int)item["RankIdx"];
                _rankData.UserId = (int)item["UserId"];
                _rankData.RankIdx = (int)item["RankIdx"];
                _rankData.PvpPoint = (int)item["PvpPoint"];
                _rankData.GuildLevel = (int)item["GuildLevel"];
                _rankData.Nickname = (string)item["Nickname"];
                _rankData.BestJobType = (int)item["BestJobType"];
                _rankData.BestKnightLevel = (int)item["BestKnightLevel"];
                _rankData.VipPoint = (int)item["VipPoint"];
                _rankData.KnightCount = (int)item["KnightCount"];
                _rankData.KnightTotalAttack = (int)item["KnightTotalAttack"];
                _rankData.ClanName = (string)item["ClanName"];

                _newRankList.Add(_rankData);
            }

            // Stored last, so the refresh callback fires only once every entry has been parsed.
            SetRankList(_newRankList);
        }
    }


    public class Packet_PvpRank
    {
        public int myRank { get; set; }
        public List<Packet_RankData> rankList;
    }

    public class Packet_RankData
    {
        public int RankIdx { get; set; }
        public int UserId { get; set; }
        public int PvpPoint { get; set; }
        public int GuildLevel { get; set; }
        public string Nickname { get; set; }
        public int BestJobType { get; set; }
        public int BestKnightLevel { get; set; }
        public int VipPoint { get; set; }
        public int KnightCount { get; set; }
        public int KnightTotalAttack { get; set; }
        public string ClanName { get; set; }
    }
}
