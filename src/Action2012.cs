/*
 * Sends an empty request and decodes the player's own rank, followed by a list of ranking records
 * under Children_1. The constructor registers PvpRankManager.Instance.Recv_PvpRankList with the
 * base class under id 2012. GetResponseData returns the parsed result, or null before decoding.
 */
using System;
using UnityEngine;
using PrinoNia;
using TalvoLio;
using EvvafenStd;

[Serializable]
public class Action2012 : GameAction
{
    private ActionResult actionResult = null;

    public Action2012()
        : base(2012, 
	PvpRankManager.Instance.Recv_PvpRankList)
    {
    }

    /// <summary>
    /// Writes nothing, so any values in actionParam are ignored.
    /// </summary>
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    protected override void DecodePackage(NetReader reader)
    {
		actionResult = new ActionResult();

		actionResult["myRank"] = (int)reader.getInt();
		int rankArray_count = reader.getInt();
		ActionResult[] rankArray_dataArray = new ActionResult[rankArray_count];
		// Each record is 11 fields, two of them strings (Nickname and ClanName). Action2013
		// decodes the same layout in its own copy of this loop, so a change here does not carry
		// over to it.
		for( int rankArray_i=0; rankArray_i<rankArray_count; ++rankArray_i ) {
			ActionResult rankArray_action_result = new ActionResult();
			reader.recordBegin();
			rankArray_action_result["RankIdx"] = (int)reader.getInt();
			rankArray_action_result["UserId"] = (int)reader.getInt();
			rankArray_action_result["PvpPoint"] = (int)reader.getInt();
			rankArray_action_result["GuildLevel"] = (int)reader.getInt();
			rankArray_action_result["Nickname"] = (string)reader.readString();
			rankArray_action_result["BestJobType"] = (int)reader.getInt();
			rankArray_action_result["BestKnightLevel"] = (int)reader.getInt();
			rankArray_action_result["VipPoint"] = (int)reader.getInt();
			rankArray_action_result["KnightCount"] = (int)reader.getInt();
			rankArray_action_result["KnightTotalAttack"] = (int)reader.getInt();
			rankArray_action_result["ClanName"] = (string)reader.readString();
			reader.recordEnd();
			rankArray_dataArray[ rankArray_i ] = rankArray_action_result;
		}
		actionResult[ "Children_1" ] = rankArray_dataArray;
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }

}
