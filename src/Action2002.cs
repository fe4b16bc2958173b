/*
 * Loads the main user state for action 2002. The request carries only a scene type, and the reply
 * is a long fixed-order run of scalar fields and counted lists that DecodePackage copies into one
 * ActionResult for NetGuild.Recv_LoadGuild. Each list is a count followed by that many records,
 * stored as an ActionResult array under Children_1 to Children_7. Every value is read by position,
 * so the order of reads here is the wire layout. Inserting, removing or changing the type of one
 * read shifts every field after it.
 */
using EvvafenDefine;
using PrinoNia;
using EvvafenStd;
using PacketModel;
using ZyGames.Framework.Common.Serialization;

public class Action2002 : GameAction
{
    ActionResult actionResult;

    public Action2002()
        : base(2002, NetGuild.Recv_LoadGuild)
    {

    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        // Reads the lower-case key "sceneType" with no default and sends it as "SceneType".
        writer.writeInt32("SceneType", actionParam.Get<int>("sceneType"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        // Scalars are read with getInt, except HouseEventTime, OptionData, ExploreTime, GuildFlag
        // and ClanJoinDate, which use getLong.
        actionResult["resultCode"] = reader.getInt();
        actionResult["Level"] = reader.getInt();
        actionResult["Exp"] = reader.getInt();
        actionResult["Gold"] = reader.getInt();
        actionResult["Cash"] = reader.getInt();
        actionResult["Coin"] = reader.getInt();
        actionResult["DungeonTicket"] = reader.getInt();
        actionResult["HouseEventTime"] = reader.getLong();
        actionResult["HouseEventObj"] = reader.getInt();
        actionResult["DailyStageHeart"] = reader.getInt();
        actionResult["OptionData"] = reader.getLong();
        actionResult["PvpStageInfo"] = reader.getInt();
        actionResult["RaidBossHP"] = reader.getInt();
        actionResult["RaidBossIndex"] = reader.getInt();
        actionResult["RaidBossLevel"] = reader.getInt();
        actionResult["RideLevel"] = reader.getInt();
        actionResult["RideExp"] = reader.getInt();
        actionResult["ExploreTime"] = reader.getLong();
        actionResult["ExploreType"] = reader.getInt();
        actionResult["QuestClearCount"] = reader.getInt();

        // Each list follows this pattern: read a count, allocate an array of that size and fill it
        // in order. A count of 2 here reads two (Count, ChargeTime) pairs, and a count of 0 stores
        // an empty array rather than null.
        int Children_1Count = reader.getInt();
        var Children_1ObjArray = new ActionResult[Children_1Count];
        for (int Children_1Index = 0; Children_1Index < Children_1Count; Children_1Index++)
        {
            ActionResult Children_1Param = new ActionResult();

            // recordBegin and recordEnd bracket each record of this list.
            reader.recordBegin();
            Children_1Param["Count"] = reader.getInt();
            Children_1Param["ChargeTime"] = reader.getLong();
            reader.recordEnd();

            Children_1ObjArray[Children_1Index] = Children_1Param;
        }
        // The array is stored only after the whole list has been read, so the key is present even
        // when the count is 0.
        actionResult["Children_1"] = Children_1ObjArray;

        int Children_2Count = reader.getInt();
        var Children_2ObjArray = new ActionResult[Children_2Count];
        for (int Children_2Index = 0; Children_2Index < Children_2Count; Children_2Index++)
        {
            ActionResult Children_2Param = new ActionResult();

            Children_2Param["ParamValue"] = reader.getInt();
            reader.recordEnd();

            Children_2ObjArray[Children_2Index] = Children_2Param;
        }
        actionResult["Children_2"] = Children_2ObjArray;

        int Children_3Count = reader.getInt();
        var Children_3ObjArray = new ActionResult[Children_3Count];
        for (int Children_3Index = 0; Children_3Index < Children_3Count; Children_3Index++)
        {
            ActionResult Children_3Param = new ActionResult();

            reader.recordBegin();
            Children_3Param["Code"] = reader.getInt();
            Children_3Param["Level"] = reader.getInt();
            Children_3Param["Point"] = reader.getInt();
            Children_3Param["ChargeTime"] = reader.getLong();
            reader.recordEnd();

            Children_3ObjArray[Children_3Index] = Children_3Param;
        }
        actionResult["Children_3"] = Children_3ObjArray;
        // IconIndex lies between two lists: it is read after the last Children_3 record and before
        // the Children_4 count.
        actionResult["IconIndex"] = reader.getInt();

        int Children_4Count = reader.getInt();
        var Children_4ObjArray = new ActionResult[Children_4Count];
        for (int Children_4Index = 0; Children_4Index < Children_4Count; Children_4Index++)
        {
            ActionResult Children_4Param = new ActionResult();

            Children_4Param["Value"] = reader.getInt();
            reader.recordEnd();

            Children_4ObjArray[Children_4Index] = Children_4Param;
        }
        actionResult["Children_4"] = Children_4ObjArray;

        int Children_5Count = reader.getInt();
        var Children_5ObjArray = new ActionResult[Children_5Count];
        for (int Children_5Index = 0; Children_5Index < Children_5Count; Children_5Index++)
        {
            ActionResult Children_5Param = new ActionResult();

            Children_5Param["Value"] = reader.getInt();
            reader.recordEnd();

            Children_5ObjArray[Children_5Index] = Children_5Param;
        }
        actionResult["Children_5"] = Children_5ObjArray;
        // GuildFlag is a 64-bit value read between the Children_5 and Children_6 lists.
        actionResult["GuildFlag"] = reader.getLong();

        int Children_6Count = reader.getInt();
        var Children_6ObjArray = new ActionResult[Children_6Count];
        for (int Children_6Index = 0; Children_6Index < Children_6Count; Children_6Index++)
        {
            ActionResult Children_6Param = new ActionResult();
            // Unlike the other single-value lists, Children_6 entries are 64-bit and read with
            // getLong.
            Children_6Param["Value"] = reader.getLong();
            reader.recordEnd();

            Children_6ObjArray[Children_6Index] = Children_6Param;
        }

        actionResult["Children_6"] = Children_6ObjArray;
        // After Children_6 come one string and four ints, then the Children_7 list.
        actionResult["RecommendName"] = reader.readString();
        actionResult["PvpRemainSecond"] = reader.getInt();
        actionResult["WeeklyCount"] = reader.getInt();
        actionResult["PvpMatchPoint"] = reader.getInt();
        actionResult["UserVipPoint"] = reader.getInt();

        int Children_7Count = reader.getInt();
        var Children_7ObjArray = new ActionResult[Children_7Count];
        for (int Children_7Index = 0; Children_7Index < Children_7Count; Children_7Index++)
        {
            ActionResult Children_7Param = new ActionResult();

            Children_7Param["Value"] = reader.getInt();
            reader.recordEnd();

            Children_7ObjArray[Children_7Index] = Children_7Param;
        }

        actionResult["Children_7"] = Children_7ObjArray;
        // The scalars after Children_7 run through ArenaIndex, which is the last value read from
        // the reply.
        actionResult["DefenceCount"] = reader.getInt();
        actionResult["DefenceScore"] = reader.getInt();
        actionResult["DefenceBestScore"] = reader.getInt();
        actionResult["WeeklyClearCount"] = reader.getInt();
        actionResult["ClanID"] = reader.getInt();
        actionResult["ClanName"] = reader.readString();
        actionResult["ClanJoinDate"] = reader.getLong();
        actionResult["GachaPoint"] = reader.getInt();
        actionResult["RedCube"] = reader.getInt();
        actionResult["ArenaIndex"] = reader.getInt();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
