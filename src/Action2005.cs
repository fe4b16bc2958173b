/*
 * Loads equipment for action 2005. It sends the scene type and decodes a result code and a counted
 * list of equipment records, with NetEquipItem.ResLoadEquipItem as the callback.
 */
using EvvafenDefine;
using PrinoNia;
using PacketModel;
using ZyGames.Framework.Common.Serialization;

public class Action2005 : GameAction
{
    ActionResult actionResult;

    public Action2005()
        : base(2005, NetEquipItem.ResLoadEquipItem)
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
            // EquipID is the only 64-bit field in a record. The five ints after it are told apart
            // only by their position, so they must be read in this order.
            Children_1Param["EquipID"] = reader.getLong();
            Children_1Param["Code"] = reader.getInt();
            Children_1Param["SlotType"] = reader.getInt();
            Children_1Param["KnightCode"] = reader.getInt();
            Children_1Param["Upgrade"] = reader.getInt();
            Children_1Param["Param1"] = reader.getInt();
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
