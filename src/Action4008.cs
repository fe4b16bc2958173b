/*
 * Sends stage score data as a CStageScorePacket serialized with protobuf into the request body,
 * then decodes a single resultCode integer for NetStage.Recv_SaveStageScore.
 */
using PrinoNia;
using PacketModel;

/// <summary>
/// ステージスコア情報更新
/// </summary>
public class Action4008 : GameAction
{
	//========================================

	//----  [4008]ステージスコア情報更新 -------

	//アクションは、受信データ

	////////////////////////////////////////////

	private ActionResult actionResult;

	public Action4008() : base(4008, new System.Action<eNetReceiveType, GameAction>(PrinoNia.NetStage.Recv_SaveStageScore))
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// When the parameter carries no value, no score data is serialized and the body is not
		// set.
		if (actionParam.HasValue)
		{
			CStageScorePacket packet = actionParam.GetValue<CStageScorePacket>();
			// The serialized packet is the whole body; there are no keyed fields beside it as in
			// the older numbered actions.
			byte[] byteData = ZyGames.Framework.Common.Serialization.ProtoBufUtils.serializerProtoObject<CStageScorePacket>(packet);
			writer.SetBodyData(byteData);
		}
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		actionResult["resultCode"] = reader.getInt();
	}	
	public override ActionResult GetResponseData()
	{
		return actionResult;
	}
}
