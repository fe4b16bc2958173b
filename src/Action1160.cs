/*
 * Sends the stored account type, account id, id, device id, login token and game token for action
 * 1160, each overridable through actionParam. The reply is decoded as a single result code for
 * RecvAccountLink.
 */
using EvvafenDefine;
using PrinoNia;
using EvvafenStd;
using PacketModel;
using System.Text;
using UnityEngine;
using ZyGames.Framework.Common.Serialization;

public class Action1160 : GameAction
{
    ActionResult actionResult;

    public Action1160()
        : base(1160, TNetPacket<NetLogin>.Instance.RecvAccountLink)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        if (actionParam == null) actionParam = new ActionParam();

        int accountType = PlayerPrefs.GetInt("s_AccountType");
        string accountId = PlayerPrefs.GetString("s_AccountId");
        int evvafenId = PlayerPrefs.GetInt("s_EvvafenId");
        string DeviceId = GameSetting.Instance.GetDeviceID();
        // Reads the "s_LgoinToken" key as Action1101 spells it. Action1102 hands its token to
        // UserManager instead, so this key holds whatever Action1101 last wrote, or an empty
        // string.
        string loginToken = PlayerPrefs.GetString("s_LgoinToken");
        string gameToken = PlayerPrefs.GetString("s_GameToken");

        writer.writeInt32("AccountType", actionParam.Get("accountType", accountType));
        writer.writeString("AccountId", actionParam.Get("accountId", accountId));
        writer.writeInt32("EvvafenId", actionParam.Get("evvafenId", evvafenId));
        writer.writeString("DeviceID", actionParam.Get("deviceID", DeviceId));
        // The override key is the lower-case "logintoken", unlike "loginToken" in Action1102.
        writer.writeString("LoginToken", actionParam.Get("logintoken", loginToken));
        writer.writeString("GameToken", actionParam.Get("gameToken", gameToken));
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult["resultCode"] = reader.getInt();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
