/*
 * Declares the stage start (5000) and stage clear (5001) protobuf contracts. CWeeklyKnight and
 * CAchiveData are plain classes with no protobuf attributes, laid out to match the data numbered
 * 2008 and 2011 in their comments.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace PacketModel
{
	// 5000
	[ProtoContract]
	public class CStageStartPacket
	{
		[ProtoMember(1)] public int stageId;
		[ProtoMember(2)] public int modeType;
		[ProtoMember(3)] public int weeklyLevel;
		[ProtoMember(4)] public List<int> knightCodeList = new List<int>();
	}

	// 5001
	[ProtoContract]
	public class CStageClearPacket
	{
		/// <summary>
		/// stageSeed appears only in the clear packet. The start packet instead carries the list of
		/// knight codes taking part.
		/// </summary>
		[ProtoMember(1)] public int stageSeed;
		[ProtoMember(2)] public int stageId;
		[ProtoMember(3)] public int modeType;
		[ProtoMember(4)] public bool isClear;
		[ProtoMember(5)] public int goldCount;
		[ProtoMember(6)] public int starCount;
		[ProtoMember(7)] public int score;
		[ProtoMember(8)] public int weeklyLevel;
		[ProtoMember(9)] public string battleHistory;
	}

	// 2008 WeeklyDataJson: 요일별 주간던전 기사.
	public class CWeeklyKnight
	{
		public List<int> knightCodeList = new List<int>();
	}

	// 2011 이벤트/일일 업적.
	public class CAchiveData
	{
		public int AchiveID;
		public int EventType;
		/// <summary>
		/// These dates are DateTime values, unlike the long time fields in the save packets, so
		/// whatever serializer fills them must handle DateTime.
		/// </summary>
		public DateTime StartDate;
		public DateTime EndDate;
		public int RewardType;
		public int RewardCode;
		public int RewardCount;
		public string RewardMsg;
		public string EventName;
		public int ApplyTimeType;
		public int ApplyStartTime;
		public int ApplyEndTime;
		public int ApplyWeek;
		public int AchiveType;
		public int ClearType;
		public int ConditionValue1;
		public int ConditionValue2;
		public int AlramType;
		public int UserCompleteType;
		public int UserAchiveValue1;
		public int UserAchiveValue2;
	}
}
