/*
 * Sends building data as a CBuildPacket serialized with protobuf into the request body, then
 * decodes a single resultCode integer for NetGuild.Recv_SaveBuild.
 */
using PrinoNia;
using PacketModel;

/// <summary>
/// 建造物情報更新
/// </summary>
public class Action4006 : GameAction
{
	//========================================

	//----  [4006]建造物情報更新 -------

	//アクションは、受信データ

	////////////////////////////////////////////

	private ActionResult actionResult;

	public Action4006() : base(4006, new System.Action<eNetReceiveType, GameAction>(PrinoNia.NetGuild.Recv_SaveBuild))
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// With no value in the parameter nothing is serialized and the body stays unset.
		if (actionParam.HasValue)
		{
			CBuildPacket packet = actionParam.GetValue<CBuildPacket>();
			// The packet's bytes form the entire body, so no named fields are written alongside
			// them.
			byte[] byteData = ZyGames.Framework.Common.Serialization.ProtoBufUtils.serializerProtoObject<CBuildPacket>(packet);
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
