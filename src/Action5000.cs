/*
 * Sends the stage-start request as a protobuf-serialized CStageStartPacket placed directly in the
 * body. The reply is decoded as three ints, which reach the stage manager's start callback.
 */
using EvvafenStd;
using TalvoLio;
using PacketModel;
using ZyGames.Framework.Common.Serialization;

/// <summary>
/// 시작합니다 요청.
/// </summary>
public class Action5000 : GameAction
{
    ActionResult actionResult;

    public Action5000()
        : base(5000, Singleton<StageManager>.Instance.Recv_StageStart)
    {
    }

    /// <summary> protobuf 형태로 패킷을 보낸다.
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        // When actionParam carries no value, nothing is written and no body data is set.
        if (actionParam.HasValue)
        {
            CStageStartPacket user = actionParam.GetValue<CStageStartPacket>();
            byte[] dataBuffer = ProtoBufUtils.serializerProtoObject<CStageStartPacket>(user);
            
            writer.SetBodyData(dataBuffer);
        }
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult["resultCode"] = reader.getInt();
        actionResult["stageSeed"] = reader.getInt();
        actionResult["resultHeart"] = reader.getInt();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
