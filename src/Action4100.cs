/*
 * Sends a CUserRewardPacket serialized with protobuf as the request body, then decodes a reward
 * result. The result holds a resultCode, request type and parameter string, then a counted list of
 * reward rows, then three result strings. It goes to the RewardManager singleton's
 * Recv_UserReward, which is bound when the action is built.
 */
using PrinoNia;
using PacketModel;

/// <summary>
/// ユーザー報酬情報更新
/// </summary>
public class Action4100 : GameAction
{
	//========================================

	//----  [4100]ユーザー報酬情報更新 -------

	//アクションは、受信データ

	////////////////////////////////////////////

	private ActionResult actionResult;

	public Action4100() : base(4100, new System.Action<eNetReceiveType, GameAction>(EvvafenStd.Singleton<TalvoLio.RewardManager>.Instance.Recv_UserReward))
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// Without a value in the parameter, no body is set.
		if (actionParam.HasValue)
		{
			CUserRewardPacket packet = actionParam.GetValue<CUserRewardPacket>();
			byte[] byteData = ZyGames.Framework.Common.Serialization.ProtoBufUtils.serializerProtoObject<CUserRewardPacket>(packet);
			writer.SetBodyData(byteData);
		}
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		actionResult["resultCode"] = reader.getInt();
		actionResult["reqType"] = reader.getInt();
		actionResult["paramStr"] = reader.readString();
		// A zero count gives an empty Children_1 array, and decoding goes on to the trailing
		// strings.
		int count = reader.getInt();
		ActionResult[] Children_1 = new ActionResult[count];
		for (int i = 0; i < count; i++)
		{
			ActionResult tempActionResult = new ActionResult();
			reader.recordBegin();
			tempActionResult["Type"] = reader.getInt();
			// AssetCode and ItemId are 64-bit while Type and Count are 32-bit; a wrong width here
			// would shift every later read.
			tempActionResult["AssetCode"] = reader.getLong();
			tempActionResult["Count"] = reader.getInt();
			tempActionResult["ItemId"] = reader.getLong();
			tempActionResult["ResultStr"] = reader.readString();
			reader.recordEnd();
			Children_1[i] = tempActionResult;
		}
		// 配列用のキー
		actionResult["Children_1"] = Children_1;
		// These strings follow the list on the wire, so they are read only after every record has
		// been consumed.
		actionResult["resultStr1"] = reader.readString();
		actionResult["resultStr2"] = reader.readString();
		actionResult["resultStr3"] = reader.readString();
	}	
	public override ActionResult GetResponseData()
	{
		return actionResult;
	}
}
