/*
 * Sends game item data as a CGameItemPacket serialized with protobuf into the request body, then
 * decodes a single resultCode integer for NetGameItem.Recv_SaveGameItem.
 */
using PrinoNia;
using PacketModel;

/// <summary>
/// アイテム情報更新
/// </summary>
public class Action4004 : GameAction
{
	//========================================

	//----  [4004]アイテム情報更新 -------

	//アクションは、受信データ

	////////////////////////////////////////////

	private ActionResult actionResult;

	public Action4004() : base(4004, new System.Action<eNetReceiveType, GameAction>(PrinoNia.NetGameItem.Recv_SaveGameItem))
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// If the parameter carries no value, the body is left untouched and no item data is
		// written.
		if (actionParam.HasValue)
		{
			CGameItemPacket packet = actionParam.GetValue<CGameItemPacket>();
			// The serialized bytes replace any per-field writes, so the packet's own layout
			// defines what the request holds.
			byte[] byteData = ZyGames.Framework.Common.Serialization.ProtoBufUtils.serializerProtoObject<CGameItemPacket>(packet);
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
