/*
 * Decodes a message pushed by the server, with no request fields. It reads a message type, then
 * six strings: body, nickname, language key and three parameters, and hands them to
 * NetUser.Recv_ServerMessage.
 */
using PrinoNia;

/// <summary>
/// ユーザーとユーザーとのメッセージ
/// </summary>
public class Action2504 : GameAction
{

	//========================================

	//----  [2504]ユーザーとユーザーとのメッセージ -------

	//アクションは、受信データ

	////////////////////////////////////////////

	private ActionResult actionResult;

	public Action2504() : base(2504, new System.Action<eNetReceiveType, GameAction>(PrinoNia.NetUser.Recv_ServerMessage))
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		actionResult["msgType"] = reader.getInt();
		// The strings are read back to back with no keys on the wire, so this order alone decides
		// which value lands under which key.
		actionResult["msgBody"] = reader.readString();
		actionResult["nickName"] = reader.readString();
		actionResult["langKey"] = reader.readString();
		actionResult["paramStr1"] = reader.readString();
		actionResult["paramStr2"] = reader.readString();
		actionResult["paramStr3"] = reader.readString();
	}	
	public override ActionResult GetResponseData()
	{
		return actionResult;
	}
}
