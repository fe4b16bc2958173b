/*
 * Sends a product ID, a transaction ID, signature data, an asset ID and a present user name. It
 * decodes the billing result with the same eight fields, in the same order, as Action3000, for the
 * shared NetUser.ResAndroidBillingVerify callback.
 */
using PrinoNia;

/// <summary>
/// アプリ内課金（汎用）
/// </summary>
public class Action3006 : GameAction
{

	//========================================

	//----  [3006]アプリ内課金（汎用） -------

	//アクションは、受信データ

	////////////////////////////////////////////

	private ActionResult actionResult;

	public Action3006() : base(3006, new System.Action<eNetReceiveType, GameAction>(PrinoNia.NetUser.ResAndroidBillingVerify))
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("ProductID", actionParam.Get<string>("ProductID"));
		// TxId and SignData stand where Action3000 sends OriginalJson, OrderID, PurchaseData and
		// Signature.
		writer.writeString("TxId", actionParam.Get<string>("TxId"));
		writer.writeString("SignData", actionParam.Get<string>("SignData"));
		writer.writeInt32("AssetId", actionParam.Get<int>("AssetId"));
		writer.writeString("PresentUserName", actionParam.Get<string>("PresentUserName"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		// No OrderId is read here, unlike actions 3005 and 3008, so the dictionary this callback
		// receives may lack that key depending on which action produced it.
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
