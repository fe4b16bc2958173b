/*
 * Keeps the signed-in user's state as a singleton: credentials and auth token, user id and
 * nickname, login state, service type, GM level, server clock offset and purchase records.
 * Construction runs Clear, which resets the fields, reloads the saved account from PlayerPrefs and
 * then takes the service type from the GameSetup resource. The user id and nickname are read and
 * written through Crypto, keyed by the user id. Setters write PlayerPrefs only when their save
 * flag is true, while SaveLocal writes every persisted field at once. Purchases match by the
 * asset's innate number, and GMC_ methods send GM commands only for Master users.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using LitJson;
using static GM;
using GameAsset;
using EvvafenStd;
using PrinoNia;

namespace TalvoLio
{
    // ==========================================================================
    // 유저 관리
    public class UserManager : Singleton<UserManager>
    {
        /// <summary>
        /// One purchase record holding an asset ID and its last-buy and reward dates. The list of
        /// records lives only in memory and Init replaces it.
        /// </summary>
        public class BillingItemBuyInfo
        {
            public int AssetID;
            public DateTime LastBuyDate; // 구매후 처음의 리셋일을 적는다.
            public DateTime RewardDate;     // 구독시에 보상받은 시간
        }

        public int AccountType { get; private set; }
        public string LoginAuthToken { get; private set; } // 인증 토큰
        public string AccountName { get; private set; }
        public string Password { get; private set; }
        public int UserId { get; private set; }
        public string NickName { get; private set; }
        public int m_LoginState { get; private set; }
        public int m_ServiceType { get; set; }
        public int m_SelectServiceType { get; set; }
        public GMLv m_GmLv { get; set; }

        public int ServerID { get; set; }
        public string ServerHost { get; set; }

        public int m_AccountLink { get; set; }

        public int m_ChannelID { get; set; }

        /// <summary>
        /// Server time received at login and the local clock at that moment; GetServerTime derives
        /// the current server time from this pair.
        /// </summary>
        public DateTime m_ServerDateTime { get; set; }
        public DateTime m_LocalLoginTime { get; set; }

        private List<BillingItemBuyInfo> _billingItemBuyItemInfo = new List<BillingItemBuyInfo>();

        // ========================================================================
        // 초기화
        public UserManager()
        {
            // The singleton constructor reads PlayerPrefs and the GameSetup resource, so
            // GameManager.Instance must be reachable when UserManager is first created.
            Clear();
        }

        public void Clear()
        {
            // Order matters. Init resets every field, LoadLocal then overwrites the saved account
            // fields, and LoadSetup last replaces the service type that Init set to 0.
            Init();
            LoadLocal();

            LoadSetup();
        }

        public void Init()
        {
            AccountType = 0;
            LoginAuthToken = string.Empty;
            AccountName = string.Empty;
            Password = string.Empty;
            UserId = 0;
            NickName = string.Empty;
            m_LoginState = 0;
            m_ServiceType = 0;
            m_SelectServiceType = 0;
            m_GmLv = GMLv.None;
            ServerID = 0;
            ServerHost = string.Empty;

            m_AccountLink = 0;

            // The channel defaults to 1, not 0.
            m_ChannelID = 1;

            m_ServerDateTime = DateTime.MinValue;
            m_LocalLoginTime = DateTime.MinValue;

            _billingItemBuyItemInfo = new List<BillingItemBuyInfo>();
        }

        public void SetChannelID(int _id)
        {
            m_ChannelID = _id;
        }

        public void SetServerHost(string _serverUrl)
        {
            ServerHost = _serverUrl;
        }

        public bool IsLogined()
        {
            return (m_LoginState == (int)UserDefine.LoginState.LS_LOGINED) ? true : false;
        }

        public void LoadSetup()
        {
            // 다음번 로컬 실행을 위하여 기본값 다시 셋팅해준다

            string type = GetGameSetupString("ServiceTypeName");
            // An empty result from a missing resource or empty JSON keeps the current service
            // type. An unrecognized name also keeps it, because SetServiceType(string) then
            // returns false and changes nothing.
            if (type.Length > 0)
            {
                // 서비스 타입 다시 셋팅
                SetServiceType(type);
            }

        }

        public string GetGameSetupString(string _key)
        {

            // The GameSetup script is fetched and parsed again on every call; nothing is cached.
            string text = GameManager.Instance.GetResourceText("Script/GameSetup");
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            JsonData jsonSetup = JsonMapper.ToObject(text);
            if (jsonSetup.Count <= 0)
            {
                return string.Empty;
            }

            // The value comes back through ToString, so a non-string JSON value is returned as its
            // text form.
            return jsonSetup[_key].ToString();
        }

        // 인증코드, 계정이름, 비밀번호를 불러온다
        public void LoadLocal()
        {
            AccountType = PlayerPrefs.GetInt("s_AccountType");
            LoginAuthToken = PlayerPrefs.GetString("g_LoginAuthToken");
            AccountName = PlayerPrefs.GetString("g_AccountName");
            Password = PlayerPrefs.GetString("g_PassportPwd");

            // 유저 PK는 어뷰징 방지를 위하여 암호화키로 암호화시켜서 저장한다.
            UserId = Crypto.GetPrefsInt("m_UserId", 0);

            // UserId is read before the key is chosen. The key becomes the user id text, or the
            // default key when no positive id is stored. NickName is read afterwards under that
            // key, so each user has a separately keyed nickname.
            if (UserId > 0)
            {
                Crypto.SetCryptoKey(UserId.ToString());
            }
            else
            {
                Crypto.SetDefaultKey();
            }
            NickName = Crypto.GetPrefsString("m_NickName", string.Empty);
        }

        public void SaveLocal()
        {
            // Writes every persisted field regardless of the save flags the setters were given.
            // The billing list is not saved.
            PlayerPrefs.SetInt("s_AccountType", AccountType);
            PlayerPrefs.SetString("g_LoginAuthToken", LoginAuthToken);
            PlayerPrefs.SetString("g_AccountName", AccountName);
            PlayerPrefs.SetString("g_PassportPwd", Password);

            Crypto.SetPrefsInt("m_UserId", UserId);
            Crypto.SetPrefsString("m_NickName", NickName);
        }

        public void CreateLocalUser()
        {
            // Only the account name is written at once, although SaveLocal below writes the
            // password and all other fields anyway. The nickname is read back under the current
            // crypto key, and UserId 0 is what gets saved.
            SetAccountName("Z1000", true);
            SetPassword("0000", false);
            UserId = 0;
            string keyString = Crypto.GetPrefsString("m_NickName", string.Empty);
            SetNickName(keyString, false);
            SaveLocal();
        }

        public void SetAccountName(string _name, bool _save = false)
        {
            AccountName = _name;
            if (_save == true)
            {
                PlayerPrefs.SetString("g_AccountName", AccountName);
            }
        }

        public void SetPassword(string _pass, bool _save = false)
        {
            Password = _pass;
            if (_save == true)
            {
                PlayerPrefs.SetString("g_PassportPwd", Password);
            }
        }

        public bool SetUserId(int _userId, bool _save)
        {
            // A zero or unchanged id returns false and leaves the crypto key as it was; true means
            // both the id and the key changed.
            if (_userId == 0 || UserId == _userId)
                return false;

            UserId = _userId;

            // 유저 pk 로 암호화키 셋팅
            Crypto.SetCryptoKey(_userId.ToString());

            // With save, the id is written after the key switch, and LoadLocal then reloads all
            // stored account fields. This also replaces the token, name, password and NickName
            // with their stored values.
            if (_save)
            {
                Crypto.SetPrefsInt("m_UserId", UserId);

                // 유저별로 별도로 계정저장하기 위하여 새로고침
                LoadLocal();
            }
            return true;
        }

        public string GetNickNameMax(int _max)
        {
            string ret = NickName;
            if (ret.Length > _max)
            {
                // Example: NickName "Warrior" with _max 4 gives "Warr..". The result can be up to
                // _max + 2 characters long.
                ret = NickName.Substring(0, _max) + "..";
            }
            return ret;
        }

        public void SetNickName(string _name, bool _save)
        {
            NickName = _name;
            if (_save == true)
            {
                Crypto.SetPrefsString("m_NickName", NickName);
            }
        }

        public void SetLoginState(int _state)
        {
            m_LoginState = _state;
        }

        public void SetAccountType(int _accountType, bool _save)
        {
            AccountType = _accountType;
            if (_save == true)
            {
                PlayerPrefs.SetInt("s_AccountType", AccountType);
            }
        }

        public bool HasLoginAuthToken()
        {
            // Account types 0 and 4 report no token even when one is stored.
            if (AccountType == 0 || AccountType == 4)
            {
                return false;
            }

            if (string.IsNullOrEmpty(LoginAuthToken))
                return false;

            return true;
        }

        public void SetLoginAuthToken(string _token, bool _save)
        {
            LoginAuthToken = _token;
            if (_save == true)
            {
                PlayerPrefs.SetString("g_LoginAuthToken", _token);
            }
        }

        public void AddBillingItem(int inAssetID, DateTime inBuyDate, DateTime inRewardDate)
        {
            // Lookup is by innate number. Buying a different asset ID that shares an innate number
            // updates the existing record's dates and keeps its original AssetID.
            BillingItemBuyInfo buyInfo = FindBillingBuyItem(inAssetID);
            if (buyInfo == null)
            {
                _billingItemBuyItemInfo.Add(new BillingItemBuyInfo { AssetID = inAssetID, LastBuyDate = inBuyDate, RewardDate = inRewardDate });
            }
            else
            {
                buyInfo.LastBuyDate = inBuyDate;
                buyInfo.RewardDate = inRewardDate;
            }
        }
        public void UpdateBillingItemRewardDate(int inAssetID,  DateTime inRewardDate)
        {
            BillingItemBuyInfo buyInfo = FindBillingBuyItem(inAssetID);
            // Nothing happens when no matching record exists.
            if (buyInfo != null)
            {
                buyInfo.RewardDate = inRewardDate;
            }
        }

        public bool GetBillingItemBuyDate(int inAssetID, ref DateTime refBuyTime)
        {
            // When nothing matches, this returns false and refBuyTime keeps the caller's value.
            BillingItemBuyInfo buyInfo = FindBillingBuyItem(inAssetID);
            if (buyInfo != null)
            {
                refBuyTime = buyInfo.LastBuyDate;
                return true;
            }
            return false;
        }
        // 수량이 잇는(플렛폼 중계 상품이 잇음) 타입은 asset의 이노이드번호의  끗수를 제외한 값이 일치하는지 본다.
        public BillingItemBuyInfo FindBillingBuyItem(int inAssetID)
        {
            // An asset unknown to AssetManager yields null even if a record with that exact ID
            // exists. Records whose own asset can no longer be found are skipped, and the first
            // record with an equal innate number is returned.
            AssetBillingItem asset = AssetManager.Instance.BillingItem.FindID(inAssetID);
            if (asset == null)
                return null;

            foreach (BillingItemBuyInfo info in _billingItemBuyItemInfo)
            {
                AssetBillingItem loopAsset = AssetManager.Instance.BillingItem.FindID(info.AssetID);
                if (loopAsset == null)
                    continue;

                if (loopAsset._innateNumber == asset._innateNumber)
                    return info;
            }

            return null;
        }

        public bool IsBuyBillingItem(int inAssetID)
        {
            // Uses the same matching rule as FindBillingBuyItem, so the answer equals whether that
            // lookup is non-null.
            AssetBillingItem asset = AssetManager.Instance.BillingItem.FindID(inAssetID);
            if (asset == null)
                return false;

            foreach( BillingItemBuyInfo info in _billingItemBuyItemInfo)
            {
                AssetBillingItem loopAsset = AssetManager.Instance.BillingItem.FindID(info.AssetID);
                if (loopAsset == null)
                    continue;

                if (loopAsset._innateNumber == asset._innateNumber)
                    return true;
            }

            return false;
        }

        public bool IsBuyBillingItemToMonth(int inAssetID)
        {
            BillingItemBuyInfo info = FindBillingBuyItem(inAssetID);
            if (info == null)
                return false;

            // Uses the local DateTime.Now rather than GetServerTime. The result is true only when
            // the last buy date falls in the current calendar year and month, so a purchase from
            // the previous month returns false even one day later.
            DateTime nowdateTime = System.DateTime.Now;
            if (info.LastBuyDate.Year == nowdateTime.Year && info.LastBuyDate.Month == nowdateTime.Month)
            {
                return true;
            }
            return false;
        }

        public int GetServiceType()
        {
            return m_ServiceType;
        }

        public string GetServiceTypeName()
        {
            int type = GetServiceType();
            // This is the inverse of SetServiceType(string). The names differ only in letter case
            // from the ones that method accepts, and its case-insensitive compare lets them
            // round-trip. An unknown number gives an empty string.
            switch (type)
            {
                case 0: return "Dev";
                case 5: return "Real1";
                case 6: return "Real2";
                case 3: return "Dev1";
                case 4: return "Dev2";

                case 101: return "Genghis";
                case 102: return "Hwanta";
                default: return string.Empty;
            }
        }

        public void SetServiceType(int _type)
        {
            m_ServiceType = _type;
        }

        public bool SetServiceType(string _typename)
        {

            // Matching ignores case. An unrecognized name returns false and leaves m_ServiceType
            // unchanged.
            if (_typename.Equals("dev", StringComparison.OrdinalIgnoreCase))
            {
                m_ServiceType = 0;
            }
            else if (_typename.Equals("real1", StringComparison.OrdinalIgnoreCase))
            {
                m_ServiceType = 5;
            }
            else if (_typename.Equals("real2", StringComparison.OrdinalIgnoreCase))
            {
                m_ServiceType = 6;
            }
            else if (_typename.Equals("dev1", StringComparison.OrdinalIgnoreCase))
            {
                m_ServiceType = 3;
            }
            else if (_typename.Equals("dev2", StringComparison.OrdinalIgnoreCase))
            {
                m_ServiceType = 4;
            }

            // 실험 국가별 타입
            else if (_typename.Equals("genghis", StringComparison.OrdinalIgnoreCase))
            {
                m_ServiceType = 101;
            }
            else if (_typename.Equals("hwanta", StringComparison.OrdinalIgnoreCase))
            {
                m_ServiceType = 102;
            }
            else { return false; }

            return true;
        }

        public bool IsServiceType()
        {
            // Only types 3 to 6 count here; 0, 101 and 102 do not.
            switch (GetServiceType())
            {
                case 3:
                case 4:
                case 5:
                case 6:
                    return true;
            }
            return false;
        }

        public bool IsDevelopType()
        {
            // A Master GM is always treated as development. Otherwise the result is the opposite
            // of IsServiceType, so type 5 gives false while type 0 or 101 gives true.
            if (m_GmLv == GMLv.Master)
            {
                return true;
            }

            return !IsServiceType();
        }

        public void SetSelectServiceType(int _type)
        {
            m_SelectServiceType = _type;
        }

        public GMLv GetGMLevel()
        {
            return m_GmLv;
        }

        public bool IsGMUser()
        {
            if (GetGMLevel() == GMLv.Master)
            {
                return true;
            }
            return false;
        }

        public void SetGMLevel(int gmLevel )
        {
            // Enum.ToObject does not check that the number is a defined GMLv member, so any int is
            // stored as it is.
            m_GmLv = (GMLv)Enum.ToObject(typeof(GMLv), gmLevel);
        }

        public void SetServerLoginTime(DateTime _serverTime )
        {
            m_ServerDateTime = _serverTime;
            m_LocalLoginTime = DateTime.Now;
        }

        public DateTime GetServerTime()
        {
            // Offline play, or no server time recorded yet, falls back to the local clock.
            if (!NetManager.Instance.IsNetworkPlay())
            {
                return DateTime.Now;
            }

            if(m_ServerDateTime == DateTime.MinValue)
            {
                return DateTime.Now;
            }

            // Server time advances by local elapsed time. If the server reported 12:00:00 at login
            // and the local clock has since moved 5 minutes, the result is 12:05:00.
            TimeSpan span = DateTime.Now - m_LocalLoginTime;
            DateTime serverNow = m_ServerDateTime.Add(span);
            return serverNow;
        }

        public long GetServerTimeTick()
        {
            DateTime serverNow = GetServerTime();
            // Converts the extrapolated server time with NetTimeUtil.TimestampFromDateTime.
            return NetTimeUtil.TimestampFromDateTime(serverNow);
        }
        
        public bool GMC_SendMailItem(string username, int rewardType, int rewardCode, int rewardCount, string mailMsg )
        {
            // An empty name or message, or a caller who is not a Master GM, returns false without
            // sending anything.
            if (string.IsNullOrEmpty(username))
                return false;

            if(string.IsNullOrEmpty(mailMsg))
                return false;
            
            if (! IsGMUser() )
            {
                return false;
            }

            // The reward count travels inside the reason text: count 3 and message "hello" give
            // "3#hello".
            string reason = rewardCount.ToString() + '#' + mailMsg;
            UI_cheat.SendGMCommand(username, GM.GMCC.SendMailItem, rewardType, rewardCode, reason);
            return true;
        }

        public bool GMC_Chat_Block(string _userName, string _reasonMsg)
        {
            if (string.IsNullOrEmpty(_userName))
                return false;

            if (string.IsNullOrEmpty(_reasonMsg))
                return false;

            if (!IsGMUser())
            {
                return false;
            }

            // Uses the same guard order as the other GMC_ methods, and both numeric arguments are
            // sent as 0.
            UI_cheat.SendGMCommand(_userName, GM.GMCC.Critical_Chat_Block, 0, 0, _reasonMsg);
            return true;
        }

        public bool GMC_Chat_UnBlock(string _userName, string _reasonMsg)
        {
            if (string.IsNullOrEmpty(_userName))
                return false;

            if (string.IsNullOrEmpty(_reasonMsg))
                return false;

            if (!IsGMUser())
            {
                return false;
            }

            // Mirrors GMC_Chat_Block but sends the unblock command.
            UI_cheat.SendGMCommand(_userName, GM.GMCC.Critical_Chat_UnBlock, 0, 0, _reasonMsg);
            return true;
        }

        public bool GMC_BlockUser(string _userName, string _reasonMsg)
        {
            if (string.IsNullOrEmpty(_userName))
                return false;

            if (string.IsNullOrEmpty(_reasonMsg))
                return false;

            if (!IsGMUser())
            {
                return false;
            }

            // True means only that the command was handed to UI_cheat, not that the server applied
            // it.
            UI_cheat.SendGMCommand(_userName, GM.GMCC.Critical_Block, 0, 0, _reasonMsg);
            return true;
        }
    }
}
