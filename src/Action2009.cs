/*
 * Sends a mail request and parses the mail reply for action 2009. The request is a request type, a
 * start index and a count. The reply becomes one ActionResult holding a result code, the echoed
 * type, a total and the list of mail records under Children_1. The constructor registers
 * NetGuild.Recv_LoadMail with the base class under id 2009. GetResponseData returns the parsed
 * result, which stays null until DecodePackage has run.
 */
using System;
using PrinoNia;

[Serializable]
public class Action2009 : GameAction
{
    private ActionResult actionResult = null;

    public Action2009()
        : base(2009, NetGuild.Recv_LoadMail)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
		// The three values are written in this order, under capitalized names. They are read from
		// ActionParam under the lowercase-first keys reqType, startIndex and mailCount.
		writer.writeInt32( "ReqType", actionParam.Get<int>("reqType") );
		writer.writeInt32( "StartIndex", actionParam.Get<int>("startIndex") );
		writer.writeInt32( "MailCount", actionParam.Get<int>("mailCount") );
    }

    protected override void DecodePackage(NetReader reader)
    {
		actionResult = new ActionResult();

		actionResult["resultCode"] = (int)reader.getInt();
		actionResult["ReqType"] = (int)reader.getInt();
		actionResult["TotalMailCount"] = (int)reader.getInt();
		// This count sets the array size. A count of 0 stores an empty array under Children_1, not
		// null. A negative count makes the allocation throw OverflowException before any record is
		// read.
		int mailInfo_count = reader.getInt();
		ActionResult[] mailInfo_dataArray = new ActionResult[mailInfo_count];
		for( int mailInfo_i=0; mailInfo_i<mailInfo_count; ++mailInfo_i ) {
			ActionResult mailInfo_action_result = new ActionResult();
			reader.recordBegin();
			mailInfo_action_result["UniqueId"] = (long)reader.getLong();
			mailInfo_action_result["SendType"] = (int)reader.getInt();
			mailInfo_action_result["MailType"] = (int)reader.getInt();
			mailInfo_action_result["strBody"] = (string)reader.readString();
			mailInfo_action_result["ReceiveTime"] = (long)reader.getLong();
			mailInfo_action_result["RewardType"] = (int)reader.getInt();
			mailInfo_action_result["ItemCode"] = (int)reader.getInt();
			mailInfo_action_result["ItemCount"] = (int)reader.getInt();
			mailInfo_action_result["KeepTime"] = (long)reader.getLong();
			reader.recordEnd();
			mailInfo_dataArray[ mailInfo_i ] = mailInfo_action_result;
		}
		actionResult[ "Children_1" ] = mailInfo_dataArray;
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }

}
