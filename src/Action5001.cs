/*
 * Sends the stage-clear request as a protobuf CStageClearPacket body. The reply holds ten ints
 * followed by two longs, and GetResponseData passes it to the stage manager's clear callback.
 */
using EvvafenStd;
using TalvoLio;
using PacketModel;
using ZyGames.Framework.Common.Serialization;

/// <summary>
/// 클리어 했습니다! 요청.
/// </summary>
public class Action5001 : GameAction
{
    ActionResult actionResult;

    public Action5001()
        : base(5001, Singleton<StageManager>.Instance.Recv_StageClear)
    {
    }

    /// <summary> protobuf 형태로 패킷을 보낸다.
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        // As with the start request, no body is set when actionParam carries no value.
        if (actionParam.HasValue)
        {
            CStageClearPacket user = actionParam.GetValue<CStageClearPacket>();
            byte[] dataBuffer = ProtoBufUtils.serializerProtoObject<CStageClearPacket>(user);

            writer.SetBodyData(dataBuffer);
        }
    }

    protected override void DecodePackage(NetReader reader)
    {
        // This is the wire order. Only the two heart-time fields at the end are 64-bit longs;
        // every field from resultCode through resultPvpHeart is a 32-bit int.
        actionResult = new ActionResult();
        actionResult["resultCode"] = reader.getInt();
        actionResult["addExp"] = reader.getInt();
        actionResult["guildLevel"] = reader.getInt();
        actionResult["guildExp"] = reader.getInt();
        actionResult["pvpPoint"] = reader.getInt();
        actionResult["pvpRank"] = reader.getInt();
        actionResult["weeklyCount"] = reader.getInt();
        actionResult["pvpMatchPoint"] = reader.getInt();
        actionResult["resultStageHeart"] = reader.getInt();
        actionResult["resultPvpHeart"] = reader.getInt();
        actionResult["resultStageHeartTime"] = reader.getLong();
        actionResult["resultPvpHeartTime"] = reader.getLong();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
