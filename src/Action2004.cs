/*
 * Loads the game item list for action 2004. It sends the scene type and decodes a result code
 * followed by a counted list of (Code, Count) records, with NetGameItem.ResLoadGameItem as the
 * callback.
 */
using EvvafenDefine;
using PrinoNia;
using PacketModel;
using ZyGames.Framework.Common.Serialization;

public class Action2004 : GameAction
{
    ActionResult actionResult;

    public Action2004()
        : base(2004, NetGameItem.ResLoadGameItem)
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

        // The list count comes right after the result code, and a count of 0 stores an empty array
        // under Children_1. Each record is bracketed by recordBegin and recordEnd.
        int Children_1Count = reader.getInt();
        var Children_1ObjArray = new ActionResult[Children_1Count];
        for (int Children_1Index = 0; Children_1Index < Children_1Count; Children_1Index++)
        {
            ActionResult Children_1Param = new ActionResult();

            reader.recordBegin();
            Children_1Param["Code"] = reader.getInt();
            Children_1Param["Count"] = reader.getInt();
            reader.recordEnd();

            Children_1ObjArray[Children_1Index] = Children_1Param;
        }
        actionResult["Children_1"] = Children_1ObjArray;
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }

}
