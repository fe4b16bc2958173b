/*
 * Sends a push-notification provider name, a registration ID and a remove flag, then decodes a
 * single Result integer for NetUser.ResPushId.
 */
using PrinoNia;

/// <summary>
/// プッシュ通知 Idセット(Android限定)
/// </summary>
public class Action3007 : GameAction
{

	//========================================

	//----  [3007]プッシュ通知 Idセット(Android限定) -------

	//アクションは、受信データ

	////////////////////////////////////////////

	private ActionResult actionResult;

	public Action3007() : base(3007, new System.Action<eNetReceiveType, GameAction>(PrinoNia.NetUser.ResPushId))
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("ProviderName", actionParam.Get<string>("ProviderName"));
		writer.writeString("RegistrationId", actionParam.Get<string>("RegistrationId"));
		// Remove is taken as a bool from ActionParam and written through writeByte, the only
		// byte-sized field in this request.
		writer.writeByte("Remove", actionParam.Get<bool>("Remove"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		actionResult["Result"] = reader.getInt();
	}	
	public override ActionResult GetResponseData()
	{
		return actionResult;
	}
}
