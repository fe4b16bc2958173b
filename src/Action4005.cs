/*
 * Sends equipment data as a CEquipItemPacket serialized with protobuf into the request body, then
 * decodes a single resultCode integer for NetEquipItem.Recv_SaveEquipItem.
 */
using PrinoNia;
using PacketModel;

/// <summary>
/// 装備情報更新
/// </summary>
public class Action4005 : GameAction
{
	//========================================

	//----  [4005]装備情報更新 -------

	//アクションは、受信データ

	////////////////////////////////////////////

	private ActionResult actionResult;

	public Action4005() : base(4005, new System.Action<eNetReceiveType, GameAction>(PrinoNia.NetEquipItem.Recv_SaveEquipItem))
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// Only a parameter holding a value produces a body; otherwise SetBodyData is skipped
		// entirely.
		if (actionParam.HasValue)
		{
			CEquipItemPacket packet = actionParam.GetValue<CEquipItemPacket>();
			// The whole packet is turned into one byte array and set as the body in a single call,
			// with no named fields.
			byte[] byteData = ZyGames.Framework.Common.Serialization.ProtoBufUtils.serializerProtoObject<CEquipItemPacket>(packet);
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
