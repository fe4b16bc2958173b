/*
 * Sends a ping carrying its type, a counter and two client time values, then decodes the server
 * time and elapsed time from the reply. The callback is Recv_ConnectPing on the NetManager
 * singleton, bound when the action is built.
 */
using PrinoNia;

/// <summary>
/// Ping: Serverの時刻取得用
/// </summary>
public class Action2503 : GameAction
{

	//========================================

	//----  [2503]Ping: Serverの時刻取得用 -------

	//アクションは、受信データ

	////////////////////////////////////////////

	private ActionResult actionResult;

	public Action2503() : base(2503, new System.Action<eNetReceiveType, GameAction>(EvvafenStd.Singleton<PrinoNia.NetManager>.Instance.Recv_ConnectPing))
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("PingType", actionParam.Get<int>("pingType"));
		writer.writeInt32("PingCount", actionParam.Get<int>("pingCount"));
		// Both client times go out as 64-bit values, the same width as the two server times read
		// back as longs.
		writer.writeInt64("ClientTime", actionParam.Get<long>("clientTime"));
		writer.writeInt64("ClientElapsedTime", actionParam.Get<long>("clientElapsedTime"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		actionResult["ServerTime"] = reader.getLong();
		actionResult["ServerElapsedTime"] = reader.getLong();
	}	
	public override ActionResult GetResponseData()
	{
		return actionResult;
	}
}
