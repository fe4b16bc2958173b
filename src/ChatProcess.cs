/*
 * Runs the client side of the chat link. Connect builds a NetProc whose connect, data and close
 * callbacks drive the state here. onConnect marks the link up and sends the login request. The
 * login reply stores session and channel data, sets the logged-in flag, fires the start callback
 * and starts a 30-second heartbeat timer. Send methods write to the server only when both
 * connected and logged in. onData routes replies by action id into a message queue, an error
 * queue, or the success and channel callbacks, and callers drain the queues with PopMsg and
 * PopError.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Newtonsoft.Json;
using System.Timers;

public class ChatProcess
{
	public delegate void delegateFunc();
	/// <summary>
	/// Receives the action id and a result code of zero or below from replies handled in onData.
	/// </summary>
	public delegate void delegateFunc_Success(int inActionType, int inResult);

	/// <summary>
	/// Queued when a reply carries a positive result code; ActionType is the action id whose reply
	/// failed.
	/// </summary>
	public class ChatErrorInfo
	{
		public int ActionType = 0;
		public int ErrorValue = 0;
	};

	/// <summary>
	/// Shape of the login reply (action 1004), read with Json.NET; field names are matched against
	/// the reply's JSON keys.
	/// </summary>
	public class LoginInfo
	{
		public int UserId = 0;
		public string SessionId = string.Empty;
		public int ChannelNumber = 0;	/// 채널
		public int MaxChannel = 0;	/// 최대채널
	};

	/// 메세지 구조체
	public class MsgInfo
	{
		public int Id = 0;	/// GM 메세지에 내려온다
		public string Message = string.Empty;
		/// <summary>
		/// Set to 11 for guild history rebuilt in onData; otherwise taken from the server's JSON.
		/// </summary>
		public int ChatType = 0;
		public string Sender = string.Empty;
		public string SendTime = string.Empty;
	};

	/// <summary>
	/// Reply to action 4001: a positive Result is queued as an error; otherwise WantChannelNumber
	/// becomes the current channel.
	/// </summary>
	public class MoveChannelInfo
	{
		public int Result = 0;
		public int WantChannelNumber = 0;
		public int OldChannelNumber = 0;
	};

	/// <summary>
	/// Shared reply shape for actions 3001, 3003, 1005 and 1006; onData splits ResultCode into
	/// error or success.
	/// </summary>
	public class RequestResultData
	{
		public int ResultCode = 0;
	};

	/// 길드 대화
	public class RecordGuildChat
	{
		/// <summary>
		/// Copied into MsgInfo.Id when history rows are turned into queued messages.
		/// </summary>
		public int UserId = 0;
		public string Message = string.Empty;
		public string Sender = string.Empty;
		public string SendTime = string.Empty;
	};

	private const int HEARTBEAT_TIMER_TICK = 1000*30;	/// 30초에 한번씩
	/// <summary>
	/// Longer messages are cut to this many characters plus "...", so at most 53 characters go out.
	/// </summary>
	private const int MAX_CHAT_LEN = 50;
	NetProc _netProc = null;
	string _nickname = string.Empty;
	int _guildid = 0;
	bool _connected = false;
	bool _logined = false;
	delegateFunc _onStart;
	delegateFunc_Success _onSuccess;
	delegateFunc _onClose;
	delegateFunc _onMoveChannel;
	/// <summary>
	/// Both queues are filled by onData and drained by PopMsg and PopError, and every access locks
	/// the queue object itself.
	/// </summary>
	Queue<MsgInfo> _MessageQueue = new Queue<MsgInfo>();
	Queue<ChatErrorInfo> _QueueChatError = new Queue<ChatErrorInfo>();
	/// <summary>
	/// Created anew on each login reply and torn down in onClose; its Elapsed handler runs on a
	/// thread-pool thread.
	/// </summary>
	System.Timers.Timer _timerHeartbeat;

	private int _MaxChannel = 0;
	public int MaxChannel { get { return _MaxChannel; } }
	private int _UseChannel = 0;
	public int UseChannel { get { return _UseChannel; } }

	/// <summary>
	/// True only after the link is up and the login reply has arrived; Reconnect checks it before
	/// acting.
	/// </summary>
	public bool CanChat
	{
		get { return (_connected && _logined); }
	}

	/// <summary>
	/// Clears identity and both flags; Connect and onClose call it so the next onConnect sends a
	/// fresh login.
	/// </summary>
	private void Init()
	{
		_nickname = string.Empty;
		_guildid = 0;
		_connected = false;
		_logined = false;
	}
	private void SetDisconnect()
	{
		_connected = false;
		_logined = false;
	}

	/// <summary>
	/// Percent-encodes a value for the query-style payload, e.g. "a&amp;b" becomes "a%26b", so user
	/// text cannot add fields; null or empty gives an empty string.
	/// </summary>
	private static string EncodeParam(string inValue)
	{
		return string.IsNullOrEmpty(inValue) ? string.Empty : Uri.EscapeDataString(inValue);
	}

	/// <summary>
	/// Each call disconnects any earlier NetProc and builds a new one; the login is sent later
	/// from onConnect.
	/// </summary>
	public void Connect(string inLoginUrl, string inNickname, int inGuildId = 0)
	{
		Disconnect();
		Init();
		_nickname = inNickname;
		_guildid = inGuildId;
		_netProc = new NetProc();
		_netProc.Connect(inLoginUrl, onConnect, onData, onClose);
	}

	/// <summary>
	/// Acts only while a NetProc still exists and chat is not ready; it reuses that NetProc and
	/// skips Init, and after onClose has reset the flags onConnect logs in again.
	/// </summary>
	public void Reconnect(string inLoginUrl, string inNickname, int inGuildId = 0)
	{
		if( _netProc != null
		&&	CanChat == false )
		{
			_nickname = inNickname;
			_guildid = inGuildId;
			_netProc.Connect(inLoginUrl, onConnect, onData, onClose);
		}
	}

	/// <summary>
	/// Drops the NetProc, so a later Reconnect does nothing until Connect is called.
	/// </summary>
	public void Disconnect()
	{
		if( _netProc != null )
		{
			_netProc.Disconnect();
			_netProc = null;
		}
	}

	/// <summary>
	/// Sends action 1004 with the encoded nickname and guild id; the 1004 case of onData handles
	/// the reply.
	/// </summary>
	private void sendLogin()
	{
		if (_connected == false)
		{
			new Exception("not connect. sendLogin!");
			return;
		}
		if (_logined == true)
		{
			new Exception("already login. sendLogin!");
			return;
		}

		_netProc.Send("&actionid=1004&UserName=" + EncodeParam(_nickname) + "&GuildId=" + _guildid);
	}

	/// <summary>
	/// Public chat (type 1). Empty input is ignored, and a 60-character message goes out as its
	/// first 50 characters plus "...".
	/// </summary>
	public virtual void sendMessage(string inMsg)
	{
		if( inMsg == null || inMsg.Length == 0 )
			return;

		if (_connected == false)
		{
			new Exception("not connect. sendMessage!");
			return;
		}
		if (_logined == false)
		{
			new Exception("not login. sendMessage!");
			return;
		}
		if (MAX_CHAT_LEN < inMsg.Length)
		{
			inMsg = inMsg.Substring(0, MAX_CHAT_LEN) + "...";	// 50자 잘라낸다.
		}
		_netProc.Send("&actionid=3001&type=1&message="+EncodeParam(inMsg));
	}
	
	/// <summary>
	/// Notice (type 100), with no empty check or length cut.
	/// </summary>
	public virtual void sendNotice(string inMsg)
	{
		if (_connected == false)
		{
			new Exception("not connect. sendNotice!");
			return;
		}
		if (_logined == false)
		{
			new Exception("not login. sendNotice!");
			return;
		}
		_netProc.Send("&actionid=3001&type=100&message=" + EncodeParam(inMsg));
	}
	
	/// <summary>
	/// Whisper through action 3003; its reply goes through the shared result handling in onData.
	/// </summary>
	public void secretMessage(string inMsg, string inTargetNickname)
	{
		if (_connected == false)
		{
			new Exception("not connect. secretMessage!");
			return;
		}
		if (_logined == false)
		{
			new Exception("not login. secretMessage!");
			return;
		}
		_netProc.Send("&actionid=3003&message="+ EncodeParam(inMsg) + "&type=2&target_nickname=" + EncodeParam(inTargetNickname));
	}
	
	/// <summary>
	/// Type 3 chat message with no length cut.
	/// </summary>
	public void InfoMessage(string inMsg)
	{
		if (_connected == false)
		{
			new Exception("not connect. sendNotice!");
			return;
		}
		if (_logined == false)
		{
			new Exception("not login. sendNotice!");
			return;
		}
		_netProc.Send("&actionid=3001&type=3&message=" + EncodeParam(inMsg));
	}
	
	/// <summary>
	/// Type 4 chat message with no length cut.
	/// </summary>
	public void EquipMessage(string inMsg)
	{
		if (_connected == false)
		{
			new Exception("not connect. sendEquipMsg!");
			return;
		}
		if (_logined == false)
		{
			new Exception("not login. sendEquipMsg!");
			return;
		}
		_netProc.Send("&actionid=3001&type=4&message=" + EncodeParam(inMsg));
	}
	
	/// <summary>
	/// Asks for a channel; UseChannel changes only when the 4001 reply arrives with a non-positive
	/// Result.
	/// </summary>
	public void moveChannel(int inMoveChannel)
	{
		if (_connected == false)
		{
			new Exception("not connect. moveChannel!");
			return;
		}
		if (_logined == false)
		{
			new Exception("not login. moveChannel!");
			return;
		}
		_netProc.Send("&actionid=4001&want_channel=" + inMoveChannel);
	}
	
	/// <summary>
	/// Action 1005 with the given guild id; it leaves _guildid unchanged, and _guildid only feeds
	/// the login request.
	/// </summary>
	public void GuildLogin(int inGuildId)
	{
		if (_connected == false)
		{
			new Exception("not connect. GuildLogin!");
			return;
		}
		if (_logined == false)
		{
			new Exception("not login. GuildLogin!");
			return;
		}
		_netProc.Send("&actionid=1005&guild_id=" + inGuildId);
	}
	
	public void GuildLogout()
	{
		if (_connected == false)
		{
			new Exception("not connect. GuildLogout!");
			return;
		}
		if (_logined == false)
		{
			new Exception("not login. GuildLogout!");
			return;
		}
		_netProc.Send("&actionid=1006");
	}

	/// <summary>
	/// Guild chat (type 10) with the same empty check and 50-character cut as sendMessage.
	/// </summary>
	public void SendGuildMessage(string inMsg)
	{
		if( inMsg == null || inMsg.Length == 0 )
			return;

		if (_connected == false)
		{
			new Exception("not connect. SendGuildMessage!");
			return;
		}
		if (_logined == false)
		{
			new Exception("not login. SendGuildMessage!");
			return;
		}
		if (MAX_CHAT_LEN < inMsg.Length)
		{
			inMsg = inMsg.Substring(0, MAX_CHAT_LEN) + "...";	// 50자 잘라낸다.
		}
		_netProc.Send("&actionid=3001&type=10&message=" + EncodeParam(inMsg));
	}
	
	/// <summary>
	/// Requests history with action 3005; the reply is converted to MsgInfo with ChatType 11 and
	/// queued.
	/// </summary>
	public void RequestOldGuildMessage(int inGuildId)
	{
		if (_connected == false)
		{
			new Exception("not connect. RequestOldGuildMessage!");
			return;
		}
		if (_logined == false)
		{
			new Exception("not login. RequestOldGuildMessage!");
			return;
		}
		_netProc.Send("&actionid=3005&GuildId=" + inGuildId);
	}
	
	/// <summary>
	/// Action 2001, with the nickname and description encoded separately. onData has no case for
	/// 2001 or 2002, so their replies are dropped.
	/// </summary>
	public void BlockUser(string inNickName, string inDescription)
	{
		if (_connected == false)
		{
			new Exception("not connect. secretMessage!");
			return;
		}
		if (_logined == false)
		{
			new Exception("not login. secretMessage!");
			return;
		}
		_netProc.Send("&actionid=2001&BlockUserName=" + EncodeParam(inNickName) + "&Desription=" + EncodeParam(inDescription));
	}

	public void UnBlockUser(string inNickName, string inDescription)
	{
		if (_connected == false)
		{
			new Exception("not connect. secretMessage!");
			return;
		}
		if (_logined == false)
		{
			new Exception("not login. secretMessage!");
			return;
		}
		_netProc.Send("&actionid=2002&BlockUserName=" + EncodeParam(inNickName) + "&Desription=" + EncodeParam(inDescription));
	}
	
	/// <summary>
	/// Locks the same object PopError locks, so an enqueue and a dequeue never overlap.
	/// </summary>
	private void ErrorInfoEnqueue(int inActionType, int inErrorValue)
	{
		lock (_QueueChatError)
		{
			_QueueChatError.Enqueue(new ChatErrorInfo { ActionType = inActionType, ErrorValue = inErrorValue });
		}
	}

	/// <summary>
	/// Called by NetProc once the link is up; it logs in only if no login is recorded.
	/// </summary>
	public void onConnect()
	{
		_connected = true;
		if (_logined == false)
			sendLogin();
	}

	/// <summary>
	/// Error codes 1 and 2 drop the packet. Any other code dispatches on inActionType, and action
	/// ids with no case are ignored.
	/// </summary>
	public void onData(int inActionType, int inErrorCode, string inErrorMsg, string inData)
	{
		switch (inErrorCode)
		{
		case 1:
			break;
		case 2:
			break;
		default:			
			switch (inActionType)
			{
			case 1004:
				{
					// The session and user ids go to NetProc before any later send, and _onStart
					// runs before the heartbeat starts.
					LoginInfo loginInfo = JsonConvert.DeserializeObject<LoginInfo>(inData);
					_netProc.setSessionID(loginInfo.SessionId);
					_netProc.setUserID(loginInfo.UserId);
					this._MaxChannel = loginInfo.MaxChannel;
					this._UseChannel = loginInfo.ChannelNumber;

					_logined = true;
					_onStart();

					if (_timerHeartbeat != null)
					{
						_timerHeartbeat.Stop();
						_timerHeartbeat.Close();
					}
					_timerHeartbeat = new System.Timers.Timer(HEARTBEAT_TIMER_TICK);
					_timerHeartbeat.Elapsed += new System.Timers.ElapsedEventHandler(onHeartbeatTimer);
					_timerHeartbeat.AutoReset = true;
					_timerHeartbeat.Start();
				}
				break;
			case 3001:
			case 3003:
			case 1005:
			case 1006:
				{
					RequestResultData forResult = JsonConvert.DeserializeObject<RequestResultData>(inData);
					if( forResult != null )
					{
						// Positive codes are failures and go to the error queue; zero or negative
						// ones reach _onSuccess. For example, ResultCode 5 on 3001 queues (3001,
						// 5).
						if( 0 < forResult.ResultCode )
						{
							ErrorInfoEnqueue(inActionType, forResult.ResultCode);
						}
						else
						{
							if( _onSuccess != null )
								_onSuccess(inActionType, forResult.ResultCode);
						}
					}
				}
				break;
			case 3002:
				{
					lock (_MessageQueue)
					{
					    // Messages are queued in array order, so PopMsg returns them in the order
					    // the server listed them.
					    MsgInfo[] msgList = JsonConvert.DeserializeObject<MsgInfo[]>(inData);
					    for (int i=0; i<msgList.Length;i++)
						    _MessageQueue.Enqueue(msgList[i]);
					}
				}
				break;
			case 3004:
				{
					lock (_MessageQueue)
					{
						MsgInfo msg = JsonConvert.DeserializeObject<MsgInfo>(inData);
						_MessageQueue.Enqueue(msg);
					}
				}
				break;
			case 3005:
				{
					// An empty reply means no history and queues nothing.
					if (string.IsNullOrEmpty(inData) == false)
					{
						RecordGuildChat[] recordGuildChatArray = JsonConvert.DeserializeObject<RecordGuildChat[]>(inData);
						lock (_MessageQueue)
						{
							foreach (RecordGuildChat recordGuildChat in recordGuildChatArray)
							{
								MsgInfo msg = new MsgInfo();
								msg.Id = recordGuildChat.UserId;
								msg.Sender = recordGuildChat.Sender;
								msg.Message = recordGuildChat.Message;
								msg.SendTime = recordGuildChat.SendTime;
								// 11 marks these rebuilt history entries; live guild chat is sent
								// with type 10.
								msg.ChatType = 11;
								_MessageQueue.Enqueue(msg);
							}
						}
					}
				}
				break;
			case 4001:
				{
					MoveChannelInfo forResult = JsonConvert.DeserializeObject<MoveChannelInfo>(inData);
					if( forResult != null )
					{
						// A positive Result queues an error, and this break leaves the action
						// switch, so _onMoveChannel is skipped. Otherwise, e.g. with
						// WantChannelNumber 3, UseChannel becomes 3 and the callback fires.
						if (0 < forResult.Result)
						{
							ErrorInfoEnqueue(inActionType, forResult.Result);
							break;
						}
						else
						{
							this._UseChannel = forResult.WantChannelNumber;
						}
					}
					if( _onMoveChannel != null )
						_onMoveChannel();
				}
				break;
			}	// switch(inOpCode)
            break;
		}	// switch(inErrorCode)
	}

	/// <summary>
	/// Resets the flags before _onClose, so the callback sees CanChat false; it then stops and
	/// disposes the heartbeat timer.
	/// </summary>
	public void onClose()
	{
		// 채팅 서버에서 강제로 끊어졌다.
		Init();
		_onClose();
		/// 타이머 제거
		if(_timerHeartbeat != null )
		{
			_timerHeartbeat.Stop();
			_timerHeartbeat.Close();
			_timerHeartbeat = null;
		}
	}

	/// <summary>
	/// _onStart and _onClose are invoked directly, so they need to be set before Connect;
	/// _onSuccess and _onMoveChannel are checked and may be null.
	/// </summary>
	public void linkFunction(delegateFunc inOnStart, delegateFunc_Success inOnSuccess, delegateFunc inOnClose, delegateFunc inOnMoveChannel)
	{
		_onStart = inOnStart;
		_onSuccess = inOnSuccess;
		_onClose = inOnClose;
		_onMoveChannel = inOnMoveChannel;
	}

	/// <summary>
	/// Returns null when the queue is empty, so callers can poll until they get null.
	/// </summary>
	public MsgInfo PopMsg()
	{
		lock (_MessageQueue)
		{
			if (_MessageQueue.Count == 0)
				return null;

			return _MessageQueue.Dequeue();
		}
	}

	public ChatErrorInfo PopError()
	{
		lock (_QueueChatError)
		{
			if (_QueueChatError.Count == 0)
				return null;

			return _QueueChatError.Dequeue();
		}
	}
	
	/// <summary>
	/// Fires every 30 seconds and asks NetProc to send a heartbeat.
	/// </summary>
	public void onHeartbeatTimer(object sender, ElapsedEventArgs e)
	{
		_netProc.Heartbeat();
	}
};
