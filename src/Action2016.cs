/*
 * Sends an empty request and decodes a clan id followed by a list of request records under
 * Children_1. Each record has six fields. The constructor registers
 * ClanManager.Instance.Recv_LoadClanRequestData under id 2016.
 */
using System;
using UnityEngine;
using PrinoNia;
using EvvafenStd;
using TalvoLio;

[Serializable]
public class Action2016 : GameAction
{
    private ActionResult actionResult = null;

    public Action2016()
        : base(2016, 
	ClanManager.Instance.Recv_LoadClanRequestData)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    protected override void DecodePackage(NetReader reader)
    {
		actionResult = new ActionResult();

		actionResult["ClanID"] = (int)reader.getInt();
		int reqArray_count = reader.getInt();
		ActionResult[] reqArray_dataArray = new ActionResult[reqArray_count];
		for( int reqArray_i=0; reqArray_i<reqArray_count; ++reqArray_i ) {
			ActionResult reqArray_action_result = new ActionResult();
			reader.recordBegin();
			reqArray_action_result["UserID"] = (int)reader.getInt();
			reqArray_action_result["NickName"] = (string)reader.readString();
			// registTick is a long read between the nickname and the three ints. Its key is
			// lowercase-first, unlike RegistTick in Action2014 and Action2018.
			reqArray_action_result["registTick"] = (long)reader.getLong();
			reqArray_action_result["guildLevel"] = (int)reader.getInt();
			reqArray_action_result["knightJobType"] = (int)reader.getInt();
			reqArray_action_result["knightLevel"] = (int)reader.getInt();
			reader.recordEnd();
			reqArray_dataArray[ reqArray_i ] = reqArray_action_result;
		}
		actionResult[ "Children_1" ] = reqArray_dataArray;
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }

}
