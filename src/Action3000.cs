/*
 * Sends purchase verification data and decodes the server's answer for
 * NetUser.ResAndroidBillingVerify. The request holds the original JSON, product and order IDs,
 * purchase data, signature, asset ID and a present user name. The answer holds a result, cash, an
 * unlocked character code, product ID, purchase date, asset ID, VIP points and the present user
 * name.
 */
using PrinoNia;

/// <summary>
/// ショップ商品購入正規化
/// </summary>
public class Action3000 : GameAction
{

	//========================================

	//----  [3000]ショップ商品購入正規化 -------

	//アクションは、受信データ

	////////////////////////////////////////////

	private ActionResult actionResult;

	public Action3000() : base(3000, new System.Action<eNetReceiveType, GameAction>(PrinoNia.NetUser.ResAndroidBillingVerify))
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// Each ActionParam key matches the name it is written under, so callers set keys such as
		// OriginalJson and Signature exactly as spelled here.
		writer.writeString("OriginalJson", actionParam.Get<string>("OriginalJson"));
		writer.writeString("ProductID", actionParam.Get<string>("ProductID"));
		writer.writeString("OrderID", actionParam.Get<string>("OrderID"));
		writer.writeString("PurchaseData", actionParam.Get<string>("PurchaseData"));
		writer.writeString("Signature", actionParam.Get<string>("Signature"));
		writer.writeInt32("AssetId", actionParam.Get<int>("AssetId"));
		writer.writeString("PresentUserName", actionParam.Get<string>("PresentUserName"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		// Result is the first value on the wire and the other fields follow it in this fixed
		// order.
		actionResult["Result"] = reader.getInt();
		actionResult["Cash"] = reader.getInt();
		actionResult["OpenCharacterCode"] = reader.getInt();
		actionResult["ProductID"] = reader.readString();
		actionResult["BuyDate"] = reader.getDateTime();
		actionResult["AssetId"] = reader.getInt();
		actionResult["UserVipPoint"] = reader.getInt();
		actionResult["PresentUserName"] = reader.readString();
	}	
	public override ActionResult GetResponseData()
	{
		return actionResult;
	}
}
