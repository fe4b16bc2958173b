/*
 * Logs in with a saved login token (action 1102, handler "QuickAuthLogin"); the request has no
 * password field, and the reply uses the same AuthToken shape as Action1101. SendParameter clears
 * the shared user and session ids and records the login type in PlayerPrefs. DecodePackage stores
 * the URL-unescaped reply, then reads this request's own parameters and saves account type, id and
 * password into UserManager. It hands the returned login token to UserManager instead of writing
 * it to a PlayerPrefs key.
 */
using System;
using UnityEngine;
using PacketModel;
using ZyGames.Framework.Common.Serialization;
using EvvafenStd;
using PrinoNia;
using TalvoLio;
using EvvafenDefine;

public class Action1102 : GameAction
{
    /// <summary>
    /// Same property layout as Action1101.AuthToken but a separate nested type, so changing one
    /// does not change the other.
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

    ActionResult actionResult;

    /// <summary>
    /// Uses the same RegistAuthCallback as Action1101, so both login paths report to one handler.
    /// </summary>
    public Action1102()
        : base(1102, TNetPacket<NetLogin>.Instance.RegistAuthCallback)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        if (actionParam == null)
        {
            actionParam = new ActionParam();
        }

        // As in Action1101, drops any earlier session before the login request is sent.
        NetWriter.setUserID(0);
        NetWriter.setSessionID(string.Empty);

        // The login type is fixed here rather than read from actionParam, and it is still saved as
        // s_LoginType; s_AccountType is not updated by this action.
        int loginType = 2;
        PlayerPrefs.SetInt("s_LoginType", loginType);

        writer.writeString("handler", "QuickAuthLogin");
        writer.writeInt32("AccountType", actionParam.Get<int>("accountType", UserManager.Instance.AccountType));
        // The token defaults to UserManager.LoginAuthToken, which DecodePackage below replaces on
        // every reply, so a later quick login sends the newest token.
        writer.writeString("LoginToken", actionParam.Get<string>("loginToken", UserManager.Instance.LoginAuthToken));
        writer.writeString("DeviceID", actionParam.Get<string>("deviceID", GameSetting.Instance.DeviceID));
        writer.writeInt32("PacketVersion", 12);
        writer.writeString("AppVersion", HiNetSetup.GetVersion());
        writer.writeInt32("MobileType", GameSetting.Instance.MobileType);

        string deviceName = SystemInfo.deviceName.Replace("<", string.Empty).Replace(">", string.Empty);
        writer.writeString("DeviceName", deviceName);
        writer.writeString("DeviceOS", SystemInfo.operatingSystem);
        writer.writeInt32("ScreenX", GameSetting.Instance.ScreenX);
        writer.writeInt32("ScreenY", GameSetting.Instance.ScreenY);
        string marketName = actionParam.Get<string>("MarketName", string.Empty);
        writer.writeString("MarketName", marketName);

        writer.writeInt32("ChannelID", UserManager.Instance.m_ChannelID);
    }

    protected override void DecodePackage(NetReader reader)
    {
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

        // The keys read here are capitalised ("AccountType", "AccountID", "AccountPwd"), unlike
        // the lower-case keys SendParameter reads. A caller must supply them under these exact
        // names for UserManager to receive them.
        ActionParam actionParam = GetRequestData();

        // With no request parameters, the account data in UserManager is left as it was.
        if (actionParam != null)
        {
            int accountType = actionParam.Get<int>("AccountType");
            string accountID = actionParam.Get<string>("AccountID");
            string accountPwd = actionParam.Get<string>("AccountPwd");
            UserManager.Instance.SetAccountType(accountType, true);
            UserManager.Instance.SetAccountName(accountID, true);
            UserManager.Instance.SetPassword(accountPwd, true);
        }

        PlayerPrefs.SetInt("s_LoginResultCode", actionResult.GetInt("ResultCode"));
        PlayerPrefs.SetString("s_AccountId", actionResult.GetString("AccountId"));
        PlayerPrefs.SetString("s_DeviceId", actionResult.GetString("DeviceId"));
        PlayerPrefs.SetInt("s_EvvafenId", actionResult.GetInt("EvvafenId"));
        PlayerPrefs.SetString("s_NickName", actionResult.GetString("NickName"));

        // The returned token goes to UserManager.SetLoginAuthToken, with the same true flag the
        // setters above use, rather than to the s_LgoinToken key that Action1101 writes and
        // Action1160 reads.
        string sAuthToken = actionResult.GetString("LoginToken");


        UserManager.Instance.SetLoginAuthToken(sAuthToken, true);
        PlayerPrefs.SetString("s_GameToken", actionResult.GetString("GameToken"));
        PlayerPrefs.SetString("s_GameServerUrl", actionResult.GetString("GameServerUrl"));
        // Local time is saved as a tick-count string, as in Action1101.
        PlayerPrefs.SetString("s_LoginDateTick", DateTime.Now.Ticks.ToString());
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
