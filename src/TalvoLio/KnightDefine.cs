/*
 * Gives equip slots, equip types, player types and friend-list kinds names that take their values
 * from defEquipSlotType, defPlayerType, defFriendlType and related classes. Several enums and
 * constant classes here name the same underlying numbers.
 */
namespace TalvoLio
{
	// HiEquipKnight slot types (defEquipSlotType); BOOK ends the HiEquipKnight index loop.
	public enum EQUIP_SLOT
	{
		WEAPON = defEquipSlotType.Weapon,
		HEAD = defEquipSlotType.Costume1,
		BODY = defEquipSlotType.Costume2,
		GLASS = defEquipSlotType.Costume3,
		PET = defEquipSlotType.Pet,
		/// <summary>
		/// Unlike the other members, this value comes from defEquipIndex.Max rather than a slot
		/// type.
		/// </summary>
		BOOK = defEquipIndex.Max,
	}

	public static class HiEquipItem
	{
		public static class Type
		{
			public const int Hair = defEquipSlotType.Costume1;
			public const int Body = defEquipSlotType.Costume2;
			public const int Hat = defEquipSlotType.Costume3;
			public const int Weapon = defEquipSlotType.Pet;
			public const int Accessorry = defEquipSlotType.Wing;
		}
	}

	public static class GameConstants
	{
		public static class EOBJECT_TYPE
		{
			public const int PLAYER = defPlayerType.Friend;
		}

		public enum EQUIP_TYPE
		{
			EQUIP_HAIR = defEquipSlotType.Costume1,
			EQUIP_EQUIP = defEquipSlotType.Costume2,
			EQUIP_ACCESSORY = defEquipSlotType.Costume3,
			EQUIP_PET = defEquipSlotType.Pet,
		}
	}

	public static class AttackPosType
	{
		public const int Defence = defPlayerType.Enemy;
	}

	// defFriendlType
	public enum EFriendSendType
	{
		FRIEND = defFriendlType.MyFriend,
		BREQ = defFriendlType.Request,
		ASK = defFriendlType.Receive,
		RECOMMEND = defFriendlType.Recommend,
		SEARCH = defFriendlType.Search,
	}

	/// <summary>
	/// Member by member, these share their values with EFriendSendType, so a value from one
	/// converts to the other unchanged.
	/// </summary>
	public static class FriendData
	{
		public enum Type
		{
			MY_FRIEND = defFriendlType.MyFriend,
			REQUEST = defFriendlType.Request,
			RECEIVE = defFriendlType.Receive,
			RECOMMEND = defFriendlType.Recommend,
			NICK_NAME = defFriendlType.Search,
		}
	}
}
