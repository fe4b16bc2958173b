/*
 * Sends only a product ID to cancel a purchase and reads no fields from the reply.
 * NetUser.ResAndroidBillingCancel is the callback passed to the base.
 */
using PrinoNia;

/// <summary>
/// 購入キャンセル
/// </summary>
public class Action3001 : GameAction
{

	//========================================

	//----  [3001]購入キャンセル -------

	//アクションは、受信データ

	////////////////////////////////////////////

	private ActionResult actionResult;

	public Action3001() : base(3001, new System.Action<eNetReceiveType, GameAction>(PrinoNia.NetUser.ResAndroidBillingCancel))
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("ProductID", actionParam.Get<string>("ProductID"));
	}

	protected override void DecodePackage(NetReader reader)
	{
	}	
	public override ActionResult GetResponseData()
	{
		return actionResult;
	}
}
