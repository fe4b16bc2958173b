/*
 * Sends guild data as a CGuildPacket serialized with protobuf into the request body, then decodes
 * a single resultCode integer for NetGuild.Recv_SaveGuild.
 */
using PrinoNia;
using PacketModel;

/// <summary>
/// ギルド情報更新
/// </summary>
public class Action4002 : GameAction
{
	//========================================

	//----  [4002]ギルド情報更新 -------

	//アクションは、受信データ

	////////////////////////////////////////////

	private ActionResult actionResult;

	public Action4002() : base(4002, new System.Action<eNetReceiveType, GameAction>(PrinoNia.NetGuild.Recv_SaveGuild))
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// When the parameter holds no value, SetBodyData is never called and nothing is written.
		if (actionParam.HasValue)
		{
			CGuildPacket packet = actionParam.GetValue<CGuildPacket>();
			// The whole packet becomes the body bytes instead of named fields, unlike the keyed
			// writes used by the 2xxx and 3xxx actions.
			byte[] byteData = ZyGames.Framework.Common.Serialization.ProtoBufUtils.serializerProtoObject<CGuildPacket>(packet);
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
