/*
 * Nests enums for network status, account types, ping and error kinds, and protocol actions.
 * Several of them cast their values from other PrinoNia enums.
 */
namespace PrinoNia
{
	public class CommonValue
	{
		public enum eNetStatus
		{
			NORMAL = HiNetStatus.GameLogined,
		}

		public enum eAccountType
		{
			DEVICE = (int)PrinoNia.eAccountType.Guest,
			OFFLINE = (int)PrinoNia.eAccountType.Offline,
		}

		public enum ePingType
		{
			SEND,
			RESPONSE,
		}

		public enum eErrorType
		{
			MSG_PACKET_LIMIT,
			REQUEST_LIMIT,
		}

		public enum eProtocolAction
		{
			GAME_ACCOUNT_LOGIN = (int)ECN_LoginPacket.AccountRegistAuth,
			GAME_ACCOUNT_QUICK_LOGIN = (int)ECN_LoginPacket.AccountQuickAuth,
			/// <summary>
			/// GAME_ACCOUNT_REGIST has no initializer, so it takes the value of AccountQuickAuth
			/// plus one.
			/// </summary>
			GAME_ACCOUNT_REGIST,
			CONN_CONNECT_PING = 2503,
			MARKET_PURCHASE_CONFIRM = 3000,
			MARKET_PURCHASE_CANCEL = 3001,
			MARKET_GET_BILLING_INFO = 3003,
			MARKET_PURCHASE_VERIFY = 3005,
			MARKET_PURCHASE_VERIFY2 = 3006,
		}
	}
}
