/*
 * Runs a two-stage login: an HTTP account authentication against the account server, then a login
 * on the game server. AccountRegistAuth sends credentials and AccountQuickAuth sends a saved
 * token, both after pointing NetWriter at the account URL. RegistAuthCallback stores the returned
 * identity, selects the game server URL and calls RequestGameLoginAuth. That request's callback
 * marks the session started and ends in OnUserLoginCompleted. Account linking is tracked in
 * UserManager.m_AccountLink, which this class sets to values 0 through 4. Each SetNetStatus call
 * here only raises the status: to 3 before a request, 2 after account login and 4 after game
 * login.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using EvvafenStd;
using TalvoLio;

namespace PrinoNia
{
    /// <summary>
    /// A singleton through TNetPacket. Other code reaches it as NetLogin.Instance.
    /// </summary>
    public class NetLogin : TNetPacket<NetLogin>
	{
		public NetLogin()
		{
			
		}
		/// <summary>
		/// marketName is the default. chinaMarketName replaces it in GetMarketName whenever it is
		/// non-empty.
		/// </summary>
		string marketName = string.Empty;
		string chinaMarketName = string.Empty;

		/// <summary>
		/// Set true only in RegistAuthCallback, on a successful login that is not a link, together
		/// with accountLoginTime.
		/// </summary>
		public bool accountLogined
		{
			get ; private set ;
		}
		public DateTime accountSendTime
		{
			get ; private set ;
		}
		public DateTime accountLoginTime
		{
			get ; private set ;
		}

		/// <summary>
		/// gameLogined and gameLoginTime are set in GameLoginAuthCallback once NetWriter has a user
		/// ID. gameSendTime is set when the game login request goes out.
		/// </summary>
		public bool gameLogined
		{
			get ; private set ;
		}
		public DateTime gameSendTime
		{
			get ; private set ;
		}
		public DateTime gameLoginTime
		{
			get ; private set ;
		}

		public string gameServerUrl
		{
			get ; private set ;
		}
        public string loginServerUrl
        {
            get; private set;
        }
							
		//==============================================================================
		//	Awake
		//==============================================================================
		private void Awake()
		{ 
			// Keeps this object when a new scene loads, so its state and pending callbacks survive
			// the MoveScene calls made during login.
			DontDestroyOnLoad(this) ;
		}

        public void SetAccountServerUrl(string _serverIp)
        {
            loginServerUrl = _serverIp;
        }

        public void SetChinaChannelName (string _value) {
			chinaMarketName = _value;
		}
		
		public void SetMarketName(string _value)
		{
			marketName = _value;
		}

		/// <summary>
		/// A channel name set through SetChinaChannelName takes precedence over the market name
		/// sent in account requests.
		/// </summary>
		string GetMarketName()
		{
			if (chinaMarketName != string.Empty) {
				return chinaMarketName ;
			}
			return marketName;
		}

        /// <summary>
        /// Builds a resource name under Script/. It is plain AccountUrl when the service type name
        /// is empty, otherwise AccountUrl_ followed by GetServer().ToString(), an underscore and
        /// the channel name, so channel X on server S reads Script/AccountUrl_S_X. The resource
        /// text is the URL, and empty text yields string.Empty.
        /// </summary>
        public string GetAccountServerUrl()
		{
			string fileName = "AccountUrl" ;
			string channelName = UserManager.Instance.GetServiceTypeName();
			if ( channelName.Length > 0 )
			{
				fileName = fileName + "_" + GameManager.Instance.GetServer().ToString() + "_" + channelName ;
			}
			Debug.Log ("zzzz   " + fileName );

			string url = GameManager.Instance.GetResourceText("Script/" + fileName);

			if( url.Length > 0)
				return url;
			else 
                return string.Empty;
        }


		public string GetGameServerUrl()
		{
			string fileName = "GameUrl" ;
            // A non-empty UserManager.ServerHost is returned first, ahead of the resource lookup.
            // RegistAuthCallback stores the reply's GameServerUrl there.
            if (!string.IsNullOrEmpty(UserManager.Instance.ServerHost))
            {
                return UserManager.Instance.ServerHost;
            }
			string channelName = UserManager.Instance.GetServiceTypeName();
			if ( channelName.Length > 0 )
			{
				fileName = fileName + "_" + GameManager.Instance.GetServer().ToString() + "_" + channelName ;
			}
			
			string url = GameManager.Instance.GetResourceText("Script/" + fileName);
			
			if( url.Length > 0)
				return url;
			else 
                return string.Empty;
        }

		
		/// <summary>
		/// The last login step, reached from GameLoginAuthCallback after the user ID is stored. It
		/// disables retry login, handles queued actions, sets login state 1, saves settings and
		/// sets the Crypto key before any scene decision.
		/// </summary>
		public void OnUserLoginCompleted()
		{
			Net.Instance.SetEnableRetryLogin(false);
            // Actions still queued in Net are offered in a yes/no popup: yes calls
            // SendActionDataList and no calls ClearActionList. Networking is switched off first.
            if (Net.Instance.GetActionListCount() > 0)
            {
                GameManager.Instance.SetNetWorking(false);
                GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.YESNO,
                    Localization.Get("retrySendMsg"), Net.Instance.SendActionDataList, Net.Instance.ClearActionList);
            }
			
			UserManager.Instance.SetLoginState( 1 ) ;
			GameSetting.Instance.SaveSetting();
                        // The key comes from the user ID that GameLoginAuthCallback has just
                        // stored, so this must run after SetUserId. An ID of 0 or less uses the
                        // default key.
                        if (UserManager.Instance.UserId > 0)
                            Crypto.SetCryptoKey(UserManager.Instance.UserId.ToString());
                        else
                            Crypto.SetDefaultKey();

            // Acts only on the Login scene. With no nickname, the nickname page opens. Otherwise
            // network play sends user task 10000 and offline play moves straight to the House
            // scene.
            if (SceneManager.Instance.GetScene() == eSceneType.Login)
			{
                if (string.IsNullOrEmpty(UserManager.Instance.NickName))
                {
                    GameObject.FindWithTag("ui").GetComponent<UI_LogIn>().NickNamePageOn();				
                }
                else
                {
                    if (NetManager.Instance.IsNetworkPlay())
						NetGuild.Send_UserTask(10000); 
					else
						GameManager.Instance.MoveScene("House");
                }
			}

			GameManager.Instance.LoginFinish();
        }



		

		
		/// <summary>
		/// Links with account type 10 by delegating to AccountLinkZplay.
		/// </summary>
		public bool AccountLinkZplayIOS(string _accountId, string _accountPw)
		{
			return AccountLinkZplay(10, _accountId, _accountPw) ;
		}
		
		/// <summary>
		/// Setting m_AccountLink to 1 first matters: AccountRegistAuth turns 1 into 2, and 2 sends
		/// RegistAuthCallback down its link branch. Login type 1 is sent.
		/// </summary>
		public bool AccountLinkZplay(int _accountType, string _accountId, string _accountPw)
		{
			UserManager.Instance.m_AccountLink = 1 ;
			return Instance.AccountRegistAuth(1, _accountType, _accountId, _accountPw ) ;
		}
		
		
		
		/// <summary>
		/// Sends login type, account type, ID, password, device ID and market name over HTTP, with
		/// RegistAuthCallback handling the answer. It returns true on every path, so the return
		/// value says nothing about the login result.
		/// </summary>
		public bool AccountRegistAuth(int _loginType, int _accountType, string _accountId, string _accountPw)
		{
			if (NetManager.Instance.GetNetStatus() < 3) 
			{
				NetManager.Instance.SetNetStatus(3);
			}

			// A value of 1, set by AccountLinkZplay, becomes 2 to mark a link attempt. Any other
			// value resets to 0, making this a normal login.
			if ( UserManager.Instance.m_AccountLink == 1 ) 
			{
				UserManager.Instance.m_AccountLink = 2 ;
			}
			else 
			{
				UserManager.Instance.m_AccountLink = 0 ;
			}
			
			accountSendTime = DateTime.Now;
            // NetWriter gets its MD5 signing key and the account server URL before the request is
            // built. RegistAuthCallback later switches the URL to the game server.
            NetWriter.SetMd5Key("YOUR_URL_SIGN_KEY");
            NetWriter.SetUrl(GetAccountServerUrl(), ResponseContentType.Json, true);
            ActionParam sendData = new ActionParam();
            sendData["LoginType"] = _loginType;
            sendData["accountType"] = _accountType;
            sendData["accountID"] = _accountId;
            sendData["accountPwd"] = _accountPw;
            sendData["deviceID"] = GameSetting.Instance.GetDeviceID();
            sendData["MarketName"] = GetMarketName();

			Net.Instance.SendHttp((int)ECN_LoginPacket.AccountRegistAuth, sendData, true, RegistAuthCallback);

			// Social sign-in is skipped for account types 5 and 6.
			if ( _accountType != 5 && _accountType != 6 )
			{
				
	   			GameCenterManager gameCenterObj = GameCenterManager.GetObject();
	   			if( gameCenterObj != null )
	   			{
    			    gameCenterObj.SocialSignIn(false);
				}
			}
			

			// When the network session has not started and another scene is active, the game moves
			// back to the Login scene.
			if (NetManager.Instance.IsNetStart() == false && SceneManager.Instance.GetScene() != eSceneType.Login)
			{
			    GameManager.Instance.MoveScene("Login");
			}
			
			return true;
		}
		
		

		
		
		/// <summary>
		/// Token login. When UserManager has no login token it returns false without sending, but
		/// the status raise and the URL change have already happened. Otherwise it sends the
		/// account type, the saved token, the device ID and the market name to RegistAuthCallback.
		/// </summary>
		public bool AccountQuickAuth()
		{
			if (NetManager.Instance.GetNetStatus() < 3) 
			{
				NetManager.Instance.SetNetStatus(3);
			}

			accountSendTime = DateTime.Now;
            NetWriter.SetMd5Key("YOUR_URL_SIGN_KEY");
            NetWriter.SetUrl(GetAccountServerUrl(), ResponseContentType.Json, true);
            if (!UserManager.Instance.HasLoginAuthToken())
                return false;
			
			// Resetting the flag to 0 makes RegistAuthCallback treat the reply as a normal login,
			// never a link.
			UserManager.Instance.m_AccountLink = 0 ; 

            ActionParam sendData = new ActionParam();
            sendData["AccountType"] = UserManager.Instance.AccountType;
            sendData["LoginToken"] = UserManager.Instance.LoginAuthToken;
            sendData["deviceID"] = GameSetting.Instance.GetDeviceID();
            sendData["MarketName"] = GetMarketName();
			
			Net.Instance.SendHttp((int)ECN_LoginPacket.AccountQuickAuth, sendData, true, RegistAuthCallback);
			
	   		GameCenterManager gameCenterObj = GameCenterManager.GetObject();
	   		if( gameCenterObj != null )
	   		{
    		    gameCenterObj.SocialSignIn(false);
			}
			
			if (NetManager.Instance.IsNetStart() == false && SceneManager.Instance.GetScene() != eSceneType.Login)
			{
			    GameManager.Instance.MoveScene("Login");
			}


			return true;
		}		
		
		/// <summary>
		/// Used as the "no" action of the popup RegistAuthCallback shows for resultCode 1. It
		/// forwards RegistCancel to the object tagged ui, and a missing receiver is not an error.
		/// </summary>
		public void RegistCancel()
		{
			GameObject.FindWithTag("ui").SendMessage("RegistCancel", SendMessageOptions.DontRequireReceiver);
		}
		
		
		
		
		
		/// <summary>
		/// Login type 3 counts this device's accounts. The guest variant below sends 4. Both use
		/// the GuestAccountCount packet and the same callback.
		/// </summary>
		public bool ReqAccountCount()
		{
     		NetWriter.SetMd5Key("YOUR_URL_SIGN_KEY");
            NetWriter.SetUrl(GetAccountServerUrl(), ResponseContentType.Json, true);
            ActionParam sendData = new ActionParam();
            sendData["LoginType"] = 3;
            sendData["deviceID"] = GameSetting.Instance.GetDeviceID();
            Net.Instance.SendHttp((int)ECN_LoginPacket.GuestAccountCount, sendData, true, MyAccountCountCallback);
			
			return true;
	        }	
		
		public bool ReqGuestAccountCount()
		{
			NetWriter.SetMd5Key("YOUR_URL_SIGN_KEY");
            NetWriter.SetUrl(GetAccountServerUrl(), ResponseContentType.Json, true);
            ActionParam sendData = new ActionParam();
            sendData["LoginType"] = 4;
            sendData["deviceID"] = GameSetting.Instance.GetDeviceID();
            Net.Instance.SendHttp((int)ECN_LoginPacket.GuestAccountCount, sendData, true, MyAccountCountCallback);
						
			return true;
	        }	
		
		
		
		public void MyAccountCountCallback(eNetReceiveType type, GameAction gameAction)
		{		
			ActionParam reqData = gameAction.GetRequestData();
			ActionResult resData = gameAction.GetResponseData();

			int resultCode = resData.Get<int>( "ResultCode" );					
			int playerCount = resData.Get<int>( "MemberCount" );

			if( !UserManager.Instance.HasLoginAuthToken() )
			{
			} 
		}		
		
		
		//Login Packet
		public bool ReqLoginChannelList(int reqType = 0)
		{
			return false;
		    }


		/// <summary>
		/// Parses the ChannelInfo JSON text into PK_ChannelList entries with LitJson. The list, the
		/// download URL, the channel count and the raw text then go to UI_LogIn.ShowChannelUI on
		/// the object tagged ui.
		/// </summary>
		public void ResLoginChannelListCallback(eNetReceiveType type, GameAction gameAction)
		{
			ActionParam reqData = gameAction.GetRequestData() ;
			ActionResult resData = gameAction.GetResponseData() ;
			
			int resultCode = resData.Get<int>( "ResultCode" );						
			string url = resData.Get<string>("DownLoadUrl");	
			string str1 = resData.Get<string>("ResParam1");
			string str2 = resData.Get<string>("ResParam2");
			string str3 = resData.Get<string>("ResParam3");
			int ChannelCount = resData.Get<int>("ChannelCount");	
			string ChannelInfo = resData.Get<string>("ChannelInfo");	

			List<PK_ChannelList> pk_ChannelList = new List<PK_ChannelList>();
			pk_ChannelList = JsonMapper.ToObject<List<PK_ChannelList>>(ChannelInfo);

			Debug.Log ("TestMsg:" + ChannelInfo);
			GameObject.FindWithTag("ui").GetComponent<UI_LogIn>().ShowChannelUI(pk_ChannelList, url, ChannelCount, ChannelInfo);
		}
		
		/// <summary>
		/// Handles replies to both AccountRegistAuth and AccountQuickAuth. It reads AccountType and
		/// AccountPwd back from the request data, which default to 0 and empty when there is no
		/// request data. A null response does nothing.
		/// </summary>
		public void RegistAuthCallback(eNetReceiveType type, GameAction gameAction)
		{
			ActionParam reqData = gameAction.GetRequestData() ;
			int _accountType = 0;
			string _accountPw = string.Empty;
			if (reqData != null) {
				_accountType = reqData.Get<int>("AccountType");
				_accountPw = reqData.Get<string>("AccountPwd", string.Empty);
			}

			ActionResult resData = gameAction.GetResponseData() ;
			if (resData != null)
			{
                int resultCode = resData.Get<int>("ResultCode");
                string accountID = resData.Get<string>("AccountId");
                string deviceID = resData.Get<string>("DeviceId");
                int evvafenID = resData.Get<int>("EvvafenId");
                string nickname = resData.Get<string>("NickName");
                string authToken = resData.Get<string>("LoginToken");
                string gameToken = resData.Get<string>("GameToken");
                string gameServerUrl = resData.Get<string>("GameServerUrl");

                // NetWriter is switched to the game server URL before any branch, so a failed
                // account reply also leaves it there.
                NetWriter.SetUrl(GetGameServerUrl());
                if (resultCode != 0)
                {
                    // resultCode 1 shows the ID and password in a yes/no popup: yes calls
                    // EvvafenRegistLogin and no calls RegistCancel. A pending link (2) drops back
                    // to 1, so the next AccountRegistAuth call turns it into 2 again. Any other
                    // nonzero code returns silently.
                    if (resultCode == 1)
                    {
                        string msg = Localization.Get("emptyID") + "\n" + "[c][0000ff]ID : " + accountID + "[-][/c]" + "\n" + "[c][0000ff]PW" + " : " + _accountPw + "[-][/c]";
                        if (UserManager.Instance.m_AccountLink == 2) //계정 연동 코드중, Id 입력하여 Login을 수행할 경우 이동 또는 계정 전환할 경우 Id Login하려했던 것
                        {
                            UserManager.Instance.m_AccountLink = 1;
                        }
                        GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.YESNO,	// Type,
                                        msg, NetManager.Instance.EvvafenRegistLogin, RegistCancel);
                    }
                    return;
                }

                // A zero EvvafenId stops here, and nothing is stored.
                if (evvafenID == 0)
                {
                    return;
                }

                // Link branch: it clears the flag, then calls RequestAccountLink, asking for
                // confirmation first through a popup when the reply carries a nickname.
                if (UserManager.Instance.m_AccountLink == 2)
                {
                    UserManager.Instance.m_AccountLink = 0;

                    if (!string.IsNullOrEmpty(nickname))
                    {
                        GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.YESNO, Localization.Get("errorMsg_904"), RequestAccountLink, null);
                    }
                    else
                    {
                        RequestAccountLink();
                    }

                }
                else
                {
                    // Normal login: the account type, name, token, user ID and nickname are stored
                    // through their setters with a second argument of true before the account
                    // login is marked.
                    UserManager.Instance.SetAccountType(_accountType, true);
                    UserManager.Instance.SetAccountName(accountID, true);
                    UserManager.Instance.SetLoginAuthToken(authToken, true);
                    UserManager.Instance.SetUserId(evvafenID, true);
                    UserManager.Instance.SetNickName(nickname, true);

                    accountLogined = true;
                    accountLoginTime = DateTime.Now;

                    if (NetManager.Instance.GetNetStatus() < 2) 
                    {
                        NetManager.Instance.SetNetStatus(2);
                    }

                    // When IsServiceType() is true, a GameServerUrl in the reply becomes the
                    // server host and NetWriter's URL. Without one, a toast runs
                    // FindNotGameServer, which clears the user and quits, though the game login
                    // request below is still sent.
                    if ( UserManager.Instance.IsServiceType() )
                    {
                        if (string.IsNullOrEmpty(gameServerUrl) == false)
                        {
                            UserManager.Instance.SetServerHost(gameServerUrl);
                            NetWriter.SetUrl(GetGameServerUrl()) ;
                        }
                        else
                        {
                            string msg = Localization.Get("errorMsg_905");

                            GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.TOAST, msg, FindNotGameServer);
                        }
                    }

                    // In a game scene the socket is reconnected before the game login request goes
                    // out.
                    if (SceneManager.Instance.IsGameScene())
                    {
                        Net.Instance.ReconnectSocket();
                    }
                    RequestGameLoginAuth();
                }
            }
		}

		public void FindNotGameServer()
		{
			UserManager.Instance.Clear();
			Application.Quit();
		}
		
		
		
		
		/// <summary>
		/// m_AccountLink is 3 while the link request waits on the game server. RecvAccountLink
		/// moves it to 4 and then 0 on success.
		/// </summary>
		public void RequestAccountLink()
		{
			UserManager.Instance.m_AccountLink = 3 ; 
			
			NetWriter.SetUrl(GetGameServerUrl()) ;
            ActionParam send_data = new ActionParam();
			GameAction.Send ((int)ECN_Session.ReqAccountLink , send_data,
			                 false, RecvAccountLink);
		}
				
		
		/// <summary>
		/// Sends an empty GameLoginAuth request to the game server URL, with GameLoginAuthCallback
		/// handling the reply. It always returns true.
		/// </summary>
		public bool RequestGameLoginAuth()
		{
			if (NetManager.Instance.GetNetStatus() < 3) 
			{
				NetManager.Instance.SetNetStatus(3);
			}

			gameSendTime = DateTime.Now;
			NetWriter.SetUrl(GetGameServerUrl()) ;

            ActionParam sendData = new ActionParam();

			GameAction.Send ((int)ECN_LoginPacket.GameLoginAuth, sendData,
			                 false, GameLoginAuthCallback);			
			return true;
		}
		
		
		public void GameLoginAuthCallback(eNetReceiveType type, GameAction gameAction)
		{
			ActionResult resData = gameAction.GetResponseData();

			// When NetWriter.UserID is 0, the callback returns before changing any state, so
			// OnUserLoginCompleted does not run.
			if ( NetWriter.UserID == 0 )
			{
				return ;
			}

			// Marks the network session started and resets the retry-login counter to 0.
			NetManager.Instance.SetNetStart(true);
			Net.Instance.SetRetryLoginCount(0);

			gameLogined = true;
			gameLoginTime = DateTime.Now;

			if (NetManager.Instance.GetNetStatus() < 4) 
			{
				NetManager.Instance.SetNetStatus(4);
			}

            UserManager.Instance.SetUserId(NetWriter.UserID, true);

			// GmLevel is stored only when nonzero, so a zero level leaves UserManager's GM level
			// unchanged.
			int gmLevel = (int)resData["GmLevel"];
			if (gmLevel != 0) 
			{
				UserManager.Instance.SetGMLevel(gmLevel);
			}

			OnUserLoginCompleted();
		}
		
		
		
        /// <summary>
        /// On success it restores the account type, ID and login token from the s_ PlayerPrefs
        /// keys. It then closes all UI, shows a confirmation, clears the link flag and logs into
        /// the game server again. A nonzero code returns with m_AccountLink still at 3.
        /// </summary>
        public void RecvAccountLink(eNetReceiveType type, GameAction gameAction)
		{
            ActionResult resData = gameAction.GetResponseData();

            int resultCode = (int)resData["resultCode"];

            if ( resultCode != 0 )
            {
                return;
            }
            else
            {
                UserManager.Instance.m_AccountLink = 4 ;

                int accountType = PlayerPrefs.GetInt("s_AccountType");
                string accountID = PlayerPrefs.GetString("s_AccountId");
                string nickname = PlayerPrefs.GetString("s_NickName");
                string authToken = PlayerPrefs.GetString("s_LgoinToken");
                string gameToken = PlayerPrefs.GetString("s_GameToken");

                UserManager.Instance.SetAccountType(accountType, true);
                UserManager.Instance.SetAccountName(accountID, true);
                UserManager.Instance.SetLoginAuthToken(authToken, true);

                UI_Control.Instance.CloseAllUI();
                string msg = Localization.Get("AccountLinkSuccess");
                GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.CONFIRM, msg, null);
                UserManager.Instance.m_AccountLink = 0;
                RequestGameLoginAuth();
            }
        }

	}
}
