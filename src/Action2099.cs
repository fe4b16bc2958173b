/*
 * Sends a request type and decodes the reply for id 2099: a code, two DateTime values and a
 * one-byte flag. Both times are also logged to the Unity console. The constructor registers
 * NetGuild.Recv_GameLoginCheck as the handler.
 */
using System;
using UnityEngine;
using PrinoNia;

[Serializable]
public class Action2099 : GameAction
{
    private ActionResult actionResult = null;

    public Action2099() : base(2099, NetGuild.Recv_GameLoginCheck)
    {
            
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
		writer.writeInt32( "ReqType", actionParam.Get<int>("reqType") );
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();

        actionResult["reqCode"] = (int)reader.getInt();
        // Both times are read with getDateTime. They are then read back out of the result and
        // logged with Debug.Log.
        actionResult["lastLoginTime"] = (DateTime)reader.getDateTime();
        actionResult["gameLoginTime"] = (DateTime)reader.getDateTime();
        // A nonzero byte becomes true, and 0 becomes false.
        actionResult["todayFirstLogin"] = (bool)(reader.getByte() != 0 ? true : false);
        var lastLoginTime = (DateTime)actionResult["lastLoginTime"];
        Debug.Log("lastLoginTime = " + lastLoginTime.ToString());
        var gameLoginTime = (DateTime)actionResult["gameLoginTime"];
        Debug.Log("gameLoginTime = " + gameLoginTime.ToString());
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
