/*
 * Action 1201 writes no request fields and stores the reply's single string under "Message", with
 * NetUser.Recv_KickUser as the callback.
 */
using PrinoNia;
using PacketModel;
using ZyGames.Framework.Common.Serialization;
using EvvafenStd;

public class Action1201 : GameAction
{
    ActionResult actionResult;

    public Action1201()
        : base(1201, NetUser.Recv_KickUser)
    {
    }

    /// <summary>
    /// Writes no fields for this action.
    /// </summary>
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult["Message"] = reader.readString();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
