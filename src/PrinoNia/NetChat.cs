/*
 * Wraps a UserChatProc connection in a Unity component that persists across scenes. It picks a
 * chat server from a semicolon-separated list by guild or user number. Send requests are forwarded
 * only while the connection reports it has started. Connection callbacks just set flags, and
 * Update turns those flags into UI work while draining received messages and errors. Each message
 * is colored with inline markup by type and routed to the chat log, the clan chat log, a popup in
 * the house or game UI, or a timed notice text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


namespace PrinoNia
{
    public class NetChat : TNetPacket<NetChat>
    {
        private string _ConnectServerUrl = string.Empty;
        /// <summary>
        /// Candidate server addresses. GetUrl indexes into this list by modulo, so the order of the
        /// list decides which users share a server.
        /// </summary>
        private List<string> _ChatServerUrl = new List<string>();

        public UserChatProc _chat;

        /// <summary>
        /// Set by onStart and cleared by onClose. Each send method here returns silently while it
        /// is false.
        /// </summary>
        bool _canSendMessage;
        bool _UpdateUIChannel = false;
        bool _FailMoveChannel = false;
        bool _isOldGuildChatClear = false;
        string whisperNick = string.Empty;

        private UI_House script_houseUI;
        private UI_ingame script_ingameUI;

        float duration_notice = 5f;

        int chatMode = 0; // 0:정상 ,  1:채팅블럭
        bool showChat = true;
        /// <summary>
        /// Time of the last Update pass that drained messages. It is compared with the current time
        /// to throttle draining.
        /// </summary>
        DateTime updateTimer = DateTime.Now;

        void Awake()
        {
            // The object is kept across scene loads. The notice text is made its first child,
            // which ShowNotice later finds with GetChild(0).
            DontDestroyOnLoad(this);
            Transform noticeTrans = GameManager.Instance.ResourcesLoadGameObject("noticeText");
            noticeTrans.parent = transform;
            noticeTrans.localPosition = Vector3.up * 30.94F;

            // The stored preference defaults to 1, so chat popups stay on unless
            // SetShowChat(false) has saved 0.
            int showLevel = PlayerPrefs.GetInt("showChat", 1);
            showChat = (showLevel > 0);
        }

        public void SetChatServerUrl(string inChatServerUrl)
        {
            // Adds to the existing list rather than replacing it. Empty entries are dropped, so
            // "a;;b;" adds two addresses.
            string[] ws = inChatServerUrl.Split(new string[]{";"}, System.StringSplitOptions.RemoveEmptyEntries);
            if (null == ws)            
                return;
            _ChatServerUrl.AddRange(ws);
        }

        /// <summary>
        /// Caches the UI component of the object tagged "ui" for whichever scene is current.
        /// ShowChatMessage calls this lazily whenever its cached reference is null.
        /// </summary>
        private void GetScript()
        {
            // house
            // scene
            if (EvvafenStd.Singleton<TalvoLio.SceneManager>.Instance.IsHouse())
            {
                GameObject uiObj = GameObject.FindWithTag("ui");
                if (null != uiObj)
                    script_houseUI = uiObj.GetComponent<UI_House>();
            }

            if (EvvafenStd.Singleton<TalvoLio.SceneManager>.Instance.IsGame())
            {
                GameObject uiObj = GameObject.FindWithTag("ui");
                if (null != uiObj)
                    script_ingameUI = uiObj.GetComponent<UI_ingame>();
            }
        }

        public string GetUrl(int inUserNo, int inGuildNo)
        {
            int nServerCount = _ChatServerUrl.Count;

            if (0 == nServerCount)
                return string.Empty;

            // With three servers, user 7 without a guild maps to index 7 % 3 = 1, while guild 5
            // maps to 5 % 3 = 2. All members of one guild therefore land on the same server.
            if (0 == inGuildNo)
                return _ChatServerUrl[inUserNo % nServerCount];
            else
                return _ChatServerUrl[inGuildNo % nServerCount];
        }

        public int GetMode()
        {
            return chatMode;
        }

        public void SetMode(int _mode)
        {
            chatMode = _mode;
        }

        public string GetWhisperNick()
        {
            return whisperNick;
        }

        public void SetWhisperNick(string _nick)
        {
            whisperNick = _nick;
        }

        /// <summary>
        /// Creates the chat connection on first use and links its four callbacks to this class. It
        /// returns false without reconnecting when no server is configured or the chosen URL is
        /// already the connected one. Otherwise it disconnects the current connection and connects
        /// to the new URL, passing the guild id.
        /// </summary>
        public bool Connect(int inUserNo, int inGuildNo)
        {
            if (null == _chat)
            {
                _chat = new UserChatProc();
                _chat.linkFunction(onStart, onSuccess, onClose, onMoveChannel);
            }

            string sServerUrl = GetUrl(inUserNo, inGuildNo);
            if (string.Empty == sServerUrl)
                return false;

            if (sServerUrl == _ConnectServerUrl)
                return false;

            _ConnectServerUrl = sServerUrl;

            if(null != _chat)
                _chat.Disconnect();

            _chat.Connect(_ConnectServerUrl, EvvafenStd.Singleton<TalvoLio.UserManager>.Instance.NickName, inGuildNo);
            return true;
        }

        public void Disconnect()
        {
            if (null != _chat)
            {
                _ConnectServerUrl = string.Empty;
                _chat.Disconnect();
                _chat = null;
            }
        }

        /// <summary>
        /// Does nothing after Disconnect, because Disconnect sets _chat to null.
        /// </summary>
        public void CheckConnectProc(int inGuildId = 0)
        {
            if(null != _chat)
                _chat.Reconnect(_ConnectServerUrl, EvvafenStd.Singleton<TalvoLio.UserManager>.Instance.NickName, inGuildId);
        }

        public bool IsValid()
        {
            return _canSendMessage;
        }

        public void SendNormalMessage(string inMessage)
        {
            if (false == _canSendMessage)
                return;

            _chat.sendMessage(inMessage);
        }

        public void SendNotice(string inMsg)
        {
            if (false == _canSendMessage)
                return;

            _chat.sendNotice(inMsg);
        }

        public void SendInfoMessage(string inMsg)
        {
            if (false == _canSendMessage)
                return;

            _chat.InfoMessage(inMsg);
        }

        public void SendEquipMessage(string inMsg)
        {
            if (false == _canSendMessage)
                return;

            if (String.IsNullOrEmpty(inMsg))
                return;

            _chat.EquipMessage(inMsg);
        }

        /// <summary>
        /// Connect returns false when the guild's server is the one already in use or none is
        /// configured. Only in that case is the guild login sent on the existing connection; after
        /// a switch to a new server, the guild id travels in Connect instead.
        /// </summary>
        public void GuildLogin(int inGuildId)
        {
            if (false == _canSendMessage)
            {
                return;
            }

            if (false == Connect(EvvafenStd.Singleton<TalvoLio.UserManager>.Instance.UserId, inGuildId))
            {
                _chat.GuildLogin(inGuildId);
            }
        }

        public void GuildLogout()
        {
            if (false == _canSendMessage)
                return;

            _chat.GuildLogout();
        }

        public void SendGuildMessage(string inMsg)
        {
            if (false == _canSendMessage)
                return;

            _chat.SendGuildMessage(inMsg);
        }

        public void RequestOldGuildMessage(int inGuildId)
        {
            if (false == _canSendMessage)
                return;
            
            _chat.RequestOldGuildMessage(inGuildId);
        }

        public void ChatBlockUser(string inUserNickname, string inDescription)
        {
            if (false == _canSendMessage)
                return;
            _chat.BlockUser(inUserNickname, inDescription);
        }

        public void ChatUnBlockUser(string inUserNickname, string inDescription)
        {
            if (false == _canSendMessage)
                return;
            _chat.UnBlockUser(inUserNickname, inDescription);
        }
        /// <summary>
        /// If a notice arrives while one is already showing, only the text is swapped and the
        /// 5-second countdown is restarted, and the coroutine already running keeps counting it
        /// down. Otherwise the text is shown and then hidden once the per-frame countdown reaches
        /// 0.
        /// </summary>
        IEnumerator ShowNotice(string _txt)
        {
            Transform noticeTrans = transform.GetChild(0);
            if (noticeTrans.gameObject.activeInHierarchy)
            {
                duration_notice = 5f;
                noticeTrans.GetComponent<TextMesh>().text = _txt;
                yield break;
            }
            else
            {
                duration_notice = 5f;
                noticeTrans.gameObject.SetActive(true);
            }

            noticeTrans.GetComponent<TextMesh>().text = _txt;

            while(duration_notice > 0f)
            {
                duration_notice -= Time.deltaTime;
                yield return null;
            }

            noticeTrans.gameObject.SetActive(false);
        }

        public void SecretMessage(string inMsg, string inTargetNickname)
        {
            if (false == _canSendMessage)
                return;

            _chat.secretMessage(inMsg, inTargetNickname);
        }

        public void SetShowChat(bool _on)
        {
            showChat = _on;
            int showLevel = (showChat) ? 1 : 0;
            PlayerPrefs.SetInt("showChat", showLevel);
        }

        public bool GetShowChat()
        {
            Debug.Log("showChat" + showChat);
            return showChat;
        }

        /// <summary>
        /// In the house scene messages are always shown; in a game scene they are suppressed when
        /// showChat is false. If no UI component can be found, the message is dropped.
        /// </summary>
        public void ShowChatMessage(string inMsg)
        {
            if(EvvafenStd.Singleton<TalvoLio.SceneManager>.Instance.IsHouse())
            {
                if (null == script_houseUI)
                    GetScript();

                if (null != script_houseUI)
                    StartCoroutine(script_houseUI.ShowChat(inMsg));
            }else if(EvvafenStd.Singleton<TalvoLio.SceneManager>.Instance.IsGame())
            {
                if(!showChat)
                    return;

                if (null == script_ingameUI)
                    GetScript();

                if (null != script_ingameUI)
                    StartCoroutine(script_ingameUI.ShowChat(inMsg));
            }
        }

        void Update()
        {
            // This is handled before the connection check, so the clan log is cleared even after a
            // disconnect, provided an object named GameManager exists. It also runs ahead of the
            // message loop, so old guild messages popped in the same pass are added after the
            // clear.
            if (_isOldGuildChatClear)
            {
                _isOldGuildChatClear = false;
                if (null != GameObject.Find("GameManager"))
                {
                    GameManager.Instance.ClearClanChatString();
                }
            }


            if (false == _canSendMessage || null == _chat)
                return;

            DateTime tmNow = DateTime.Now;
            // DateTime ticks are 100 ns, so draining waits until at least 100 ticks (10
            // microseconds) have passed. The timer moves only when a pass gets through.
            long nGapTicks = tmNow.Ticks - updateTimer.Ticks;

            if (nGapTicks < 100)
                return;

            if (_UpdateUIChannel)
            {
                _UpdateUIChannel = false;
                EvvafenStd.Singleton<UI_Control>.Instance.RefreshChattingChannel();
            }

            if (_FailMoveChannel)
            {
                _FailMoveChannel = false;
                EvvafenStd.Singleton<UI_Control>.Instance.PrintMoveFailChannel();
            }

            updateTimer = tmNow;

            // Drains every queued message in one pass; the loop ends when PopMsg returns null.
            while (true)
            {
                ChatProcess.MsgInfo p = _chat.PopMsg();
                if (null == p)
                    break;

                string txt = p.Message;
                string sender = p.Sender;
                bool isMe = false;

                // For Whisper
                if (p.ChatType == (int)ChatType.Type.Whisper)
                {
                    // A whisper's sender label is always "sender>whisperNick", using the nickname
                    // most recently given to SetWhisperNick.
                    sender = "[c][ff00ff]" + sender + ">" + whisperNick + ": [-][/c]";
                }
                else
                {
                    // A String.Compare result of 0 marks the local player, whose name gets its own
                    // color. Other names become a link whose target is "z" followed by the name.
                    if (0 == String.Compare(sender, EvvafenStd.Singleton<TalvoLio.UserManager>.Instance.NickName))
                    {
                        isMe = true;
                        sender = "[c][00aa33]" + sender + "[-][/c]: ";
                    }
                    else{
                        isMe = false;
                        sender = "[c][ffaa00][url=z" + sender + "]" +  sender + "[/url][-][/c]: ";
                    }
                }

                // Cases ending in break go on to AddChatString below, while those ending in
                // continue (EquipItem, Guild, OldGuildChat) skip the general chat log. A type not
                // listed here is added as raw text, without the sender label.
                switch((ChatType.Type)p.ChatType)
                {
                    case ChatType.Type.Normal:
                        txt = sender + txt;
                        // The player's own normal and info messages still reach the chat log, but
                        // no popup is shown for them.
                        if (!isMe)
                            ShowChatMessage(txt);

                        break;

                    case ChatType.Type.Info:
                        txt = sender + txt;
                        if (!isMe)
                            ShowChatMessage(txt);
                        break;

                    case ChatType.Type.EquipItem:
                    {
                        // The text is an item code, optionally followed by a space and an effect
                        // code. For example, "1203 7" gives item 1203 with effect "7". A
                        // non-numeric first token makes Convert.ToInt32 throw.
                        string[] sArr = txt.Split(' ');

                        if (sArr.Length > 0)
                        {
                            int nItemCode = System.Convert.ToInt32(sArr[0]);

                            string sEffectCode = string.Empty;
                            if (sArr.Length > 1)
                                sEffectCode = sArr[1];
                            NetUser.AddChatMsg_GetEquip(p.Sender, nItemCode, sEffectCode);
                        }
                    }
                    continue;

                    case ChatType.Type.Guild:
                        txt = sender + "[c][00ffff]" + txt + "[-][/c]";
                        ShowChatMessage(txt);
                        GameManager.Instance.AddClanChatString(txt);
                        continue;

                    case ChatType.Type.Whisper:
                        txt = sender + "[c][ff00ff]" + txt + "[-][/c]";
                        ShowChatMessage(txt);
                        break;

                    case ChatType.Type.Notice:
                        // The notice popup gets the plain text; only the chat log copy is colored.
                        StartCoroutine(ShowNotice(txt));
                        txt = "[c][ffaa00]" + txt + "[-][/c]";
                        break;

                    case ChatType.Type.OldGuildChat:
                        txt = sender + "[c][00ffff]" + txt + "[-][/c]";
                        GameManager.Instance.AddClanChatString(txt);
                        continue;
                }
                GameManager.Instance.AddChatString(txt);
            }
            while (true)
            {
                ChatProcess.ChatErrorInfo p = _chat.PopError();
                if (null == p)
                    break;
                onFail(p.ActionType, p.ErrorValue);
            }
        }

        /// <summary>
        /// Runs when the connection starts. Sending is enabled first, because
        /// RequestOldGuildMessage returns early while _canSendMessage is false. Then, for a player
        /// in a clan, it flags the clan log for clearing and requests the old guild messages.
        /// </summary>
        public void onStart()
        {
            _canSendMessage = true;
            if (0 < EvvafenStd.Singleton<TalvoLio.ClanManager>.Instance.GetID())
            {
                _isOldGuildChatClear = true;
                RequestOldGuildMessage(EvvafenStd.Singleton<TalvoLio.ClanManager>.Instance.GetID());
            }
        }

        /// <summary>
        /// Only action 1005 is handled: it marks the clan log for clearing and fetches the current
        /// clan's old messages again.
        /// </summary>
        public void onSuccess(int inAction, int inResult)
        {
            switch(inAction)
            {
                case 1005:
                    {
                        _isOldGuildChatClear = true;
                        // GetOldMessageList
                        RequestOldGuildMessage(EvvafenStd.Singleton<TalvoLio.ClanManager>.Instance.GetID());
                    }
                    break;
            }
        }

        public void onClose()
        {
            _canSendMessage = false;
        }

        public void onMoveChannel()
        {
            _UpdateUIChannel = true;
        }

        /// <summary>
        /// Maps known failures to UI feedback. Result 20009 of action 3003 shows a simple error.
        /// Results 1 and 20010 of action 4001 set a flag that the next Update turns into a
        /// channel-move failure message. All other codes are ignored.
        /// </summary>
        public void onFail(int inActionType, int inResultCode)
        {
            switch (inActionType)
            {
                case 3003: // SecretMessage
                    switch(inResultCode)
                    {
                        case 20009:
                            GameManager.Instance.SimpleError("Whisper Msg");
                        break;
                    }
                break;

                case 4001: // SelectMaxRoom
                    switch(inResultCode)
                    {
                        case 1:
                        case 20010:
                            _FailMoveChannel = true;
                        break;
                    }
                break;
            }
        }
    }
}
