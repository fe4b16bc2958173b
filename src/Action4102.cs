/*
 * Sends a guild change request as four named fields: request type, an int, a long and a string. It
 * decodes those four values sent back, then a counted list of single-string rows under Children_1,
 * for NetGuild.Recv_UpdateGuild.
 */
using PrinoNia;

/// <summary>
/// ギルド情報変更リクエスト
/// </summary>
public class Action4102 : GameAction
{

	//========================================

	//----  [4102]ギルド情報変更リクエスト -------

	//アクションは、受信データ

	////////////////////////////////////////////

	private ActionResult actionResult;

	public Action4102() : base(4102, new System.Action<eNetReceiveType, GameAction>(PrinoNia.NetGuild.Recv_UpdateGuild))
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("ReqType", actionParam.Get<int>("ReqType"));
		writer.writeInt32("IntParam", actionParam.Get<int>("IntParam"));
		writer.writeInt64("LongParam", actionParam.Get<long>("LongParam"));
		writer.writeString("StrParam", actionParam.Get<string>("StrParam"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		// The returned fields are read in the order they were sent: ReqType, IntParam, LongParam,
		// StrParam.
		actionResult["ReqType"] = reader.getInt();
		actionResult["IntParam"] = reader.getInt();
		actionResult["LongParam"] = reader.getLong();
		actionResult["StrParam"] = reader.readString();
		// A zero count gives an empty Children_1 array.
		int count = reader.getInt();
		ActionResult[] Children_1 = new ActionResult[count];
		for (int i = 0; i < count; i++)
		{
			ActionResult tempActionResult = new ActionResult();
			reader.recordBegin();
			// Each row carries just one string, stored under Value.
			tempActionResult["Value"] = reader.readString();
			reader.recordEnd();
			Children_1[i] = tempActionResult;
		}
		// 配列用のキー
		actionResult["Children_1"] = Children_1;
	}	
	public override ActionResult GetResponseData()
	{
		return actionResult;
	}
}
