/*
 * Stand-in for the game server and the chat server, on 127.0.0.1 at the port given as argument.
 * A request is a POST of URL-encoded fields (MsgId, Sid, Uid, ActionId, the action's fields, Data as
 * base64 protobuf); the reply is one packet: int length, int status, int msg id, string text, int
 * action id, string time, then the body in the order the client's action reads it (ints and floats
 * 4 bytes, longs and DateTime ticks 8, strings int length and UTF-8, records int length first),
 * followed by any pushes for that session. The account actions (those with a handler) answer
 * JSON. The chat server (Chat.cs) listens on a loopback port of its own.
 */
using System.Net;
using System.Text;
using WebSocketSharp.Server;

class Account
{
	public int Id;
	public string AccountId, Password = string.Empty, DeviceId, NickName = string.Empty, LoginToken, GameToken, SessionId;
	public int AccountType, WeeklyCount, DefenceCount;
	// The last defence score and the best one.
	public int DefenceScore, DefenceBest;
	public int ArenaIndex = 1;
	public DateTime LastLogin, GameLogin;
	public Dictionary<int, Msg> Saves = new Dictionary<int, Msg>();
}

class Packet
{
	MemoryStream _stream = new MemoryStream();
	BinaryWriter _writer;
	Stack<long> _records = new Stack<long>();

	public Packet()
	{
		_writer = new BinaryWriter(_stream);
	}

	public void Int(int value) { _writer.Write(value); }
	public void Long(long value) { _writer.Write(value); }

	public void Str(string value)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
		_writer.Write(bytes.Length);
		_writer.Write(bytes);
	}

	public void Value(char type, object value)
	{
		switch (type)
		{
			case 'i': _writer.Write(Convert.ToInt32(value ?? 0)); break;
			case 'l': case 'd': _writer.Write(Convert.ToInt64(value ?? 0)); break;
			case 'h': _writer.Write(Convert.ToInt16(value ?? 0)); break;
			case 'b': _writer.Write(Convert.ToByte(value ?? 0)); break;
			case 'f': _writer.Write(value is long bits ? BitConverter.Int32BitsToSingle((int)bits) : Convert.ToSingle(value ?? 0)); break;
			case 's': Str(value is byte[] bytes ? Encoding.UTF8.GetString(bytes) : Convert.ToString(value)); break;
		}
	}

	public void BeginRecord()
	{
		_records.Push(_stream.Position);
		_writer.Write(0);
	}

	public void EndRecord()
	{
		long start = _records.Pop(), end = _stream.Position;
		_stream.Position = start;
		_writer.Write((int)(end - start - 4));
		_stream.Position = end;
	}

	public byte[] ToPackage(int status, int msgId, string text, int actionId)
	{
		var head = new Packet();
		head.Int(status);
		head.Int(msgId);
		head.Str(text);
		head.Int(actionId);
		head.Str(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
		byte[] body = _stream.ToArray(), headBytes = head._stream.ToArray();
		var all = new Packet();
		all.Int(4 + headBytes.Length + body.Length);
		all._writer.Write(headBytes);
		all._writer.Write(body);
		return all._stream.ToArray();
	}
}

public static class Program
{
	static int Main(string[] args)
	{
		int port;
		if (args.Length < 1 || int.TryParse(args[0], out port) == false)
		{
			Console.Error.WriteLine("usage: GameServer PORT");
			return 1;
		}
		Start(port);
		Console.WriteLine("GameServer on http://127.0.0.1:" + port + "/ (chat ws://127.0.0.1:" + ChatService.Port + "/chat)");
		Thread.Sleep(Timeout.Infinite);
		return 0;
	}

	/// The version file the login screen reads before it logs in: the service is open to every version.
	const string VersionFile = "{\"MinVersion\":\"0.0.0\",\"Service\":\"1\",\"Notice\":\"\",\"Banner_on\":\"false\"}";

	public static HttpServer Start(int port)
	{
		var server = new HttpServer(IPAddress.Loopback, port);
		server.OnGet += (sender, e) =>
		{
			// The notice (Notice.txt) is the file the setting GAME_NOTICE names, where there is one.
			string notice = Environment.GetEnvironmentVariable("GAME_NOTICE");
			bool noticed = e.Request.Url.AbsolutePath == "/Notice.txt" && File.Exists(notice);
			byte[] reply = noticed ? File.ReadAllBytes(notice) : Encoding.UTF8.GetBytes(VersionFile);
			e.Response.StatusCode = e.Request.Url.AbsolutePath == "/Version.html" || noticed ? 200 : 404;
			e.Response.ContentLength64 = reply.Length;
			e.Response.OutputStream.Write(reply, 0, reply.Length);
			e.Response.Close();
		};
		server.OnPost += (sender, e) =>
		{
			byte[] request;
			using (var body = new MemoryStream())
			{
				e.Request.InputStream.CopyTo(body);
				request = body.ToArray();
			}
			byte[] reply = GameServer.Handle(Encoding.UTF8.GetString(request), e.Request.Url.Authority);
			e.Response.ContentType = "application/octet-stream";
			e.Response.ContentLength64 = reply.Length;
			e.Response.OutputStream.Write(reply, 0, reply.Length);
			e.Response.Close();
		};
		ChatService.Start();
		server.Start();
		return server;
	}
}
