/*
 * Loads stage scores for action 2008. It sends the scene type and decodes a result code, a counted
 * list of per-stage records, then weekly values, with NetStage.Recv_LoadStageScore as the
 * callback.
 */
using EvvafenDefine;
using PrinoNia;
using PacketModel;
using ZyGames.Framework.Common.Serialization;

public class Action2008 : GameAction
{
    ActionResult actionResult;

    public Action2008()
        : base(2008, NetStage.Recv_LoadStageScore)
    {

    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("SceneType", actionParam.Get<int>("sceneType"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult["resultCode"] = reader.getInt();

        int Children_1Count = reader.getInt();
        var Children_1ObjArray = new ActionResult[Children_1Count];
        for (int Children_1Index = 0; Children_1Index < Children_1Count; Children_1Index++)
        {
            ActionResult Children_1Param = new ActionResult();

            reader.recordBegin();
            // Each stage record holds four ints, read in this fixed order inside recordBegin and
            // recordEnd.
            Children_1Param["StageId"] = reader.getInt();
            Children_1Param["BestScore"] = reader.getInt();
            Children_1Param["BestStarCount"] = reader.getInt();
            Children_1Param["ClearCount"] = reader.getInt();
            reader.recordEnd();

            Children_1ObjArray[Children_1Index] = Children_1Param;
        }
        actionResult["Children_1"] = Children_1ObjArray;
        // The weekly values follow the stage list: one string stored as received, five ints read
        // in order, and a float read with getFloat as the last value.
        actionResult["WeeklyDataJson"] = reader.readString();
        actionResult["WeeklyEquipItemRate1"] = reader.getInt();
        actionResult["WeeklyEquipItemRate2"] = reader.getInt();
        actionResult["WeeklyEquipItemRate3"] = reader.getInt();
        actionResult["WeeklyEquipItemRate4"] = reader.getInt();
        actionResult["WeeklyEquipItemRate5"] = reader.getInt();
        actionResult["WeeklyLevelupRate"] = reader.getFloat();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }

}
