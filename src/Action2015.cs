/*
 * Sends an empty request and decodes a clan id followed by the clan's member list under
 * Children_1. Each member record has 14 fields, in the same layout Action2021 reads after its
 * echoed search fields. The constructor registers ClanManager.Instance.Recv_LoadClanMemberData
 * under id 2015. GetResponseData returns null until DecodePackage has run.
 */
using System;
using UnityEngine;
using PrinoNia;
using EvvafenStd;
using TalvoLio;

[Serializable]
public class Action2015 : GameAction
{
    private ActionResult actionResult = null;

    public Action2015()
        : base(2015, 
	ClanManager.Instance.Recv_LoadClanMemberData)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    protected override void DecodePackage(NetReader reader)
    {
		actionResult = new ActionResult();

		actionResult["ClanID"] = (int)reader.getInt();
		int memberArray_count = reader.getInt();
		ActionResult[] memberArray_dataArray = new ActionResult[memberArray_count];
		for( int memberArray_i=0; memberArray_i<memberArray_count; ++memberArray_i ) {
			ActionResult memberArray_action_result = new ActionResult();
			reader.recordBegin();
			memberArray_action_result["UserID"] = (int)reader.getInt();
			memberArray_action_result["NickName"] = (string)reader.readString();
			memberArray_action_result["MemberType"] = (int)reader.getInt();
			memberArray_action_result["Point"] = (int)reader.getInt();
			// Three generic longs come first, then three generic strings, then the fields keyed
			// guildLevel, knightJobType, knightLevel and loginTick. Callers must use those exact
			// lowercase-first spellings, which differ in case from UserID and NickName.
			memberArray_action_result["LongParam1"] = (long)reader.getLong();
			memberArray_action_result["LongParam2"] = (long)reader.getLong();
			memberArray_action_result["LongParam3"] = (long)reader.getLong();
			memberArray_action_result["StrParam1"] = (string)reader.readString();
			memberArray_action_result["StrParam2"] = (string)reader.readString();
			memberArray_action_result["StrParam3"] = (string)reader.readString();
			memberArray_action_result["guildLevel"] = (int)reader.getInt();
			memberArray_action_result["knightJobType"] = (int)reader.getInt();
			memberArray_action_result["knightLevel"] = (int)reader.getInt();
			memberArray_action_result["loginTick"] = (long)reader.getLong();
			reader.recordEnd();
			memberArray_dataArray[ memberArray_i ] = memberArray_action_result;
		}
		actionResult[ "Children_1" ] = memberArray_dataArray;
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }

}
