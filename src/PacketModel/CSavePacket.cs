/*
 * Declares protobuf-net contracts for the 40xx save packets. Each packet puts a _saveType (its
 * values are listed in the header comment) at field 1, followed by a list of row records for one
 * kind of data: knights, items, equipment, buildings, user data, stage scores, mail or friends.
 * The guild packet instead carries guild fields along with heart and parameter lists. Row records
 * are separate contracts held through those lists. Each list field starts out as an empty list, so
 * a new packet can be filled with Add immediately.
 */
using System.Collections.Generic;
using ProtoBuf;

// 40xx 저장 패킷. _saveType 100:dbcreate, 9999:전체, 1:교체, 2:추가, 3:삭제
namespace PacketModel
{
	/// <summary>
	/// A single heart slot with a count and a charge time, carried in CGuildPacket.heartDataList.
	/// </summary>
	[ProtoContract]
	public class CHeartData
	{
		/// <summary>
		/// Members are identified on the wire by their field numbers, not their names, so
		/// renumbering a member breaks data that was already serialized.
		/// </summary>
		[ProtoMember(1)] public int Count;
		[ProtoMember(2)] public long ChargeTime;
	}

	// 4002, 14002
	[ProtoContract]
	public class CGuildPacket
	{
		[ProtoMember(1)] public int _saveType;
		[ProtoMember(2)] public int _level;
		[ProtoMember(3)] public int _exp;
		[ProtoMember(4)] public int _gold;
		[ProtoMember(5)] public int _cash;
		[ProtoMember(6)] public int _coin;
		[ProtoMember(7)] public int _dungeonTicket;
		[ProtoMember(8)] public long _houseEventTime;
		[ProtoMember(9)] public int _houseEventObj;
		[ProtoMember(10)] public int _dailyStageHeart;
		[ProtoMember(11)] public long _optionData;
		[ProtoMember(12)] public int _pvpStageInfo;
		[ProtoMember(13)] public int _raidBossHP;
		[ProtoMember(14)] public int _raidBossIndex;
		[ProtoMember(15)] public int _raidBossLevel;
		[ProtoMember(16)] public int _rideLevel;
		[ProtoMember(17)] public int _rideExp;
		[ProtoMember(18)] public long _exploreTime;
		[ProtoMember(19)] public int _exploreType;
		[ProtoMember(20)] public int _questClearCount;
		[ProtoMember(21)] public int _iconIndex;
		[ProtoMember(22)] public long _guildFlag;
		[ProtoMember(23)] public int _redCube;
		/// <summary>
		/// When decoding into a packet, protobuf-net appends the received items to these existing
		/// lists.
		/// </summary>
		[ProtoMember(24)] public List<CHeartData> heartDataList = new List<CHeartData>();
		[ProtoMember(25)] public List<int> paramDataList = new List<int>();
	}

	[ProtoContract]
	public class CKnightData
	{
		[ProtoMember(1)] public long knightID;
		[ProtoMember(2)] public int Code;
		[ProtoMember(3)] public string Name;
		[ProtoMember(4)] public int ActionType;
		[ProtoMember(5)] public short Level;
		[ProtoMember(6)] public int ActionEnergy;
		[ProtoMember(7)] public long ActionChargeTime;
		[ProtoMember(8)] public int LevelGrade;
		[ProtoMember(9)] public int WeaponLevel;
		/// <summary>
		/// PropertyList travels as one string, so any structure inside it has to be parsed by
		/// whoever reads it.
		/// </summary>
		[ProtoMember(10)] public string PropertyList;
		[ProtoMember(11)] public bool MissionReward;
		[ProtoMember(12)] public bool EnterRaid;
		[ProtoMember(13)] public long UpdateTime;
	}

	// 4003
	[ProtoContract]
	public class CKnightPacket
	{
		[ProtoMember(1)] public int _saveType;
		[ProtoMember(2)] public List<CKnightData> knightList = new List<CKnightData>();
	}

	[ProtoContract]
	public class CGameItemData
	{
		[ProtoMember(1)] public int Code;
		[ProtoMember(2)] public int Count;
	}

	// 4004
	[ProtoContract]
	public class CGameItemPacket
	{
		[ProtoMember(1)] public int _saveType;
		[ProtoMember(2)] public List<CGameItemData> itemList = new List<CGameItemData>();
	}

	[ProtoContract]
	public class CEquipItemData
	{
		[ProtoMember(1)] public long EquipID;
		[ProtoMember(2)] public int Code;
		[ProtoMember(3)] public int SlotType;
		[ProtoMember(4)] public int KnightCode;
		[ProtoMember(5)] public int Upgrade;
		[ProtoMember(6)] public int Param1;
	}

	// 4005
	[ProtoContract]
	public class CEquipItemPacket
	{
		[ProtoMember(1)] public int _saveType;
		[ProtoMember(2)] public List<CEquipItemData> itemList = new List<CEquipItemData>();
	}

	[ProtoContract]
	public class CBuildData
	{
		[ProtoMember(1)] public int Code;
		[ProtoMember(2)] public int Level;
		[ProtoMember(3)] public int Point;
		[ProtoMember(4)] public long ChargeTime;
	}

	// 4006
	[ProtoContract]
	public class CBuildPacket
	{
		[ProtoMember(1)] public int _saveType;
		[ProtoMember(2)] public List<CBuildData> buildList = new List<CBuildData>();
	}

	[ProtoContract]
	public class CUserGameData
	{
		/// <summary>
		/// Code selects the kind of entry, with values listed in GameDefine.eUserGameDataDef. Key
		/// and Value carry its contents as strings.
		/// </summary>
		[ProtoMember(1)] public int Code;
		[ProtoMember(2)] public string Key;
		[ProtoMember(3)] public string Value;
	}

	// 4007
	[ProtoContract]
	public class CUserDataPacket
	{
		[ProtoMember(1)] public int _saveType;
		[ProtoMember(2)] public List<CUserGameData> dataList = new List<CUserGameData>();
	}

	[ProtoContract]
	public class CScoreData
	{
		/// <summary>
		/// Holds one score row per StageId: best score, best star count and clear count.
		/// </summary>
		[ProtoMember(1)] public int StageId;
		[ProtoMember(2)] public int BestScore;
		[ProtoMember(3)] public int BestStarCount;
		[ProtoMember(4)] public int ClearCount;
	}

	// 4008
	[ProtoContract]
	public class CStageScorePacket
	{
		[ProtoMember(1)] public int _saveType;
		[ProtoMember(2)] public List<CScoreData> stageList = new List<CScoreData>();
	}

	[ProtoContract]
	public class CMailData
	{
		[ProtoMember(1)] public long uID;
		[ProtoMember(2)] public int sendType;
		[ProtoMember(3)] public int mailType;
		[ProtoMember(4)] public string strBody;
		[ProtoMember(5)] public long receiveTime;
		[ProtoMember(6)] public int rewardType;
		[ProtoMember(7)] public int itemCode;
		[ProtoMember(8)] public int itemCount;
		[ProtoMember(9)] public long keepTime;
	}

	// 4009
	[ProtoContract]
	public class CMailPacket
	{
		[ProtoMember(1)] public int _saveType;
		[ProtoMember(2)] public List<CMailData> mailList = new List<CMailData>();
	}

	[ProtoContract]
	public class CFriendData
	{
		[ProtoMember(1)] public int userID;
		[ProtoMember(2)] public int friendType;
		[ProtoMember(3)] public string nickName;
		[ProtoMember(4)] public int iconIndex;
		[ProtoMember(5)] public int guildLevel;
		[ProtoMember(6)] public long loginDate;
		[ProtoMember(7)] public int pvpPoint;
		[ProtoMember(8)] public int knightJobType;
		[ProtoMember(9)] public int knightLevel;
		[ProtoMember(10)] public bool useFriend;
		[ProtoMember(11)] public bool sendItem;
		[ProtoMember(12)] public bool recvItem;
	}

	// 4010
	[ProtoContract]
	public class CFriendPacket
	{
		/// <summary>
		/// Besides the _friendType field, the packet has three separate lists (friendList,
		/// receiveList and requestList), so one packet can carry all three at once.
		/// </summary>
		[ProtoMember(1)] public int _saveType;
		[ProtoMember(2)] public int _friendType;
		[ProtoMember(3)] public List<CFriendData> friendList = new List<CFriendData>();
		[ProtoMember(4)] public List<CFriendData> receiveList = new List<CFriendData>();
		[ProtoMember(5)] public List<CFriendData> requestList = new List<CFriendData>();
	}
}
