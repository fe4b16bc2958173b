/*
 * Keeps one WebSocket connection to the game server and exchanges text messages over it. Each
 * outgoing message is a query-style string carrying the current message id, session id and user
 * id, followed by an MD5 signature. Incoming frames are gunzipped when they start with a gzip
 * header. From their first '{' onward they are parsed as JSON into ReceiveInfo and passed to the
 * data callback. Connect and the close handler reset all three ids, so setSessionID and setUserID
 * must be called after each Connect.
 */
using System;
using System.Linq;
using System.Text;
using WebSocketSharp;
using System.Security.Cryptography;
using Newtonsoft.Json;

public class NetProc
{
    /// <summary>
    /// Shape of the JSON reply. MsgId is kept for the next outgoing message, and the other four
    /// values go to the data callback.
    /// </summary>
    public class ReceiveInfo
    {
        public int MsgId {get; set;}
        public int ActionId {get; set;}
        public int ErrorCode {get; set;}
        public string ErrorInfo {get; set;}
        public string Data {get; set;}
    }

    public delegate void delegateOpen();
    public delegate void delegateOnData(int inActionType, int inErrorCode, string inErrorMsg, string inData);
    public delegate void delegateClose();

    WebSocket socket;
    delegateOpen _delegateOpen;
    delegateOnData _delegateData;
    delegateClose _delegateClose;

    /// <summary>
    /// Last message id received from the server. It is included in every outgoing body and reset to
    /// 0 by Init.
    /// </summary>
    int _msgID = 0;
    int _userID = 0;
    string _sessionID = string.Empty;

    public NetProc()
    {
    }

    private void Init()
    {
        _msgID = 0;
        _userID = 0;
        _sessionID = string.Empty;
    }

    /// <summary>
    /// Calculates the md5 hash.
    /// </summary>
    /// <returns>The md5 hash.</returns>
    /// <param name="input">Input.</param>
    public string CalculateMD5Hash(string input)
    {
        // Signs a body by appending a fixed suffix string to the input and hashing its UTF-8 bytes
        // with MD5. The 16-byte hash is returned as 32 lowercase hex digits.
        System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
        byte[] inputBytes = System.Text.Encoding.UTF8.GetBytes(input + "SIGN_SALT_PLACEHOLDER");
        byte[] hash = md5.ComputeHash(inputBytes);
        
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            sb.Append(hash[i].ToString("X2"));
        }
        return sb.ToString().ToLower();
    }

    public bool Connect(string inAddress, delegateOpen inOnOpen, delegateOnData inOnData, delegateClose inOnClose)
    {
        try
        {
            // Handlers are detached from the previous socket before it is closed. Any close event
            // it raises then no longer reaches this class, so it cannot reset state or fire the
            // close callback for the new connection.
            if (null != socket)
            {
                socket.OnOpen -= new EventHandler(EventHandler_Open);
                socket.OnMessage -= new EventHandler<MessageEventArgs>(EventHandler_Message);
                socket.OnError -= new EventHandler<ErrorEventArgs>(EventHandler_Error);
                socket.OnClose -= new EventHandler<CloseEventArgs>(EventHandler_Close);
                Disconnect();
            }

            socket = new WebSocket(inAddress);

            if (null != socket)
            {
                socket.OnOpen += new EventHandler(EventHandler_Open);
                socket.OnMessage += new EventHandler<MessageEventArgs>(EventHandler_Message);
                socket.OnError += new EventHandler<ErrorEventArgs>(EventHandler_Error);
                socket.OnClose += new EventHandler<CloseEventArgs>(EventHandler_Close);

                socket.Log.Level = WebSocketSharp.LogLevel.Trace;

                _delegateOpen = inOnOpen;
                _delegateData = inOnData;
                _delegateClose = inOnClose;

                // Ids and counters are cleared before connecting, so the session and user ids must
                // be set again after each Connect.
                Init();

                socket.Connect();
                return true;
            }
        }
        catch (System.Exception e)
        {
            // Failures are only logged and reported by returning false.
            Console.WriteLine("[NetProc] NetProc Connect Exception. message:{0}", e.Message);
        }
        return false;
    }

    public void setSessionID(string inSessionID)
    {
        _sessionID = inSessionID;
    }

    public void setUserID(int inUserID)
    {
        _userID = inUserID;
    }

    public void Send(string inInfo)
    {
        try
        {
            // Produces, for example, "msgid=3&sid=abc&uid=7" followed by inInfo. inInfo is
            // appended as-is, so it needs its own leading '&', as in the heartbeat's
            // "&actionid=1". The signature covers everything before "&sign=".
            string sBody = string.Format("msgid=" + _msgID + "&sid=" + _sessionID + "&uid=" + _userID + inInfo);
            sBody += "&sign=" + CalculateMD5Hash(sBody);

            // Errors here are swallowed and the message is dropped. This includes a null socket
            // after Disconnect.
            socket.Send(sBody);
        }
        catch (System.Exception) {
        }
    }

    public void Heartbeat()
    {
        try
        {
            string sBody = string.Format("msgid=" + _msgID + "&sid=" + _sessionID + "&uid=" + _userID + "&actionid=1");
            sBody += "&sign=" + CalculateMD5Hash(sBody);

            socket.Send(sBody);
        }
        catch (System.Exception) {
        }
    }

    public void Disconnect()
    {
        try
        {
            if (null != socket)
            {
                socket.Close();
                socket = null;
            }
        }
        catch (System.Exception) {
        }
    }

    #region Event
    void EventHandler_Open(object sender, EventArgs e)
    {
        try
        {
            if (null != _delegateOpen)
                _delegateOpen();
        }
        catch (System.Exception)
        {
        }
    }

    // WebSocket.OnMessage event handler.
    void EventHandler_Message(object sender, MessageEventArgs data)
    {
        try
        {
            string ssMessage = data.Data;

            if (null != data.RawData && data.RawData.Length > 3)
            {
                byte[] aSourceByte = data.RawData;
                // The first two bytes are the gzip magic number and the third is the deflate
                // method byte, so only gzip frames are decompressed. All other frames keep the
                // text from data.Data.
                if (aSourceByte[0] == 0x1F &&
                    aSourceByte[1] == 0x8B &&
                    aSourceByte[2] == 0x08 &&
                    aSourceByte[3] == 0x00)
                {
                    // zip encoding
                    byte[] decompressedBytes = GzipUtils.DeCompress(data.RawData, 0, data.RawData.Length);
                    ssMessage = System.Text.Encoding.Default.GetString(decompressedBytes);
                }
            }
            

            // The JSON object starts at the first '{', and any text before it is treated as a
            // header. If there is no '{', IndexOf returns -1, Substring throws, and the catch only
            // logs the error.
            int jsonIndex = ssMessage.IndexOf('{');
            string sJsonHeader = string.Empty;
            if (0 < jsonIndex)
            {
                sJsonHeader = ssMessage.Substring(0, jsonIndex - 1);
                // 0 is ','
            }

            string sJsonInfo = ssMessage.Substring(jsonIndex, ssMessage.Length - jsonIndex);
            ReceiveInfo rd = JsonConvert.DeserializeObject<ReceiveInfo>(sJsonInfo);

            _msgID = rd.MsgId;

            if (null != _delegateData)
                _delegateData(rd.ActionId, rd.ErrorCode, rd.ErrorInfo, rd.Data);
        }
        catch (System.Exception e)
        {
            Console.WriteLine("[NetProc] EventHandler_Message. Exception message:{0}", e);
        }
    }

    // WebSocket.OnError event handler.
    void EventHandler_Error(object sender, ErrorEventArgs data)
    {
        try
        {
            Console.WriteLine("[NetProc] EventHandler_Error. message:{0}", data.Message);
        }
        catch (System.Exception)
        {
        }
    }

    // WebSocket.OnClose event handler.
    void EventHandler_Close(object sender, CloseEventArgs data)
    {
        try
        {
            Console.WriteLine("[NetProc] EventHandler_Close. Reason:{0}", data.Reason);

            // A close resets the message id, user id and session id before the close callback
            // runs.
            Init();

            if (null != _delegateClose)
                _delegateClose();
        }
        catch (System.Exception)
        {
        }
    }
    #endregion
}
