/*
 * Receives item data from the server and sends item changes, keyed by an int item code instead of
 * an equipment ID. Both the full load reply and the update reply pass the "Children_1" entry array
 * to GuildItemManager.LoadNetData, with true for a full load and false for an update.
 * Send_UpdateGameItem registers Recv_UpdateGameItem as its callback, so the server's answer to
 * each change is merged into the local item data.
 */
using UnityEngine;
using EvvafenStd;
using TalvoLio;
using LitJson;

namespace PrinoNia
{
	public class NetGameItem
	{
		public NetGameItem ()
		{
		}
		
		public static void ResLoadGameItem(eNetReceiveType type, GameAction gameAction)
		{
	        ActionResult resData = gameAction.GetResponseData();

			int resultCode = (int)resData["resultCode"];		
			// A nonzero resultCode means the load failed, so the method returns before
			// GuildItemManager is touched.
			if ( resultCode != 0 )
			{
				return;
			}
			
			ActionResult[] upgradedict = (ActionResult[])resData["Children_1"];
			
			GuildItemManager.Instance.LoadNetData ( upgradedict, true ) ;
		}
		
		public static void Recv_SaveGameItem(eNetReceiveType type, GameAction gameAction)
		{
	        ActionResult resData = gameAction.GetResponseData();

			int resultCode = (int)resData["resultCode"];		
			if ( resultCode != 0 )
			{
				return;
			}
		}
		
		public static void Send_UpdateGameItem(int reqType, int itemCode, int param1, long param2, string param3 )
		{
			ActionParam send_data = new ActionParam() ;
			send_data["ReqType"] = (int)reqType ;
			send_data["ItemCode"] = (int)itemCode ;
			send_data["IntParam"] = (int)param1 ;
			send_data["LongParam"] = (long)param2 ;
			send_data["StrParam"] = (string)param3 ;
			
			// Recv_UpdateGameItem is the callback that merges the returned entries into
			// GuildItemManager.
			GameAction.Send ((int)ECN_GameItem.GameItem_UpdateItem , send_data,
			                 true, Recv_UpdateGameItem);	
		}
		
		public static void Recv_UpdateGameItem(eNetReceiveType type, GameAction gameAction)
		{
	        ActionResult resData = gameAction.GetResponseData();

			int reqType = (int)resData["ReqType"];
			int itemCode = (int)resData["ItemCode"] ;
			int param1 = (int)resData["IntParam"];
			long param2 = (long)resData["LongParam"];
			string param3 = (string)resData["StrParam"];

			ActionResult[] equipInfo = (ActionResult[]) resData["Children_1"];

				//update local data
			GuildItemManager.Instance.LoadNetData( equipInfo, false );
		}
	}
}
