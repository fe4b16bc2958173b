/*
 * Receives equipment data from the server and sends equipment changes. Both the full load reply
 * and the update reply pass the "Children_1" entry array to InvenManager.LoadNetData, with true
 * for a full load and false for an update. Send_UpdateEquipItem registers Recv_UpdateEquipItem as
 * its callback, so the server's answer to each change refreshes the local inventory.
 */
using UnityEngine;
using EvvafenStd;
using TalvoLio;
using LitJson;

namespace PrinoNia
{
	public class NetEquipItem
	{
		public NetEquipItem ()
		{
		}
		
		public static void ResLoadEquipItem(eNetReceiveType type, GameAction gameAction)
		{
	        ActionResult resData = gameAction.GetResponseData();

			int resultCode = (int)resData["resultCode"];		
			// A nonzero resultCode means the load failed, so the method returns before
			// InvenManager is touched and local equipment stays as it was.
			if ( resultCode != 0 )
			{
				return;
			}
			
			ActionResult[] upgradedict = (ActionResult[])resData["Children_1"];
			
			InvenManager.Instance.LoadNetData ( upgradedict, true ) ;
		}
		
		public static void Recv_SaveEquipItem(eNetReceiveType type, GameAction gameAction)
		{
	        ActionResult resData = gameAction.GetResponseData();

			int resultCode = (int)resData["resultCode"];		
			if ( resultCode != 0 )
			{
				return;
			}
		}
		
		public static void Send_UpdateEquipItem(int reqType, long equipId, int param1, long param2, string param3 )
		{
			ActionParam send_data = new ActionParam() ;
			send_data["ReqType"] = (int)reqType ;
			send_data["EquipID"] = (long)equipId ;
			send_data["IntParam"] = (int)param1 ;
			send_data["LongParam"] = (long)param2 ;
			send_data["StrParam"] = (string)param3 ;
			
			// Recv_UpdateEquipItem is the callback that applies the server's reply to the
			// inventory.
			GameAction.Send ((int)ECN_Equip.Equip_UpdateItem , send_data,
			                 true, Recv_UpdateEquipItem);	
		}
		
		public static void Recv_UpdateEquipItem(eNetReceiveType type, GameAction gameAction)
		{
	        ActionResult resData = gameAction.GetResponseData();

			int reqType = (int)resData["ReqType"];
			long equipId = (long)resData["EquipID"] ;
			int param1 = (int)resData["IntParam"];
			long param2 = (long)resData["LongParam"];
			string param3 = (string)resData["StrParam"];

			ActionResult[] equipInfo = (ActionResult[]) resData["Children_1"];

				//update local data
			InvenManager.Instance.LoadNetData( equipInfo, false );
		}
	}
}
