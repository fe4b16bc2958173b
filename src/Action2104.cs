/*
 * Sends a command type, a clan count, a clan id and a clan name. The reply echoes those four
 * values, followed by a list of clan summary records under Children_1. The constructor registers
 * ClanManager.Instance.Recv_SearchClans under id 2104. GetResponseData returns null until a decode
 * has run.
 */
using System;
using UnityEngine;
using PrinoNia;
using EvvafenStd;
using TalvoLio;

[Serializable]
public class Action2104 : GameAction
{
    private ActionResult actionResult = null;

    public Action2104()
        : base(2104, 
		ClanManager.Instance.Recv_SearchClans)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
		// All four keys are read from ActionParam under the same capitalized names they are
		// written under.
		writer.writeInt32( "CmdType", actionParam.Get<int>("CmdType") );
		writer.writeInt32( "ClanCount", actionParam.Get<int>("ClanCount") );
		writer.writeInt32( "ClanID", actionParam.Get<int>("ClanID") );
		writer.writeString( "ClanName", actionParam.Get<string>("ClanName") );
    }

    protected override void DecodePackage(NetReader reader)
    {
		actionResult = new ActionResult();

		actionResult["CmdType"] = (int)reader.getInt();
		actionResult["ClanCount"] = (int)reader.getInt();
		actionResult["ClanID"] = (int)reader.getInt();
		actionResult["ClanName"] = (string)reader.readString();
		// The number of records comes from this count in the reply, not from the ClanCount value
		// echoed just before it.
		int clanArray_count = reader.getInt();
		ActionResult[] clanArray_dataArray = new ActionResult[clanArray_count];
		for( int clanArray_i=0; clanArray_i<clanArray_count; ++clanArray_i ) {
			ActionResult clanArray_action_result = new ActionResult();
			reader.recordBegin();
			// Each summary is 10 fields. Unlike Action2014's single clan record, it has no
			// MasterID or RegistTick, and it adds RequestFlag before FlagIndex.
			clanArray_action_result["ClanID"] = (int)reader.getInt();
			clanArray_action_result["ClanName"] = (string)reader.readString();
			clanArray_action_result["Level"] = (int)reader.getInt();
			clanArray_action_result["Exp"] = (int)reader.getInt();
			clanArray_action_result["Point"] = (int)reader.getInt();
			clanArray_action_result["UserCount"] = (int)reader.getInt();
			clanArray_action_result["SlotCount"] = (int)reader.getInt();
			clanArray_action_result["MasterName"] = (string)reader.readString();
			clanArray_action_result["RequestFlag"] = (int)reader.getInt();
			clanArray_action_result["FlagIndex"] = (int)reader.getInt();
			reader.recordEnd();
			clanArray_dataArray[ clanArray_i ] = clanArray_action_result;
		}
		actionResult[ "Children_1" ] = clanArray_dataArray;
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }

}
