/*
 * Sends a coupon ID and decodes the rewards it grants. Each reward is a row of reward type, item
 * index and item count, and the rows are stored under CouponList for NetUser.ResCouponUse.
 */
using PrinoNia;

/// <summary>
/// クーポン使用
/// </summary>
public class Action3002 : GameAction
{

	//========================================

	//----  [3002]クーポン使用 -------

	//アクションは、受信データ

	////////////////////////////////////////////

	private ActionResult actionResult;

	public Action3002() : base(3002, new System.Action<eNetReceiveType, GameAction>(PrinoNia.NetUser.ResCouponUse))
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("couponid", actionParam.Get<string>("couponid"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		int count = reader.getInt();
		// A count of zero or below ends decoding here, so the result has no CouponList key at all
		// rather than an empty array.
		if (count <= 0)
			return;
		ActionResult[] CouponList = new ActionResult[count];
		for (int i = 0; i < count; i++)
		{
			ActionResult tempActionResult = new ActionResult();
			reader.recordBegin();
			// The three values are read into locals in wire order before being stored; only the
			// read order matters to the stream.
			int RewardType = reader.getInt();
			int ItemIndex = reader.getInt();
			int ItemCount = reader.getInt();
			tempActionResult["RewardType"] = RewardType;
			tempActionResult["ItemIndex"] = ItemIndex;
			tempActionResult["ItemCount"] = ItemCount;
			reader.recordEnd();
			CouponList[i] = tempActionResult;
		}
		// 配列用のキー
		actionResult["CouponList"] = CouponList;
	}	
	public override ActionResult GetResponseData()
	{
		return actionResult;
	}
}
