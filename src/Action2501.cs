/*
 * Sends a client-side notification made of a type, three long parameters and two strings, then
 * decodes a reply holding one integer under CientNotifyType for NetGuild.Recv_ClientNotify.
 */
using PrinoNia;

/// <summary>
/// ゲーム画面内にて発生した通知を記録します。
/// </summary>
public class Action2501 : GameAction
{

	//========================================

	//----  [2501]ゲーム画面内にて発生した通知を記録します。 -------

	//アクションは、受信データ

	////////////////////////////////////////////

	private ActionResult actionResult;

	public Action2501() : base(2501, new System.Action<eNetReceiveType, GameAction>(PrinoNia.NetGuild.Recv_ClientNotify))
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// Both the written name and the ActionParam key are spelled CientNotifyType, so callers
		// must use that exact spelling.
		writer.writeInt32("CientNotifyType", actionParam.Get<int>("cientNotifyType"));
		writer.writeInt64("nParam1", actionParam.Get<long>("nParam1"));
		writer.writeInt64("nParam2", actionParam.Get<long>("nParam2"));
		writer.writeInt64("nParam3", actionParam.Get<long>("nParam3"));
		writer.writeString("strParam1", actionParam.Get<string>("strParam1"));
		writer.writeString("strParam2", actionParam.Get<string>("strParam2"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		actionResult = new ActionResult();
		// Only the notification type is read back; none of the longs or strings that were sent
		// come back in the reply.
		actionResult["CientNotifyType"] = reader.getInt();
	}	
	public override ActionResult GetResponseData()
	{
		return actionResult;
	}
}
