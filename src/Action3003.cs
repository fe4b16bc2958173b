/*
 * Decodes the list of purchased items, with no request fields. Each row holds an asset ID, a
 * purchase date and a reward date, and the rows are collected under BuyList for
 * NetUser.Recv_BillingItemBuyList.
 */
using PrinoNia;

/// <summary>
/// アイテム購入情報取得
/// </summary>
public class Action3003 : GameAction
{

	//========================================

	//----  [3003]アイテム購入情報取得 -------

	//アクションは、受信データ

	////////////////////////////////////////////

	private ActionResult actionResult;

	public Action3003() : base(3003, new System.Action<eNetReceiveType, GameAction>(PrinoNia.NetUser.Recv_BillingItemBuyList))
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		int count = reader.getInt();
		// This decoder has no early return, unlike the coupon and 30-day decoders, so a zero count
		// still stores an empty BuyList array.
		ActionResult[] BuyList = new ActionResult[count];
		for (int i = 0; i < count; i++)
		{
			ActionResult tempActionResult = new ActionResult();
			reader.recordBegin();
			int AssetID = reader.getInt();
			// Both dates are read before either is stored, keeping the wire order AssetID,
			// BuyDate, RewardDate.
			System.DateTime BuyDate = reader.getDateTime();
			System.DateTime RewardDate = reader.getDateTime();
			tempActionResult["AssetID"] = AssetID;
			tempActionResult["BuyDate"] = BuyDate;
			tempActionResult["RewardDate"] = RewardDate;
			reader.recordEnd();
			BuyList[i] = tempActionResult;
		}
		// 配列用のキー
		actionResult["BuyList"] = BuyList;
	}	
	public override ActionResult GetResponseData()
	{
		return actionResult;
	}
}
