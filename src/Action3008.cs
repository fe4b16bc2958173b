/*
 * Sends a request type and a request order ID, then decodes the full billing result for the shared
 * NetUser.ResAndroidBillingVerify callback. The result holds Action3000's eight fields, then
 * OrderId, then the request type and order ID sent back.
 */
using PrinoNia;

/// <summary>
/// アプリ内課金（汎用）
/// </summary>
public class Action3008 : GameAction
{

	//========================================

	//----  [3008]アプリ内課金（汎用） -------

	//アクションは、受信データ

	////////////////////////////////////////////

	private ActionResult actionResult;

	public Action3008() : base(3008, new System.Action<eNetReceiveType, GameAction>(PrinoNia.NetUser.ResAndroidBillingVerify))
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("ReqType", actionParam.Get<int>("ReqType"));
		writer.writeString("ReqOrderId", actionParam.Get<string>("ReqOrderId"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		actionResult["Result"] = reader.getInt();
		actionResult["Cash"] = reader.getInt();
		actionResult["OpenCharacterCode"] = reader.getInt();
		actionResult["ProductID"] = reader.readString();
		actionResult["BuyDate"] = reader.getDateTime();
		actionResult["AssetId"] = reader.getInt();
		actionResult["UserVipPoint"] = reader.getInt();
		actionResult["PresentUserName"] = reader.readString();
		actionResult["OrderId"] = reader.readString();
		// ReqType and ReqOrderId follow OrderId on the wire, so these reads must stay at the end
		// to keep the earlier fields aligned.
		actionResult["ReqType"] = reader.getInt();
		actionResult["ReqOrderId"] = reader.readString();
	}	
	public override ActionResult GetResponseData()
	{
		return actionResult;
	}
}
