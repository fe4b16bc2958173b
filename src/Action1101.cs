/*
 * Logs in with account credentials (action 1101, handler "RegistLogin"), decodes the reply into an
 * ActionResult and copies the reply fields into PlayerPrefs. SendParameter first clears the shared
 * user and session ids so the request carries no earlier session. Each value comes from
 * actionParam when it has the key, and from UserManager or GameSetting otherwise. DecodePackage
 * reads the whole reply as one AuthToken object and URL-unescapes its string fields. The "s_" keys
 * it writes, such as s_AccountId, s_EvvafenId and s_GameToken, are the ones Action1151 and
 * Action1160 read back as defaults.
 */
using System;
using UnityEngine;
using PacketModel;
using ZyGames.Framework.Common.Serialization;
using EvvafenStd;
using PrinoNia;
using TalvoLio;
using EvvafenDefine;

public class Action1101 : GameAction
{
    /// <summary>
    /// Target type for reader.httpReadValue; DecodePackage copies every property into the
    /// ActionResult.
    /// </summary>
    public class AuthToken
    {

        public AuthToken()
        {
        }

        public int ResultCode { get; set; }
        public string AccountId { get; set; }
        public string DeviceId { get; set; }
        public int EvvafenId { get; set; }
        public string NickName { get; set; }
        public string LoginToken { get; set; }
        public string GameToken { get; set; }
        public string GameServerUrl { get; set; }
    }

    /// <summary>
    /// Set by DecodePackage and returned by GetResponseData; null until a reply has been decoded.
    /// </summary>
    ActionResult actionResult;

    /// <summary>
    /// Registers action id 1101 with the base class, together with the login handler's
    /// RegistAuthCallback.
    /// </summary>
    public Action1101()
        : base(1101, TNetPacket<NetLogin>.Instance.RegistAuthCallback)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        // A null actionParam is replaced by an empty one, so each Get below falls back to its
        // default value.
        if (actionParam == null)
        {
            actionParam = new ActionParam();
        }

        // Resets the static NetWriter user id and session id; Action1151 sets them again after a
        // successful game login.
        NetWriter.setUserID(0);
        NetWriter.setSessionID(string.Empty);
       
        int loginType = actionParam.Get("LoginType", 0);
        // Both login type and account type are saved before sending; Action1151 and Action1160
        // read s_AccountType back as their default.
        PlayerPrefs.SetInt("s_LoginType", loginType);
        int accountType = actionParam.Get("accountType", UserManager.Instance.AccountType);
        PlayerPrefs.SetInt("s_AccountType", accountType);

        writer.writeString("handler", "RegistLogin");
        writer.writeInt32("LoginType", loginType);
        writer.writeInt32("AccountType", accountType);
        writer.writeString("AccountID", actionParam.Get("accountID", UserManager.Instance.AccountName));
        writer.writeString("AccountPwd", actionParam.Get("accountPwd", UserManager.Instance.Password));
        writer.writeString("DeviceID", actionParam.Get("deviceID", GameSetting.Instance.DeviceID));
        // Fixed constant, also sent by Action1102 and Action1151.
        writer.writeInt32("PacketVersion", 12);
        writer.writeString("AppVersion", HiNetSetup.GetVersion());
        writer.writeInt32("MobileType", GameSetting.Instance.MobileType);

        // Angle brackets are stripped from the device name before it is written, so "<Pixel>"
        // becomes "Pixel".
        string deviceName = SystemInfo.deviceName.Replace("<", string.Empty).Replace(">", string.Empty);
        writer.writeString("DeviceName", deviceName);
        writer.writeString("DeviceOS", SystemInfo.operatingSystem);
        writer.writeInt32("ScreenX", GameSetting.Instance.ScreenX);
        writer.writeInt32("ScreenY", GameSetting.Instance.ScreenY);
        string marketName = actionParam.Get("MarketName", string.Empty);
        writer.writeString("MarketName", marketName);

        // ChannelID always comes from UserManager and cannot be overridden through actionParam.
        writer.writeInt32("ChannelID", UserManager.Instance.m_ChannelID);
    }

    protected override void DecodePackage(NetReader reader)
    {
        // A new ActionResult is built for each reply, so values from an earlier decode do not
        // linger.
        actionResult = new ActionResult();
        AuthToken data = reader.httpReadValue<AuthToken>();
        actionResult["ResultCode"] = data.ResultCode;
        actionResult["AccountId"] = WWW.UnEscapeURL(data.AccountId);
        actionResult["DeviceId"] = WWW.UnEscapeURL(data.DeviceId);
        actionResult["EvvafenId"] = data.EvvafenId;
        actionResult["NickName"] = WWW.UnEscapeURL(data.NickName);
        actionResult["LoginToken"] = WWW.UnEscapeURL(data.LoginToken);
        actionResult["GameToken"] = WWW.UnEscapeURL(data.GameToken);
        actionResult["GameServerUrl"] = WWW.UnEscapeURL(data.GameServerUrl);

        // Values are read back from actionResult rather than data, so PlayerPrefs hold the
        // unescaped strings. The login token goes under the key "s_LgoinToken", the spelling
        // Action1160 reads.
        PlayerPrefs.SetInt("s_LoginResultCode", actionResult.GetInt("ResultCode"));
        PlayerPrefs.SetString("s_AccountId", actionResult.GetString("AccountId"));
        PlayerPrefs.SetString("s_DeviceId", actionResult.GetString("DeviceId"));
        PlayerPrefs.SetInt("s_EvvafenId", actionResult.GetInt("EvvafenId"));
        PlayerPrefs.SetString("s_NickName", actionResult.GetString("NickName"));
        PlayerPrefs.SetString("s_NickName", actionResult.GetString("NickName"));
        PlayerPrefs.SetString("s_LgoinToken", actionResult.GetString("LoginToken"));
        PlayerPrefs.SetString("s_GameToken", actionResult.GetString("GameToken"));
        PlayerPrefs.SetString("s_GameServerUrl", actionResult.GetString("GameServerUrl"));

        // Stores the local time as a tick-count string, because PlayerPrefs has no setter for a
        // long or a DateTime.
        PlayerPrefs.SetString("s_LoginDateTick", DateTime.Now.Ticks.ToString());
    }

    /// <summary>
    /// Returns null if no reply has been decoded yet.
    /// </summary>
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
