/*
 * Sends two scene values under id 2100, passing null as the handler to the base class. When a
 * reply is decoded, only its resultCode is kept.
 */
using System;
using UnityEngine;
using PrinoNia;

[Serializable]
public class Action2100 : GameAction
{
    private ActionResult actionResult = null;

    public Action2100()
		: base(2100, null)//resp를 받지 않는다
    {
    }

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
		// The parameter keys are lowercase-first: mySceneType and moveScene.
		writer.writeInt32( "MySceneType", actionParam.Get<int>("mySceneType") );
		writer.writeInt32( "MoveScene", actionParam.Get<int>("moveScene") );
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();

        actionResult["resultCode"] = (int)reader.getInt();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
