/*
 * Holds the static senders and reply handlers for user-level server traffic: purchase verification
 * for several stores, user game-data load and save, GM results, kick and billing notices, coupons,
 * event rewards, server chat messages and push-ID registration. Each sender fills an ActionParam
 * and calls GameAction.Send with a numeric request code and a reply callback. Each handler reads
 * GetResponseData and pushes the result into singleton managers, UI scripts or encrypted prefs.
 * Every purchase-verify request, whatever the store, is answered through ResAndroidBillingVerify.
 * TNetPacket<T> supplies the lazily found or created MonoBehaviour singletons used for chat and
 * login lookups.
 */
using UnityEngine;
using System;

using EventType = GameDefine.EventDefine;

using GameAsset;
using TalvoLio;
using EvvafenStd;
using PacketModel;

using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.BZip2;
using LitJson;


namespace PrinoNia
{
	public class NetUser
	{
        #region Zplay_billing
        /// <summary>
        /// Static gift-recipient override shared by the Android and OneStore verify requests. When
        /// it is non-empty it replaces the name those callers pass in, and it is emptied right
        /// after one such request is sent.
        /// </summary>
        public static string m_presentUserName { get; set; }

        public static void SetPresentUserName(string _name)
        {
            m_presentUserName = _name;
        }
        #endregion

        #region Android_Billing
        /// <summary>
        /// Always returns true. It only queues the request, and the verification outcome arrives
        /// later in ResAndroidBillingVerify.
        /// </summary>
        public static bool ReqBillingAndroidVerify(string _productId, string _originalJson, string _orderId, string _purchaseData, string _signature, int _assetId, string _presentUserName)
        {
            ActionParam param = new ActionParam();
            if(!string.IsNullOrEmpty(m_presentUserName))
            {
                _presentUserName = m_presentUserName;
            }

            param["OriginalJson"] = _originalJson;

            param["ProductID"] = _productId;
            param["OrderID"] = _orderId;
            param["PurchaseData"] = _purchaseData;
            // Backslashes are removed from the signature before sending; for example, ab\/cd is
            // sent as ab/cd.
            param["Signature"] = _signature.Replace("\\", string.Empty);
            param["AssetId"] =_assetId;
            param["PresentUserName"] = _presentUserName;

            GameAction.Send(3000, param, true, ResAndroidBillingVerify);
            // Emptying the override after the send makes it apply to exactly one purchase.
            if(!string.IsNullOrEmpty(m_presentUserName))
            {
                m_presentUserName = string.Empty;
            }
            return true;
        }

        /// <summary>
        /// Reply handler for every store's verify request. The saved pviItemId and payload prefs
        /// are cleared before the result is checked, so they are gone on failure too. On failure
        /// with ReqType 1, it logs and stops. With ReqType 2, it grants the reward through
        /// ZplayIapBillingReward and still logs an error. On success, it applies the VIP point,
        /// records the purchase, may unlock a knight and refreshes the shop.
        /// </summary>
        public static void ResAndroidBillingVerify(eNetReceiveType type, GameAction gameAction)
        {
            Debug.Log("~~~~");

            var ret = gameAction.GetResponseData();

            // This reply reports its outcome under Result, not the resultCode key used by the
            // other handlers here.
            int resultCode = (int)ret["Result"];


            Crypto.SetPrefsString("pviItemId", string.Empty);
            Crypto.SetPrefsString("payload", string.Empty);

            if (0 != resultCode)
            {
                if (ret.IsExist("ReqType"))
                {
                    int reqType = (int)ret["ReqType"];
                    if (1 == reqType)
                    {
                        Debug.Log("[NetUser] ResAndroidBillingVerify. verify fail. resultCode:" + resultCode);
                        return;
                    }
                    else if (2 == reqType)
                    {
                        // zplay. 
                        GameManager.Instance.ZplayIapBillingReward(string.Empty);
                    }
                }
                Debug.LogError("[NetUser] ResAndroidBillingVerify. verify fail. resultCode:" + resultCode);
                return;
            }

            long billingEnd = 0;
            
            int assetId = (int)ret["AssetId"];
            int vipPoint = (int)ret["UserVipPoint"];
			string strPresentUserName = string.Empty;

            var assetBillingData = EvvafenStd.Singleton<AssetManager>.Instance.BillingItem.FindCode(assetId);
            // The gift notice appears only when the reply names a recipient and the asset id is
            // found in the billing table.
            if(ret.IsExist("PresentUserName"))
            {
                strPresentUserName = (string)ret["PresentUserName"];
                if(null != assetBillingData)
                {
                    int _BuyCash = assetBillingData._BuyCash;
                    string strMsg = string.Format("Sent Gift Msg", strPresentUserName, _BuyCash);
                    GameManager.Instance.SimpleError_Direct(strMsg);
                }
            }
           

            // vip point
            EvvafenStd.Singleton<GuildManager>.Instance.GetData().SetVipPoint(vipPoint);
            // The house-level refresh runs only when the ui-tagged object carries a UI_House, as
            // in the house scene.
            UI_House ui_house = GameObject.FindWithTag("ui").GetComponent<UI_House>();
            if (null != ui_house)
            {
                ui_house.RefreshVipLevel();
            }


            // BuyDate is passed for both the purchase date and the reward date of the new record.
            EvvafenStd.Singleton<UserManager>.Instance.AddBillingItem(
                assetId,
                (DateTime)ret["BuyDate"],
                (DateTime)ret["BuyDate"]);


            // A positive OpenCharacterCode means the purchase unlocks a knight. The knight is
            // created, saved to the knight slot, loaded into the house under cinema mode, made the
            // selected player and shown with a summon at the world origin.
            int knightCode = (int)ret["OpenCharacterCode"];
            if (0 < knightCode)
            {
                KnightPlayer kp = EvvafenStd.Singleton<KnightManager>.Instance.GetCreatePlayer((int)KNIGHT_SAVE_SLOT.Knight, knightCode);
                kp.SetDefaultKnight(1, 0);
                EvvafenStd.Singleton<KnightManager>.Instance.CreateKnight(kp);
                EvvafenStd.Singleton<KnightManager>.Instance.Save_KnightData((int)KNIGHT_SAVE_SLOT.Knight, (int)kp.code);

                Cha_Control_House house_script;
                house_script = GameObject.FindWithTag("Player").GetComponent<Cha_Control_House>();

                // Without a Cha_Control_House on the Player object, the method returns here, which
                // also skips the shop confirmation and page change below.
                if (null == house_script) return;

                house_script.CinemaOn(true);

                house_script.LoadKnight(-1, kp, false, false, new Vector3(0f, 50f, 0f), 0);

                EvvafenStd.Singleton<KnightManager>.Instance.selectPlayer = kp;

                EvvafenStd.Singleton<UI_Control>.Instance.CloseAllUI();

                Transform pc_body = kp.body;
                if (null != pc_body)
                {
                    pc_body.position = Vector3.zero;
                    house_script.SummonKnightShow(pc_body.transform);
                }

                kp.SetThumbnail(false);
                if (null != ui_house)
                {
                    ui_house.RefreshCharacterSlotAll();
                }
            }
            
			// The shop reaction needs both the shop UI root and its UI_Shop script. The confirm
			// popup is shown for any reward type except 29, and NextPage(1) runs whenever the
			// script was found.
			Transform transform_root = EvvafenStd.Singleton<UI_Control>.Instance.GetScriptObj(eGUISetID.Shop);
            UI_Shop script = null;
			
			 if ( null != transform_root )
             {
                     script = transform_root.GetComponent<UI_Shop>();
 
                     if ( null != script )
                     {
                        // This looks the asset up with FindID, while the gift notice above used
                        // FindCode on the same assetId.
                        AssetBillingItem assetBilling = EvvafenStd.Singleton<AssetManager>.Instance.BillingItem.FindID(assetId);
                        if (assetBilling._rewardType != 29)
                        {
                            string confirmMsg = string.Format(Localization.Get("confirm_buyBillingItem"), Localization.Get(assetBilling._name));
                            GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.CONFIRM, confirmMsg, script.SetGoodsKind);
                        }
                     }
            }
			
			if ( null != script )
            {
                script.NextPage(1);
            }
			
			       
        }

        /// <summary>
        /// Codes up to and including 9999 keep the saved purchase prefs; for example, 9999 returns
        /// early while 10000 clears pviItemId and payload.
        /// </summary>
        public static void ErrorCallback_BillingAndroid(int nErrorCode)
        {
            if (nErrorCode <= 9999)
            {
                return;
            }
            Crypto.SetPrefsString("pviItemId", string.Empty);
            Crypto.SetPrefsString("payload", string.Empty);
        }


        public static bool ReqBillingAndroidCancel(string _productId)
        {
            // The only sender in this class that sets the target URL itself, pointing it at the
            // game server URL held by NetLogin.
            NetWriter.SetUrl(TNetPacket<NetLogin>.Instance.GetGameServerUrl());

            ActionParam param = new ActionParam();
            param["ProductID"] = _productId;

            GameAction.Send(3001, param, true, ResAndroidBillingCancel);
            return true;
        }

        public static void ResAndroidBillingCancel(eNetReceiveType type, GameAction gameAction)
        {

        }
        public static void ErrorCallback_BillingAndroidCancel(int nErrorCode)
        {

        }
        #endregion


        #region Android Gamedata save
        /// <summary>
        /// Sends 0 as the game-data code.
        /// </summary>
        public static void Send_LoadUserGameData()
        {
            Send_LoadUserGameData(0);
        }
        public static void Send_LoadUserGameData(int _gameCode)
        {
            ActionParam param = new ActionParam();
            param["gameDataCode"] = _gameCode;

            GameAction.Send(2007, param, false, Recv_LoadGameData);
        }

        /// <summary>
        /// Each returned entry is stored under its Key in encrypted prefs. Entries with code 0 are
        /// skipped. For the dungeon and both shop codes, the value is stored first and the matching
        /// manager is then cleared and reloaded. After the loop, an open material shop redraws its
        /// buy list.
        /// </summary>
        public static void Recv_LoadGameData(eNetReceiveType type, GameAction gameAction)
        {
            ActionResult ret = gameAction.GetResponseData();

            int resultCode = (int)ret["resultCode"];
            if (0 != resultCode) return;

            int gameDataCode = (int)ret["gameDataCode"];
            ActionResult[] dataList = (ActionResult[])ret["Children_1"];

            // A missing list returns before the open-shop refresh.
            if( null == dataList ) return;
            for(int i=0;i< dataList.Length; i++)
            {
                ActionResult child = dataList[i];
                int code = (int)child["Code"];
                string key = (string)child["Key"];
                string value = (string)child["Value"];
                switch (code)
                {
                    case 0:
                        break;
                    case (int)GameDefine.eUserGameDataDef.CODE_DUNGEON:
                        Crypto.SetPrefsString(key, value);
                        EvvafenStd.Singleton<DailyDungeonManager>.Instance.ClearDungeon();
                        EvvafenStd.Singleton<DailyDungeonManager>.Instance.LoadDungeon();
                        break;
                    case (int)GameDefine.eUserGameDataDef.CODE_SHOP_MATERIAL:
                        Crypto.SetPrefsString(key, value);
                        EvvafenStd.Singleton<MaterialShopMng>.Instance.ClearShopData();
                        EvvafenStd.Singleton<MaterialShopMng>.Instance.LoadShopData();
                        break;
                    case (int)GameDefine.eUserGameDataDef.CODE_SHOP_RED_CUBE:
                        Crypto.SetPrefsString(key, value);
                        EvvafenStd.Singleton<RedCubeShopMng>.Instance.ClearShopData();
                        EvvafenStd.Singleton<RedCubeShopMng>.Instance.LoadShopData();
                        break;
                    default:
                        Crypto.SetPrefsString(key, value);
                        break;
                }
            }
            if( EvvafenStd.Singleton<UI_Control>.Instance.IsOpenUI(eGUISetID.ShopMaterial) )
            {
                EvvafenStd.Singleton<UI_Control>.Instance.GetUIObj(eGUISetID.ShopMaterial).GetComponent<UI_Shop_Material>().ShowBuyItem();
            }
        }

        /// <summary>
        /// Wraps a single code, key and value entry in a CUserDataPacket marked as an update and
        /// sends it as request 4007.
        /// </summary>
        public static void Send_SaveGameData(int _dataCode, string _key, string _value)
        {
            var data = new PacketModel.CUserDataPacket();
            data._saveType = (int)GameDefine.eUserGameDataDef.SAVE_TYPE_UPDATE;
            var info = new PacketModel.CUserGameData();
            info.Code = _dataCode;
            info.Key = _key;
            info.Value = _value;

            data.dataList.Add(info);
            ActionParam param = new ActionParam(data);

            GameAction.Send(4007, param, true, Recv_SaveGameData);
        }

        public static void Recv_SaveGameData(eNetReceiveType type, GameAction gameAction)
        {
            ActionResult ret = gameAction.GetResponseData();
            var resultCode = (int)ret["resultCode"];
            if (0 != resultCode) return;
        }
        #endregion

        #region GM
        /// <summary>
        /// Shows the server's kick text in a confirm popup whose button calls LogOut.
        /// </summary>
        public static void Recv_KickUser(eNetReceiveType type, GameAction gameAction)
        {
            ActionResult ret = gameAction.GetResponseData();

            string strKickMessage = (string)ret["Message"];
            GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.CONFIRM, strKickMessage, GameManager.Instance.LogOut);
        }

        /// <summary>
        /// Adds one billing record per entry, with its own buy and reward dates. A missing list
        /// changes nothing.
        /// </summary>
        public static void Recv_BillingItemBuyList(eNetReceiveType type, GameAction gameAction)
        {
            ActionResult ret = gameAction.GetResponseData();

            ActionResult[] buyList = (ActionResult[])ret["BuyList"];
            if (null == buyList) return;

            for(int i=0;i<buyList.Length;i++)
            {
                ActionResult item = buyList[i];

                int assetId = (int)item["AssetID"];
                DateTime buyDate = (System.DateTime)item["BuyDate"];
                DateTime rewardDate = (System.DateTime)item["RewardDate"];

                EvvafenStd.Singleton<UserManager>.Instance.AddBillingItem(assetId, buyDate, rewardDate);
            }
        }


        /// <summary>
        /// Marks mail for refresh, then stamps the single top-level RewardDate onto every listed
        /// asset's billing record.
        /// </summary>
        public static void Recv_Days30Reward(eNetReceiveType type, GameAction gameAction)
        {
            ActionResult ret = gameAction.GetResponseData();

            ActionResult[] buyList = (ActionResult[])ret["BuyList"];
            if (null == buyList) return;

            EvvafenStd.Singleton<MailManager>.Instance.SetUpdateMail();

            DateTime rewardDate = (System.DateTime)ret["RewardDate"];

            for (int i = 0; i < buyList.Length; i++)
            {
                ActionResult item = buyList[i];

                int assetId = (int)item["AssetID"];
                int rewardDays = (int)item["RewardDays"];

                EvvafenStd.Singleton<UserManager>.Instance.UpdateBillingItemRewardDate(assetId, rewardDate);
            }
        }

        #endregion

        #region Coupon
        public static void ReqCouponUse(string _couonId)
        {
            ActionParam param = new ActionParam();

            param["couponid"] = _couonId;

            GameAction.Send(3002, param, true, ResCouponUse);
        }

        /// <summary>
        /// Turns each coupon reward into a COUPON mail. Only a non-empty list closes the OptionInfo
        /// window and shows the success popup. A missing or empty list shows nothing.
        /// </summary>
        public static void ResCouponUse(eNetReceiveType type, GameAction gameAction)
        {
          
            ActionResult ret = gameAction.GetResponseData();
            ActionResult[] couponList = (ActionResult[])ret["CouponList"];

            if (null == couponList) return;

            for (int i=0;i< couponList.Length;++i)
            {
                ActionResult item = couponList[i];

                int rewardType = (int)item["RewardType"];
                int itemIndex = (int)item["ItemIndex"];
                int iteamCount = (int)item["ItemCount"];

                EvvafenStd.Singleton<MailManager>.Instance.NewMail((int)eMailType.COUPON, string.Empty, rewardType, itemIndex, iteamCount, 0,true);
            }

            if (0 < couponList.Length)
            {
                // coupon success popup close.
                EvvafenStd.Singleton<UI_Control>.Instance.CloseUI(eGUISetID.OptionInfo);

                string strCoupon = Localization.Get("couponRewardSuccess");
                GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.CONFIRM, strCoupon, null);
            }
        }
        #endregion

        #region Event

        /// <summary>
        /// Each reward entry becomes an EVENT mail keyed by its message key. A missing list is
        /// ignored.
        /// </summary>
        public static void ResEventReward(eNetReceiveType type, GameAction gameAction)
        {

            ActionResult ret = gameAction.GetResponseData();
            ActionResult[] rewardList = (ActionResult[])ret["RewardList"];

            if (null == rewardList) return;

            for (int i = 0; i < rewardList.Length; ++i)
            {
                ActionResult item = rewardList[i];

                int eventType = (int)item["EventType"];
                string msgKey = (string)item["RewardMsg"];
                int rewardType = (int)item["RewardType"];
                int rewardCode = (int)item["RewardCode"];
                int rewardCount = (int)item["RewardCount"];

                EvvafenStd.Singleton<MailManager>.Instance.NewMail((int)eMailType.EVENT, msgKey, rewardType, rewardCode, rewardCount, 604800000,true); // 7day basic message.
            }
        }

        #endregion
		
		#region GM
		
		/// <summary>
		/// Only result 0 reads Target and branches on the command type; any other result is just
		/// logged. Most command types only log. SendMessage refreshes mail when the target is this
		/// user's own nickname, and UserCount forwards the count text to the cheat window through
		/// Unity's SendMessage.
		/// </summary>
		public static void Recv_GMCommand(eNetReceiveType type, GameAction gameAction)
		{
			ActionResult ret = gameAction.GetResponseData();
			
			int result = (int)ret["Result"];
			int cmdType = (int)ret["Type"];
			string resultMsg = (string)ret["ResultValue1"];  // 횟수 등.
			string strResultValue2 = (string)ret["ResultValue2"];
			string strResultValue3 = (string)ret["ResultValue3"];
			
			string strTarget;
			
			switch(result)
			{
			case 0:
				strTarget = (string)ret["Target"];
				switch(cmdType)
				{                      
                    case (int)GM.Type.Kick:                                   /// 추방
                        Debug.Log("[NetUser] Recv_GMCommand(). Kick setting complete. target:" + strTarget);
                        break;
                    case (int)GM.Type.Block:                                   /// 유저차단
                        Debug.Log("[NetUser] Recv_GMCommand(). Block setting complete. target:" + strTarget);
                        break;
                    case (int)GM.Type.BillingRevert:                                   /// 유료재화 복원
                        Debug.Log("[NetUser] Recv_GMCommand(). BillingRevert setting complete. target:" + strTarget);
                        break;
                    case (int)GM.Type.SendMessage:                                   /// 우편을 보낸다.
                        Debug.Log("[NetUser] Recv_GMCommand(). SendMessage setting complete. target:" + strTarget);
                        if (strTarget == EvvafenStd.Singleton<UserManager>.Instance.NickName) { EvvafenStd.Singleton<MailManager>.Instance.SetUpdateMail(); }
                        break;
                    case (int)GM.Type.UserCount:
                        Debug.Log("[NetUser] Recv_GMCommand(). UserCount:" + resultMsg);
						EvvafenStd.Singleton<UI_Control>.Instance.GetUIObj(eGUISetID.Cheat).SendMessage("ShowUserCount", resultMsg);
                        break;
                    case (int)GM.Type.CHEAT_TodayLogin:
                        Debug.Log("[NetUser] Recv_GMCommand(). CHEAT_TodayLogin.");
						break;
                    case (int)GM.Type.CHEAT_MaxHeart:
                        Debug.Log("[NetUser] Recv_GMCommand(). CHEAT_MaxHeart.");
                        break;
                    default:
                        Debug.LogError("[NetUser] Recv_GMCommand(). command_type wrong. target:" + strTarget);
                        break;
                }
                break;
            default:
                Debug.LogError("[NetUser] Recv_GMCommand(). Fail. result:" + result);
                break;
            }
        }

        #endregion

        #region Chat
        /// <summary>
        /// Builds an NGUI-markup announcement of an equipment drop, shows it in chat and stores it
        /// in the chat history. Grade 5 is tinted ff00ff and any other grade 00ffff. The localized
        /// format receives the nickname, the tinted grade, the rarity name and the equip name
        /// wrapped in a url link carrying the equip code. The whole text is wrapped in ffcc00.
        /// Returns false without output if the nickname is empty or the equip code is unknown.
        /// </summary>
        public static bool AddChatMsg_GetEquip(string _nickname, int _equipCode, string language_key = "")
        {
			if (string.IsNullOrEmpty(_nickname) ) return false;

            GameAsset.AssetEquipData assetEquip;
            assetEquip = EvvafenStd.Singleton<AssetManager>.Instance.EquipList.FindCode(_equipCode);

            if (null == assetEquip)
            {
                Debug.LogError("[Recv_ServerMessage] Find not EquipCode! equipCode=" + _equipCode);
                return false;
            }

            int rarityStep = assetEquip._rarity;
            string strChat;
            string strRarityColor = "[c][ffcc00]";
            string strEquipName = EvvafenStd.Singleton<RewardManager>.Instance.GetName(12, (int)_equipCode);
            string strRarityName = Localization.Get("item_Rarity" + rarityStep);

            string strGradeColor = string.Empty;
            if (assetEquip._grade == 5)
            {
                strGradeColor = "[c][ff00ff]";
            }
            else
            {
                strGradeColor = "[c][00ffff]";
            }

            string strKey = "chat_get_equipitem";
            // A non-empty language_key replaces the default chat_get_equipitem format key.
            if(!string.IsNullOrEmpty(language_key))
            {
                strKey = language_key;
            }
            strChat = strRarityColor + string.Format(Localization.Get(strKey),
                                                        _nickname, strGradeColor + assetEquip._grade + "[-][/c]", strRarityName, "[url=" + assetEquip._code + "][u]" + strEquipName + "[/u][/url]") + "[-][/c]";

            TNetPacket<NetChat>.Instance.ShowChatMessage( strChat );
            GameManager.Instance.AddChatString(strChat);

            return true;
        }

        /// <summary>
        /// Dispatches a server message by msgType. If langKey is set, type 0 shows the localized
        /// text as a toast, and every other type uses it in place of msgBody. Type 1 toasts the
        /// body. Type 2 posts the body as sender-prefixed chat. Types 3 and 5 announce or forward
        /// an equipment code, and type 4 announces an item. Any other type does nothing more.
        /// </summary>
        public static void Recv_ServerMessage(eNetReceiveType type, GameAction gameAction)
        {
            ActionResult ret = gameAction.GetResponseData();

            int msgType = (int)ret["msgType"];
            string msgBody = (string)ret["msgBody"];
            string nickName = (string)ret["nickName"];

            string langKey = (string)ret["langKey"];
            string strParamStr1 = (string)ret["paramStr1"];
            string strParamStr2 = (string)ret["paramStr2"];
            string strParamStr3 = (string)ret["paramStr3"];

            if(!string.IsNullOrEmpty(langKey) )
            {
                string strLangMsg = Localization.Get(langKey);
                if(0 ==msgType)
                {
                    GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.TOAST, strLangMsg);
                }
                else
                {
                    msgBody = strLangMsg;
                }

            }

            if(1==msgType)
            {
                if(!string.IsNullOrEmpty(msgBody))
                {
                    GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.TOAST, msgBody);
                }
            }
            else if(2==msgType)
            {
                // The default sender label is used when no nickname is given; for example, an
                // empty nickName with body Hi produces the mail_sender_1 text, then ": Hi".
                string strFrom = Localization.Get("mail_sender_1");
                if(!string.IsNullOrEmpty(nickName))
                {
                    strFrom = nickName;
                }
                if (string.IsNullOrEmpty(msgBody)) return;

                string strMsg = strFrom + ": " + msgBody;

                // The plain line goes to the chat view, while the history gets a copy with NGUI
                // symbols stripped and an ffaa00 tint.
                TNetPacket<NetChat>.Instance.ShowChatMessage(strMsg);
                string strColor = "[c][ffaa00]";
                strMsg = strColor + NGUIText.StripSymbols(strMsg) + "[-][/c]";
                GameManager.Instance.AddChatString(strMsg);
               

                // Each non-empty param string is added to the history only, as its own tinted line
                // with the same sender prefix.
                if(!string.IsNullOrEmpty(strParamStr1))
                {
                    strMsg = strFrom + ": " + strParamStr1;
                    strMsg = strColor + NGUIText.StripSymbols(strMsg) + "[-][/c]";
                    GameManager.Instance.AddChatString(strMsg);
                }
                if (!string.IsNullOrEmpty(strParamStr2))
                {
                    strMsg = strFrom + ": " + strParamStr2;
                    strMsg = strColor + NGUIText.StripSymbols(strMsg) + "[-][/c]";
                    GameManager.Instance.AddChatString(strMsg);
                }
                if (!string.IsNullOrEmpty(strParamStr3))
                {
                    strMsg = strFrom + ": " + strParamStr3;
                    strMsg = strColor + NGUIText.StripSymbols(strMsg) + "[-][/c]";
                    GameManager.Instance.AddChatString(strMsg);
                }
            }
            else if(3==msgType) //get equip
            {
                if (string.IsNullOrEmpty(nickName)) return;
                if (string.IsNullOrEmpty(strParamStr1)) return;

                // Convert.ToInt32 throws on non-numeric text, so paramStr1 must hold a plain
                // integer code.
                int iEquipCode = System.Convert.ToInt32(strParamStr1);
                // paramStr2 is passed on as the optional language key for the announcement format.
                AddChatMsg_GetEquip(nickName, iEquipCode, strParamStr2);
            }
            else if(4==msgType) // get item
            {
                if (string.IsNullOrEmpty(nickName)) return;
                if (string.IsNullOrEmpty(strParamStr1)) return;

                int itemCode = System.Convert.ToInt32(strParamStr1);

                AssetItemData assetItem = EvvafenStd.Singleton<AssetManager>.Instance.ItemList.FindCode(itemCode);
                if (null == assetItem)
                {
                    Debug.LogError("[Recv_ServerMessage] Find not ItemCode! code=" + itemCode);
                    return;
                }

                string strChat;
                string strItemColor = "[c][ffcc00]";
                string strItemName = EvvafenStd.Singleton<RewardManager>.Instance.GetName((int)GameDefine.eReward.ITEM, (int)itemCode);

                string strGradeColor = string.Empty;
                // The grade tint follows the same rule as equipment: ff00ff for grade 5 and 00ffff
                // otherwise.
                if (assetItem._grade == 5)
                {
                    strGradeColor = "[c][ff00ff]";
                }
                else
                {
                    strGradeColor = "[c][00ffff]";
                }

                strChat = strItemColor + string.Format(Localization.Get("chat_get_gameitem"),
                                                            nickName, strGradeColor + assetItem._grade + "[-][/c]", strItemName) + "[-][/c]";
                TNetPacket<NetChat>.Instance.ShowChatMessage(strChat);
                GameManager.Instance.AddChatString(strChat);
            }
            else if(5==msgType) // get equip 2.
            {
                if (string.IsNullOrEmpty(nickName)) return;
                if (string.IsNullOrEmpty(strParamStr1)) return;
                int iEquipCode = System.Convert.ToInt32(strParamStr1);

                AssetEquipData assetEquip;
                assetEquip = EvvafenStd.Singleton<AssetManager>.Instance.EquipList.FindCode(iEquipCode);

                if (null == assetEquip)
                {
                    Debug.LogError("[Recv_ServerMessage] Find not EquipCode! equipCode=" + iEquipCode);
                    return;
                }

                // The code is forwarded as text, followed by a space and paramStr2 when that is
                // non-empty; for example, code 1203 with paramStr2 x becomes 1203 x.
                string strEquipCode = iEquipCode.ToString();
                if(!string.IsNullOrEmpty(strParamStr2))
                {
                    strEquipCode = string.Format("{0} {1}", iEquipCode, strParamStr2);
                }
                TNetPacket<NetChat>.Instance.SendEquipMessage(strEquipCode);
            }
        }
        #endregion

        #region IOS_Billing
        /// <summary>
        /// Sends no recipient name and leaves the gift override untouched, but its reply goes
        /// through the same ResAndroidBillingVerify handler.
        /// </summary>
        public static bool ReqBillingIOSVerify(string _productId, string _purchaseData, int _assetId)
        {
            ActionParam param = new ActionParam();

            param["ProductID"] = _productId;
            param["PurchaseData"] = _purchaseData;
            param["AssetId"] = _assetId;
   
            GameAction.Send(3005, param, true, ResAndroidBillingVerify);

            return true;
        }
        #endregion

        #region Onestore
        public static bool ReqBillingOneStoreVerify(string _productId, string _txId, string _signData, int _assetId, string _presentUserName)
        {
            ActionParam param = new ActionParam();

            // Uses the same one-shot override rule as ReqBillingAndroidVerify.
            if(!string.IsNullOrEmpty(m_presentUserName))
            {
                _presentUserName = m_presentUserName;
            }


            param["ProductID"] = _productId;
            param["TxId"] = _txId;
            param["SignData"] = _signData;
            param["AssetId"] = _assetId;
            param["PresentUserName"] = _presentUserName;

            GameAction.Send(3006, param, true, ResAndroidBillingVerify);

            if(!string.IsNullOrEmpty(m_presentUserName))
            {
                m_presentUserName = string.Empty;
            }
            return true;
        }
        #endregion

        #region Zplay
        /// <summary>
        /// ReqType is sent with the order id, and ResAndroidBillingVerify reads a ReqType field
        /// from the reply when it handles a failure.
        /// </summary>
        public static bool ReqBillingZpayVerify(int _reqType, string _reqOrderId)
        {
            ActionParam param = new ActionParam();

            param["ReqType"] = _reqType;
            param["ReqOrderId"] = _reqOrderId;

            GameAction.Send(3008, param, true, ResAndroidBillingVerify);
            return true;
        }
        #endregion
        #region PushId
        /// <summary>
        /// Registration and removal both use request 3007 and differ only in the Remove flag and
        /// the provider and ID values. The shared ResPushId reply handler does nothing.
        /// </summary>
        public static void Send_PushId(string inProviderName, string inRegistrationId)
        {
            Debug.Log("[NetUser] SendPushId start 1");

            ActionParam param = new ActionParam();
            

            param["ProviderName"] = inProviderName;
            param["RegistrationId"] = inRegistrationId;
            param["Remove"] = false;

            GameAction.Send(3007, param, true, ResPushId);


            Debug.Log("[NetUser] SendPushId start 2");
        }
        public static void Send_RemovePushId()
        {
            Debug.Log("[NetUser] Send_RemovePushId start 1");
            ActionParam param = new ActionParam();

            param["ProviderName"] = string.Empty;
            param["RegistrationId"] = string.Empty;
            param["Remove"] = true;
            GameAction.Send(3007, param, true, ResPushId);

            Debug.Log("[NetUser] Send_RemovePushId start 2");
        }
        public static void ResPushId(eNetReceiveType type, GameAction gameAction)
        {
        }
        #endregion
    }

    /// <summary>
    /// Lazy per-type singleton. The first access looks for an existing T in the scene, and if none
    /// is found it creates a GameObject named after the type and adds T to it. Later accesses
    /// return the cached static reference, with a separate cache for each T.
    /// </summary>
    public class TNetPacket<T> : MonoBehaviour where T : class, new()
    {
        public enum ChatMode { Normal, Direct, Clan }

        private static T s_instance;

        public static T Instance
        {
            get
            {
                if (null == s_instance)
                {
                    s_instance = FindObjectOfType(typeof(T)) as T;
                    if (null == s_instance)
                    {
                        GameObject obj = new GameObject(typeof(T).ToString());
                        s_instance = obj.AddComponent(typeof(T)) as T;
                    }
                }

                return s_instance;
            }
        }
    }
}
