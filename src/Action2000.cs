/*
 * Sends ServerID and NickName for action 2000 and decodes a result code plus a nickname string
 * from the reply, with NetGuild.Recv_CreateUser as the callback.
 */
using EvvafenDefine;
using PrinoNia;
using PacketModel;
using ZyGames.Framework.Common.Serialization;

public class Action2000 : GameAction
{
    ActionResult actionResult;

    public Action2000()
        : base(2000, NetGuild.Recv_CreateUser)
    {

    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        // Both values are read with no default, so a caller must put "ServerID" and "NickName" in
        // actionParam.
        writer.writeInt32("ServerID", actionParam.Get<int>("ServerID"));
        writer.writeString("NickName", actionParam.Get<string>("NickName"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult["resultCode"] = reader.getInt();
        // The nickname is read from the reply and stored under its own key, apart from the one
        // sent.
        actionResult["resNickName"] = reader.readString();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
    
}
