/*
 * Sends a command type with a clan id and a clan name to look up. The reply is one clan record,
 * prefixed by the echoed command type. The constructor registers
 * ClanManager.Instance.Recv_FindClanData under id 2020. GetResponseData returns the parsed result,
 * or null before decoding.
 */
using System;
using UnityEngine;
using PrinoNia;
using EvvafenStd;
using TalvoLio;
using System.IO;/*
 *  검색 클랜 가져오기
 */
[Serializable]
public class Action2020 : GameAction
{
    private ActionResult actionResult = null;

    public Action2020()
        : base(2020, 
	ClanManager.Instance.Recv_FindClanData)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
		// All three fields are written on every call. Their parameter keys are the same as the
		// names they are written under.
		writer.writeInt32( "CmdType", actionParam.Get<int>("CmdType") );
		writer.writeInt32( "FindClanID", actionParam.Get<int>("FindClanID") );
		writer.writeString( "FindClanName", actionParam.Get<string>("FindClanName") );
    }

    protected override void DecodePackage(NetReader reader)
    {
		actionResult = new ActionResult();

		actionResult["CmdType"] = (int)reader.getInt();
		// CmdType is echoed back, but the clan itself is stored under ClanID and ClanName, not the
		// Find-prefixed keys used in the request.
		actionResult["ClanID"] = (int)reader.getInt();
		actionResult["ClanName"] = (string)reader.readString();
		actionResult["Level"] = (int)reader.getInt();
		actionResult["Exp"] = (int)reader.getInt();
		actionResult["Point"] = (int)reader.getInt();
		actionResult["UserCount"] = (int)reader.getInt();
		actionResult["SlotCount"] = (int)reader.getInt();
		actionResult["MasterID"] = (int)reader.getInt();
		actionResult["MasterName"] = (string)reader.readString();
		actionResult["RegistTick"] = (long)reader.getLong();
		actionResult["FlagIndex"] = (int)reader.getInt();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }

}
