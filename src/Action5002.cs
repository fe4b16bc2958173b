/*
 * Sends the stage seed as a single named int and decodes a reply that holds only a result code.
 */
using EvvafenStd;
using TalvoLio;

/// <summary>
/// 보상을 받습니다 요청.
/// </summary>
public class Action5002 : GameAction
{
    ActionResult actionResult;

    public Action5002()
        : base(5002, Singleton<StageManager>.Instance.Recv_StageReward)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        // The value is looked up under the lowercase key "stageSeed" but written under
        // "StageSeed", so callers must supply the lowercase key.
        writer.writeInt32("StageSeed", actionParam.Get<int>("stageSeed"));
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
