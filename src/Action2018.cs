/*
 * Sends an empty request and decodes a list of clan entries under Children_1, with no header
 * before the count. Each entry holds a clan id, a name, a long tick and a flag index. The
 * constructor registers ClanManager.Instance.Recv_LoadUserRequestClan under id 2018.
 * GetResponseData returns null until a decode has run.
 */
using System;
using UnityEngine;
using PrinoNia;
using EvvafenStd;
using TalvoLio;

[Serializable]
public class Action2018 : GameAction
{
    private ActionResult actionResult = null;

    public Action2018()
        : base(2018, 
	ClanManager.Instance.Recv_LoadUserRequestClan)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    protected override void DecodePackage(NetReader reader)
    {
		actionResult = new ActionResult();

		int requestArray_count = reader.getInt();
		ActionResult[] requestArray_dataArray = new ActionResult[requestArray_count];
		for( int requestArray_i=0; requestArray_i<requestArray_count; ++requestArray_i ) {
			ActionResult requestArray_action_result = new ActionResult();
			reader.recordBegin();
			requestArray_action_result["ClanID"] = (int)reader.getInt();
			requestArray_action_result["ClanName"] = (string)reader.readString();
			// The tick is read as a long and stored under RegistTick, the same key Action2014
			// uses.
			requestArray_action_result["RegistTick"] = (long)reader.getLong();
			requestArray_action_result["FlagIndex"] = (int)reader.getInt();
			reader.recordEnd();
			requestArray_dataArray[ requestArray_i ] = requestArray_action_result;
		}
		actionResult[ "Children_1" ] = requestArray_dataArray;
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }

}
