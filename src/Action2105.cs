/*
 * Sends a command type, a target id and two string inputs. The reply echoes those four values and
 * adds two result strings. The constructor registers ClanManager.Instance.Recv_ClanCommand under
 * id 2105. All results are flat keys, with no list.
 */
using System;
using UnityEngine;
using PrinoNia;
using EvvafenStd;
using TalvoLio;

[Serializable]
public class Action2105 : GameAction
{
    private ActionResult actionResult = null;

    public Action2105()
        : base(2105, 
		ClanManager.Instance.Recv_ClanCommand)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
		writer.writeInt32( "CmdType", actionParam.Get<int>("CmdType") );
		writer.writeInt32( "TargetID", actionParam.Get<int>("TargetID") );
		writer.writeString( "InputParam1", actionParam.Get<string>("InputParam1") );
		writer.writeString( "InputParam2", actionParam.Get<string>("InputParam2") );
    }

    protected override void DecodePackage(NetReader reader)
    {
		actionResult = new ActionResult();

		actionResult["CmdType"] = (int)reader.getInt();
		actionResult["TargetID"] = (int)reader.getInt();
		actionResult["InputParam1"] = (string)reader.readString();
		actionResult["InputParam2"] = (string)reader.readString();
		// The two results are stored only as strings, so a handler that needs a number must parse
		// it itself.
		actionResult["ResultParam1"] = (string)reader.readString();
		actionResult["ResultParam2"] = (string)reader.readString();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }

}
