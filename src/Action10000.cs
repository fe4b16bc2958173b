/*
 * Sends a request under action code 10000 carrying a target string, a type, two integers and a
 * string, and decodes the reply into an ActionResult that GetResponseData returns; replies are
 * routed to NetUser.Recv_GMCommand.
 */
using PrinoNia;

/// <summary>
/// GM command
/// </summary>
public class Action10000 : GameAction
{
	private ActionResult actionResult;

	public Action10000() : base(10000, new System.Action<eNetReceiveType, GameAction>(PrinoNia.NetUser.Recv_GMCommand))
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("Target", actionParam.Get<string>("Target"));
		writer.writeInt32("Type", actionParam.Get<int>("Type"));
		writer.writeInt32("Value1", actionParam.Get<int>("Value1"));
		writer.writeInt32("Value2", actionParam.Get<int>("Value2"));
		writer.writeString("Value3", actionParam.Get<string>("Value3"));
	}

	/// <summary>
	/// The reads follow the reply's layout, two integers then four strings, so changing their order
	/// misaligns every later field.
	/// </summary>
	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		actionResult["Result"] = reader.getInt();
		actionResult["Type"] = reader.getInt();
		actionResult["Target"] = reader.readString();
		actionResult["ResultValue1"] = reader.readString();
		actionResult["ResultValue2"] = reader.readString();
		actionResult["ResultValue3"] = reader.readString();
	}	
	/// <summary>
	/// Returns null until DecodePackage has run.
	/// </summary>
	public override ActionResult GetResponseData()
	{
		return actionResult;
	}
}
