/*
 * Keeps the player's friend lists in encrypted local prefs and keeps them in step with the game
 * server, holding them in one FriendDataList with four lists (my friends, received, requested,
 * recommended). LoadData fills the lists from prefs, and LoadNetData refills them from a server
 * reply; SaveData writes every list back to prefs. Actions such as sending or receiving gifts,
 * friend requests and lookups either change the lists at once when offline, or send a GameAction
 * and change them in the matching Recv_ callback. A cached house-visit friend and its built
 * KnightPlayer are kept between calls until InitSelectFriend or ClearData resets them. A
 * registered UI_FriendMain, when one is set, is refreshed after each server-driven change.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using EvvafenStd;
using PrinoNia;
using PacketModel;

namespace TalvoLio
{
    // ファミリアイテムをセーブデータとサーバーに保持します。
    public class FriendManager : Singleton<FriendManager>
    {
        /// <summary>
        /// Gives UnSentPoint the same underlying value as defFriendlType.Receive, so the two can be
        /// compared after casting to int.
        /// </summary>
        public enum eDataType { UnSentPoint = defFriendlType.Receive }

        public FriendManager()
        {
            // Starts as not loaded, so the first LoadData reads prefs instead of returning early.
            bLoadData = false;

            // The list object is created once here and is never replaced: ClearData empties it but
            // keeps the same instance.
            friendData = new FriendDataList(50, 50, 50);
            ui_friendScript = null;
        }


        /// <summary>
        /// Set by LoadData, SetDefaultData, LoadNetData and SaveData, and cleared only by
        /// ClearData. LoadData uses it to skip a second read of prefs.
        /// </summary>
        public bool bLoadData { get; protected set; }

        public FriendDataList friendData { get; private set; }
        /// <summary>
        /// Set only through SetUIScript. Every refresh call checks it for null first, so the
        /// manager also works when no friend screen has been registered.
        /// </summary>
        UI_FriendMain ui_friendScript;


        // 家訪問で使用するデータです。
        BaseFriendData selectFriendData;
        /// <summary>
        /// Built in SetFriendUser from the server's knight data for the cached friend. It stays
        /// null until that reply arrives.
        /// </summary>
        KnightPlayer friendPlayer;

        // 初期化を行います。
        public void ClearData()
        {
            // Resets the in-memory lists and the house-visit cache, and drops the loaded flag so
            // the next LoadData reads prefs again. Prefs themselves are left untouched.
            friendData.Clear();


            InitSelectFriend();

            bLoadData = false;
        }


        // 初期化を行います。
        public void InitSelectFriend()
        {

            // Clearing both fields together makes the next SelectHouseFriend pick again, and makes
            // the next GetSelectFriendPlayer send a new info request.
            selectFriendData = null;


            friendPlayer = null;
        }


        // 家訪問で使用するファミリアを取得するためのメソッドです。
        // 外部依存を減らすために一度取得した情報を保持します。
        public BaseFriendData SelectHouseFriend()
        {
            // The result is cached. Once a friend is chosen, later calls return it even if its
            // useFriend flag has since changed. If no friend qualifies, the field stays null and
            // the list is scanned again on the next call.
            if (selectFriendData == null)
            {
                foreach (var item in friendData.m_ltMyFriend)
                {
                    // Picks the first friend in list order whose useFriend is false. For example,
                    // with flags [true, false, false] the second friend is chosen. An empty list,
                    // or one where every friend is used, gives null.
                    if (item.useFriend == false)
                    {
                        selectFriendData = item;
                        break;
                    }
                }
            }

            return selectFriendData;
        }

        public BaseFriendData GetSelectFriendData()
        {
            // Returns the cache only. Unlike SelectHouseFriend, it never chooses a friend.
            return selectFriendData;
        }

        public KnightPlayer GetSelectFriendPlayer()
        {
            // ネットワークモードなら裏でパケットを送る
            if (NetManager.Instance.IsNetworkPlay() == true)
            {

                // A request is sent only when no friend was selected yet. Once a selection exists,
                // this just returns whatever friendPlayer holds.
                if( selectFriendData == null)
                {
                    selectFriendData = SelectHouseFriend();

                    if (friendPlayer == null && selectFriendData != null)
                    {
                        // The request is asynchronous, so this call usually returns null.
                        // friendPlayer is filled later when Recv_FindFriendUser passes the reply
                        // to SetFriendUser.
                        Send_FindFriendInfo(selectFriendData.userId, 2);
                    }
                }

            }

            // Offline, nothing is requested, and the value comes only from an earlier
            // SetFriendUser.
            return friendPlayer;
        }

        // デフォルトの使用者データの作成とセーブを行います。
        public void SetDefaultData(bool _serverUpdate)
        {
            // Writes the version tag that LoadData checks, so the data saved below counts as
            // current on the next start.
            VersionManager.Instance.Save("friend_data_ver", "151005a");

            // 使用者データ
            Crypto.SetPrefsLong("friendGenerateIndex", 0);

            // 使用者データリセット
            this.ClearData();

            // 使用者データ保存
            this.SaveData(0, 0, 0);

            // Counts as loaded even though the lists are empty, which stops a later LoadData from
            // reading prefs again.
            bLoadData = true;
        }

        // 使用者の情報を読み込みます。
        // 現在保存されたデータが無い場合、初期データを作成して保存します。
        public void LoadData()
        {
            // Repeat calls are no-ops until ClearData resets the flag.
            if (this.IsLoadedData() == true)
            {
                return;
            }


            // A stored tag that does not match the expected value makes the stored list unusable.
            // Defaults are written and saved instead of parsing it.
            if (VersionManager.Instance.Check("friend_data_ver", "151005a") == false)
            {
                // バージョンが一致しない場合、デフォルトデータを設定します。
                SetDefaultData(false);
                return;
            }

            // Empties the lists before adding, so reading twice never creates duplicates.
            this.ClearData();

            Debug.Log("LoadData - frienditem data.");

            // 使用者情報読み込み
            {
                // Reads the single JSON string that SaveData writes with Newtonsoft.Json. An empty
                // string means nothing has been saved yet.
                string userInfoStr = Crypto.GetPrefsString("friend_data_list", string.Empty);

                List<BaseFriendData> dataList = new List<BaseFriendData>();
                if (userInfoStr.Length > 0)
                {
                    // Parsed with LitJson, so the JSON that Newtonsoft writes for BaseFriendData
                    // must map back to the same fields.
                    dataList = LitJson.JsonMapper.ToObject<List<BaseFriendData>>(userInfoStr);
                }

                for (short i = 0; i < dataList.Count; i++)
                {
                    BaseFriendData data = dataList[i];

                    // Each record goes through AddFriend, not NewFriend. Items from all four lists
                    // share one array, and their friendType field is what places them again.
                    friendData.AddFriend(data);
                }
            }


            bLoadData = true;
        }



        /// <summary>
        /// Copies the fixed fields of each server record into a new BaseFriendData and adds it with
        /// save type 0, so nothing is sent back to the server. An empty array adds nothing.
        /// </summary>
        void SetPacket_NewFriend(ActionResult[] pResultArray)
        {

            for (int j = 0; j < pResultArray.Length; j++)
            {
                ActionResult chilResults = pResultArray[j];

                BaseFriendData friendData = new BaseFriendData();
                friendData.userId = (int)chilResults["UserId"];
                friendData.friendType = (int)chilResults["FriendType"];
                friendData.strNickName = (string)chilResults["NickName"];
                friendData.iconIndex = (int)chilResults["IconIndex"];
                friendData.guildLevel = (int)chilResults["GuildLevel"];
                friendData.pvpPoint = (int)chilResults["PvpPoint"];
                friendData.loginDate = (long)chilResults["LoginDate"];
                friendData.knightJobType = (int)chilResults["KnightJobType"];
                friendData.knightLevel = (int)chilResults["KnightLevel"];

                // The three flags are optional in the reply. When an entry is null, the flag keeps
                // the default of a new BaseFriendData.
                if (chilResults["useFriend"] != null)
                {
                    friendData.useFriend = (bool)chilResults["useFriend"];
                }

                if (chilResults["sendItem"] != null)
                {
                    friendData.sendItem = (bool)chilResults["sendItem"];
                }

                if (chilResults["recvItem"] != null)
                {
                    friendData.recvItem = (bool)chilResults["recvItem"];
                }

                // The record is added according to its own FriendType, not according to which
                // child array it came from.
                NewFriend(friendData, 0);
            }
        }

        public void LoadNetData(ActionResult actionResult)
        {
            // A missing reply changes nothing and does not mark data as loaded.
            if (actionResult == null)
            {
                return;
            }


            if (this.IsLoadedData() == false)
            {
                // Prefs are loaded first, so lists that this reply does not clear keep their saved
                // contents.
                LoadData();
            }


            // A FriendType of 0 clears all four lists below. Any other value clears only the
            // matching list, and the other lists get the new records added to what they already
            // hold.
            int friendType = ((int)actionResult["FriendType"]);

            // 마이 패밀리 리스트
            {
                // Assumes Children_1 is present. Its length decides how many records are added.
                ActionResult[] pResultArray = (ActionResult[])actionResult["Children_1"];

                if ((friendType == 0) || (friendType == (int)FriendData.Type.MY_FRIEND))
                {
                    friendData.m_ltMyFriend.Clear();
                }

                SetPacket_NewFriend(pResultArray);
            }


            // 받기 패밀리 리스트
            {
                ActionResult[] pResultArray = (ActionResult[])actionResult["Children_2"];

                if ((friendType == 0) || (friendType == (int)FriendData.Type.RECEIVE))
                {
                    friendData.m_ltReceive.Clear();
                }

                SetPacket_NewFriend(pResultArray);
            }


            // 요청 패밀이 리스트 
            {
                ActionResult[] pResultArray = (ActionResult[])actionResult["Children_3"];

                if ((friendType == 0) || (friendType == (int)FriendData.Type.REQUEST))
                {
                    friendData.m_ltRequest.Clear();
                }

                SetPacket_NewFriend(pResultArray);
            }


            // 추천 패밀리 리스트
            {
                ActionResult[] pResultArray = (ActionResult[])actionResult["Children_4"];

                if ((friendType == 0) || (friendType == (int)FriendData.Type.RECOMMEND))
                {
                    friendData.m_ltRecommend.Clear();
                }

                SetPacket_NewFriend(pResultArray);
            }


            bLoadData = true;

            // Saves locally only: save type 0 makes Send_SaveData return without sending, so a
            // server reply is never echoed back.
            SaveData(0, 0, 0);

            if (ui_friendScript != null)
            {
                ui_friendScript.RefreshUI();
            }
        }

        public void SaveData(int _saveType, int _friendType, int _friendId)
        {
            // Flattens the lists in the order my friends, requests, received, recommended.
            // LoadData later places them again by each record's friendType.
            List<BaseFriendData> dataList = new List<BaseFriendData>();

            for (short i = 0; i < friendData.m_ltMyFriend.size; ++i)
            {
                BaseFriendData item = friendData.m_ltMyFriend[i];
                dataList.Add(item);
            }

            for (short i = 0; i < friendData.m_ltRequest.size; ++i)
            {
                BaseFriendData item = friendData.m_ltRequest[i];
                dataList.Add(item);
            }

            for (short i = 0; i < friendData.m_ltReceive.size; ++i)
            {
                BaseFriendData item = friendData.m_ltReceive[i];
                dataList.Add(item);
            }

            for (short i = 0; i < friendData.m_ltRecommend.size; ++i)
            {
                BaseFriendData item = friendData.m_ltRecommend[i];
                dataList.Add(item);
            }


            Debug.Log("SaveData - frienditem data.");

            // User Data Save
            {
                string key = "friend_data_list";
                // The whole list is rewritten each time, so the cost grows with the total number
                // of friends across all four lists.
                string value = Newtonsoft.Json.JsonConvert.SerializeObject(dataList);
                Crypto.SetPrefsString(key, value);
            }


            // Every call to SaveData in this file passes 0 as the save type, so these calls only
            // write prefs.
            Send_SaveData(_saveType, _friendType, _friendId);

            // Writing sets the loaded flag as well, so a save made before any load stops LoadData
            // from reading prefs later.
            bLoadData = true;
        }

        public bool Send_SaveData(int _saveType, int _friendType, int _friendId)
        {
            // Save type 0 means local only. It returns false and sends nothing.
            if (_saveType == 0)
            {
                return false;
            }

            CFriendPacket sendData = new CFriendPacket();
            sendData._saveType = _saveType;
            sendData._friendType = _friendType;

            // Type 100 sends full snapshots of the my-friend, received and request lists.
            // Recommended friends are not included.
            if (_saveType == 100)
            {
                for (int i = 0; i < friendData.m_ltMyFriend.size; ++i)
                {
                    CFriendData temp = friendData.m_ltMyFriend[i].NewFriendPacket();
                    sendData.friendList.Add(temp);
                }

                for (int i = 0; i < friendData.m_ltReceive.size; ++i)
                {
                    CFriendData temp = friendData.m_ltReceive[i].NewFriendPacket();
                    sendData.receiveList.Add(temp);
                }

                for (int i = 0; i < friendData.m_ltRequest.size; ++i)
                {
                    CFriendData temp = friendData.m_ltRequest[i].NewFriendPacket();
                    sendData.requestList.Add(temp);
                }
            }
            else if (_saveType == 2 || _saveType == 1 || _saveType == 3)
            {
                // Types 1 to 3 send one friend, looked up by type and id. If the friend is not in
                // memory, the call returns false before anything is sent.
                BaseFriendData friendData = GetFriend(_friendType, _friendId);
                if (friendData == null)
                {
                    return false;
                }

                CFriendData temp = friendData.NewFriendPacket();
                // A friend type that matches none of the three lists leaves all lists in the
                // packet empty, but the packet is still sent below.
                if (_friendType == (int)FriendData.Type.MY_FRIEND)
                {
                    sendData.friendList.Add(temp);
                }
                else if (_friendType == (int)FriendData.Type.RECEIVE)
                {
                    sendData.receiveList.Add(temp);
                }
                else if (_friendType == (int)FriendData.Type.REQUEST)
                {
                    sendData.requestList.Add(temp);
                }
            }


            // Any save type other than 0 reaches this line, including values outside 1 to 3 and
            // 100, which send only the two type fields. The third argument is passed as true, and
            // the reply is handled by NetGuild.Recv_SaveFriend.
            GameAction.Send(4010, new ActionParam(sendData), true, PrinoNia.NetGuild.Recv_SaveFriend);

            return true;
        }

        public bool IsLoadedData()
        {
            return bLoadData;
        }


        // 生成時の番号記録用
        public long GenerateItemIndex()
        {
            // Unity's integer Range excludes the upper bound, so results run from 1000000000 to
            // 1999999999. These fit in an int and are widened to long.
            int key = UnityEngine.Random.Range(1000000000, 2000000000);
            return key;
        }



        // 受取、送取の数を取得する
        public int GetCount(int _friendType)
        {
            // Both GetCount and GetMax pass the raw friend type through unchanged.
            return friendData.GetFriendCount(_friendType);
        }


        // 最大数を取得する
        public int GetMax(int _friendType)
        {
            return friendData.GetMax(_friendType);
        }


        



        // マイリストを取得する
        public BetterList<BaseFriendData> GetMyFriendList()
        {
            // Returns the list object kept in FriendDataList, so changes made to it by the caller
            // go straight into the stored data.
            return friendData.GetFriendList((int)FriendData.Type.MY_FRIEND);
        }

        // 指定のマイフレンドデータを取得
        public BaseFriendData GetMyFriend(int _index)
        {
            // Out-of-range indexes give null instead of throwing. Negative numbers and values
            // equal to size are both refused.
            if (_index < 0 || _index >= friendData.m_ltMyFriend.size)
            {
                return null;
            }

            return friendData.m_ltMyFriend[_index];
        }


        // 指定のマイフレンドデータを取得(key)
        public BaseFriendData GetMyFriendId(int _friendId)
        {
            return GetFriend((int)FriendData.Type.MY_FRIEND, _friendId);
        }


        // キーを検索して取得する
        public BaseFriendData GetFriend(int _friendType, int _friendId)
        {
            // The local variable hides the field, so this.friendData is needed to reach the list
            // object.
            BaseFriendData friendData = this.friendData.Find(_friendType, _friendId);

            return friendData;
        }


        // 指定するフレンドのナイトリストを返す
        public FriendKnightList FindKnightList(int _userId)
        {
            return friendData.FindKnightList(_userId);
        }


        // 指定するフレンドモンスターだけ返す
        public FriendKnightData GetKnightData(int _userId)
        {
            // Both wrappers ask FriendDataList for entry 0 of the user's knights.
            return friendData.GetKnightData(_userId, 0);
        }


        // 指定するフレンドモンスターだけ返す
        public KnightPlayer GetKnightPlayer(int _userId)
        {
            return friendData.GetKnightPlayer(_userId, 0);
        }



        // IDをつけてフレンドを追加する
        public bool NewFriend(BaseFriendData _newFriendData, int _saveType)
        {
            // The result is whatever FriendDataList.NewFriend returns. The save type is passed on
            // unchanged.
            bool isResult = friendData.NewFriend(_newFriendData, _saveType);
            return isResult;
        }


        // 適当なフレンドをランダムに作成する
        public bool NewRandomFriend(int friendType, int _saveType)
        {
            // Every random range below excludes its upper bound. seqNo runs from 1 to 9999, icon
            // from 1 to 30, guild level from 1 to 99, job type from 1 to 12, and knight level from
            // 1 to 119.
            int seqNo = UnityEngine.Random.Range(1, 10000);

            // The name joins the sequence number and a ten-digit random value, for example
            // "AIFriend_42_1234567890". This makes repeated names unlikely but not impossible.
            string nickName = "AIFriend_" + seqNo + "_" + GenerateItemIndex();
            int icon = UnityEngine.Random.Range(1, 31);
            int guildLevel = UnityEngine.Random.Range(1, 100);
            // The PvP points follow the guild level. For example, guild level 7 gives pvpMin 700
            // and pvpMax 800, so pvpPoint falls in 700 to 799.
            int pvpMin = guildLevel * 100;
            int pvpMax = pvpMin + 100;
            int pvpPoint = UnityEngine.Random.Range(pvpMin, pvpMax);
            long loginDate = EvvafenStd.Singleton<UserManager>.Instance.GetServerTimeTick();
            int knightJobType = UnityEngine.Random.Range(0, 12) + 1;
            int posibleMaxLevel = 120;
            int knightLevel = UnityEngine.Random.Range(1, posibleMaxLevel);



            // 新規にフレンド作成
            BaseFriendData newFriendData = new BaseFriendData();
            // A generated friend always has user id 0, so server-side commands that take a user id
            // cannot target it.
            newFriendData.userId = 0;
            newFriendData.friendType = friendType;
            newFriendData.strNickName = nickName;
            newFriendData.iconIndex = icon;
            newFriendData.guildLevel = guildLevel;
            newFriendData.pvpPoint = pvpPoint;
            newFriendData.loginDate = loginDate;
            newFriendData.knightJobType = knightJobType;
            newFriendData.knightLevel = knightLevel;
            newFriendData.useFriend = false;
            newFriendData.sendItem = false;
            newFriendData.recvItem = false;


            bool isResult = NewFriend(newFriendData, _saveType);
            return isResult;
        }



        public bool DeleteFriend(int friendType, int friendId, int _saveType)
        {
            bool result = false;

            // The result comes from DelFriend unchanged. Local lookups, searches and deletes all
            // go by friend type plus id.
            result = friendData.DelFriend(friendType, friendId, _saveType);

            return result;
        }

        public bool Send_RefreshFriendInfo(int friendType)
        {
            ActionParam actionParam = new ActionParam();

            actionParam["FriendType"] = friendType;

            // Always returns true. The request is handed to GameAction, and its reply goes to
            // NetGuild.Recv_LoadFriend.
            GameAction.Send(2010, actionParam, true, PrinoNia.NetGuild.Recv_LoadFriend);

            return true;
        }

        public bool SendBreadTo(int _friendIndex)
        {
            // Reads the list through Instance. The guards refuse a bad index, an empty slot, or a
            // friend that already has a gift sent.
            if (_friendIndex < 0 || _friendIndex >= Instance.friendData.m_ltMyFriend.size)
            {
                return false;
            }

            BaseFriendData friendData = Instance.friendData.m_ltMyFriend[_friendIndex];
            if (friendData == null)
            {
                return false;
            }

            if (friendData.sendItem == true)
            {
                return false;
            }

            // Online, the flag is not set here. Recv_UpdateFriend sets it for request type 1 once
            // the server confirms, and the return value only reports that a request was sent.
            if (NetManager.Instance.IsNetworkPlay() == true)
            {
                return Send_FriendCommand(1, friendData.userId);
            }

            // Offline, the gift is marked right away and saved to prefs only.
            friendData.sendItem = true;
            SaveData(0, (int)FriendData.Type.MY_FRIEND, friendData.userId);

            return true;
        }



        public bool SendBreadAll()
        {
            int count = 0;


            for (int j = 0; j < friendData.m_ltMyFriend.size; ++j)
            {
                BaseFriendData friendData = this.friendData.m_ltMyFriend[j];
                if (friendData.sendItem == false)
                {
                    ++count;
                }
            }


            // The first pass only counts. If every friend already has sendItem set, or the list is
            // empty, it returns false without any request.
            if (count <= 0)
            {
                return false;
            }


            if (NetManager.Instance.IsNetworkPlay() == true)
            {
                // One command with friend id 0 covers every friend. The server's reply is handled
                // as request type 2 in Recv_UpdateFriend.
                return Send_FriendCommand(2, 0);
            }


            // Offline path: marks every unsent friend and then saves once after the loop.
            for (int j = 0; j < friendData.m_ltMyFriend.size; ++j)
            {
                BaseFriendData friendData = this.friendData.m_ltMyFriend[j];
                if (friendData.sendItem == false)
                {
                    friendData.sendItem = true;
                }
            }


            SaveData(0, (int)FriendData.Type.MY_FRIEND, 0);


            return true;
        }


        // 指定のパッケージからファミリアを受け取る
        public bool RecvBreadTo(int _friendIndex)
        {
            if (_friendIndex < 0 || _friendIndex >= Instance.friendData.m_ltMyFriend.size)
            {
                return false;
            }

            BaseFriendData friendData = Instance.friendData.m_ltMyFriend[_friendIndex];
            if (friendData == null)
            {
                return false;
            }

            // Only a friend whose recvItem is true has anything to collect.
            if (friendData.recvItem == false)
            {
                return false;
            }

            if (NetManager.Instance.IsNetworkPlay() == true)
            {
                return Send_FriendCommand(3, friendData.userId);
            }

            // Receiving needs the server. Offline this always returns false and changes nothing.
            return false;
        }

        // 全パッケージのファミリアを受け取る
        public bool RecvBreadAll()
        {
            int count = 0;


            for (int j = 0; j < friendData.m_ltMyFriend.size; ++j)
            {
                BaseFriendData friendData = this.friendData.m_ltMyFriend[j];
                if (friendData.recvItem == true)
                {
                    ++count;
                }
            }


            if (count <= 0)
            {
                return false;
            }


            if (NetManager.Instance.IsNetworkPlay() == true)
            {
                // As with RecvBreadTo, the flags are cleared only in Recv_UpdateFriend, and
                // offline play returns false.
                return Send_FriendCommand(4, 0);
            }


            return false;
        }


        // 操作タイプ毎に指定している値を受け取って、対象のリストにプレイヤーを操作を行います。
        public bool Send_RequestFriend(int reqType, int destUserId, int friendType)
        {
            ActionParam actionParam = new ActionParam();

            // Sends the local user id as the source and the target user and list type as the
            // destination. The reply's ReqType and DestUserId decide what Recv_RequestFriend
            // changes.
            actionParam["reqType"] = reqType;
            actionParam["SrcUserId"] = Singleton<TalvoLio.UserManager>.Instance.UserId;
            actionParam["DestUserId"] = destUserId;
            actionParam["DestFriendType"] = friendType;

            GameAction.Send(2102, actionParam, true, Recv_RequestFriend);


            return true;
        }

        // 操作タイプ毎に指定している値を受け取って、対象のリストにプレイヤーを操作を行います。
        public void Recv_RequestFriend(eNetReceiveType type, GameAction gameAction)
        {
            ActionResult responseData = gameAction.GetResponseData();

            // Any non-zero result code leaves every list and the UI unchanged, and nothing is
            // shown.
            int result_Code = (int)responseData["resultCode"];
            if (result_Code != 0)
            {
                return;
            }


            // リクエストの種類
            int reqType = (int)responseData["ReqType"];
            // リクエスト元のユーザーID
            int userId = (int)responseData["SrcUserId"];
            // 操作対象のユーザーID
            int opUserId = (int)responseData["DestUserId"];
            int newUserId = (int)responseData["UserId"];
            // フレンドタイプ
            int friendType = (int)responseData["FriendType"];
            // Each branch first removes the target user by DestUserId from one list. The add only
            // happens when the reply's UserId is non-zero.
            if (reqType == 1)
            {
                // 友達追加
                DeleteFriend((int)FriendData.Type.RECOMMEND, opUserId, 0);
                if (newUserId != 0)
                {
                    BaseFriendData friendData = new BaseFriendData();
                    friendData.userId = (int)responseData["UserId"];
                    // The new entry is created with friend type 2. Its other fields are copied
                    // from the same reply.
                    friendData.friendType = 2;
                    friendData.strNickName = (string)responseData["NickName"];
                    friendData.iconIndex = (int)responseData["IconIndex"];
                    // Icon indexes of 0 or below become 1. For example, an icon value of -1 from
                    // the server is stored as 1.
                    if (friendData.iconIndex <= 0)
                    {
                        friendData.iconIndex = 1;
                    }
                    friendData.guildLevel = (int)responseData["GuildLevel"];
                    friendData.pvpPoint = (int)responseData["PvpPoint"];
                    friendData.loginDate = (long)responseData["LoginDate"];
                    friendData.knightJobType = (int)responseData["KnightJobType"];
                    friendData.knightLevel = (int)responseData["KnightLevel"];

                    NewFriend(friendData, 0);
                }
            }
            else if (reqType == 2)
            {
                // 友達リクエストを取り消す
                DeleteFriend((int)FriendData.Type.REQUEST, opUserId, 0);
            }
            else if (reqType == 3)
            {
                // 受け取ったフレンドリクエストを処理する
                DeleteFriend((int)FriendData.Type.RECEIVE, opUserId, 0);
                if (newUserId != 0)
                {
                    BaseFriendData friendData = new BaseFriendData();
                    friendData.userId = (int)responseData["UserId"];
                    // This branch gives the new entry friend type 1, unlike the type 2 used for
                    // request type 1.
                    friendData.friendType = 1;
                    friendData.strNickName = (string)responseData["NickName"];
                    friendData.iconIndex = (int)responseData["IconIndex"];
                    if (friendData.iconIndex <= 0)
                    {
                        friendData.iconIndex = 1;
                    }
                    friendData.guildLevel = (int)responseData["GuildLevel"];
                    friendData.pvpPoint = (int)responseData["PvpPoint"];
                    friendData.loginDate = (long)responseData["LoginDate"];
                    friendData.knightJobType = (int)responseData["KnightJobType"];
                    friendData.knightLevel = (int)responseData["KnightLevel"];

                    NewFriend(friendData, 0);
                }
            }
            else if (reqType == 4)
            {
                // フレンドを削除する
                DeleteFriend(friendType, opUserId, 0);
            }
            else
            {
                // Unknown request types return here, so they skip both the UI refresh and the
                // message below.
                return;
            }

            if (ui_friendScript != null)
            {
                // Refreshes only when the friend screen is active in the hierarchy. A registered
                // screen that is hidden is left as it is.
                if (ui_friendScript.gameObject.activeInHierarchy == true)
                {
                    ui_friendScript.RefreshUI();
                }
            }


            // Whenever the chat UI is open, every handled request type shows the "errorMsg_801"
            // message.
            if (Singleton<UI_Control>.Instance.IsOpenUI(eGUISetID.Chatting) == true)
            {
                GameManager.Instance.SimpleError("errorMsg_801");
            }
        }


        /// <summary>
        /// Clears sendItem for every friend in my list and then saves locally. No request is sent
        /// to the server.
        /// </summary>
        public void InitSendBreadAll()
        {
            for (int j = 0; j < friendData.m_ltMyFriend.size; ++j)
            {
                BaseFriendData friendData = this.friendData.m_ltMyFriend[j];
                if (friendData.sendItem == true)
                {
                    friendData.sendItem = false;
                }
            }


            SaveData(0, (int)FriendData.Type.MY_FRIEND, 0);
        }

        public void SetUIScript(UI_FriendMain _script)
        {
            // Pass null to stop refresh calls when the screen goes away. The manager does not
            // watch the object's lifetime itself.
            ui_friendScript = _script;
        }


        public void Recv_FindUserNickname(eNetReceiveType type, GameAction gameAction)
        {
            ActionResult responseData = gameAction.GetResponseData();

            int result_Code = (int)responseData["resultCode"];
            if (result_Code != 0)
            {
                return;
            }



            // 新規にフレンド作成
            BaseFriendData newFriendData = new BaseFriendData();
            newFriendData.userId = (int)responseData["UserId"];
            // Search results are stored as a separate NICK_NAME entry with save type 0, so they
            // are not sent to the server.
            newFriendData.friendType = (int)FriendData.Type.NICK_NAME;
            newFriendData.strNickName = (string)responseData["NickName"];
            newFriendData.iconIndex = (int)responseData["IconIndex"];
            if (newFriendData.iconIndex <= 0)
            {
                newFriendData.iconIndex = 1;
            }
            newFriendData.guildLevel = (int)responseData["GuildLevel"];
            newFriendData.pvpPoint = (int)responseData["PvpPoint"];
            newFriendData.loginDate = (long)responseData["LoginDate"];
            newFriendData.knightJobType = (int)responseData["KnightJobType"];
            newFriendData.knightLevel = (int)responseData["KnightLevel"];

            NewFriend(newFriendData, 0);


            if (ui_friendScript != null)
            {
                ui_friendScript.RefreshUI();
            }
        }


        // フレンドユーザー情報の送受信
        public bool Send_FriendCommand(int reqType, int friendUserId)
        {
            ActionParam actionParam = new ActionParam();

            actionParam["reqType"] = reqType;
            actionParam["friendUserId"] = friendUserId;
            Debug.Log("reqType" + reqType);
            Debug.Log("friendUserId" + friendUserId);

            // Request types 1 to 4 are sent by the gift methods above. The reply, including type
            // 5, is handled in Recv_UpdateFriend.
            GameAction.Send(2103, actionParam, true, Recv_UpdateFriend);

            return true;
        }

        public void Recv_UpdateFriend(eNetReceiveType type, GameAction gameAction)
        {
            ActionResult responseData = gameAction.GetResponseData();
            int result_Code = (int)responseData["resultCode"];
            if (result_Code != 0)
            {
                return;
            }


            // FriendId is matched against my-friend entries. ResultCoin is applied only when it is
            // non-zero.
            int reqType = (int)responseData["ReqType"];
            int friendId = (int)responseData["FriendId"];
            int resultCoin = (int)responseData["ResultCoin"];

            Debug.Log("reqType" + reqType);
            Debug.Log("FriendId" + friendId);


            if (reqType == 1)
            {
                // フレンドにパッケージを送る
                BaseFriendData friend = GetMyFriendId(friendId);
                // If the friend is unknown here, nothing is marked, but the screen is still
                // refreshed.
                if (friend != null)
                {
                    friend.sendItem = true;
                    this.SaveData(0, (int)FriendData.Type.MY_FRIEND, friendId);
                }

                if (ui_friendScript != null)
                {
                    ui_friendScript.RefreshUI_Simple();
                }
            }
            else if (reqType == 2)
            {
                // フレンド全員にパッケージを送る
                int count = 0;
                for (int j = 0; j < friendData.m_ltMyFriend.size; ++j)
                {
                    BaseFriendData item = this.friendData.m_ltMyFriend[j];
                    if (item.sendItem == false)
                    {
                        item.sendItem = true;
                        ++count;
                    }
                }

                // Saves only when at least one flag changed, so a repeat reply does not rewrite
                // prefs.
                if (count > 0)
                {
                    SaveData(0, (int)FriendData.Type.MY_FRIEND, 0);
                }

                if (ui_friendScript != null)
                {
                    ui_friendScript.RefreshUI();
                }
            }
            // ここからは受け取る側の処理
            else if (reqType == 3)
            {
                // フレンドからパッケージを受け取る
                BaseFriendData friend = GetMyFriendId(friendId);
                // The recvItem check makes a duplicate reply for the same friend a no-op, with no
                // second charge and no coin change.
                if (friend != null && friend.recvItem == true)
                {
                    friend.recvItem = false;
                    this.SaveData(0, (int)FriendData.Type.MY_FRIEND, friendId);

                    // One item is credited per friend received. When the server returns a coin
                    // total, it is then applied with SetCoin.
                    Singleton<GuildManager>.Instance.ChargeMoney(3,
                        1, true, 0);

                    // A ResultCoin of 0 is taken as "no value", so a real total of 0 would not be
                    // applied.
                    if (resultCoin != 0)
                    {
                        Singleton<GuildManager>.Instance.SetCoin(resultCoin, 0);
                    }
                }

                if (ui_friendScript != null)
                {
                    ui_friendScript.RefreshUI_Simple();
                }
            }
            else if (reqType == 4)
            {
                // フレンド全員からパッケージを受け取る
                int count = 0;
                for (int j = 0; j < friendData.m_ltMyFriend.size; ++j)
                {
                    BaseFriendData item = this.friendData.m_ltMyFriend[j];
                    if (item.recvItem == true)
                    {
                        item.recvItem = false;
                        ++count;
                    }
                }


                // The amount equals the number of flags cleared. For example, three friends with
                // recvItem true give ChargeMoney(3, 3, true, 0), then one save.
                if (count > 0)
                {
                    Singleton<GuildManager>.Instance.ChargeMoney(3,
                        count, true, 0);

                    if (resultCoin != 0)
                    {
                        Singleton<GuildManager>.Instance.SetCoin(resultCoin, 0);
                    }

                    SaveData(0, (int)FriendData.Type.MY_FRIEND, 0);
                }

                if (ui_friendScript != null)
                {
                    ui_friendScript.RefreshUI();
                }
            }
            else if (reqType == 5)
            {
                BaseFriendData friend = GetMyFriendId(friendId);
                if (friend != null)
                {
                    // Marks the friend as used so a later SelectHouseFriend scan skips it. It
                    // saves only when the flag actually changes from false to true.
                    if (!friend.useFriend)
                    {
                        friend.useFriend = true;

                        SaveData(0, (int)FriendData.Type.MY_FRIEND, 0);
                    }
                }

                if (ui_friendScript != null)
                {
                    ui_friendScript.RefreshUI_Simple();
                }
            }
            else
            {
                return;
            }
        }

        // フレンドユーザー情報の送受信
        public void Send_FindFriendInfo (int _userId, int _knightDataType)
        {
            ActionParam actionParam = new ActionParam();

            actionParam["friendUserId"] = _userId;
            actionParam["friendNickName"] = "";

            // Lookup by user id: the nickname field is sent empty, and the knight data type is
            // passed on as given (GetSelectFriendPlayer uses 2).
            actionParam["RequestType"] = 1;
            actionParam["KnightDataType"] = _knightDataType;

            // The reply goes through Recv_FindFriendUser into SetFriendUser, which is what fills
            // friendPlayer.
            GameAction.Send(2101, actionParam, true, Recv_FindFriendUser);
        }

        public void Recv_FindFriendUser(eNetReceiveType type, GameAction gameAction)
        {
            ActionResult responseData = gameAction.GetResponseData();

            int result_Code = (int)responseData["resultCode"];
            if (result_Code != 0)
            {
                return;
            }


            SetFriendUser(responseData);
        }


        private bool SetFriendUser(ActionResult actionResult )
        {
            // Checks the result code again, so the method can be called directly on any reply.
            int result_Code = (int)actionResult["resultCode"];
            if (result_Code != 0)
            {
                return false;
            }


            int userId = (int)actionResult["UserId"];
            int friendType = (int)actionResult["FriendType"];
            string nickName = (string)actionResult["NickName"];
            int iconIndex = (int)actionResult["IconIndex"];
            int guildLevel = (int)actionResult["GuildLevel"];
            int pvpPoint = (int)actionResult["PvpPoint"];
            long loginDate = (long)actionResult["LoginDate"];
            int knightJobType = (int)actionResult["KnightJobType"];
            int knightLevel = (int)actionResult["KnightLevel"];


            // 取得したUserIDが無い場合は記録できません
            if (userId == 0)
            {
                return false;
            }


            // Only a friend already in my-friend list is updated. Unknown users are ignored, and
            // the nickname and friendType are not overwritten.
            BaseFriendData friendData = GetFriend((int)FriendData.Type.MY_FRIEND, userId);
            if (friendData == null)
            {
                return false;
            }


            // フレンドユーザーのデータ更新
            friendData.iconIndex = iconIndex;
            friendData.guildLevel = guildLevel;
            friendData.pvpPoint = pvpPoint;
            friendData.loginDate = loginDate;
            friendData.knightJobType = knightJobType;
            friendData.knightLevel = knightLevel;



            // フレンドユーザーのナイトデータ登録
            {
                ActionResult[] pResultArray = (ActionResult[])actionResult["Children_1"];



                // The profile fields above are already updated when an empty knight array returns
                // false. In that case friendPlayer is not rebuilt.
                if (pResultArray.Length <= 0)
                {
                    return false;
                }

                FriendKnightList lstKnightData = FindKnightList(userId);
                if (lstKnightData == null)
                {
                    return false;
                }


                // Resizes the stored knight list to the number of records in the reply before
                // filling it, so the list matches the server count.
                if (lstKnightData.GetMax() != pResultArray.Length)
                {
                    lstKnightData.SetMax(pResultArray.Length);
                }


                int maxSize = lstKnightData.GetMax();



                // Each record is copied field by field into a new FriendKnightData and handed to
                // SetKnight, in the order the server sent them.
                for (int j = 0; j < pResultArray.Length; j++)
                {
                    ActionResult chilResults = pResultArray[j];

                    long knightId = (long)chilResults["knightID"];

                    int knightCode = (int)chilResults["Code"];

                    // 名前
                    string strName = (string)chilResults["Name"];


                    // レベル
                    int level = (int)chilResults["knightLevel"];


                    int weaponLv = (int)chilResults["weaponLevel"];


                    // 防具
                    int equipCode1 = (int)chilResults["equipCode1"];
                    int equipCode2 = (int)chilResults["equipCode2"];
                    int equipCode3 = (int)chilResults["equipCode3"];
                    int equipCode4 = (int)chilResults["equipCode4"];
                    // 防具の強化レベル
                    int equipUpgrade1 = (int)chilResults["equipUpgrade1"];
                    int equipUpgrade2 = (int)chilResults["equipUpgrade2"];
                    int equipUpgrade3 = (int)chilResults["equipUpgrade3"];
                    int equipUpgrade4 = (int)chilResults["equipUpgrade4"];



                    // 神
                    int equipCode5 = (int)chilResults["equipCode5"];
                    int equipUpgrade5 = (int)chilResults["equipUpgrade5"];


                    int costumeCode1 = (int)chilResults["costumeCode1"];
                    int costumeCode2 = (int)chilResults["costumeCode2"];
                    int costumeCode3 = (int)chilResults["costumeCode3"];



                    FriendKnightData knightData = new FriendKnightData();
                    knightData.knightId = knightId;
                    knightData.knightCode = knightCode;

                    knightData.knightLevel = level;
                    knightData.weaponLevel = weaponLv;


                    knightData.equipCode1 = equipCode1;
                    knightData.equipCode2 = equipCode2;
                    knightData.equipCode3 = equipCode3;
                    knightData.equipCode4 = equipCode4;

                    knightData.equipUpgrade1 = equipUpgrade1;
                    knightData.equipUpgrade2 = equipUpgrade2;
                    knightData.equipUpgrade3 = equipUpgrade3;
                    knightData.equipUpgrade4 = equipUpgrade4;


                    // 神
                    knightData.equipCode5 = equipCode5;
                    knightData.equipUpgrade5 = equipUpgrade5;


                    knightData.costumeCode1 = costumeCode1;
                    knightData.costumeCode2 = costumeCode2;
                    knightData.costumeCode3 = costumeCode3;

                    lstKnightData.SetKnight(knightData);
                }
            }






            // Loads the knights only when a "Player" tagged object with a Cha_Control_House
            // component exists. Otherwise friendPlayer is left unchanged and the method still
            // returns true.
            GameObject playerObj = GameObject.FindWithTag("Player");
            Cha_Control_House ctrlPlayer = (playerObj != null) ? playerObj.GetComponent<Cha_Control_House>() : null;
            if (ctrlPlayer != null)
            {
                // The player is built for the cached house-visit friend in selectFriendData, not
                // from the userId read above. The house controller then loads that player's
                // knights.
                friendPlayer = GetKnightPlayer(selectFriendData.userId);
                ctrlPlayer.LoadFriendKnights(friendPlayer);
            }

            return true;
        }


        public void SortMyFriendLevelDesc()
        {
            // Passes sort mode 1 for the my-friend list. The sorting itself is done inside
            // FriendDataList.SetSortFriend.
            friendData.SetSortFriend((int)FriendData.Type.MY_FRIEND, 1);
        }


        public void SortMyFriendLoginTimeAsc()
        {
            // Same call with sort mode 2. Both sort methods change only the my-friend list and do
            // not save.
            friendData.SetSortFriend((int)FriendData.Type.MY_FRIEND, 2);
        }
    }
}
