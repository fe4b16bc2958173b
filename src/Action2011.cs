/*
 * Sends an achievement request type and id, then decodes the echoed pair and a list of achievement
 * records stored under Children_1. Unlike most replies in this set, this one has no leading result
 * code, so the first integer read is the request type. The constructor passes
 * AchiveManager.Instance.Recv_AchiveList, so that singleton is accessed each time an Action2011 is
 * constructed. GetResponseData returns the parsed result, or null before decoding.
 */
using System;
using UnityEngine;
using PrinoNia;

using TalvoLio;
using EvvafenStd;

[Serializable]
public class Action2011 : GameAction
{
    private ActionResult actionResult = null;

    public Action2011()
        : base(2011, 
		AchiveManager.Instance.Recv_AchiveList)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        // Both parameter keys here are capitalized, the same as the names they are written under.
        writer.writeInt32("ReqType", actionParam.Get<int>("ReqType"));
        writer.writeInt32("ReqAchiveId", actionParam.Get<int>("ReqAchiveId"));
    }

    protected override void DecodePackage(NetReader reader)
    {
		actionResult = new ActionResult();

		actionResult["ReqType"] = (int)reader.getInt();
		actionResult["ReqAchiveId"] = (int)reader.getInt();
		int achiveInfoArray_count = reader.getInt();
		ActionResult[] achiveInfoArray_dataArray = new ActionResult[achiveInfoArray_count];
		// Each record is 21 fields read in a fixed order: two longs (StartDate, EndDate), two
		// strings (RewardMsg, EventName) and 17 ints. Inserting or moving one field shifts every
		// later field and every later record.
		for( int achiveInfoArray_i=0; achiveInfoArray_i<achiveInfoArray_count; ++achiveInfoArray_i ) {
			ActionResult achiveInfoArray_action_result = new ActionResult();
			reader.recordBegin();
			achiveInfoArray_action_result["AchiveId"] = (int)reader.getInt();
			achiveInfoArray_action_result["EventType"] = (int)reader.getInt();
			achiveInfoArray_action_result["StartDate"] = (long)reader.getLong();
			achiveInfoArray_action_result["EndDate"] = (long)reader.getLong();
			achiveInfoArray_action_result["RewardType"] = (int)reader.getInt();
			achiveInfoArray_action_result["RewardCode"] = (int)reader.getInt();
			achiveInfoArray_action_result["RewardCount"] = (int)reader.getInt();
			achiveInfoArray_action_result["RewardMsg"] = (string)reader.readString();
			achiveInfoArray_action_result["EventName"] = (string)reader.readString();
			achiveInfoArray_action_result["ApplyTimeType"] = (int)reader.getInt();
			// ApplyStartTime and ApplyEndTime are read with getInt, not getLong as StartDate and
			// EndDate are.
			achiveInfoArray_action_result["ApplyStartTime"] = (int)reader.getInt();
			achiveInfoArray_action_result["ApplyEndTime"] = (int)reader.getInt();
			achiveInfoArray_action_result["ApplyWeek"] = (int)reader.getInt();
			achiveInfoArray_action_result["AchiveType"] = (int)reader.getInt();
			achiveInfoArray_action_result["ClearType"] = (int)reader.getInt();
			achiveInfoArray_action_result["ConditionValue1"] = (int)reader.getInt();
			achiveInfoArray_action_result["ConditionValue2"] = (int)reader.getInt();
			achiveInfoArray_action_result["AlramType"] = (int)reader.getInt();
			achiveInfoArray_action_result["UserCompleteType"] = (int)reader.getInt();
			achiveInfoArray_action_result["UserAchiveValue1"] = (int)reader.getInt();
			achiveInfoArray_action_result["UserAchiveValue2"] = (int)reader.getInt();
			reader.recordEnd();
			achiveInfoArray_dataArray[ achiveInfoArray_i ] = achiveInfoArray_action_result;
		}
		actionResult[ "Children_1" ] = achiveInfoArray_dataArray;
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }

}
