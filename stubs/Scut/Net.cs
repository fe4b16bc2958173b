/*
 * Stands in for the Scut client's Net: posts each request to the server URL (NetWriter.SetUrl, else
 * the static ServerUrl, which the environment variable GAME_SERVER sets) and waits for the reply;
 * its callbacks run on the next frame, as a reply from the network arrives after the frame that sent. A stream reply is one or more packets in the layout
 * DefaultHeadFormater reads; the first answers the request, the rest are pushes. A JSON reply is
 * read by HttpHeadFormater. Failed sends are kept for SendActionDataList.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using ZyGames.Framework.Common.Log;

public class PackageHead
{
	public int StatusCode { get; set; }
	public int MsgId { get; set; }
	public string Description { get; set; }
	public int ActionId { get; set; }
	public string StrTime { get; set; }
}

public class ResponseBody
{
	public int StateCode { get; set; }
	public string StateDescription { get; set; }
	public object Data { get; set; }
}

public class HttpResponseBody : ResponseBody
{
}

public class SocketPackage
{
	public PackageHead Head { get; set; }
	public NetReader Reader { get; set; }
}

public class HttpPackage : SocketPackage
{
}

public class Net
{
	static Net _instance;
	public static Net Instance
	{
		get { return _instance ?? (_instance = new Net()); }
	}

	public static string ServerUrl { get; set; } = Environment.GetEnvironmentVariable("GAME_SERVER");

	public IHeadFormater HeadFormater = new DefaultHeadFormater();
	public IHeadFormater HttpHeadFormater = new HttpHeadFormater();

	HttpClient _http = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
	List<KeyValuePair<GameAction, ActionParam>> _actionList = new List<KeyValuePair<GameAction, ActionParam>>();
	bool _enableRetryLogin = true;
	int _retryLoginCount;
	bool _validSocket;
	byte[] _heartbeat;
	Queue<Action> _replies = new Queue<Action>();

	Net()
	{
		UnityEngine.PlayerLoop.Frame += Deliver;
	}

	/// Hands on the replies received before this frame, in the order they were sent; a callback that
	/// throws is logged, as a script's Update would be.
	void Deliver()
	{
		for (int n = _replies.Count; n > 0; n--)
		{
			try
			{
				_replies.Dequeue()();
			}
			catch (Exception ex)
			{
				UnityEngine.Debug.LogException(ex);
			}
		}
	}

	public void Send(int actionId, ActionParam actionParam, bool hasLoading, Action<eNetReceiveType, GameAction> callback, Action success = null, Action fail = null)
	{
		GameAction action = GameAction.Create(actionId, callback);
		if (action != null)
		{
			action._success = success;
			action._fail = fail;
			Request(action, actionParam, hasLoading);
		}
	}

	public void SendHttp(int actionId, ActionParam actionParam, bool hasLoading, Action<eNetReceiveType, GameAction> callback)
	{
		Send(actionId, actionParam, hasLoading, callback);
	}

	void Request(GameAction action, ActionParam actionParam, bool hasLoading)
	{
		bool json = NetWriter.ContentType == ResponseContentType.Json;
		byte[] reply;
		string error = Post(action.BuildPackage(actionParam, hasLoading), out reply);
		_replies.Enqueue(() => Receive(action, actionParam, json, error, reply));
	}

	void Receive(GameAction action, ActionParam actionParam, bool json, string error, byte[] reply)
	{
		if (error != null)
		{
			_actionList.Add(new KeyValuePair<GameAction, ActionParam>(action, actionParam));
			action.OnFail(netSystemError.ConnectFailed, error);
			return;
		}
		List<SocketPackage> packages = json ? ParseJson(reply) : ParseStream(reply);
		if (packages == null)
		{
			action.OnFail(netSystemError.BadHeader, "bad reply");
			return;
		}
		PackageHead head = packages[0].Head;
		if (head.StatusCode == netSystemError.TimeoutCode && _enableRetryLogin)
		{
			_retryLoginCount++;
			_actionList.Add(new KeyValuePair<GameAction, ActionParam>(action, actionParam));
		}
		if (head.StatusCode != 0)
		{
			action.OnFail(head.StatusCode, head.Description);
		}
		else if (action.TryDecodePackage(packages[0].Reader))
		{
			action.OnCallback(eNetReceiveType.Response);
		}
		else
		{
			action.OnFail(netSystemError.DecodeError, "decode error");
		}
		for (int i = 1; i < packages.Count; i++)
		{
			GameAction push = GameAction.Create(packages[i].Head.ActionId, null);
			if (push != null && push.TryDecodePackage(packages[i].Reader))
			{
				push.OnCallback(eNetReceiveType.Push);
			}
		}
	}

	string Post(byte[] data, out byte[] reply)
	{
		reply = null;
		string url = string.IsNullOrEmpty(NetWriter.Url) ? ServerUrl : NetWriter.Url;
		if (string.IsNullOrEmpty(url))
		{
			_validSocket = false;
			return "no server url (GAME_SERVER)";
		}
		try
		{
			var request = new HttpRequestMessage(HttpMethod.Post, url);
			request.Content = new ByteArrayContent(data);
			using (HttpResponseMessage response = _http.Send(request))
			{
				response.EnsureSuccessStatusCode();
				reply = response.Content.ReadAsByteArrayAsync().Result;
			}
			_validSocket = true;
			return null;
		}
		catch (Exception ex)
		{
			_validSocket = false;
			TraceLog.WriteError("Net post {0}: {1}", url, ex.Message);
			return ex.Message;
		}
	}

	List<SocketPackage> ParseJson(byte[] reply)
	{
		PackageHead head;
		object body;
		if (HttpHeadFormater.TryParse(Encoding.UTF8.GetString(reply), NetworkType.Http, out head, out body) == false)
		{
			return null;
		}
		return new List<SocketPackage> { new HttpPackage { Head = head, Reader = new NetReader(body) } };
	}

	List<SocketPackage> ParseStream(byte[] reply)
	{
		var packages = new List<SocketPackage>();
		int pos = 0;
		while (pos + 4 <= reply.Length)
		{
			int len = BitConverter.ToInt32(reply, pos);
			if (len < 4 || pos + len > reply.Length)
			{
				return null;
			}
			byte[] packet = new byte[len];
			Buffer.BlockCopy(reply, pos, packet, 0, len);
			pos += len;
			PackageHead head;
			byte[] body;
			if (HeadFormater.TryParse(packet, out head, out body) == false)
			{
				return null;
			}
			packages.Add(new SocketPackage { Head = head, Reader = new NetReader(body) });
		}
		return packages.Count > 0 && pos == reply.Length ? packages : null;
	}

	public bool IsValidSocket()
	{
		return _validSocket;
	}

	public void CloseSocket()
	{
		_validSocket = false;
	}

	public void ReBuildHearbeat()
	{
		_heartbeat = HeadFormater.BuildHearbeatPackage();
	}

	/// Posts the heartbeat; the link counts as valid again once a reply to it can be read.
	public void ReconnectSocket()
	{
		if (_heartbeat == null)
		{
			ReBuildHearbeat();
		}
		byte[] reply;
		if (Post(_heartbeat, out reply) == null)
		{
			_validSocket = ParseStream(reply) != null;
		}
	}

	public void SetEnableRetryLogin(bool enable)
	{
		_enableRetryLogin = enable;
	}

	public int GetRetryLoginCount()
	{
		return _retryLoginCount;
	}

	public void SetRetryLoginCount(int count)
	{
		_retryLoginCount = count;
	}

	public int GetActionListCount()
	{
		return _actionList.Count;
	}

	public void SendActionDataList()
	{
		var list = _actionList.ToArray();
		_actionList.Clear();
		foreach (var item in list)
		{
			Request(item.Key, item.Value, item.Key.HasLoading);
		}
	}

	public void ClearActionList()
	{
		_actionList.Clear();
	}
}
