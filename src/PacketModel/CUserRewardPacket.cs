/*
 * Defines the 4100 reward request. It has a request type, save and UI flags, parameter and result
 * strings, and a list of CRewardData rows appended through AddReward.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace PacketModel
{
	[ProtoContract]
	public class CRewardData
	{
		[ProtoMember(1)] public int type;
		[ProtoMember(2)] public long assetCode;
		[ProtoMember(3)] public int count;
		[ProtoMember(4)] public long itemId;
		[ProtoMember(5)] public string resultStr = string.Empty;

		public CRewardData()
		{
		}

		public CRewardData(int _type, long _assetCode, int _count, long _itemId, string _resultStr)
		{
			type = _type;
			assetCode = _assetCode;
			count = _count;
			itemId = _itemId;
			resultStr = _resultStr;
		}
	}

	// 4100 보상 요청.
	[ProtoContract]
	public class CUserRewardPacket
	{
		[ProtoMember(1)] public int reqType;
		/// <summary>
		/// IsRequired makes protobuf-net write the flag even when it is false. Without it, false
		/// would be left out and the receiver's true initializer would take its place.
		/// </summary>
		[ProtoMember(2, IsRequired = true)] public bool isSave = true;
		[ProtoMember(3, IsRequired = true)] public bool showUI = true;
		[ProtoMember(4)] public string paramStr = string.Empty;
		[ProtoMember(5)] public string resultStr1 = string.Empty;
		[ProtoMember(6)] public string resultStr2 = string.Empty;
		[ProtoMember(7)] public string resultStr3 = string.Empty;
		[ProtoMember(8)] public List<CRewardData> rewardList = new List<CRewardData>();

		public CUserRewardPacket()
		{
		}

		public CUserRewardPacket(int _reqType, bool _isSave, bool _showUI)
		{
			reqType = _reqType;
			isSave = _isSave;
			showUI = _showUI;
		}

		// 장비는 _code 에 장비 ID.
		public void AddReward(int _type, long _code, long _count = 0, long _itemId = 0, string _resultStr = "")
		{
			// _count is narrowed with a plain cast, so a value above int.MaxValue wraps around:
			// 2147483648 becomes -2147483648.
			rewardList.Add(new CRewardData(_type, _code, (int)_count, _itemId, _resultStr));
		}
	}
}
