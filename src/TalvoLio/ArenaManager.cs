/*
 * Caches the players and knights of one arena in a singleton and fills it from a server reply.
 * Send_ReqArenaData either redraws the arena panel from the cache or sends a request whose reply
 * goes to Recv_ArenaData. That handler records the arena index with GuildManager and merges each
 * user into playerList through NewPlayerData. It then attaches each knight to its owner by arena
 * index through ArenaPlayerData.AddKnight and redraws the panel. Entries are keyed by arena index,
 * so a repeated reply updates users in place instead of adding duplicates.
 */
using System.Collections.Generic;
using UnityEngine;
using GameAsset;

namespace TalvoLio
{
    public class ArenaManager : EvvafenStd.Singleton<ArenaManager>
    {
        public bool bLoadData { get; protected set; }
        /// <summary>
        /// Holds one entry per arena index, because NewPlayerData updates a matching entry instead
        /// of adding a second one.
        /// </summary>
        public List<ArenaPlayerData> playerList { get; private set; }

        public ArenaManager()
        {
            playerList = new List<ArenaPlayerData>();
        }

        public void ClearData()
        {
            playerList.Clear();
            bLoadData = false;
        }

        public bool IsLoadedData()
        {
            return bLoadData;
        }

        public int GetPlayerCount()
        {
            return playerList.Count;
        }

        /// <summary>
        /// Linear search by m_UserData.userId that returns the first match, or null when none
        /// exists; unlike GetArenaPlayer it does not look at the arena index.
        /// </summary>
        public ArenaPlayerData GetPlayer(int _userId)
        {
            foreach(ArenaPlayerData data in playerList)
            {
                if (data.m_UserData.userId == _userId)
                    return data;
            }
            return null;
        }

        //! 유저 식별번호로 찾는다.
        // _arenaIndex : 유저번호
        public ArenaPlayerData GetArenaPlayer(int _arenaIndex)
        {
            // Matches on m_UserData.arenaIndex, the key that NewPlayerData and the knight loop of
            // Recv_ArenaData use; returns the first match or null.
            foreach (ArenaPlayerData data in playerList)
            {
                if (data.m_UserData.arenaIndex == _arenaIndex)
                    return data;
            }
            return null;
        }

        //! 새로운 객관 셋팅.
        public bool NewPlayerData(ArenaUserData _userData)
        {
            // 이미 있다면 머.
            ArenaPlayerData playerData = GetArenaPlayer(_userData.arenaIndex);
            // An existing entry keeps its knight lists and only has its user data replaced, while
            // a new arena index gets a fresh ArenaPlayerData; the method returns true in both
            // cases.
            if (playerData != null)
            {
                playerData.SetUserData(_userData);
            }
            else
            {
                ArenaPlayerData data = new ArenaPlayerData(_userData);
                playerList.Add(data);
            }

            return true;
        }

        //! 아레나 정보 요청.
        public void Send_ReqArenaData(bool _refresh)
        {
            //! 아레나 리스트가 있다면 보내지 않는다.
            if( !_refresh && playerList.Count == 10 )
            {
                // With no refresh asked and exactly 10 cached entries, the panel is redrawn from
                // playerList and no request goes out; any other count, or _refresh set, falls
                // through to the request.
                Transform panelArena = EvvafenStd.Singleton<UI_Control>.Instance.GetScriptObj(eGUISetID.Arena);
                if (panelArena != null)
                {
                    panelArena.GetComponent<UI_Arena>().DrawUI();
                }
                return;
            }

            // The request carries an empty ActionParam, and Recv_ArenaData is the callback that
            // receives the reply.
            ActionParam actionParam = new ActionParam();
            GameAction.Send(2106, actionParam, true, Recv_ArenaData);
        }

        public void Recv_ArenaData(eNetReceiveType type, GameAction gameAction)
        {
            ActionResult result = gameAction.GetResponseData();

            // An arena index of 0 clears the guild's arena index and returns before any player
            // data is read or the panel is redrawn.
            int arenaIndex = (int)result["ArenaIndex"];
            if (arenaIndex == 0)
            {
                EvvafenStd.Singleton<GuildManager>.Instance.SetArenaIndex(0);
                return;
            }
            EvvafenStd.Singleton<GuildManager>.Instance.SetArenaIndex(arenaIndex);

            ActionResult[] userDataList = (ActionResult[])result["UserDataList"];
            // An empty user list returns here, so the knight list is never read and the panel is
            // not redrawn.
            if (userDataList.Length <= 0)
                return;

            for (int i = 0; i < userDataList.Length; ++i)
            {
                ActionResult userData = userDataList[i];
                ArenaUserData newData = new ArenaUserData();
                newData.arenaIndex = (int)userData["ArenaIndex"];
                newData.userId = (int)userData["UserId"];
                newData.nickName = (string)userData["NickName"];
                newData.clanName = (string) userData["ClanName"];
                newData.guildLevel = (int)userData["GuildLevel"];
                newData.pvpRank = (int)userData["PvpRank"];
                NewPlayerData(newData);
            }
            
            // Knights are read after all users so each one can find its owner by ArenaIndex. A
            // knight with no matching player is logged and dropped, and AddKnight skips a knightID
            // the owner already holds, so a repeated reply adds no duplicate knights.
            ActionResult[] knightList = (ActionResult[])result["KnightDataList"];
            for (int i = 0; i < knightList.Length; ++i)
            {
                ActionResult knightData = knightList[i];
                int iArenaIndex = (int)knightData["ArenaIndex"];
                int userId = (int)knightData["UserId"];

                long knightId = (long)knightData["knightID"];
                int code = (int)knightData["Code"];
                int knightLevel = (int)knightData["knightLevel"];
                int weaponLevel = (int)knightData["weaponLevel"];
                int equipCode1 = (int)knightData["equipCode1"];
                int equipCode2 = (int)knightData["equipCode2"];
                int equipCode3 = (int)knightData["equipCode3"];
                int equipCode4 = (int)knightData["equipCode4"];
                int equipCode5 = (int)knightData["equipCode5"];
                int equipUpgrade1 = (int)knightData["equipUpgrade1"];
                int equipUpgrade2 = (int)knightData["equipUpgrade2"];
                int equipUpgrade3 = (int)knightData["equipUpgrade3"];
                int equipUpgrade4 = (int)knightData["equipUpgrade4"];
                int equipUpgrade5 = (int)knightData["equipUpgrade5"];
                int costumeCode1 = (int)knightData["costumeCode1"];
                int costumeCode2 = (int)knightData["costumeCode2"];
                int costumeCode3 = (int)knightData["costumeCode3"];

                ArenaPlayerData playerData = GetArenaPlayer(iArenaIndex);
                if (playerData == null)
                {
                    Debug.LogError("Find Not ArenaPlayer! userId:" + userId);
                }
                else
                {
                    FriendKnightData newData = new FriendKnightData();
                    newData.knightId = knightId;
                    newData.knightCode = code;
                    newData.knightLevel = knightLevel;
                    newData.weaponLevel = weaponLevel;
                    newData.equipCode1 = equipCode1;
                    newData.equipCode2 = equipCode2;
                    newData.equipCode3 = equipCode3;
                    newData.equipCode4 = equipCode4; 
                    newData.equipUpgrade1 = equipUpgrade1;
                    newData.equipUpgrade2 = equipUpgrade2;
                    newData.equipUpgrade3 = equipUpgrade3;
                    newData.equipUpgrade4 = equipUpgrade4;
                    newData.equipCode5 = equipCode5;
                    newData.equipUpgrade5 = equipUpgrade5;
                    newData.costumeCode1 = costumeCode1;
                    newData.costumeCode2 = costumeCode2;
                    newData.costumeCode3 = costumeCode3;
                    playerData.AddKnight(newData);
                }
            }

            // The redraw happens only when the arena panel object exists; otherwise the cache is
            // updated without any UI change.
            Transform panelArena2 = EvvafenStd.Singleton<UI_Control>.Instance.GetScriptObj(eGUISetID.Arena);
            if (panelArena2 != null)
            {
                panelArena2.GetComponent<UI_Arena>().DrawUI();
            }
        }
    }
}
