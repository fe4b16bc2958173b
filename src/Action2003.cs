/*
 * Loads the knight list for action 2003. It sends the scene type and decodes a result code
 * followed by a counted list of knight records, each copied field by field into its own
 * ActionResult, with NetKnight.ResLoadKnight as the callback.
 */
using EvvafenDefine;
using PrinoNia;
using PacketModel;
using ZyGames.Framework.Common.Serialization;

public class Action2003 : GameAction
{
    ActionResult actionResult;

    public Action2003()
        : base(2003, NetKnight.ResLoadKnight)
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
            // knightID is 64-bit and read with getLong, while Code is a 32-bit int.
            Children_1Param["knightID"] = reader.getLong();
            Children_1Param["Code"] = reader.getInt();
            Children_1Param["Name"] = reader.readString();
            Children_1Param["ActionType"] = reader.getInt();
            // Level and ActionEnergy are read with getShort, so each is boxed as a short; an (int)
            // cast applied directly to the stored object throws.
            Children_1Param["Level"] = reader.getShort();
            Children_1Param["ActionEnergy"] = reader.getShort();
            Children_1Param["ActionChargeTime"] = reader.getLong();
            Children_1Param["LevelGrade"] = reader.getInt();
            Children_1Param["WeaponLevel"] = reader.getInt();
            Children_1Param["PropertyList"] = reader.readString();
            // Each flag arrives as one byte: 0 becomes false and any other value becomes true, so
            // 1 and 255 both give true.
            Children_1Param["MissionReward"] = (reader.getByte() == 0) ? false : true;
            Children_1Param["EnterRaid"] = (reader.getByte() == 0) ? false : true;
            Children_1Param["UpdateTime"] = reader.getLong();
            Children_1Param["EquipCode1"] = reader.getInt();
            Children_1Param["EquipCode2"] = reader.getInt();
            Children_1Param["EquipCode3"] = reader.getInt();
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
