/*
 * Sends a friend id, a nickname, a request type and a knight data type. The reply is decoded into
 * one player's profile, a list of that player's knight records, two ints, a list of single-int
 * entries, a clan name and a VIP value. The constructor registers
 * PvpManager.Instance.Recv_FindPvpUser under id 2101. The fields after each list sit past a
 * count-dependent run of records, so both counts must be read correctly for PvpRemainSecond,
 * ClanName and VipPoint to land on the right data.
 */
using System;
using UnityEngine;
using PrinoNia;
using EvvafenStd;
using TalvoLio;

[Serializable]
public class Action2101 : GameAction
{
    private ActionResult actionResult = null;

	public Action2101()
		: base(2101, 
		       PvpManager.Instance.Recv_FindPvpUser)
    {
    }

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
		writer.writeInt32( "FriendUserId", actionParam.Get<int>("friendUserId") );
		writer.writeString( "FriendNickName", actionParam.Get<string>("friendNickName") );
		writer.writeInt32( "RequestType", actionParam.Get<int>("requestType") );
		writer.writeInt32( "KnightDataType", actionParam.Get<int>("knightDataType") );
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();

		// After resultCode come the nine fields of an Action2010 friend record, with the same
		// order and keys.
		actionResult["resultCode"] = (int)reader.getInt();
		actionResult["UserId"] = (int)reader.getInt();
		actionResult["FriendType"] = (int)reader.getInt();
		actionResult["NickName"] = (string)reader.readString();
		actionResult["IconIndex"] = (int)reader.getInt();
		actionResult["GuildLevel"] = (int)reader.getInt();
		actionResult["PvpPoint"] = (int)reader.getInt();
		actionResult["LoginDate"] = (long)reader.getLong();
		actionResult["KnightJobType"] = (int)reader.getInt();
		actionResult["KnightLevel"] = (int)reader.getInt();
        int count = reader.getInt();
        ActionResult[] knightCommondDataPacket_dataArray = new ActionResult[count];
        // Each knight record is 18 fields: a long id, the Code int, a Name string, then 15 ints.
        // Note that equipCode5 and equipUpgrade5 come after all four upgrades, not next to equip
        // codes 1 to 4.
        for (int i = 0; i < count; ++i)
        {
            ActionResult knightCommondDataPacket_action_result = new ActionResult();
            reader.recordBegin();
			knightCommondDataPacket_action_result["knightID"] = (long)reader.getLong();
			knightCommondDataPacket_action_result["Code"] = (int)reader.getInt();
			knightCommondDataPacket_action_result["Name"] = (string)reader.readString();
			knightCommondDataPacket_action_result["knightLevel"] = (int)reader.getInt();
			knightCommondDataPacket_action_result["weaponLevel"] = (int)reader.getInt();
			knightCommondDataPacket_action_result["equipCode1"] = (int)reader.getInt();
			knightCommondDataPacket_action_result["equipCode2"] = (int)reader.getInt();
			knightCommondDataPacket_action_result["equipCode3"] = (int)reader.getInt();
			knightCommondDataPacket_action_result["equipCode4"] = (int)reader.getInt();
			knightCommondDataPacket_action_result["equipUpgrade1"] = (int)reader.getInt();
			knightCommondDataPacket_action_result["equipUpgrade2"] = (int)reader.getInt();
			knightCommondDataPacket_action_result["equipUpgrade3"] = (int)reader.getInt();
			knightCommondDataPacket_action_result["equipUpgrade4"] = (int)reader.getInt();
			knightCommondDataPacket_action_result["equipCode5"] = (int)reader.getInt();
			knightCommondDataPacket_action_result["equipUpgrade5"] = (int)reader.getInt();
			knightCommondDataPacket_action_result["costumeCode1"] = (int)reader.getInt();
			knightCommondDataPacket_action_result["costumeCode2"] = (int)reader.getInt();
			knightCommondDataPacket_action_result["costumeCode3"] = (int)reader.getInt();
            reader.recordEnd();
            knightCommondDataPacket_dataArray[i] = knightCommondDataPacket_action_result;
        }
		actionResult[ "Children_1" ] = knightCommondDataPacket_dataArray;
		// These two ints are read only after the whole knight list, so their position in the reply
		// depends on that list's count.
		actionResult["PvpRemainSecond"] = (int)reader.getInt();
		actionResult["TargetPvpUserId"] = (int)reader.getInt();
        // Each entry of this second list is a single int, stored under Value. With a count of 0
        // the array is empty and ClanName is read next.
        int buffsCount = reader.getInt();
        ActionResult[] buffsArray = new ActionResult[buffsCount];
        for (int i = 0; i < buffsCount; ++i)
        {
            ActionResult buffAction = new ActionResult();
            buffAction["Value"] = (int)reader.getInt();
            reader.recordEnd();
            buffsArray[i] = buffAction;
        }
		actionResult[ "Children_2" ] = buffsArray;
        actionResult["ClanName"] = (string)reader.readString();
		actionResult["VipPoint"] = (int)reader.getInt();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
