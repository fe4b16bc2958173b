/*
 * Requests the login channel list (handler "LoginChannelList") and copies every ChannelResult
 * field into an ActionResult under the same name, with ResLoginChannelListCallback as the
 * registered callback. Unlike the login actions, it leaves the session ids and PlayerPrefs
 * untouched.
 */
using UnityEngine;
using PacketModel;
using ZyGames.Framework.Common.Serialization;
using EvvafenStd;
using PrinoNia;
using EvvafenDefine;

public class Action1103 : GameAction
{
    /// <summary>
    /// Reply shape read by httpReadValue. ChannelInfo is one string stored next to ChannelCount and
    /// is not split into entries here.
    /// </summary>
    public class ChannelResult
    {

        public ChannelResult()
        {
        }

        public int ResultCode { get; set; }
        public string DownLoadUrl { get; set; }
        public string ResParam1 { get; set; }
        public string ResParam2 { get; set; }
        public string ResParam3 { get; set; }
        public int ChannelCount { get; set; }
        public string ChannelInfo { get; set; }
    }

    ActionResult actionResult;

    public Action1103()
        : base(1103, TNetPacket<NetLogin>.Instance.ResLoginChannelListCallback)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        if (actionParam == null)
        {
            actionParam = new ActionParam();
        }

        writer.writeString("handler", "LoginChannelList");
        // ReqType defaults to 0 and MarketName to an empty string. AppVersion can be overridden
        // through actionParam, whereas the login actions always send the build's version.
        writer.writeInt32("ReqType", actionParam.Get<int>("ReqType", 0));
        string marketName = actionParam.Get<string>("MarketName", string.Empty);
        writer.writeString("MarketName", marketName);
        writer.writeString("AppVersion", actionParam.Get<string>("AppVersion", HiNetSetup.GetVersion()));
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        ChannelResult data = reader.httpReadValue<ChannelResult>();

        actionResult["ResultCode"] = data.ResultCode;
        // Strings are stored exactly as received, without the URL unescaping Action1101 and
        // Action1102 apply.
        actionResult["DownLoadUrl"] = data.DownLoadUrl;
        actionResult["ResParam1"] = data.ResParam1;
        actionResult["ResParam2"] = data.ResParam2;
        actionResult["ResParam3"] = data.ResParam3;
        actionResult["ChannelCount"] = data.ChannelCount;
        actionResult["ChannelInfo"] = data.ChannelInfo;
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
