/*
 * Static senders and reply callbacks for session, guild, building, mail and friend traffic. Load
 * replies that pass the resultCode check hand their data to the matching manager singleton. Save
 * replies only check the code. Recv_ServerNotify reacts to pushes from the server: it records the
 * login time, starts chat and data checks once connected on the Login scene, and logs out on a
 * disconnect, a duplicate login or a server shutdown. Send_GameLoginCheck and Send_UpdateGuild
 * pair with their Recv_ callbacks. Recv_UpdateGuild writes a single currency, heart or counter
 * value back into GuildManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using TalvoLio;
using EvvafenStd;


namespace PrinoNia
{
	public class NetGuild 
	{
		public NetGuild ()
		{
		}

/// <summary>
/// Starts a new game with the nickname the server returned. A nonzero resultCode, or a null or
/// empty nickname, returns without starting.
/// </summary>
public static void Recv_CreateUser(eNetReceiveType type, GameAction gameAction)
		{
	        ActionResult resData = gameAction.GetResponseData() ;

			int resultCode = (int)resData["resultCode"];		
			if ( resultCode != 0 )
			{
				return;
			}
			
			string nickName = (string)resData["resNickName"];		
			if ( nickName == null || string.IsNullOrEmpty(nickName) == true )
			{		
				return;
			}
			
			GameManager.Instance.NewStart(nickName);
		}



		/// <summary>
		/// Sends a client task code, with serverCode fixed at 0, and routes the reply to
		/// Recv_UserTask. NetLogin.OnUserLoginCompleted calls this with 10000 when a nickname
		/// exists and network play is on.
		/// </summary>
		public static void Send_UserTask(int _clientCode) 
		{
			ActionParam send_data = new ActionParam() ;
            send_data["clientCode"] = _clientCode;
            send_data["serverCode"] = 0;
			GameAction.Send ((int)ECN_Session.CSReqUserTask , send_data, false, Recv_UserTask);
			
		}

		public static void Recv_UserTask(eNetReceiveType type, GameAction gameAction)
		{
	        ActionResult resData = gameAction.GetResponseData() ;

			int clientCode = (int)resData["ClientCode"];
			int serverCode = (int)resData["ServerCode"];
            switch(clientCode)
            {
                case 10000:
            break;
        }
      
		}
		
		public static void Recv_ClientNotify(eNetReceiveType type, GameAction gameAction)
		{
	        ActionResult resData = gameAction.GetResponseData() ;

			int CientNotifyType = (int)resData["CientNotifyType"];			

		}
	
		/// <summary>
		/// Each push carries three long and two string parameters plus a server DateTime. Below,
		/// only the type, that DateTime and the optional tick are used.
		/// </summary>
		public static void Recv_ServerNotify(eNetReceiveType type, GameAction gameAction)
		{
            
	        ActionResult resData = gameAction.GetResponseData() ;

			int serverNotifyType = (int)resData["ServerNotifyType"];
			long nParam1 = (long)resData["nParam1"];			
			long nParam2 = (long)resData["nParam2"];			
			long nParam3 = (long)resData["nParam3"];			
			string strParam1 = (string)resData["strParam1"];			
			string strParam2 = (string)resData["strParam2"];
			DateTime serverDateTime = (DateTime)resData["ServerDateTime"];
            long serverDateTick = 0;
			// ServerDateTick may be absent. In that case it stays 0, and connect-complete falls
			// back to the ServerDateTime field.
			if (resData["ServerDateTick"] != null)
			{
                serverDateTick = (long)resData["ServerDateTick"];
			}

            switch (serverNotifyType)
            {
                case (int)ServerNotifyType.NT_ConnectComplete:
					// A nonzero tick is preferred. It is turned into a DateTime by
					// NetTimeUtil.TimeFromTimestamp before being stored as the server login time.
					if (serverDateTick != 0)
					{
                        DateTime datetime = NetTimeUtil.TimeFromTimestamp(serverDateTick);
                        UserManager.Instance.SetServerLoginTime(datetime);
    				}
					else
					{
                        UserManager.Instance.SetServerLoginTime(serverDateTime);
					}

                    break;
                case (int)ServerNotifyType.NT_ConnectComplete2:
                    // Acts only while the Login scene is active: it connects the chat packet
                    // handler with the user and clan IDs, runs the data check, then sends push
                    // info. In any other scene this notification does nothing.
                    if (SceneManager.Instance.GetScene() == eSceneType.Login)
                    {
                        TNetPacket<NetChat>.Instance.Connect(UserManager.Instance.UserId, ClanManager.Instance.GetID());
                        GameManager.Instance.DataCheck();

                        GameManager.Instance.SendPushInfo();
                    }
                    break;
                case (int)ServerNotifyType.NT_DisconnectCounter:
                    GameManager.Instance.LogOut();
                    break;
                // A duplicate login both logs out and quits the application. A disconnect or a
                // server shutdown only logs out.
                case (int)ServerNotifyType.NT_DuplicateLogin:
                    GameManager.Instance.LogOut();
                    Application.Quit();
                    break;
                case (int)ServerNotifyType.NT_ServerDown:
                    GameManager.Instance.LogOut();
                    break;

            }
		}


		/// <summary>
		/// GuildManager receives the whole response, not just a child array.
		/// </summary>
		public static void Recv_LoadGuild(eNetReceiveType type, GameAction gameAction)
		{
            ActionResult resData = gameAction.GetResponseData() ;

			int resultCode = (int)resData["resultCode"];		
			if ( resultCode != 0 )
			{
				return;
			}
			
			GuildManager.Instance.LoadNetData( resData ) ;
		}
		
		/// <summary>
		/// Reads the "Children_1" array without checking resultCode and passes it to
		/// BuildManager.LoadNetData, with false as the first argument.
		/// </summary>
		public static void Recv_LoadBuild(eNetReceiveType type, GameAction gameAction)
		{
            ActionResult resData = gameAction.GetResponseData();

			int buildCode = (int)resData["buildCode"];		
			ActionResult[] build_info = (ActionResult[])resData["Children_1"];
			
			BuildManager.Instance.LoadNetData ( false, build_info ) ;
		}
		
		/// <summary>
		/// Save replies only check resultCode. Nothing local changes on success or failure.
		/// </summary>
		public static void Recv_SaveGuild(eNetReceiveType type, GameAction gameAction)
		{
            ActionResult resData = gameAction.GetResponseData();

			int resultCode = (int)resData["resultCode"];		
			if ( resultCode != 0 )
			{
				return;
			}
		}
		
		
		public static void Recv_SaveBuild(eNetReceiveType type, GameAction gameAction)
		{
            ActionResult resData = gameAction.GetResponseData();

			int resultCode = (int)resData["resultCode"];		
			if ( resultCode != 0 )
			{
				return;
			}			
		}
		
		
		/// <summary>
		/// MailManager receives the whole response after the resultCode check.
		/// </summary>
		public static void Recv_LoadMail(eNetReceiveType type, GameAction gameAction)
		{
            ActionResult resData = gameAction.GetResponseData();

			int resultCode = (int)resData["resultCode"];		
			if ( resultCode != 0 )
			{
				return;
			}

            MailManager.Instance.LoadNetData(resData);
		}
		
		public static void Recv_SaveMail(eNetReceiveType type, GameAction gameAction)
		{
            ActionResult resData = gameAction.GetResponseData();

			int resultCode = (int)resData["resultCode"];		
			if ( resultCode != 0 )
			{
				return;
			}			
		}


		/// <summary>
		/// FriendManager receives the whole response after the resultCode check.
		/// </summary>
		public static void Recv_LoadFriend(eNetReceiveType type, GameAction gameAction)
        {
            ActionResult resData = gameAction.GetResponseData();

			int resultCode = (int)resData["resultCode"];		
			if ( resultCode != 0 )
			{
				return;
			}
			
			FriendManager.Instance.LoadNetData( resData ) ;
		}
		
		public static void Recv_SaveFriend(eNetReceiveType type, GameAction gameAction)
		{
            ActionResult resData = gameAction.GetResponseData();

			int resultCode = (int)resData["resultCode"];		
			if ( resultCode != 0 )
			{
				return;
			}			
		}


		/// <summary>
		/// Sends reqType as a login check. Recv_GameLoginCheck applies the reply.
		/// </summary>
		public static void Send_GameLoginCheck(int reqType) 
		{
			ActionParam send_data = new ActionParam() ;
			send_data["reqType"] = (int)reqType ;

			GameAction.Send ( (int)ECN_Session.GameLoginCheck, send_data, true, Recv_GameLoginCheck ) ;
		}

		/// <summary>
		/// Stores the last and current game login times as timestamps in prefs, records today's
		/// login, and runs first-login-of-day handling only when the server sets todayFirstLogin.
		/// </summary>
		public static void Recv_GameLoginCheck(eNetReceiveType type, GameAction gameAction)
		{
            ActionResult resData = gameAction.GetResponseData();

			int reqCode = (int)resData["reqCode"];		
			DateTime lastLoginTime = (DateTime)resData["lastLoginTime"];		
			DateTime gameLoginTime = (DateTime)resData["gameLoginTime"];		
			bool todayFirstLogin = (bool)resData["todayFirstLogin"];		

			// Each DateTime is converted to a long timestamp first, because Crypto.SetPrefsLong
			// stores longs.
			long lastLoginTimestamp = NetTimeUtil.TimestampFromDateTime(lastLoginTime);
			Crypto.SetPrefsLong("lastLoginTime", lastLoginTimestamp);


			long gameLoginTimestamp = NetTimeUtil.TimestampFromDateTime(gameLoginTime);
			Crypto.SetPrefsLong("gameLoginTime", gameLoginTimestamp);


			// Today's login time is taken from UserManager's server time tick, not from a field of
			// this reply.
			long todayLoginTimestamp = UserManager.Instance.GetServerTimeTick();
			GuildManager.Instance.SetTodayLoginTime(todayLoginTimestamp, true);

			if (todayFirstLogin)
			{
				GuildManager.Instance.OnTodayFirstLogin();
			}
		}

		
		
		/// <summary>
		/// Sends a generic guild update. reqType selects the action, the int, long and string
		/// parameters carry its arguments, and the server echoes them back to Recv_UpdateGuild.
		/// </summary>
		public static void Send_UpdateGuild(int reqType, int param1, long param2, string param3 )
		{
			ActionParam send_data = new ActionParam() ;
			send_data["ReqType"] = (int)reqType ;
			send_data["IntParam"] = (int)param1 ;
			send_data["LongParam"] = (long)param2 ;
			send_data["StrParam"] = (string)param3 ;
			
			GameAction.Send ((int)ECN_Guild.Guild_UpdateGame , send_data,
			                 true, Recv_UpdateGuild);	
		}
		
		public static void Recv_UpdateGuild(eNetReceiveType type, GameAction gameAction)
		{
	        ActionResult resData = gameAction.GetResponseData();

			int reqType = (int)resData["ReqType"];
			int param1 = (int)resData["IntParam"];
			long param2 = (long)resData["LongParam"];
			string param3 = (string)resData["StrParam"];

			// Each child entry contributes its Value field as a string.
			ActionResult[] resDataList = (ActionResult[]) resData["Children_1"];
			List<string> list = new List<string>();
			foreach ( ActionResult item in resDataList)
			{
				string content = (string)item["Value"];
				list.Add(content);
			}
			//update local data
            if (reqType == (int)ECN_Guild.Guild_UpdateValue)
            {
                // Only Guild_UpdateValue requests change local data. param1 picks the value and
                // param2 carries it, narrowed to int. For example, param1 = Gold with param2 =
                // 1500 sets gold to 1500. Crystal maps to SetCash and Potion to SetRedCube.
                switch (param1)
                {
                    case (int)GuildManager.eValueType.Gold:
                        GuildManager.Instance.SetGold((int)param2);
                        break;
                    case (int)GuildManager.eValueType.Crystal:
                        GuildManager.Instance.SetCash((int)param2);
                        break;
                    case (int)GuildManager.eValueType.Coin:
                        GuildManager.Instance.SetCoin((int)param2);
                        break;
                    case (int)GuildManager.eValueType.Potion:
                        GuildManager.Instance.SetRedCube((int)param2);
                        break;
                    case (int)GuildManager.eValueType.DailyHeart:
                        // Heart entry 0 is the daily heart and entry 1 the bonus heart. param2 is
                        // the heart count. param3 holds the charge time as decimal text, so "1700"
                        // becomes 1700 through Convert.ToInt64, which throws on non-numeric text.
                        // A missing heart entry skips the update.
                        HiHeartData heartData1 = GuildManager.Instance.GetData().GetHeartData(0);
                        if (heartData1 != null)
                        {
                            int heart = (int)param2;
                            long chargeTime = System.Convert.ToInt64(param3);

                            heartData1.SetHeart(heart);
                            heartData1.SetChargeTime(chargeTime);
                        }
                        break;
                    case (int)GuildManager.eValueType.BonusHeart:
                        HiHeartData haertData2 = GuildManager.Instance.GetData().GetHeartData(1);
                        if (haertData2 != null)
                        {
                            int heart = (int)param2;
                            long chargeTime = System.Convert.ToInt64(param3);

                            haertData2.SetHeart(heart);
                            haertData2.SetChargeTime(chargeTime);
                        }
                        break;
                    case (int)GuildManager.eValueType.GachaPoint:
                        GuildManager.Instance.GetData().SetGachaPoint((int)param2);
                        break;
                    case (int)GuildManager.eValueType.ArenaIndex:
                        GuildManager.Instance.GetData().SetArenaIndex((int)param2);
                        break;
                }
            }
		}

	}
}
