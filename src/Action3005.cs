/*
 * Sends a product ID, purchase data and an asset ID for verification. It decodes the same eight
 * reply fields as Action3000 plus a trailing OrderId string. It shares the
 * NetUser.ResAndroidBillingVerify callback with actions 3000, 3006 and 3008.
 */
using PrinoNia;

/// <summary>
/// アプリ内課金（無処理消費型専用）
/// </summary>
public class Action3005 : GameAction
{

	//========================================

	//----  [3005]アプリ内課金（無処理消費型専用） -------

	//アクションは、受信データ

	////////////////////////////////////////////

	private ActionResult actionResult;

	public Action3005() : base(3005, new System.Action<eNetReceiveType, GameAction>(PrinoNia.NetUser.ResAndroidBillingVerify))
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("ProductID", actionParam.Get<string>("ProductID"));
		writer.writeString("PurchaseData", actionParam.Get<string>("PurchaseData"));
		writer.writeInt32("AssetId", actionParam.Get<int>("AssetId"));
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
		// OrderId is read after the eight fields that Action3000 also decodes, in the same order,
		// so it must stay last.
		actionResult["OrderId"] = reader.readString();
	}	
	public override ActionResult GetResponseData()
	{
		return actionResult;
	}
}
