/*
 * Loads knight data from the server and sends knight changes. ReqLoadKnight sends an empty
 * request. Its reply, ResLoadKnight, gives KnightManager the full knight list when resultCode is
 * 0. Send_UpdateKnight sends one change together with caller-supplied success and fail actions.
 * Recv_UpdateKnight then merges the returned knight entries as a partial load by passing false.
 */
using System;
using UnityEngine;
using EvvafenStd;
using TalvoLio;
using LitJson;

namespace PrinoNia
{
	public class NetKnight
	{
		public NetKnight ()
		{
		}
		
		public static void ReqLoadKnight()
		{
            ActionParam send_data = new ActionParam();

			GameAction.Send ((int)ECN_Knight.Knight_RequestLoadData , send_data,
			                 false, ResLoadKnight);	
		}
		
		public static void ResLoadKnight(eNetReceiveType type, GameAction gameAction)
		{
	        ActionResult resData = gameAction.GetResponseData();

			// A nonzero code returns before KnightManager is touched, so the local knight list
			// stays as it was.
			int resultCode = (int)resData["resultCode"];		
			if ( resultCode != 0 )
			{
				return;
			}
			
			ActionResult[] knightList = (ActionResult[])resData["Children_1"];
			
			KnightManager.Instance.LoadNetData ( knightList, true ) ;
		}
		
		public static void Recv_SaveKnight(eNetReceiveType type, GameAction gameAction)
		{
	        ActionResult resData = gameAction.GetResponseData();

			int resultCode = (int)resData["resultCode"];		
			if ( resultCode != 0 )
			{
				return;
			}
		}

        /// <summary>
        /// reqType selects the change, the int, long and string parameters carry its arguments, and
        /// the success and fail actions go to GameAction.Send alongside the Recv_UpdateKnight
        /// callback. The fail action defaults to null.
        /// </summary>
        public static void Send_UpdateKnight(int reqType, int knightCode, int param1, long param2, string param3, System.Action _successAction, System.Action _failAction = null)
        {
            ActionParam send_data = new ActionParam();
            send_data["ReqType"] = (int)reqType;
            send_data["KnightCode"] = (int)knightCode;
            send_data["IntParam"] = (int)param1;
            send_data["LongParam"] = (long)param2;
            send_data["StrParam"] = (string)param3;

            GameAction.Send((int)ECN_Knight.Knight_UpdateData, send_data,
                             true, Recv_UpdateKnight, _successAction, _failAction);
        }
		
		public static void Recv_UpdateKnight(eNetReceiveType type, GameAction gameAction)
		{
	        ActionResult resData = gameAction.GetResponseData();

			int reqType = (int)resData["ReqType"];
			int knightCode = (int)resData["knightCode"] ;
			int param1 = (int)resData["IntParam"];
			long param2 = (long)resData["LongParam"];
			string param3 = (string)resData["StrParam"];

			// The returned entries go to KnightManager with false, the same partial-update flag
			// that the other update replies use.
			ActionResult[] knightInfo = (ActionResult[]) resData["Children_1"];

				//update local data
			KnightManager.Instance.LoadNetData ( knightInfo, false);
		}
	}
}
