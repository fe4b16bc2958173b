/*
 * Sends friend data as a CFriendPacket serialized with protobuf into the request body, then
 * decodes a single resultCode integer for NetGuild.Recv_SaveFriend.
 */
using PrinoNia;
using PacketModel;

/// <summary>
/// フレンド情報更新
/// </summary>
public class Action4010 : GameAction
{
	//========================================

	//----  [4010]フレンド情報更新 -------

	//アクションは、受信データ

	////////////////////////////////////////////

	private ActionResult actionResult;

	public Action4010() : base(4010, new System.Action<eNetReceiveType, GameAction>(PrinoNia.NetGuild.Recv_SaveFriend))
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// The body is set only when the parameter holds a value; otherwise the request carries no
		// friend data.
		if (actionParam.HasValue)
		{
			CFriendPacket packet = actionParam.GetValue<CFriendPacket>();
			// All friend fields travel inside this one serialized block instead of as named writer
			// fields.
			byte[] byteData = ZyGames.Framework.Common.Serialization.ProtoBufUtils.serializerProtoObject<CFriendPacket>(packet);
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
