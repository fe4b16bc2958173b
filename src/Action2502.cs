/*
 * Decodes a notification pushed from the server, and sends nothing. Fields are read in a fixed
 * order into one dictionary for NetGuild.Recv_ServerNotify: a type, three longs, two strings, a
 * date-time and a tick value.
 */
using PrinoNia;

/// <summary>
/// サーバー側で発生した通知を、受け取ります
/// </summary>
public class Action2502 : GameAction
{

	//========================================

	//----  [2502]サーバー側で発生した通知を、受け取ります -------

	//アクションは、受信データ

	////////////////////////////////////////////

	private ActionResult actionResult;

	public Action2502() : base(2502, new System.Action<eNetReceiveType, GameAction>(PrinoNia.NetGuild.Recv_ServerNotify))
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		actionResult["ServerNotifyType"] = reader.getInt();
		actionResult["nParam1"] = reader.getLong();
		actionResult["nParam2"] = reader.getLong();
		actionResult["nParam3"] = reader.getLong();
		actionResult["strParam1"] = reader.readString();
		actionResult["strParam2"] = reader.readString();
		// The server time is kept twice, once as a DateTime under ServerDateTime and once as a
		// long under ServerDateTick.
		actionResult["ServerDateTime"] = reader.getDateTime();
		actionResult["ServerDateTick"] = reader.getLong();
	}	
	public override ActionResult GetResponseData()
	{
		return actionResult;
	}
}
