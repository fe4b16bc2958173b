/*
 * Sends a client code and a server code as named integers, then decodes a reply of two integers
 * stored under ClientCode and ServerCode for NetGuild.Recv_UserTask.
 */
using PrinoNia;

/// <summary>
/// クライアントタスク情報取得
/// </summary>
public class Action2500 : GameAction
{

	//========================================

	//----  [2500]クライアントタスク情報取得 -------

	//アクションは、受信データ

	////////////////////////////////////////////

	private ActionResult actionResult;

	public Action2500() : base(2500, new System.Action<eNetReceiveType, GameAction>(PrinoNia.NetGuild.Recv_UserTask))
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// The ActionParam keys are lower-case while the names written to the request are
		// capitalised, so callers must set clientCode and serverCode.
		writer.writeInt32("ClientCode", actionParam.Get<int>("clientCode"));
		writer.writeInt32("ServerCode", actionParam.Get<int>("serverCode"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		actionResult["ClientCode"] = reader.getInt();
		actionResult["ServerCode"] = reader.getInt();
	}	
	public override ActionResult GetResponseData()
	{
		return actionResult;
	}
}
