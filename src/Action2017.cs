/*
 * Sends an empty request and decodes a list of key/value string pairs under Children_1. No header
 * fields come before the count. The constructor registers
 * ServerAsset.Instance.Recv_ServerAssetData under id 2017. Action2019 reads the identical layout
 * but registers a different handler.
 */
using System;
using UnityEngine;
using PrinoNia;
using EvvafenStd;
using TalvoLio;

[Serializable]
public class Action2017 : GameAction
{
    private ActionResult actionResult = null;

    public Action2017()
        : base(2017, 
	ServerAsset.Instance.Recv_ServerAssetData)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    protected override void DecodePackage(NetReader reader)
    {
		actionResult = new ActionResult();

		int assetArray_count = reader.getInt();
		ActionResult[] assetArray_dataArray = new ActionResult[assetArray_count];
		for( int assetArray_i=0; assetArray_i<assetArray_count; ++assetArray_i ) {
			ActionResult assetArray_action_result = new ActionResult();
			reader.recordBegin();
			// Both members are strings. Duplicate keys are not merged here; each pair becomes its
			// own array element.
			assetArray_action_result["Key"] = (string)reader.readString();
			assetArray_action_result["Value"] = (string)reader.readString();
			reader.recordEnd();
			assetArray_dataArray[ assetArray_i ] = assetArray_action_result;
		}
		actionResult[ "Children_1" ] = assetArray_dataArray;
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }

}
