/*
 * Part of the game server stand-in: the chat server. Requests are URL-encoded fields with actionid;
 * replies are JSON (MsgId, ActionId, ErrorCode, ErrorInfo, Data as JSON text). It answers the
 * login (1004, with the game's user id of that nickname), channel moves (4001) and guild joins
 * (1005, 1006), and relays a message (3001) to everyone in the sender's channel, or guild for
 * guild chat, and a whisper (3003) to its target; it keeps a guild's last messages for 3005.
 * It listens on a port of its own (the login reply names it), with .NET's WebSocket, as the
 * WebSocket server of the game's package drops a connection whose first message comes at once.
 */
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;

class ChatService
{
	static List<ChatService> _sessions = new List<ChatService>();
	public static int Port;

	WebSocket _socket;
	string ID = Guid.NewGuid().ToString("N");

	public static void Start()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		Port = ((IPEndPoint)listener.LocalEndpoint).Port;
		new Thread(() =>
		{
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				new Thread(() => Serve(client)) { IsBackground = true }.Start();
			}
		}) { IsBackground = true }.Start();
	}

	static void Serve(TcpClient client)
	{
		NetworkStream stream = client.GetStream();
		var head = new StringBuilder();
		for (int b; head.ToString().EndsWith("\r\n\r\n") == false && (b = stream.ReadByte()) >= 0;)
		{
			head.Append((char)b);
		}
		string key = Regex.Match(head.ToString(), "Sec-WebSocket-Key:\\s*(\\S+)", RegexOptions.IgnoreCase).Groups[1].Value;
		string accept = Convert.ToBase64String(SHA1.HashData(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
		stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n\r\n"));
		var session = new ChatService { _socket = WebSocket.CreateFromStream(stream, true, null, TimeSpan.FromSeconds(30)) };
		lock (_sessions)
		{
			_sessions.Add(session);
		}
		var buffer = new byte[8192];
		var message = new MemoryStream();
		try
		{
			while (true)
			{
				WebSocketReceiveResult received = session._socket.ReceiveAsync(buffer, CancellationToken.None).Result;
				if (received.MessageType == WebSocketMessageType.Close)
				{
					session._socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None).Wait();
					break;
				}
				message.Write(buffer, 0, received.Count);
				if (received.EndOfMessage)
				{
					session.OnMessage(Encoding.UTF8.GetString(message.ToArray()));
					message.SetLength(0);
				}
			}
		}
		catch (Exception)
		{
		}
		lock (_sessions)
		{
			_sessions.Remove(session);
		}
		client.Close();
	}

	void Send(string text)
	{
		lock (this)
		{
			try
			{
				_socket.SendAsync(Encoding.UTF8.GetBytes(text), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
			}
			catch (Exception)
			{
			}
		}
	}

	const int MaxChannel = 10, NotOnline = 20009, GuildChat = 10, OldGuildChat = 11, KeptGuildChat = 50, OpeningTime = 50;

	/// The last guild messages of each guild, given to a member who comes back (3005).
	static Dictionary<int, List<object>> _guildChat = new Dictionary<int, List<object>>();

	int _msgId, _userId, _channel = 1, _guildId;
	string _nickName = string.Empty;

	void Reply(int actionId, object data)
	{
		Send(JsonSerializer.Serialize(new { MsgId = ++_msgId, ActionId = actionId, ErrorCode = 0, ErrorInfo = string.Empty, Data = JsonSerializer.Serialize(data) }));
	}

	IEnumerable<ChatService> Others()
	{
		lock (_sessions)
		{
			return _sessions.ToList();
		}
	}

	void OnMessage(string data)
	{
		Dictionary<string, string> request = GameServer.ParseFields(data);
		string value;
		Func<string, string> field = name => request.TryGetValue(name, out value) ? value : string.Empty;
		int number;
		switch (field("actionid"))
		{
			case "1004":
				_nickName = field("UserName");
				int.TryParse(field("GuildId"), out _guildId);
				_userId = GameServer.FindUserId(_nickName);
				// The client sends its login while its socket is still opening, and that socket
				// drops a message that comes before it has opened; the answer waits that out.
				Thread.Sleep(OpeningTime);
				Reply(1004, new { UserId = _userId, SessionId = ID, ChannelNumber = _channel, MaxChannel = MaxChannel });
				break;
			case "4001":
				int.TryParse(field("want_channel"), out number);
				bool moved = number >= 1 && number <= MaxChannel;
				Reply(4001, new { Result = moved ? 0 : 1, WantChannelNumber = number, OldChannelNumber = _channel });
				if (moved)
				{
					_channel = number;
				}
				break;
			case "1005":
				int.TryParse(field("guild_id"), out _guildId);
				Reply(1005, new { ResultCode = 0 });
				break;
			case "1006":
				_guildId = 0;
				Reply(1006, new { ResultCode = 0 });
				break;
			case "3001":
				int.TryParse(field("type"), out number);
				var msg = new { Id = _userId, Message = field("message"), ChatType = number, Sender = _nickName, SendTime = DateTime.Now.ToString("HH:mm") };
				Reply(3001, new { ResultCode = 0 });
				if (number == GuildChat && _guildId != 0)
				{
					List<object> old;
					if (_guildChat.TryGetValue(_guildId, out old) == false)
					{
						_guildChat[_guildId] = old = new List<object>();
					}
					old.Add(new { msg.Id, msg.Message, ChatType = OldGuildChat, msg.Sender, msg.SendTime });
					old.RemoveRange(0, Math.Max(0, old.Count - KeptGuildChat));
				}
				foreach (ChatService other in Others())
				{
					if (number == GuildChat ? other._guildId == _guildId && _guildId != 0 : other._channel == _channel)
					{
						other.Reply(3004, msg);
					}
				}
				break;
			case "3005":
				int.TryParse(field("GuildId"), out number);
				List<object> kept;
				Reply(3002, _guildChat.TryGetValue(number, out kept) ? kept : new List<object>());
				break;
			case "3003":
				ChatService target = Others().FirstOrDefault(o => o._nickName == field("target_nickname"));
				Reply(3003, new { ResultCode = target == null ? NotOnline : 0 });
				if (target != null)
				{
					target.Reply(3004, new { Id = _userId, Message = field("message"), ChatType = 2, Sender = _nickName, SendTime = DateTime.Now.ToString("HH:mm") });
				}
				break;
		}
	}
}
