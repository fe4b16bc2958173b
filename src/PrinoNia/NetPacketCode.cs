/*
 * Packet codes, server notification kinds and request-type numbers, grouped by area as enums and
 * constants. The numbers are the data: most members have explicit values, and the few without one
 * count on from the member before.
 */
namespace PrinoNia
{
	public enum ECN_LoginPacket
	{
		AccountRegistAuth = 1101,
		AccountQuickAuth = 1102,
		GuestAccountCount = 1104,
		GameLoginAuth = 1151,
	}

	public enum ECN_Session
	{
		ReqAccountLink = 1160,
		GameLoginCheck = 2099,
		CSReqUserTask = 2500,
	}

	public enum ECN_Guild
	{
		Guild_UpdateGame = 4102,
		/// <summary>
		/// Without its own value this member is 4103, the same number as
		/// ECN_Knight.Knight_UpdateData.
		/// </summary>
		Guild_UpdateValue,
	}

	public enum ECN_Knight
	{
		Knight_RequestLoadData = 2003,
		Knight_UpdateData = 4103,
	}

	public enum ECN_GameItem
	{
		GameItem_UpdateItem = 4104,
	}

	public enum ECN_Equip
	{
		Equip_UpdateItem = 4105,
	}

	public enum ServerNotifyType
	{
		/// <summary>
		/// These five members number 0 to 4 in order, so inserting one shifts every later value.
		/// </summary>
		NT_ConnectComplete,
		NT_ConnectComplete2,
		NT_DisconnectCounter,
		NT_DuplicateLogin,
		NT_ServerDown,
	}

	// NetUser.Send_LoadUserGameData 코드
	public static class NetLoadUserGameData
	{
		/// <summary>
		/// Takes its value from GameDefine.eUserGameDataDef, so it changes whenever that member
		/// changes.
		/// </summary>
		public const int LOAD_guild_item = (int)GameDefine.eUserGameDataDef.CODE_SHOP_MATERIAL;
	}

	public class NetItem
	{
		// CUserRewardPacket.reqType
		public enum ePacketType
		{
			PURCHASE_SCROLL = 33,
			PURCHASE_HEARTS = 36,	// 35 는 eREWARDTYPE.CLAN_CREATE
		}
	}
}
