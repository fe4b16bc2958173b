/*
 * Loads one block of game data for action 2007. The request names a game data code, and the reply
 * returns a result code, a gameDataCode, then a counted list of (Code, Key, Value) records with
 * string keys and values, for NetUser.Recv_LoadGameData.
 */
using EvvafenDefine;
using PrinoNia;
using PacketModel;
using ZyGames.Framework.Common.Serialization;

public class Action2007 : GameAction
{
    ActionResult actionResult;

    public Action2007()
        : base(2007, NetUser.Recv_LoadGameData)
    {

    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        // The caller's key is the lower-case "gameDataCode", with no default.
        writer.writeInt32("GameDataCode", actionParam.Get<int>("gameDataCode"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult["resultCode"] = reader.getInt();
        actionResult["gameDataCode"] = reader.getInt();
        // Key and Value are stored as the strings read, without parsing, and a count of 0 gives an
        // empty Children_1 array.
        int Children_1Count = reader.getInt();
        var Children_1ObjArray = new ActionResult[Children_1Count];
        for (int Children_1Index = 0; Children_1Index < Children_1Count; Children_1Index++)
        {
            ActionResult Children_1Param = new ActionResult();

            reader.recordBegin();
            Children_1Param["Code"] = reader.getInt();
            Children_1Param["Key"] = reader.readString();
            Children_1Param["Value"] = reader.readString();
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
