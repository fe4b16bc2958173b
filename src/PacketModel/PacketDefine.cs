/*
 * Maps packet-side names onto TalvoLio mail and reward type values, and defines the ID-key,
 * request and action numbers that packets use.
 */
using TalvoLio;

namespace PacketModel
{
	public enum eMailType
	{
		NONE = defMailType.None,
		COUPON = defMailType.Coupon,
		EVENT = defMailType.EventReward,
		/// <summary>
		/// These names alias defMailType members whose names differ from their own. Comparisons go
		/// by value only.
		/// </summary>
		GUILD_INVITE = defMailType.PvpRewardSeasonLeague,
		GUILD_ALERT_OTHER = defMailType.PvpRewardSeasonRank,
		FRIEND_REQUEST = defMailType.DefenceRankReward,
		INGAME = defMailType.RewardItem,
		FRIEND_SEND = defMailType.PresentItem,
	}

	public enum eRewardType
	{
		NONE = defRewardType.None,
		EQUIP = defRewardType.EquipItem,
	}

	// GuildManager.GenerateIdKey 인덱스
	public enum eIdKeyType
	{
		/// <summary>
		/// Members count from 0 in declaration order, so ITEM is 2 and key_generation.Item equals
		/// 2. Reordering the members changes both.
		/// </summary>
		KNIGHT,
		EQUIP,
		ITEM,
		MAIL,
	}

	// CUserRewardPacket.reqType (32 은 배달 새로고침이 쓴다)
	public enum eCUserReq
	{
		UPDATE_MAIL = 38,
	}

	public class NetAPI
	{
		public enum eAction
		{
			GAME_DATA_SAVE = 4004,
		}
	}

	public static class key_generation
	{
		public const int Item = (int)eIdKeyType.ITEM;
	}
}
