/*
 * Sends user game data as a CUserDataPacket serialized with protobuf into the request body, then
 * decodes a single resultCode integer for NetUser.Recv_SaveGameData.
 */
using PrinoNia;
using PacketModel;

/// <summary>
/// ゲームデータ更新
/// </summary>
public class Action4007 : GameAction
{
	//========================================

	//----  [4007]ゲームデータ更新 -------

	//アクションは、受信データ

	////////////////////////////////////////////

	private ActionResult actionResult;

	public Action4007() : base(4007, new System.Action<eNetReceiveType, GameAction>(PrinoNia.NetUser.Recv_SaveGameData))
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// SetBodyData runs only when the parameter holds a value; an empty parameter writes
		// nothing.
		if (actionParam.HasValue)
		{
			CUserDataPacket packet = actionParam.GetValue<CUserDataPacket>();
			// The packet is sent as one serialized block, so its field layout comes from
			// CUserDataPacket rather than from writer calls.
			byte[] byteData = ZyGames.Framework.Common.Serialization.ProtoBufUtils.serializerProtoObject<CUserDataPacket>(packet);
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
