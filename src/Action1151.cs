/*
 * Logs in to the game server (action 1151) using the account data that the earlier login step
 * saved in PlayerPrefs, and installs the returned session when it succeeds. SendParameter takes
 * s_AccountType, s_AccountId, s_EvvafenId and s_GameToken as defaults that actionParam can
 * override. DecodePackage reads the reply field by field in a fixed order. Only when resultCode is
 * 0 does it save the server id and login time, set NetWriter's user and session ids, rebuild the
 * heartbeat and pass the chat address on.
 */
using EvvafenDefine;
using PrinoNia;
using EvvafenStd;
using PacketModel;
using System;
using System.Text;
using UnityEngine;
using ZyGames.Framework.Common.Serialization;

public class Action1151 : GameAction
{
    ActionResult actionResult;

    public Action1151()
        : base(1151, TNetPacket<NetLogin>.Instance.GameLoginAuthCallback)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        if (actionParam == null)
        {
            actionParam = new ActionParam();
        }

        // Unity's PlayerPrefs getters return 0 or an empty string for keys never set, so calling
        // this before a login reply has been stored sends empty account values.
        int accountType = PlayerPrefs.GetInt("s_AccountType");
        string accountId = PlayerPrefs.GetString("s_AccountId");
        int evvafenId = PlayerPrefs.GetInt("s_EvvafenId");
        string gameToken = PlayerPrefs.GetString("s_GameToken");
        string DeviceId = GameSetting.Instance.GetDeviceID();

        writer.writeInt32("AccountType", actionParam.Get("accountType", accountType));
        writer.writeString("AccountId", actionParam.Get("accountId", accountId));
        writer.writeInt32("EvvafenId", actionParam.Get("evvafenId", evvafenId));
        writer.writeString("GameToken", actionParam.Get("gameToken", gameToken));
        writer.writeString("DeviceID", actionParam.Get("deviceID", DeviceId));
        writer.writeInt32("PacketVersion", 12);
        writer.writeString("AppVersion", HiNetSetup.GetVersion());
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        // Fields are read by position, so this order must match the reply layout; reading one out
        // of place shifts every value after it.
        actionResult["resultCode"] = reader.getInt();
        actionResult["AccountType"] = reader.getInt();
        actionResult["AccountId"] = reader.readString();
        actionResult["EvvafenId"] = reader.getInt();
        actionResult["SessionId"] = reader.readString();
        actionResult["GameServerId"] = reader.getInt();
        actionResult["GameLoginDate"] = reader.getDateTime();
        actionResult["NickName"] = reader.readString();
        actionResult["GmLevel"] = reader.getInt();
        actionResult["ChatIP"] = reader.readString();

        // On any non-zero code nothing below runs, and NetWriter's user and session ids stay as
        // they were.
        int resultCode = (int)actionResult["resultCode"];
        if (resultCode == 0)
        {
            PlayerPrefs.SetInt("s_GameServerId", actionResult.GetInt("GameServerId"));
            PlayerPrefs.SetString("s_GameLoginDateTick", actionResult.Get<DateTime>("GameLoginDate").Ticks.ToString());

            int evvafenId = (int)actionResult["EvvafenId"];
            string gameSessionId = actionResult.Get<string>("SessionId");

            // The new user id and session id are in place before ReBuildHearbeat is called.
            NetWriter.setUserID(evvafenId);
            NetWriter.setSessionID(gameSessionId);
            Net.Instance.ReBuildHearbeat();

            TNetPacket<NetChat>.Instance.SetChatServerUrl((string)actionResult["ChatIP"]);
        }
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
