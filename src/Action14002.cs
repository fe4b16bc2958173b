/*
 * Sends action 14002 with a protobuf body instead of named fields: the CGuildPacket carried in
 * actionParam is serialized and set as the body. The reply is read as a single result code, and no
 * callback is registered.
 */
using EvvafenDefine;
using PrinoNia;
using PacketModel;
using ZyGames.Framework.Common.Serialization;

public class Action14002 : GameAction
{
    ActionResult actionResult;

    public Action14002()
        : base(14002, null)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        // When actionParam holds no value, no body is set.
        if (actionParam.HasValue)
        {
            var model = actionParam.GetValue<CGuildPacket>();
            byte[] dataBuffer = ProtoBufUtils.serializerProtoObject(model);
            writer.SetBodyData(dataBuffer);
        }
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult["resultCode"] = reader.getInt();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
