/*
 * Keeps the client's cached view of the player's clan and runs the request/response exchanges that
 * fill it. Each Send_ method packs an ActionParam and hands GameAction.Send an action number and a
 * Recv_ handler. The handler copies the response fields into new data objects, replaces m_clanData
 * or one of the lists, and then tells the clan screen (UI_Clan) to redraw. The clan ID, name and
 * join time are read from GuildManager's data rather than from m_clanData, and Recv_LoadClanData
 * is where the two are brought back in line. Find results go straight to the clan war screen and
 * are not cached; the classes at the end are plain field holders with defaults.
 */
using System.Collections.Generic;
using PrinoNia;

namespace TalvoLio
{
    using System;
    using EvvafenStd;

    /// <summary>
    /// Shared through Singleton&lt;ClanManager&gt;.Instance, so every handler below writes to the
    /// same cached lists and record that the UI later reads.
    /// </summary>
    public class ClanManager : EvvafenStd.Singleton<ClanManager>
    {
        /// <summary>
        /// Calling Clear here makes all four lists and m_clanData non-null from the first access,
        /// so UI code can enumerate them before any response has arrived.
        /// </summary>
        public ClanManager()
        {
            Clear();
        }

        //	ClanData
        public List<UserRequestClanData> m_userRequestClanList { get; set; }

        /// <summary>
        /// Last clan record built by Recv_LoadClanData. Each response replaces it as a whole rather
        /// than editing it in place. Until then it holds ClanBaseData defaults, including MasterID
        /// 0.
        /// </summary>
        public ClanBaseData m_clanData { get; set; }

        /// <summary>
        /// Ordered for display by Recv_LoadClanMemberData: the master first, then the current user,
        /// then the rest by descending guildLevel.
        /// </summary>
        public List<ClanMemberData> m_memberList { get; set; }

        /// <summary>
        /// Pending join requests to the player's clan, replaced as a whole by
        /// Recv_LoadClanRequestData.
        /// </summary>
        public List<ClanRequestData> m_requestList { get; set; }

        /// <summary>
        /// Filled only when Recv_SearchClans is the handler. If a caller passes its own callback to
        /// Send_SearchClans, this list keeps its previous content.
        /// </summary>
        public List<ClanSearchData> m_searchList { get; set; }

        /// <summary>
        /// Resets every cache to empty lists and a default ClanBaseData. It does not touch
        /// GuildManager's clan ID, name or join date, so GetID and GetName keep their values.
        /// </summary>
        public void Clear()
        {
            m_userRequestClanList = new List<UserRequestClanData>();
            m_clanData = new ClanBaseData();
            m_memberList = new List<ClanMemberData>();
            m_requestList = new List<ClanRequestData>();
            m_searchList = new List<ClanSearchData>();
        }

        //	getter/setter -------------------------------------------------------------------------
        public int GetID()
        {
            // Reads GuildManager's stored clan ID, not m_clanData. The two can differ until
            // Recv_LoadClanData compares and reconciles them.
            return (int)Singleton<GuildManager>.Instance.GetData().clanID;
        }

        public string GetName()
        {
            return Singleton<GuildManager>.Instance.GetData().clanName;
        }

        public DateTime GetJoinTime()
        {
            // Converts GuildManager's stored join timestamp into a DateTime with NetTimeUtil, the
            // same conversion used for the login and request times in this file.
            DateTime result = EvvafenStd.NetTimeUtil.TimeFromTimestamp(Singleton<GuildManager>.Instance.GetData().clanJoinDate);
            return result;
        }

        public bool IsMaster()
        {
            // Compares the cached master ID with the logged-in user's ID. With default data
            // MasterID is 0, so the result is only meaningful after a clan record has loaded.
            if (m_clanData != null)
            {
                return m_clanData.MasterID == Singleton<UserManager>.Instance.UserId;
            }
            return false;
        }

        /// <summary>
        /// Linear search by UserID over m_memberList in its current display order; returns -1 when
        /// no member matches. Because Recv_LoadClanMemberData reorders the list, an index is valid
        /// only until the next member load.
        /// </summary>
        public int GetIndex(int _userID)
        {
            int nCount = m_memberList.Count;
            for (int i = 0; i < nCount; i++)
            {
                if (m_memberList[i].UserID == _userID)
                {
                    return i;
                }
            }
            return -1;
        }

        #region L. // Send / Recv ---------------------------------------------------------------
        //	클랜 데이터 전송
        public void Send_RequestClanData()
        {
            var pSendData = new ActionParam();

            // No parameters are sent; the reply is handled by Recv_LoadClanData.
            GameAction.Send(2014, pSendData, true, Recv_LoadClanData);
        }

        //	클랜 데이터 수신
        public void Recv_LoadClanData(eNetReceiveType type, GameAction gameAction)
        {
            // Every field below is copied by key into a new ClanBaseData. SlotCount is not among
            // them, so it keeps the constructor default of 30.
            var response = gameAction.GetResponseData();

            var data = new ClanBaseData();

            data.ClanID = (int)response["ClanID"];
            data.ClanName = (string)response["ClanName"];
            data.Level = (int)response["Level"];
            data.Exp = (int)response["Exp"];
            data.Point = (int)response["Point"];
            data.UserCount = (int)response["UserCount"];
            data.MasterID = (int)response["MasterID"];
            data.MasterName = (string)response["MasterName"];
            data.RegistDateTick = (long)response["RegistTick"];
            data.FlagIndex = (int)response["FlagIndex"];
            data.LongParam1 = (long)response["LongParam1"];
            data.LongParam2 = (long)response["LongParam2"];
            data.LongParam3 = (long)response["LongParam3"];
            data.LongParam4 = (long)response["LongParam4"];
            data.LongParam5 = (long)response["LongParam5"];
            data.StrParam1 = (string)response["StrParam1"];
            data.StrParam2 = (string)response["StrParam2"];
            data.StrParam3 = (string)response["StrParam3"];
            data.StrParam4 = (string)response["StrParam4"];
            data.StrParam5 = (string)response["StrParam5"];

            // The record is stored before the comparison so GetID is checked against the fresh
            // server values. When GuildManager's ID differs, its ID, name and join date are
            // overwritten from this record, and guild chat is switched.
            m_clanData = data;

            //	클랜 정보 맞추어 보기
            if (GetID() != m_clanData.ClanID)
            {
                // The join date is taken from RegistDateTick. In the chat step, an ID of 0 logs
                // guild chat out and any other ID logs in with that ID. When the IDs already
                // match, chat is left alone.
                Singleton<GuildManager>.Instance.GetData().SetClanID(m_clanData.ClanID);
                Singleton<GuildManager>.Instance.GetData().SetClanName(m_clanData.ClanName);
                Singleton<GuildManager>.Instance.GetData().SetClanJoinDate(m_clanData.RegistDateTick);

                //	채팅 연결 종료
                if (m_clanData.ClanID == 0)
                    PrinoNia.TNetPacket<PrinoNia.NetChat>.Instance.GuildLogout();
                //	채팅 연결
                else
                    PrinoNia.TNetPacket<PrinoNia.NetChat>.Instance.GuildLogin(m_clanData.ClanID);
            }

            // Redraws the clan screen with argument 0. Recv_ClanCommand calls the same method with
            // the command type it received instead.
            var ui = Singleton<UI_Control>.Instance.GetScriptObj(eGUISetID.Clan).GetComponent<UI_Clan>();
            ui.ShowClanInfo(0);
        }

        //	클랜원 리스트 전송
        public void Send_RequestClanMemberData()
        {
            var pSendData = new ActionParam();

            GameAction.Send(2015, pSendData, true, Recv_LoadClanMemberData);
        }

        //	클랜원 리스트 수신
        public void Recv_LoadClanMemberData(eNetReceiveType type, GameAction gameAction)
        {
            ActionResult response = gameAction.GetResponseData();

            int clanID = (int)response["ClanID"];
            var memberList = new List<ClanMemberData>();
            // Members arrive as the "Children_1" array. Each entry becomes a ClanMemberData, with
            // its loginTick converted to a DateTime.
            ActionResult[] arr = (ActionResult[])response["Children_1"];
            foreach (ActionResult item in arr)
            {
                var member = new ClanMemberData();
                member.UserID = (int)item["UserID"];
                member.NickName = (string)item["NickName"];
                member.MemberType = (int)item["MemberType"];
                member.Point = (int)item["Point"];
                member.LongParam1 = (long)item["LongParam1"];
                member.LongParam2 = (long)item["LongParam2"];
                member.LongParam3 = (long)item["LongParam3"];
                member.StrParam1 = (string)item["StrParam1"];
                member.StrParam2 = (string)item["StrParam2"];
                member.StrParam3 = (string)item["StrParam3"];
                member.guildLevel = (int)item["guildLevel"];
                member.knightJobType = (int)item["knightJobType"];
                member.knightLevel = (int)item["knightLevel"];

                long loginTick = (long)item["loginTick"];
                member.loginDate = EvvafenStd.NetTimeUtil.TimeFromTimestamp(loginTick);

                memberList.Add(member);
            }
            m_memberList = memberList;

            // CompareLevel puts the higher guildLevel first. List.Sort is not stable, so members
            // with equal levels may end up in any order among themselves.
            m_memberList.Sort(CompareLevel);

            //	클랜장
            int masterId = m_clanData.MasterID;
            // Takes the master out of the sorted list so it can be put back at the front. The
            // master is searched before the current user; if both are the same person, the second
            // search finds nothing and the user is not inserted twice.
            ClanMemberData masterData = null;
            for (int i = 0; i < m_memberList.Count; i++)
            {
                if (m_memberList[i].UserID == masterId)
                {
                    masterData = m_memberList[i];
                    m_memberList.Remove(masterData);
                    break;
                }
            }

            //	내 정보
            int myId = Singleton<UserManager>.Instance.UserId;
            ClanMemberData myData = null;
            for (int i = 0; i < m_memberList.Count; i++)
            {
                if (m_memberList[i].UserID == myId)
                {
                    myData = m_memberList[i];
                    m_memberList.Remove(myData);
                    break;
                }
            }

            // Example: sorted [A, Me, M, B] with master M becomes [A, Me, B] and then [A, B]. The
            // inserts give [M, A, B] and then [M, Me, A, B].
            if (masterData != null)
                m_memberList.Insert(0, masterData);
            // Math.Min guards the insert position. If no master was found, the user lands at index
            // 1 behind the top-ranked member, or at index 0 when no other members remain.
            if (myData != null)
                m_memberList.Insert(Math.Min(1, m_memberList.Count), myData);
            var ui = Singleton<UI_Control>.Instance.GetScriptObj(eGUISetID.Clan).GetComponent<UI_Clan>();
            ui.ShowMemberList();
        }

        //compare, 정렬 레벨 순으로
        private int CompareLevel(ClanMemberData a, ClanMemberData b)
        {
            // Comparing b against a gives descending order, so a guildLevel of 5 sorts before 3.
            return b.guildLevel.CompareTo(a.guildLevel);
        }

        //	클랜 신청 유저 전송
        public void Send_RequestClanRequestData()
        {
            var pSendData = new ActionParam();

            GameAction.Send(2016, pSendData, true, Recv_LoadClanRequestData);
        }

        //	클랜 신청 유저 수신
        public void Recv_LoadClanRequestData(eNetReceiveType type, GameAction gameAction)
        {
            var response = gameAction.GetResponseData();

            var requestList = new List<ClanRequestData>();
            ActionResult[] arr = (ActionResult[])response["Children_1"];
            foreach (ActionResult item in arr)
            {
                var req = new ClanRequestData();
                req.UserID = (int)item["UserID"];
                req.NickName = (string)item["NickName"];

                // This handler reads the timestamp key as "registTick", while
                // Recv_LoadUserRequestClan and Recv_LoadClanData read "RegistTick". Each key must
                // match the server's reply for that action exactly.
                long registTick = (long)item["registTick"];
                req.RegDate = EvvafenStd.NetTimeUtil.TimeFromTimestamp(registTick);

                req.guildLevel = (int)item["guildLevel"];
                req.knightJobType = (int)item["knightJobType"];
                req.knightLevel = (int)item["knightLevel"];


                requestList.Add(req);
            }
            m_requestList = requestList;

            var ui = Singleton<UI_Control>.Instance.GetScriptObj(eGUISetID.Clan).GetComponent<UI_Clan>();
            ui.ShowRequestMemberList();
        }

        #endregion

        #region L. // 클랜 ------------------------------------------------------------------------
        //	클랜 가입시 신청한 클랜 리스트 전송
        //	RecommendClanList : 가입할 클랜 데이터 리스트
        public void Send_RecommandClans(int _recommandCount, Action<eNetReceiveType, GameAction> _callback = null)
        {
            // Recommendation is a search with command type 0 and no ID or name. Recv_SearchClans
            // uses the echoed 0 to show the recommended list.
            Send_SearchClans(0, _recommandCount, 0, string.Empty, _callback);
        }

        //	클랜 ID 검색
        //	SearchClanList : 검색한 클랜 데이터 리스트
        public void Send_SearchClanID(int _clanID, Action<eNetReceiveType, GameAction> _callback = null)
        {
            // ID lookup uses command type 1 with a count of 1 and an empty name.
            Send_SearchClans(1, 1, _clanID, string.Empty, _callback);
        }

        //	클랜 이름 like 검색
        //	SearchClanList : 검색한 클랜 데이터 리스트
        public void Send_SearchClanName(string _clanName, Action<eNetReceiveType, GameAction> _callback = null)
        {
            // Name lookup also uses command type 1 and a count of 1, with ID 0. The ID and name
            // searches therefore differ only in which parameter is filled.
            Send_SearchClans(1, 1, 0, _clanName, _callback);
        }

        //	클랜 찾기 전송
        public void Send_SearchClans(int _cmdType, int _clanCount, int _clanID, string _clanName, Action<eNetReceiveType, GameAction> _callback = null)
        {
            var pSendData = new ActionParam();
            pSendData["CmdType"] = _cmdType;
            pSendData["ClanCount"] = _clanCount;
            pSendData["ClanID"] = _clanID;
            pSendData["ClanName"] = _clanName;

            // Without a callback, the default handler caches the results into m_searchList. A
            // supplied callback receives the GameAction in its place, and no caching happens here.
            if (_callback == null)
                _callback = Recv_SearchClans;

            GameAction.Send(2104, pSendData, true, _callback);
        }

        //	클랜 찾기 수신
        public void Recv_SearchClans(eNetReceiveType type, GameAction gameAction)
        {
            ActionResult response = gameAction.GetResponseData();

            int aCmdType = (int)response["CmdType"];
            int aClanCount = (int)response["ClanCount"];
            int aClanID = (int)response["ClanID"];
            string aClanName = (string)response["ClanName"];

            var searchList = new List<ClanSearchData>();
            // Each "Children_1" entry becomes a ClanSearchData. Unlike in Recv_LoadClanData,
            // SlotCount is read from the server here, along with RequestFlag.
            ActionResult[] arr = (ActionResult[])response["Children_1"];
            foreach (ActionResult item in arr)
            {
                var data = new ClanSearchData();
                data.ClanID = (int)item["ClanID"];
                data.ClanName = (string)item["ClanName"];
                data.Level = (int)item["Level"];
                data.Exp = (int)item["Exp"];
                data.Point = (int)item["Point"];
                data.UserCount = (int)item["UserCount"];
                data.SlotCount = (int)item["SlotCount"];
                data.MasterName = (string)item["MasterName"];
                data.RequestFlag = (int)item["RequestFlag"];
                data.FlagIndex = (int)item["FlagIndex"];

                searchList.Add(data);
            }
            m_searchList = searchList;

            // 리스트 보이기
            var ui = Singleton<UI_Control>.Instance.GetScriptObj(eGUISetID.Clan).GetComponent<UI_Clan>();
            // The echoed CmdType picks the view: 0 shows the recommended list, and any other value
            // shows the search results.
            if (aCmdType == 0)
                ui.ShowRecommendClanList();
            else
                ui.ShowSearchClanList();
        }

        public void Send_UserRequestClan()
        {
            var param = new ActionParam();
            // Asks for the clans the current user has applied to. Recv_LoadUserRequestClan
            // replaces m_userRequestClanList and shows it.
            GameAction.Send(2018, param, true, Recv_LoadUserRequestClan);
        }

        public void Recv_LoadUserRequestClan(eNetReceiveType type, GameAction gameAction)
        {
            var response = gameAction.GetResponseData();
            var requestClanList = new List<UserRequestClanData>();
            ActionResult[] arr = (ActionResult[])response["Children_1"];
            foreach (ActionResult item in arr)
            {
                var req = new UserRequestClanData();
                req.ClanID = (int)item["ClanID"];
                req.ClanName = (string)item["ClanName"];

                long registTick = (long)item["RegistTick"];
                req.RegDate = EvvafenStd.NetTimeUtil.TimeFromTimestamp(registTick);

                req.FlagIndex = (int)item["FlagIndex"];
                requestClanList.Add(req);
            }

            m_userRequestClanList = requestClanList;
            var ui = Singleton<UI_Control>.Instance.GetScriptObj(eGUISetID.Clan).GetComponent<UI_Clan>();
            ui.ShowUserRequestClanList();
        }

        //	클랜 커멘드 전용
        public void Send_ClanCommand(int _cmdType, int _targetID, string _inputParam1 = "", string _inputParam2 = "")
        {
            // All four values are sent as given, with the two string inputs defaulting to empty.
            // The reply goes to Recv_ClanCommand.
            var pSendData = new ActionParam();
            pSendData["CmdType"] = _cmdType;
            pSendData["TargetID"] = _targetID;
            pSendData["InputParam1"] = _inputParam1;
            pSendData["InputParam2"] = _inputParam2;

            GameAction.Send(2105, pSendData, true, Recv_ClanCommand);
        }

        //	클랜 커멘드 처리
        public void Recv_ClanCommand(eNetReceiveType type, GameAction gameAction)
        {
            ActionResult response = gameAction.GetResponseData();

            int aCmdType = (int)response["CmdType"];
            int aTargetID = (int)response["TargetID"];
            string aInputParam1 = (string)response["InputParam1"];
            string aInputParam2 = (string)response["InputParam2"];
            string aResultParam1 = (string)response["ResultParam1"];
            string aResultParam2 = (string)response["ResultParam2"];


            // Command types 3 and 1000 also log guild chat out before the screen refresh. Every
            // other type only refreshes.
            switch (aCmdType)
            {
                case 3:
                case 1000:
                    //	길드 연결 종료
                    PrinoNia.TNetPacket<NetChat>.Instance.GuildLogout();
                    break;
            }

            // 클랜 UI 갱신
            var ui = Singleton<UI_Control>.Instance.GetScriptObj(eGUISetID.Clan).GetComponent<UI_Clan>();
            // ShowClanInfo receives the echoed command type here, whereas Recv_LoadClanData passes
            // 0.
            ui.ShowClanInfo(aCmdType);
        }

        //	클랜 정보 요청
        public void Send_FindClanData(int _cmdType, int _findClanID, string _findClanName)
        {
            var pSendData = new ActionParam();
            pSendData["CmdType"] = _cmdType;    //	0	: ID검색, 1	: 이름 like 검색
            pSendData["FindClanID"] = _findClanID;
            pSendData["FindClanName"] = _findClanName;

            // The reply goes to Recv_FindClanData, which hands the result to the clan war screen
            // rather than caching it here.
            GameAction.Send(2020, pSendData, true, Recv_FindClanData);
        }

        //	클랜 정보 수신
        public void Recv_FindClanData(eNetReceiveType type, GameAction gameAction)
        {
            // Only the base fields are copied, so the LongParam and StrParam fields and SlotCount
            // keep their defaults. The record goes to UI_ClanWar.SearchClan_CB, and neither
            // m_clanData nor any list here changes.
            var response = gameAction.GetResponseData();
            int aCmdType = (int)response["CmdType"];

            #region L. // 검색 ------------------------------------------------------------------------

            ClanBaseData clanInfo = new ClanBaseData();

            clanInfo.ClanID = (int)response["ClanID"];
            clanInfo.ClanName = (string)response["ClanName"];
            clanInfo.Level = (int)response["Level"];
            clanInfo.Exp = (int)response["Exp"];
            clanInfo.Point = (int)response["Point"];
            clanInfo.UserCount = (int)response["UserCount"];
            clanInfo.MasterID = (int)response["MasterID"];
            clanInfo.MasterName = (string)response["MasterName"];
            clanInfo.RegistDateTick = (long)response["RegistTick"];
            clanInfo.FlagIndex = (int)response["FlagIndex"];
            #endregion

            // 클랜 UI 갱신
            var ui = Singleton<UI_Control>.Instance.GetScriptObj(eGUISetID.ClanWar).GetComponent<UI_ClanWar>();
            ui.SearchClan_CB(clanInfo);
        }

        //	클랜원 정보 요청
        public void Send_FindClanMemberData(int _cmdType, int _findClanID, string _findClanName)
        {
            var pSendData = new ActionParam();
            pSendData["CmdType"] = _cmdType;    //	0	: ID검색, 1	: 이름 like 검색
            pSendData["FindClanID"] = _findClanID;
            pSendData["FindClanName"] = _findClanName;

            // Uses the same parameter layout as Send_FindClanData; the reply goes to
            // Recv_FindClanMemberData.
            GameAction.Send(2021, pSendData, true, Recv_FindClanMemberData);
        }

        //	클랜원 정보 수신
        public void Recv_FindClanMemberData(eNetReceiveType type, GameAction gameAction)
        {
            var response = gameAction.GetResponseData();

            int aCmdType = (int)response["CmdType"];
            int aFindClanID = (int)response["FindClanID"];
            string aFindClanName = (string)response["FindClanName"];

            #region L. // 검색 ------------------------------------------------------------------------

            // Parsing matches Recv_LoadClanMemberData field for field. This list, however, is not
            // sorted or reordered, goes only to UI_ClanWar.SearchClanMember_CB, and leaves
            // m_memberList intact.
            var searchMemberList = new List<ClanMemberData>();
            ActionResult[] arr = (ActionResult[])response["Children_1"];
            foreach (ActionResult item in arr)
            {
                var member = new ClanMemberData();
                member.UserID = (int)item["UserID"];
                member.NickName = (string)item["NickName"];
                member.MemberType = (int)item["MemberType"];
                member.Point = (int)item["Point"];
                member.LongParam1 = (long)item["LongParam1"];
                member.LongParam2 = (long)item["LongParam2"];
                member.LongParam3 = (long)item["LongParam3"];
                member.StrParam1 = (string)item["StrParam1"];
                member.StrParam2 = (string)item["StrParam2"];
                member.StrParam3 = (string)item["StrParam3"];
                member.guildLevel = (int)item["guildLevel"];
                member.knightJobType = (int)item["knightJobType"];
                member.knightLevel = (int)item["knightLevel"];

                long loginTick = (long)item["loginTick"];
                member.loginDate = EvvafenStd.NetTimeUtil.TimeFromTimestamp(loginTick);

                searchMemberList.Add(member);
            }
            #endregion

            // 클랜 UI 갱신
            var ui = Singleton<UI_Control>.Instance.GetScriptObj(eGUISetID.ClanWar).GetComponent<UI_ClanWar>();
            ui.SearchClanMember_CB(searchMemberList);
        }

        #endregion
    }

    /// <summary>
    /// The defaults matter because Recv_LoadClanData never sets SlotCount, and Recv_FindClanData
    /// leaves SlotCount and the numbered params unset; those keep these values.
    /// </summary>
    public class ClanBaseData
    {
        public ClanBaseData()
        {
            ClanID = 0;
            ClanName = string.Empty;
            Level = 1;
            Exp = 0;
            Point = 0;
            UserCount = 0;
            SlotCount = 30;
            MasterID = 0;
            MasterName = string.Empty;
            // The default registration stamp is the current time from NetTimeUtil, not zero.
            RegistDateTick = EvvafenStd.NetTimeUtil.NowTimeStamp;
            FlagIndex = 0;
            LongParam1 = 0;
            LongParam2 = 0;
            LongParam3 = 0;
            LongParam4 = 0;
            LongParam5 = 0;
            StrParam1 = string.Empty;
            StrParam2 = string.Empty;
            StrParam3 = string.Empty;
            StrParam4 = string.Empty;
            StrParam5 = string.Empty;
        }

        public int ClanID { get; set; }

        public string ClanName { get; set; }

        public int Level { get; set; }

        public int Exp { get; set; }

        public int Point { get; set; }

        public int UserCount { get; set; }

        public int SlotCount { get; set; }

        public int MasterID { get; set; }

        public string MasterName { get; set; }

        public long RegistDateTick { get; set; }

        public int FlagIndex { get; set; }

        public long LongParam1 { get; set; }

        public long LongParam2 { get; set; }

        public long LongParam3 { get; set; }

        public long LongParam4 { get; set; }

        public long LongParam5 { get; set; }

        public string StrParam1 { get; set; }

        public string StrParam2 { get; set; }

        public string StrParam3 { get; set; }

        public string StrParam4 { get; set; }

        public string StrParam5 { get; set; }
    }

    /// <summary>
    /// Level fields default to 1 and loginDate to the local current time. Both member handlers
    /// overwrite every one of these.
    /// </summary>
    public class ClanMemberData
    {
        public ClanMemberData()
        {
            UserID = 0;
            NickName = string.Empty;
            MemberType = 0;
            Point = 0;
            LongParam1 = 0;
            LongParam2 = 0;
            LongParam3 = 0;
            StrParam1 = string.Empty;
            StrParam2 = string.Empty;
            StrParam3 = string.Empty;
            this.guildLevel = 1;
            this.knightJobType = 1;
            this.knightLevel = 1;
            this.loginDate = System.DateTime.Now;
        }

        public int UserID { get; set; }

        public string NickName { get; set; }

        public int MemberType { get; set; }

        public int Point { get; set; }

        public long LongParam1 { get; set; }

        public long LongParam2 { get; set; }

        public long LongParam3 { get; set; }

        public string StrParam1 { get; set; }

        public string StrParam2 { get; set; }

        public string StrParam3 { get; set; }

        public int guildLevel { get; set; }

        public int knightJobType { get; set; }

        public int knightLevel { get; set; }

        public DateTime loginDate { get; set; }
    }

    /// <summary>
    /// Recv_LoadClanRequestData never sets ClanID, so requests loaded there keep 0.
    /// </summary>
    public class ClanRequestData
    {
        public ClanRequestData()
        {
            ClanID = 0;
            UserID = 0;
            NickName = string.Empty;
            RegDate = System.DateTime.Now;
            this.guildLevel = 1;
            this.knightJobType = 1;
            this.knightLevel = 1;
        }

        public int ClanID { get; set; }

        //	요청 유저
        public int UserID { get; set; }
        public string NickName { get; set; }

        public DateTime RegDate { get; set; }

        // 클랜 리스트에서 보여줄 정보
        public int guildLevel { get; set; }

        public int knightJobType { get; set; }

        public int knightLevel { get; set; }
    }

    /// <summary>
    /// SlotCount defaults to 30, as in ClanBaseData, but Recv_SearchClans always overwrites it from
    /// the reply.
    /// </summary>
    public class ClanSearchData
    {
        public ClanSearchData()
        {
            ClanID = 0;
            ClanName = string.Empty;
            Level = 1;
            Exp = 0;
            Point = 0;
            UserCount = 0;
            SlotCount = 30;
            MasterName = string.Empty;
            RequestFlag = 0;
            FlagIndex = 0;
        }

        public int ClanID { get; set; }

        public string ClanName { get; set; }

        public int Level { get; set; }

        public int Exp { get; set; }

        public int Point { get; set; }

        public int UserCount { get; set; }

        public int SlotCount { get; set; }

        public string MasterName { get; set; }

        public int RequestFlag { get; set; }

        public int FlagIndex { get; set; }
    }

    /// <summary>
    /// One clan the current user has applied to. RegDate holds the local time at construction until
    /// Recv_LoadUserRequestClan sets it from the server tick.
    /// </summary>
    public class UserRequestClanData
    {
        public UserRequestClanData()
        {
            ClanID = 0;
            ClanName = string.Empty;
            RegDate = System.DateTime.Now;

            FlagIndex = 0;
        }

        public int ClanID { get; set; }

        public string ClanName { get; set; }

        public DateTime RegDate { get; set; }

        public int FlagIndex { get; set; }
    }
}
