/*
 * Decodes the thirty-day reward state, with nothing sent. It reads a count, then one reward date,
 * then that many rows of asset ID and reward days, stored under BuyList for
 * NetUser.Recv_Days30Reward.
 */
using PrinoNia;

/// <summary>
/// 30日間の報酬取得
/// </summary>
public class Action3004 : GameAction
{

	//========================================

	//----  [3004]30日間の報酬取得 -------

	//アクションは、受信データ

	////////////////////////////////////////////

	private ActionResult actionResult;

	public Action3004() : base(3004, new System.Action<eNetReceiveType, GameAction>(PrinoNia.NetUser.Recv_Days30Reward))
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		int count = reader.getInt();
		// A count of zero or below returns before the date is read, so neither RewardDate nor
		// BuyList is set.
		if (count <= 0)
			return;
		// The date sits between the count and the records on the wire, so it has to be read here,
		// ahead of the loop.
		actionResult["RewardDate"] = reader.getDateTime();
		ActionResult[] BuyList = new ActionResult[count];
		for (int i = 0; i < count; i++)
		{
			ActionResult tempActionResult = new ActionResult();
			reader.recordBegin();
			int AssetID = reader.getInt();
			int RewardDays = reader.getInt();
			tempActionResult["AssetID"] = AssetID;
			tempActionResult["RewardDays"] = RewardDays;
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
