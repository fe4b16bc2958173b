/*
 * Part of the game server stand-in: accounts, sessions, what each account saved, and the reply of
 * every action id of the client. Layout tokens: a type (i int, l long, h short, b byte, f float,
 * d DateTime, s string) alone is zero or empty, "=N" takes field N of the current saved packet or
 * record, ":Name" the request's field, "!key" a server value; "@A" reads the packet saved by
 * action A; "*" is an empty list, "*N(...)" one entry per element of field N ("*N/K:Name(" only
 * those whose field K equals the request's field); "[" and "]" frame a record.
 */
using System.Text;
using System.Text.Json;

static class GameServer
{
	const int ErrorCode = 1000, TimeoutCode = 1001;
	const int BadRequest = 12007, InvalidLoginToken = 12014, MissMatchLoginToken = 12013, FindNotGameUser = 10001, NicknameExist = 20003, NotExistCoupon = 10025;

	static object _lock = new object();
	static List<Account> _accounts = new List<Account>();
	static Dictionary<string, Queue<byte[]>> _pushes = new Dictionary<string, Queue<byte[]>>();
	static Random _random = new Random();

	/// Save actions whose repeated fields are updated element by element: field -> key fields.
	static Dictionary<int, Dictionary<int, int[]>> _mergeKeys = new Dictionary<int, Dictionary<int, int[]>>
	{
		{ 4003, new Dictionary<int, int[]> { { 2, new[] { 1 } } } },
		{ 4004, new Dictionary<int, int[]> { { 2, new[] { 1 } } } },
		{ 4005, new Dictionary<int, int[]> { { 2, new[] { 1 } } } },
		{ 4007, new Dictionary<int, int[]> { { 2, new[] { 1, 2 } } } },
		{ 4008, new Dictionary<int, int[]> { { 2, new[] { 1 } } } },
		{ 4009, new Dictionary<int, int[]> { { 2, new[] { 1 } } } },
		{ 4010, new Dictionary<int, int[]> { { 3, new[] { 1 } }, { 4, new[] { 1 } }, { 5, new[] { 1 } } } },
	};

	const string Knight = "l=1 i=2 s=3 i=4 h=5 h=6 l=7 i=8 i=9 s=10 b=11 b=12 l=13 i i i";
	const string Friend = "i=1 i=2 s=3 i=4 i=5 i=7 l=6 i=8 i=9";
	const string OtherUser = "s!tnick @4002 i=21 i=2 i=12 l!tlogin i i";

	static Dictionary<int, string> _layouts = new Dictionary<int, string>
	{
		{ 1, "" },
		{ 1151, "i!rc i!type s!acc i!uid s!sid i!server d!login s!nick i s!chat" },
		{ 1160, "i!rc" },
		{ 1201, "s" },
		{ 2000, "i!rc s!nick" },
		{ 2002, "@4002 i i=2 i=3 i=4 i=5 i=6 i=7 l=8 i=9 i=10 l=11 i=12 i=13 i=14 i=15 i=16 i=17 l=18 i=19 i=20 *24( [ i=1 l=2 ] ) *25( i=0 ) * i=21 * * l=22 * s i i!weekly i i * i!defence i i i i s l i i=23 i!arena" },
		{ 2003, "@4003 i *2( [ " + Knight + " ] )" },
		{ 2004, "@4004 i *2( [ i=1 i=2 ] )" },
		{ 2005, "@4005 i *2( [ l=1 i=2 i=3 i=4 i=5 i=6 ] )" },
		{ 2006, "@4006 i *2( [ i=1 i=2 i=3 l=4 ] )" },
		{ 2007, "@4007 i i:GameDataCode *2/1:GameDataCode( [ i=1 s=2 s=3 ] )" },
		{ 2008, "@4008 i *2( [ i=1 i=2 i=3 i=4 ] ) s!weeklyknights i i i i i f" },
		{ 2009, "@4009 i i:ReqType i!mails *2( [ l=1 i=2 i=3 s=4 l=5 i=6 i=7 i=8 l=9 ] )" },
		{ 2010, "@4010 i i:FriendType *3( [ " + Friend + " b=10 b=11 b=12 ] ) *4( [ " + Friend + " ] ) *5( [ " + Friend + " ] ) *" },
		{ 2011, "@2011 i:ReqType i:ReqAchiveId *2/14:ReqType( [ i=1 i=2 l=3 l=4 i=5 i=6 i=7 s=8 s=9 i=10 i=11 i=12 i=13 i=14 i=15 i=16 i=17 i=18 i=19 i=20 i=21 ] )" },
		{ 2012, "i!myrank *!rank( [ i!idx i!tuid @4002 i=12 i=2 s!tnick i i i i i s ] )" },
		{ 2013, "i *" },
		{ 2017, "*" },
		{ 2019, "*" },
		{ 2099, "i:ReqType d!last d!login b!first" },
		{ 2100, "i" },
		{ 2101, "i!rc i!tuid i " + OtherUser + " @4003 *2( [ l=1 i=2 s=3 i=5 i=9 i i i i i i i i i i i i i ] ) i i * s i" },
		{ 2102, "i!rc i:ReqType i:SrcUserId i:DestUserId i!tuid i:DestFriendType " + OtherUser },
		{ 2103, "i i:ReqType i:FriendUserId i" },
		{ 2105, "i:CmdType i:TargetID s:InputParam1 s:InputParam2 s s" },
		{ 2106, "i * *" },
		{ 2500, "i:ClientCode i:ServerCode" },
		{ 2501, "i" },
		{ 2502, "i l l l s s d!now l!now" },
		{ 2503, "l!now l" },
		{ 2504, "i s s s s s s" },
		{ 3004, "i" },
		{ 3007, "i" },
		{ 4002, "i" }, { 4003, "i" }, { 4004, "i" }, { 4005, "i" }, { 4006, "i" }, { 4007, "i" }, { 4008, "i" }, { 4009, "i" }, { 4010, "i" },
		{ 14002, "i" },
		{ 10000, "i!rc i:Type s:Target s!users s s" },
		{ 4100, "@4100 i!rc i=1 s=4 *8( [ i=1 l=2 i=3 l=4 s=5 ] ) s=5 s=6 s=7" },
		{ 4101, "i s * s s s" },
		{ 4102, "i:ReqType i:IntParam l:LongParam s:StrParam *" },
		{ 4103, "i:ReqType i:KnightCode i:IntParam l:LongParam s:StrParam @4003 *2/2:KnightCode( [ " + Knight + " ] )" },
		{ 4104, "i:ReqType i:ItemCode i:IntParam l:LongParam s:StrParam @4004 *2/1:ItemCode( [ i=1 i=2 ] )" },
		{ 4105, "i:ReqType l:EquipID i:IntParam l:LongParam s:StrParam @4005 *2/1:EquipID( [ l=1 i=2 i=3 i=4 i=5 i ] )" },
		{ 5000, "i i!seed i!startheart" },
		{ 5001, "i i!addexp @4002 i=2 i=3 i=12 i!myrank i!weekly i i!heart0 i!heart1 l!hearttime0 l!hearttime1" },
		{ 5002, "i" },
	};

	/// Purchases are never confirmed.
	static HashSet<int> _purchases = new HashSet<int> { 3000, 3001, 3003, 3005, 3006, 3008 };

	class Context
	{
		public Dictionary<string, string> Request;
		public Account Self, Target;
		public bool Other;
		public int Index;
		public int Result;
		public string Host;
	}

	public static byte[] Handle(string text, string host)
	{
		lock (_lock)
		{
			Dictionary<string, string> request = ParseFields(text);
			int msgId, actionId;
			int.TryParse(Field(request, "MsgId"), out msgId);
			if (int.TryParse(Field(request, "ActionId"), out actionId) == false)
			{
				return new Packet().ToPackage(ErrorCode, msgId, "bad request", 0);
			}
			if (request.ContainsKey("handler"))
			{
				return Encoding.UTF8.GetBytes(AccountAction(actionId, request, host));
			}
			var c = new Context { Request = request, Host = host };
			string sid = Field(request, "Sid");
			if (actionId != 1151 && actionId != 1160)
			{
				c.Self = _accounts.Find(a => a.SessionId != null && a.SessionId == sid);
				if (c.Self == null)
				{
					return WithPushes(new Packet().ToPackage(TimeoutCode, msgId, "session expired", actionId), sid);
				}
			}
			try
			{
				byte[] reply = Answer(actionId, msgId, c);
				return WithPushes(reply, c.Self != null ? c.Self.SessionId : sid);
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine("action " + actionId + ": " + ex.Message);
				return new Packet().ToPackage(ErrorCode, msgId, "bad request", actionId);
			}
		}
	}

	/// The GM command (10000): its types that act here (send a mail with a reward, user count), and
	/// the mail it sends; a reward packet (4100) of type UPDATE_MAIL takes the mail it names.
	const int GmCommand = 10000, GmSendMail = 4, GmUserCount = 10, MailSendGM = 2, MailTypeGM = 16, RewardFromMail = 38;

	/// The reward packet's (4100) knight hire, with gold and with cash.
	const int RewardHireGold = 29, RewardHireCash = 30;

	/// The arena's stage mode, its last of ten places, and the guild value update (4102 of type
	/// Guild_UpdateValue) that sets the arena place (value ArenaIndex).
	const int ArenaMode = 19, ArenaPlaces = 10, GuildUpdateValue = 4103, ValueArenaIndex = 51;

	/// The daily achievements (2011, kept as the account's save 2011, field 2 one record in the order
	/// the client reads it) by clear type (defAchiveClearType): login, stage clears, daily dungeon
	/// clears, PvP games, friend gifts, and all the others' rewards taken; each with the count to reach
	/// and its reward (type, count). A reward packet (4100) of type AchiveReward takes one met once.
	const int Connected = 1, StageExplore = 2, QuestComplete = 5, PvpPlay = 7, FriendItemSend = 8, DailyAchiveAllClear = 9;
	const int AchiveDaily = 2, AchiveCompleted = 1, AchiveReceived = 2, RewardAchive = 47;
	static readonly int[][] DailyAchives =
	{
		new[] { Connected, 1, 1, 1000 }, new[] { StageExplore, 3, 1, 3000 }, new[] { QuestComplete, 1, 1, 2000 },
		new[] { PvpPlay, 1, 3, 30 }, new[] { FriendItemSend, 1, 3, 30 }, new[] { DailyAchiveAllClear, 5, 2, 20 },
	};

	static Msg NewDailyAchives()
	{
		long today = new DateTimeOffset(DateTime.Today).ToUnixTimeMilliseconds();
		var list = new Msg();
		for (int i = 0; i < DailyAchives.Length; i++)
		{
			int[] a = DailyAchives[i];
			list.Fields.Add(new KeyValuePair<int, object>(2, Msg.Encode(i + 1, 0, today, today + 86400000, a[2], 0, a[3], string.Empty, string.Empty, 2, 0, 24, -1, AchiveDaily, a[0], a[1], 0, 0, 0, 0, 0)));
		}
		return list;
	}

	/// Counts count more of a clear type towards the account's achievements not yet met.
	static void Achieve(Account self, int clearType, int count)
	{
		Msg list;
		if (self.Saves.TryGetValue(2011, out list) == false)
		{
			return;
		}
		for (int i = 0; i < list.Fields.Count; i++)
		{
			Msg a = Msg.Parse((byte[])list.Fields[i].Value);
			if (Convert.ToInt32(a.Get(15)) == clearType && Convert.ToInt32(a.Get(19)) == 0)
			{
				long value = Convert.ToInt64(a.Get(20)) + count;
				a.With(20, value);
				list.Fields[i] = new KeyValuePair<int, object>(2, a.With(19, value >= Convert.ToInt64(a.Get(16)) ? AchiveCompleted : 0));
			}
		}
	}

	/// The stage modes a start counts apart, and the entries a day gives (the client's OnTodayFirstLogin).
	const int PvpMode = 10, WeeklyMode = 12, DefenceMode = 13, WeeklyPerDay = 3, DefencePerDay = 2;

	/// The weekly dungeon's knight jobs by day of the week (2008): four of the twelve jobs whose weekly
	/// stage the client's table holds, each job on two or three days.
	const string WeeklyKnights = "[{\"knightCodeList\":[1,2,3,4]},{\"knightCodeList\":[5,6,7,8]},{\"knightCodeList\":[9,10,11,12]},{\"knightCodeList\":[1,5,9,2]},{\"knightCodeList\":[6,10,3,7]},{\"knightCodeList\":[11,4,8,12]},{\"knightCodeList\":[1,2,3,4]}]";

	/// The client's heart caps at VIP level 0 (MAX.STAGE_HEART, MAX.PVP_HEART) and charge times in ms.
	static readonly int[] HeartMax = { 30, 9 };
	static readonly long[] HeartChargeTime = { 300000, 1800000 };

	/// A stage of the client's table by its code 110MMCCSS (map type, chapter, stage): its heart cost
	/// and clear exp, ten per level. Story and daily stages cost 5, the weekly map's arena stage 1, the
	/// others none; a chapter (story, dispatch area) is its level, the second story's 40 above, the
	/// weekly map's 10, a daily or tutorial stage's 1.
	static int[] Stage(object stageId)
	{
		long code = Convert.ToInt64(stageId ?? 0L);
		long map = code / 10000 % 100, chapter = code / 100 % 100;
		long level = map == 2 ? chapter + 40 : map == 4 ? 10 : map == 3 || map == 10 ? 1 : chapter;
		return new[] { map <= 3 ? 5 : map == 4 && code % 10000 == 102 ? 1 : 0, (int)level * 10 };
	}

	/// Takes cost from the saved hearts (4002's heart list) as the client counts them
	/// (GameUtil.UpdateHeartData, GuildManager.UseHeart): one back per charge time up to the cap, none
	/// taken when too few.
	static void SpendHearts(Account self, int heart, int cost)
	{
		Msg guild;
		if (self.Saves.TryGetValue(4002, out guild) == false || guild.All(24).Count <= heart)
		{
			return;
		}
		Msg saved = guild.All(24)[heart];
		long count = Convert.ToInt64(saved.Get(1) ?? 0L), time = Convert.ToInt64(saved.Get(2) ?? 0L), now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		if (count < HeartMax[heart] && time > 0)
		{
			long restored = Math.Max(now - time, 0) / HeartChargeTime[heart];
			count = Math.Min(count + restored, HeartMax[heart]);
			time += restored * HeartChargeTime[heart];
		}
		count -= count >= cost ? cost : 0;
		time = count >= HeartMax[heart] ? 0 : time > 0 ? time : now;
		int at = guild.Fields.Select((f, i) => f.Key == 24 ? i : -1).Where(i => i >= 0).ElementAt(heart);
		guild.Fields[at] = new KeyValuePair<int, object>(24, Msg.Encode(count, time));
	}

	/// The friend packet's lists (4010): friends, received requests, sent requests.
	const int FriendList = 3, ReceiveList = 4, RequestList = 5;

	/// Takes friend out of one list of owner's saved friends and, with add, puts them back in.
	static void SetFriend(Account owner, int list, Account friend, int friendType, bool add)
	{
		Msg friends, guild;
		if (owner.Saves.TryGetValue(4010, out friends) == false)
		{
			owner.Saves[4010] = friends = new Msg();
		}
		friends.Fields.RemoveAll(f => f.Key == list && Msg.Parse((byte[])f.Value).Get(1) is long id && id == friend.Id);
		if (add)
		{
			friend.Saves.TryGetValue(4002, out guild);
			guild = guild ?? new Msg();
			friends.Fields.Add(new KeyValuePair<int, object>(list, Msg.Encode(friend.Id, friendType, friend.NickName, guild.Get(21) ?? 0, guild.Get(2) ?? 0, new DateTimeOffset(friend.GameLogin).ToUnixTimeMilliseconds(), guild.Get(12) ?? 0)));
		}
	}

	/// Sets a flag of the friends in owner's friend list (all of them for friendId 0).
	static void SetFriendFlag(Account owner, int friendId, int field, long value)
	{
		Msg friends;
		if (owner.Saves.TryGetValue(4010, out friends))
		{
			for (int i = 0; i < friends.Fields.Count; i++)
			{
				Msg entry = friends.Fields[i].Key == FriendList ? Msg.Parse((byte[])friends.Fields[i].Value) : null;
				if (entry != null && (friendId == 0 || Convert.ToInt64(entry.Get(1)) == friendId))
				{
					friends.Fields[i] = new KeyValuePair<int, object>(FriendList, entry.With(field, value));
				}
			}
		}
	}

	/// The flags of a friend entry (4010): the friend helped in a quest, a gift sent, a gift to take.
	const int UseFriend = 10, SendItem = 11, RecvItem = 12;

	public static Dictionary<string, string> ParseFields(string text)
	{
		var fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int eq = pair.IndexOf('=');
			if (eq > 0)
			{
				fields[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1));
			}
		}
		return fields;
	}

	public static int FindUserId(string nickName)
	{
		lock (_lock)
		{
			Account account = _accounts.Find(a => a.NickName.Length > 0 && a.NickName == nickName);
			return account != null ? account.Id : 0;
		}
	}

	static string Field(Dictionary<string, string> request, string name)
	{
		string value;
		return request.TryGetValue(name, out value) ? value : string.Empty;
	}

	static int IntField(Context c, string name)
	{
		int value;
		int.TryParse(Field(c.Request, name), out value);
		return value;
	}

	/// The client's connect task (UserTask 10000) is answered by the two connect notices (2502).
	const int ConnectTask = 10000, NotifyConnectComplete = 0, NotifyConnectComplete2 = 1;

	static byte[] Notify(int type)
	{
		var notice = new Packet();
		notice.Int(type);
		notice.Long(0);
		notice.Long(0);
		notice.Long(0);
		notice.Str(string.Empty);
		notice.Str(string.Empty);
		notice.Long(DateTime.Now.Ticks);
		notice.Long(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
		return notice.ToPackage(0, 0, string.Empty, 2502);
	}

	/// What the account saved is loaded on connect (2002-2008), before the connect notices; 2008 always,
	/// for the weekly dungeon's knights.
	static int[] _loads = { 2002, 2003, 2004, 2005, 2006, 2007, 2008 };

	static byte[] Load(int actionId, Account self)
	{
		var c = new Context { Request = new Dictionary<string, string> { { "GameDataCode", "0" } }, Self = self };
		var packet = new Packet();
		int pos = 0;
		Write(packet, _layouts[actionId].Split(' ', StringSplitOptions.RemoveEmptyEntries), ref pos, new Msg(), c);
		return packet.ToPackage(0, 0, string.Empty, actionId);
	}

	static byte[] WithPushes(byte[] reply, string sid)
	{
		Queue<byte[]> queue;
		if (sid == null || _pushes.TryGetValue(sid, out queue) == false)
		{
			return reply;
		}
		_pushes.Remove(sid);
		return reply.Concat(queue.SelectMany(p => p)).ToArray();
	}

	static byte[] Answer(int actionId, int msgId, Context c)
	{
		Account self = c.Self;
		switch (actionId)
		{
			case 1151:
			case 1160:
				self = c.Self = _accounts.Find(a => a.Id == IntField(c, "EvvafenId") && a.GameToken == Field(c.Request, "GameToken"));
				if (self == null)
				{
					c.Result = MissMatchLoginToken;
				}
				else if (actionId == 1160)
				{
					Account guest = _accounts.Find(a => a != self && a.DeviceId == Field(c.Request, "DeviceID") && a.Password.Length == 0);
					if (guest != null && self.Saves.Count == 0)
					{
						self.Saves = guest.Saves;
						self.NickName = self.NickName.Length > 0 ? self.NickName : guest.NickName;
						guest.Saves = new Dictionary<int, Msg>();
						guest.NickName = string.Empty;
						guest.DeviceId = null;
						self.SessionId = guest.SessionId ?? self.SessionId;
						guest.SessionId = null;
					}
				}
				else
				{
					if (self.SessionId != null)
					{
						var kick = new Packet();
						kick.Str("login from another device");
						_pushes[self.SessionId] = new Queue<byte[]>(new[] { kick.ToPackage(0, 0, string.Empty, 1201) });
					}
					self.SessionId = Guid.NewGuid().ToString("N");
					self.LastLogin = self.GameLogin;
					self.GameLogin = DateTime.Now;
					if (self.LastLogin.Date != self.GameLogin.Date)
					{
						SetFriendFlag(self, 0, SendItem, 0);
						self.WeeklyCount = WeeklyPerDay;
						self.DefenceCount = DefencePerDay;
						self.Saves[2011] = NewDailyAchives();
					}
					Achieve(self, Connected, 1);
				}
				break;
			case 2000:
				string nick = Field(c.Request, "NickName");
				if (nick.Length == 0 || _accounts.Exists(a => a != self && a.NickName == nick))
				{
					c.Result = NicknameExist;
				}
				else
				{
					self.NickName = nick;
				}
				break;
			case 2500:
				if (IntField(c, "ClientCode") == ConnectTask)
				{
					var connect = new Queue<byte[]>(_loads.Where(load => self.Saves.ContainsKey(load + 2000) || load == 2008).Select(load => Load(load, self)));
					connect.Enqueue(Notify(NotifyConnectComplete));
					connect.Enqueue(Notify(NotifyConnectComplete2));
					_pushes[self.SessionId] = connect;
				}
				break;
			case 2101:
				c.Other = true;
				c.Target = _accounts.Find(a => a.Id == IntField(c, "FriendUserId") || (a.NickName.Length > 0 && a.NickName == Field(c.Request, "FriendNickName")));
				// Request 3 looks for a PvP opponent: any other player with a name.
				if (IntField(c, "RequestType") == 3)
				{
					List<Account> others = _accounts.FindAll(a => a != self && a.NickName.Length > 0);
					c.Target = others.Count > 0 ? others[_random.Next(others.Count)] : null;
				}
				c.Result = c.Target == null ? FindNotGameUser : 0;
				break;
			case 2102:
				c.Other = true;
				c.Target = _accounts.Find(a => a.Id == IntField(c, "DestUserId"));
				c.Result = c.Target == null ? FindNotGameUser : 0;
				if (c.Target != null)
				{
					int reqType = IntField(c, "ReqType");
					SetFriend(c.Target, ReceiveList, self, 3, reqType == 1);
					SetFriend(c.Target, RequestList, self, 2, false);
					SetFriend(c.Target, FriendList, self, 1, reqType == 3);
					SetFriend(self, RequestList, c.Target, 2, reqType == 1);
					SetFriend(self, ReceiveList, c.Target, 3, false);
					SetFriend(self, FriendList, c.Target, 1, reqType == 3);
				}
				break;
			case 2103:
				int bread = IntField(c, "ReqType"), to = IntField(c, "FriendUserId");
				Msg mine;
				List<int> sent = self.Saves.TryGetValue(4010, out mine) ? mine.All(FriendList).Where(f => !(f.Get(SendItem) is long done && done != 0)).Select(f => Convert.ToInt32(f.Get(1))).ToList() : new List<int>();
				foreach (Account friend in _accounts.FindAll(a => (bread == 1 && a.Id == to) || (bread == 2 && sent.Contains(a.Id))))
				{
					SetFriendFlag(friend, self.Id, RecvItem, 1);
					SetFriendFlag(self, friend.Id, SendItem, 1);
					Achieve(self, FriendItemSend, 1);
				}
				if (bread == 3 || bread == 4)
				{
					SetFriendFlag(self, bread == 3 ? to : 0, RecvItem, 0);
				}
				else if (bread == 5)
				{
					SetFriendFlag(self, to, UseFriend, 1);
				}
				break;
			case 5000:
				// A start spends what the client's StageManager counts for its mode: a weekly or defence
				// entry, one PvP heart, or the stage's hearts.
				Msg begin = Msg.Parse(Convert.FromBase64String(Field(c.Request, "Data")));
				long startMode = begin.Get(2) is long m ? m : 0;
				if (startMode == WeeklyMode)
				{
					self.WeeklyCount--;
				}
				else if (startMode == DefenceMode)
				{
					self.DefenceCount--;
				}
				else
				{
					SpendHearts(self, startMode == PvpMode ? 1 : 0, startMode == PvpMode ? 1 : Stage(begin.Get(1))[0]);
				}
				break;
			case 2106:
				// The arena: up to ten other named players by PvP points, the strongest at the last place,
				// each with its first three knights; the player stands at its own place.
				List<Account> arena = Ranking().Where(a => a != self).Take(ArenaPlaces).Reverse().ToList();
				var places = new Packet();
				places.Int(self.ArenaIndex);
				places.Int(arena.Count);
				for (int i = 0; i < arena.Count; i++)
				{
					Msg guild;
					arena[i].Saves.TryGetValue(4002, out guild);
					places.BeginRecord();
					places.Int(i + 1);
					places.Int(arena[i].Id);
					places.Str(arena[i].NickName);
					places.Str(Clans.Of(arena[i])?.Name);
					places.Int(Convert.ToInt32(guild?.Get(2) ?? 0L));
					places.Int(Ranking().IndexOf(arena[i]) + 1);
					places.EndRecord();
				}
				List<KeyValuePair<int, Msg>> team = arena.SelectMany((a, i) => (a.Saves.TryGetValue(4003, out Msg k) ? k.All(2) : new List<Msg>()).Take(3).Select(m => new KeyValuePair<int, Msg>(i, m))).ToList();
				places.Int(team.Count);
				foreach (var knight in team)
				{
					places.BeginRecord();
					places.Int(knight.Key + 1);
					places.Int(arena[knight.Key].Id);
					places.Long(Convert.ToInt64(knight.Value.Get(1) ?? 0L));
					places.Int(Convert.ToInt32(knight.Value.Get(2) ?? 0L));
					places.Int(Convert.ToInt32(knight.Value.Get(5) ?? 1L));
					places.Int(Convert.ToInt32(knight.Value.Get(9) ?? 0L));
					for (int i = 0; i < 13; i++)
					{
						places.Int(0);
					}
					places.EndRecord();
				}
				return places.ToPackage(0, msgId, string.Empty, actionId);
			case 5001:
				// A stage cleared, a daily dungeon cleared or a PvP game played counts for the achievements; an
				// arena stage won moves the player one place on, and the client is told by a guild value update.
				Msg result = Msg.Parse(Convert.FromBase64String(Field(c.Request, "Data")));
				long clearMode = result.Get(3) is long mode ? mode : 0;
				bool won = result.Get(4) is long clear && clear != 0;
				Achieve(self, clearMode == PvpMode ? PvpPlay : !won ? 0 : clearMode == 0 ? StageExplore : clearMode >= 4 && clearMode <= 9 ? QuestComplete : 0, 1);
				if (clearMode == ArenaMode && won && self.ArenaIndex <= ArenaPlaces)
				{
					var update = new Packet();
					update.Int(GuildUpdateValue);
					update.Int(ValueArenaIndex);
					update.Long(++self.ArenaIndex);
					update.Str(string.Empty);
					update.Int(0);
					_pushes[self.SessionId] = new Queue<byte[]>(new[] { update.ToPackage(0, 0, string.Empty, 4102) });
				}
				break;
			case 3002:
				return new Packet().ToPackage(NotExistCoupon, msgId, "coupon", actionId);
			case GmCommand:
				c.Other = true;
				c.Target = _accounts.Find(a => a.NickName.Length > 0 && a.NickName == Field(c.Request, "Target"));
				c.Result = c.Target == null && IntField(c, "Type") != GmUserCount ? FindNotGameUser : 0;
				if (c.Result == 0 && IntField(c, "Type") == GmSendMail)
				{
					string[] countAndText = Field(c.Request, "Value3").Split('#', 2);
					Msg mails;
					if (c.Target.Saves.TryGetValue(4009, out mails) == false)
					{
						c.Target.Saves[4009] = mails = new Msg();
					}
					long id = mails.All(2).Select(m => m.Get(1) is long n ? n : 0).DefaultIfEmpty(0).Max() + 1;
					mails.Fields.Add(new KeyValuePair<int, object>(2, Msg.Encode(id, MailSendGM, MailTypeGM, countAndText.Length > 1 ? countAndText[1] : string.Empty, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), IntField(c, "Value1"), IntField(c, "Value2"), int.Parse(countAndText[0]), 0)));
				}
				break;
			case 2105:
				c.Result = Clans.Command(self, IntField(c, "CmdType"), IntField(c, "TargetID"), _accounts);
				if (c.Result != 0)
				{
					return new Packet().ToPackage(c.Result, msgId, "clan", actionId);
				}
				break;
			case 4100:
				Msg reward = Msg.Parse(Convert.FromBase64String(Field(c.Request, "Data"))), box;
				c.Result = Clans.Create(self, reward);
				if (reward.Get(1) is long req && req == RewardFromMail && self.Saves.TryGetValue(4009, out box))
				{
					box.Fields.RemoveAll(f => f.Key == 2 && Convert.ToString(Msg.Parse((byte[])f.Value).Get(1)) == Encoding.UTF8.GetString((byte[])reward.Get(4) ?? new byte[0]));
				}
				if (reward.Get(1) is long taken && taken == RewardAchive)
				{
					Msg achives;
					int at = self.Saves.TryGetValue(2011, out achives) ? achives.Fields.FindIndex(f => Convert.ToString(Msg.Parse((byte[])f.Value).Get(1)) == Encoding.UTF8.GetString((byte[])reward.Get(4) ?? new byte[0])) : -1;
					Msg achive = at >= 0 ? Msg.Parse((byte[])achives.Fields[at].Value) : null;
					c.Result = achive != null && Convert.ToInt32(achive.Get(19)) == AchiveCompleted ? 0 : BadRequest;
					if (c.Result == 0)
					{
						achives.Fields[at] = new KeyValuePair<int, object>(2, achive.With(19, AchiveReceived));
						Achieve(self, Convert.ToInt32(achive.Get(15)) != DailyAchiveAllClear ? DailyAchiveAllClear : 0, 1);
					}
				}
				// A knight hired with gold or cash joins the account's knights as the client makes it (KnightData.InitData):
				// its code as id, level 1, full energy, grade 1, no weapon level, twelve properties at 0.
				if (c.Result == 0 && reward.Get(1) is long hire && (hire == RewardHireGold || hire == RewardHireCash))
				{
					long code = long.Parse(Encoding.UTF8.GetString((byte[])reward.Get(4)));
					Msg knights;
					if (self.Saves.TryGetValue(4003, out knights) == false)
					{
						self.Saves[4003] = knights = new Msg();
					}
					knights.Fields.Add(new KeyValuePair<int, object>(2, Msg.Encode(code, code, string.Empty, 0, 1, 100, 0, 1, 0, string.Join("|", Enumerable.Repeat("0", 12)))));
				}
				break;
		}
		var clanReply = new Packet();
		if (Clans.Answer(actionId, clanReply, self, name => Field(c.Request, name)))
		{
			return clanReply.ToPackage(0, msgId, string.Empty, actionId);
		}
		if (_purchases.Contains(actionId))
		{
			return new Packet().ToPackage(ErrorCode, msgId, "purchase not confirmed", actionId);
		}
		string layout;
		if (_layouts.TryGetValue(actionId, out layout) == false)
		{
			return new Packet().ToPackage(ErrorCode, msgId, "unknown action", actionId);
		}
		string data = Field(c.Request, "Data");
		if (data.Length > 0)
		{
			int saveId = actionId == 14002 ? 4002 : actionId;
			Msg old;
			self.Saves.TryGetValue(saveId, out old);
			Dictionary<int, int[]> keys;
			_mergeKeys.TryGetValue(saveId, out keys);
			self.Saves[saveId] = Msg.Merge(old, Msg.Parse(Convert.FromBase64String(data)), keys);
		}
		var packet = new Packet();
		int pos = 0;
		Write(packet, layout.Split(' ', StringSplitOptions.RemoveEmptyEntries), ref pos, new Msg(), c);
		return packet.ToPackage(0, msgId, string.Empty, actionId);
	}

	static void Write(Packet packet, string[] tokens, ref int pos, Msg msg, Context c)
	{
		for (; pos < tokens.Length; pos++)
		{
			string token = tokens[pos];
			if (token == ")")
			{
				return;
			}
			if (token == "[")
			{
				packet.BeginRecord();
			}
			else if (token == "]")
			{
				packet.EndRecord();
			}
			else if (token[0] == '@')
			{
				Account account = c.Other ? c.Target : c.Self;
				Msg saved = null;
				if (account != null)
				{
					account.Saves.TryGetValue(int.Parse(token.Substring(1)), out saved);
				}
				msg = saved ?? new Msg();
			}
			else if (token[0] == '*')
			{
				List<Account> ranking = token == "*!rank(" ? Ranking() : null;
				List<Msg> items = ranking != null ? ranking.Select(a => msg).ToList() : Items(token, msg, c);
				packet.Int(items.Count);
				if (token.Length == 1)
				{
					continue;
				}
				int start = ++pos;
				for (int n = 0; n < items.Count; n++)
				{
					pos = start;
					if (ranking != null)
					{
						c.Other = true;
						c.Target = ranking[n];
						c.Index = n + 1;
					}
					Write(packet, tokens, ref pos, items[n], c);
				}
				if (items.Count == 0)
				{
					Skip(tokens, ref pos);
				}
			}
			else
			{
				packet.Value(token[0], Value(token, msg, c));
			}
		}
	}

	static List<Msg> Items(string token, Msg msg, Context c)
	{
		if (token.Length == 1)
		{
			return new List<Msg>();
		}
		string[] loop = token.TrimEnd('(').Substring(1).Split('/');
		List<Msg> items = msg.All(int.Parse(loop[0]));
		if (loop.Length > 1)
		{
			string[] filter = loop[1].Split(':');
			string wanted = Field(c.Request, filter[1]);
			if (wanted != "0")
			{
				items = items.FindAll(m => Convert.ToString(m.Get(int.Parse(filter[0]))) == wanted);
			}
		}
		return items;
	}

	/// Accounts with a nickname by PvP points (field 12 of the saved guild packet).
	static List<Account> Ranking()
	{
		return _accounts.FindAll(a => a.NickName.Length > 0).OrderByDescending(a => a.Saves.TryGetValue(4002, out Msg guild) && guild.Get(12) is long point ? point : 0).ToList();
	}

	static void Skip(string[] tokens, ref int pos)
	{
		for (int depth = 0; pos < tokens.Length; pos++)
		{
			if (tokens[pos].EndsWith("("))
			{
				depth++;
			}
			else if (tokens[pos] == ")" && depth-- == 0)
			{
				return;
			}
		}
	}

	static object Value(string token, Msg msg, Context c)
	{
		if (token.Length == 1)
		{
			return token[0] == 's' ? string.Empty : (object)0;
		}
		string name = token.Substring(2);
		switch (token[1])
		{
			case '=':
				return msg.Get(int.Parse(name)) ?? (token[0] == 's' ? string.Empty : (object)0);
			case ':':
				string value = Field(c.Request, name);
				return token[0] == 's' ? value : (object)(value.Length > 0 ? long.Parse(value) : 0);
		}
		Account self = c.Self, target = c.Target;
		switch (name)
		{
			case "rc": return c.Result;
			case "uid": return self != null ? self.Id : 0;
			case "type": return self != null ? self.AccountType : 0;
			case "acc": return self != null ? self.AccountId : string.Empty;
			case "sid": return self != null ? self.SessionId : string.Empty;
			case "nick": return self != null ? self.NickName : string.Empty;
			case "server": return 1;
			case "login": return self != null ? self.GameLogin.Ticks : 0;
			case "last": return self != null ? self.LastLogin.Ticks : 0;
			case "first": return self != null && self.LastLogin.Date != self.GameLogin.Date ? 1 : 0;
			case "chat": return "ws://" + c.Host.Split(':')[0] + ":" + ChatService.Port + "/chat";
			case "now": return DateTime.Now.Ticks;
			case "seed": return _random.Next();
			case "mails": return msg.All(2).Count;
			case "idx": return c.Index;
			case "myrank": return Ranking().IndexOf(self) + 1;
			case "tuid": return target != null ? target.Id : 0;
			case "tnick": return target != null ? target.NickName : string.Empty;
			case "startheart":
				// A PvP start (mode 10) spends PvP hearts, any other stage hearts.
				Msg start;
				return Value(self != null && self.Saves.TryGetValue(5000, out start) && start.Get(2) is long mode && mode == 10 ? "i!heart1" : "i!heart0", msg, c);
			case "arena": return self != null ? self.ArenaIndex : 0;
			case "weekly": return self != null ? self.WeeklyCount : 0;
			case "defence": return self != null ? self.DefenceCount : 0;
			case "weeklyknights": return WeeklyKnights;
			case "addexp":
				// The stage's clear exp, which the reward scene adds for a clear of any mode but defence.
				Msg clear;
				return self != null && self.Saves.TryGetValue(5001, out clear) && clear.Get(4) is long won && won != 0 && !(clear.Get(3) is long cleared && cleared == DefenceMode) ? Stage(clear.Get(2))[1] : 0;
			case "heart0": case "heart1": case "hearttime0": case "hearttime1":
				// The hearts as the account last saved them (4002's heart list): count, charge time.
				Msg guild;
				List<Msg> hearts = self != null && self.Saves.TryGetValue(4002, out guild) ? guild.All(24) : new List<Msg>();
				int heart = name[name.Length - 1] - '0';
				return hearts.Count > heart ? hearts[heart].Get(name.StartsWith("hearttime") ? 2 : 1) ?? 0 : 0;
			case "tlogin": return target != null ? new DateTimeOffset(target.GameLogin).ToUnixTimeMilliseconds() : 0;
			case "users": return _accounts.Count(a => a.SessionId != null).ToString();
		}
		throw new InvalidDataException("no value " + token);
	}

	/// Account actions 1101 (sign up or log in; a guest by device id), 1102 (log in by token)
	/// and 1103 (channel list), answered as JSON.
	static string AccountAction(int actionId, Dictionary<string, string> request, string host)
	{
		int result = 0;
		Account account = null;
		string id = Field(request, "AccountID"), password = Field(request, "AccountPwd"), device = Field(request, "DeviceID");
		int accountType;
		int.TryParse(Field(request, "AccountType"), out accountType);
		if (actionId == 1101)
		{
			bool login = Field(request, "LoginType") == "1";
			account = id.Length == 0 ? _accounts.Find(a => a.DeviceId == device && a.Password.Length == 0) : _accounts.Find(a => a.AccountId == id);
			if (account == null && login)
			{
				result = 1;
			}
			else if (account == null)
			{
				account = new Account { Id = _accounts.Count + 1, AccountId = id, Password = password, DeviceId = device, AccountType = accountType };
				if (id.Length == 0)
				{
					account.AccountId = "guest" + account.Id;
				}
				_accounts.Add(account);
			}
			else if (account.Password != password)
			{
				result = BadRequest;
			}
		}
		else if (actionId == 1102)
		{
			string token = Field(request, "LoginToken");
			account = _accounts.Find(a => a.LoginToken != null && a.LoginToken == token);
			result = account == null ? InvalidLoginToken : 0;
		}
		else if (actionId == 1103)
		{
			var channels = new { ResultCode = 0, DownLoadUrl = string.Empty, ResParam1 = string.Empty, ResParam2 = string.Empty, ResParam3 = string.Empty, ChannelCount = 0, ChannelInfo = "[]" };
			return JsonSerializer.Serialize(new { StateCode = 0, StateDescription = string.Empty, Data = channels });
		}
		else
		{
			return JsonSerializer.Serialize(new { StateCode = ErrorCode, StateDescription = "unknown action", Data = (object)null });
		}
		if (result == 0)
		{
			account.LoginToken = Guid.NewGuid().ToString("N");
			account.GameToken = Guid.NewGuid().ToString("N");
		}
		var auth = new
		{
			ResultCode = result,
			AccountId = account != null ? account.AccountId : id,
			DeviceId = device,
			EvvafenId = result == 0 ? account.Id : 0,
			NickName = result == 0 ? account.NickName : string.Empty,
			LoginToken = result == 0 ? account.LoginToken : string.Empty,
			GameToken = result == 0 ? account.GameToken : string.Empty,
			GameServerUrl = "http://" + host + "/",
		};
		// A missing account (1) is an answer; any other failure is the reply's status.
		return JsonSerializer.Serialize(new { StateCode = result > 1 ? result : 0, StateDescription = string.Empty, Data = auth });
	}
}
