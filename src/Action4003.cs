/*
 * Sends knight data as a CKnightPacket serialized with protobuf into the request body, then
 * decodes a single resultCode integer for NetKnight.Recv_SaveKnight.
 */
using PrinoNia;
using PacketModel;

/// <summary>
/// ナイト情報更新
/// </summary>
public class Action4003 : GameAction
{
	//========================================

	//----  [4003]ナイト情報更新 -------

	//アクションは、受信データ

	////////////////////////////////////////////

	private ActionResult actionResult;

	public Action4003() : base(4003, new System.Action<eNetReceiveType, GameAction>(PrinoNia.NetKnight.Recv_SaveKnight))
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// A parameter with no value leaves the body unset, because SetBodyData is called only
		// inside this branch.
		if (actionParam.HasValue)
		{
			CKnightPacket packet = actionParam.GetValue<CKnightPacket>();
			// The packet goes out as one binary body, so its field layout is fixed by
			// CKnightPacket rather than by writer calls here.
			byte[] byteData = ZyGames.Framework.Common.Serialization.ProtoBufUtils.serializerProtoObject<CKnightPacket>(packet);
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
