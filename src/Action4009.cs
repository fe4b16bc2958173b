/*
 * Sends mail data as a CMailPacket serialized with protobuf into the request body, then decodes a
 * single resultCode integer for NetGuild.Recv_SaveMail.
 */
using PrinoNia;
using PacketModel;

/// <summary>
/// メール情報更新
/// </summary>
public class Action4009 : GameAction
{
	//========================================

	//----  [4009]メール情報更新 -------

	//アクションは、受信データ

	////////////////////////////////////////////

	private ActionResult actionResult;

	public Action4009() : base(4009, new System.Action<eNetReceiveType, GameAction>(PrinoNia.NetGuild.Recv_SaveMail))
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// An empty parameter skips serialization, leaving the body unset.
		if (actionParam.HasValue)
		{
			CMailPacket packet = actionParam.GetValue<CMailPacket>();
			// The packet's bytes become the request body in one call, so its layout is defined by
			// CMailPacket.
			byte[] byteData = ZyGames.Framework.Common.Serialization.ProtoBufUtils.serializerProtoObject<CMailPacket>(packet);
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
