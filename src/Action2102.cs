/*
 * Sends a request type, source and destination user ids, and a destination friend type. The reply
 * is a result code, the echoed request fields and one friend record. The constructor registers
 * FriendManager.Instance.Recv_RequestFriend under id 2102.
 */
using System;
using UnityEngine;
using PrinoNia;
using EvvafenStd;
using TalvoLio;

[Serializable]
public class Action2102 : GameAction
{
    private ActionResult actionResult = null;

    public Action2102()
        : base(2102, 
	FriendManager.Instance.Recv_RequestFriend)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
		// The keys are lowercase-first in ActionParam but written capitalized. DestFriendType is
		// sent but not echoed back.
		writer.writeInt32( "ReqType", actionParam.Get<int>("reqType") );
		writer.writeInt32( "SrcUserId", actionParam.Get<int>("srcUserId") );
		writer.writeInt32( "DestUserId", actionParam.Get<int>("destUserId") );
		writer.writeInt32( "DestFriendType", actionParam.Get<int>("destFriendType") );
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();

        actionResult["resultCode"] = (int)reader.getInt();
        actionResult["ReqType"] = (int)reader.getInt();
        actionResult["SrcUserId"] = (int)reader.getInt();
        actionResult["DestUserId"] = (int)reader.getInt();
        // From UserId on, the nine fields match one friend record from Action2010's lists, with
        // the same order and keys.
        actionResult["UserId"] = (int)reader.getInt();
        actionResult["FriendType"] = (int)reader.getInt();
        actionResult["NickName"] = (string)reader.readString();
        actionResult["IconIndex"] = (int)reader.getInt();
        actionResult["GuildLevel"] = (int)reader.getInt();
        actionResult["PvpPoint"] = (int)reader.getInt();
        actionResult["LoginDate"] = (long)reader.getLong();
        actionResult["KnightJobType"] = (int)reader.getInt();
        actionResult["KnightLevel"] = (int)reader.getInt();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
