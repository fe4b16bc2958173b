/*
 * Part of the game server stand-in: the chat server. Requests are URL-encoded fields with actionid;
 * replies are JSON (MsgId, ActionId, ErrorCode, ErrorInfo, Data as JSON text). It answers the
 * login (1004, with the game's user id of that nickname), channel moves (4001) and guild joins
 * (1005, 1006), and relays a message (3001) to everyone in the sender's channel, or guild for
 * guild chat, and a whisper (3003) to its target.
 */
using System.Text.Json;
using WebSocketSharp;
using WebSocketSharp.Server;

class ChatService : WebSocketBehavior
{
	const int MaxChannel = 10;

	int _msgId, _userId, _channel = 1, _guildId;
	string _nickName = string.Empty;

	void Reply(int actionId, object data)
	{
		Send(JsonSerializer.Serialize(new { MsgId = ++_msgId, ActionId = actionId, ErrorCode = 0, ErrorInfo = string.Empty, Data = JsonSerializer.Serialize(data) }));
	}

	IEnumerable<ChatService> Others()
	{
		return Sessions.Sessions.OfType<ChatService>();
	}

	protected override void OnMessage(MessageEventArgs e)
	{
		Dictionary<string, string> request = GameServer.ParseFields(e.Data);
		string value;
		Func<string, string> field = name => request.TryGetValue(name, out value) ? value : string.Empty;
		int number;
		switch (field("actionid"))
		{
			case "1004":
				_nickName = field("UserName");
				int.TryParse(field("GuildId"), out _guildId);
				_userId = GameServer.FindUserId(_nickName);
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
				foreach (ChatService other in Others())
				{
					if (number == 10 ? other._guildId == _guildId && _guildId != 0 : other._channel == _channel)
					{
						other.Reply(3004, msg);
					}
				}
				break;
			case "3003":
				ChatService target = Others().FirstOrDefault(o => o._nickName == field("target_nickname"));
				Reply(3003, new { ResultCode = target == null ? 1 : 0 });
				if (target != null)
				{
					target.Reply(3004, new { Id = _userId, Message = field("message"), ChatType = 2, Sender = _nickName, SendTime = DateTime.Now.ToString("HH:mm") });
				}
				break;
		}
	}
}
