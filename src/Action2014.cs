/*
 * Sends an empty request and decodes a single clan record into the flat keys of one ActionResult.
 * The reply has no list and no result code. The constructor registers
 * ClanManager.Instance.Recv_LoadClanData under id 2014. GetResponseData returns the result, or
 * null until decoding.
 */
using System;
using UnityEngine;
using PrinoNia;
using EvvafenStd;
using TalvoLio;

[Serializable]
public class Action2014 : GameAction
{
    private ActionResult actionResult = null;

    public Action2014()
        : base(2014, 
	ClanManager.Instance.Recv_LoadClanData)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    protected override void DecodePackage(NetReader reader)
    {
		actionResult = new ActionResult();

		// The first 11 fields match, in the same order, the clan record that Action2020 reads
		// after its CmdType.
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
		// Five generic longs and then five generic strings end the record. The longs must be read
		// before the strings.
		actionResult["LongParam1"] = (long)reader.getLong();
		actionResult["LongParam2"] = (long)reader.getLong();
		actionResult["LongParam3"] = (long)reader.getLong();
		actionResult["LongParam4"] = (long)reader.getLong();
		actionResult["LongParam5"] = (long)reader.getLong();
		actionResult["StrParam1"] = (string)reader.readString();
		actionResult["StrParam2"] = (string)reader.readString();
		actionResult["StrParam3"] = (string)reader.readString();
		actionResult["StrParam4"] = (string)reader.readString();
		actionResult["StrParam5"] = (string)reader.readString();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }

}
