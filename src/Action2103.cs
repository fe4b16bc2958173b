/*
 * Sends a request type and a friend's user id. The reply is a result code, the echoed type, the
 * friend id and a coin value. The constructor registers FriendManager.Instance.Recv_UpdateFriend
 * under id 2103.
 */
using System;
using UnityEngine;
using PrinoNia;
using EvvafenStd;
using TalvoLio;

[Serializable]
public class Action2103 : GameAction
{
    private ActionResult actionResult = null;

    public Action2103()
        : base(2103, 
		FriendManager.Instance.Recv_UpdateFriend)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
		writer.writeInt32( "ReqType", actionParam.Get<int>("reqType") );
		writer.writeInt32( "FriendUserId", actionParam.Get<int>("friendUserId") );
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();

        actionResult["resultCode"] = (int)reader.getInt();
        actionResult["ReqType"] = (int)reader.getInt();
        // The id sent as FriendUserId comes back under the key FriendId.
        actionResult["FriendId"] = (int)reader.getInt();
        actionResult["ResultCoin"] = (int)reader.getInt();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
