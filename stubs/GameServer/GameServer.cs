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
	const string OtherUser = "s!tnick @4002 i=21 i=2 i=12 l!tlogin i!bestjob i!bestlevel";

	static Dictionary<int, string> _layouts = new Dictionary<int, string>
	{
		{ 1, "" },
		{ 1151, "i!rc i!type s!acc i!uid s!sid i!server d!login s!nick i!gm s!chat" },
		{ 1160, "i!rc" },
		{ 1201, "s" },
		{ 2000, "i!rc s!nick" },
		{ 2002, "@4002 i i=2 i=3 i=4 i=5 i=6 i=7 l=8 i=9 i=10 l=11 i=12 i=13 i=14 i=15 i=16 i=17 l=18 i=19 i=20 *24( [ i=1 l=2 ] ) *25( i=0 ) * i=21 @2002 *1( i=0 ) *2( i=0 ) @4002 l=22 * s i i!weekly i i * i!defence i!defencescore i!defencebest i i!clan s!clanname l!clanjoin i i=23 i!arena" },
		{ 2003, "@4003 i *2( [ " + Knight + " ] )" },
		{ 2004, "@4004 i *2( [ i=1 i=2 ] )" },
		{ 2005, "@4005 i *2( [ l=1 i=2 i=3 i=4 i=5 i=6 ] )" },
		{ 2006, "@4006 i *2( [ i=1 i=2 i=3 l=4 ] )" },
		{ 2007, "@4007 i i:GameDataCode *2/1:GameDataCode( [ i=1 s=2 s=3 ] )" },
		{ 2008, "@4008 i *2( [ i=1 i=2 i=3 i=4 ] ) s!weeklyknights i i i i i f" },
		{ 2009, "@4009 i i:ReqType i!mails *2( [ l=1 i=2 i=3 s=4 l=5 i=6 i=7 i=8 l=9 ] )" },
		{ 2010, "@4010 i i:FriendType *3( [ " + Friend + " b=10 b=11 b=12 ] ) *4( [ " + Friend + " ] ) *5( [ " + Friend + " ] ) *" },
		{ 2011, "@2011 i:ReqType i:ReqAchiveId *2/14:ReqType( [ i=1 i=2 l=3 l=4 i=5 i=6 i=7 s=8 s=9 i=10 i=11 i=12 i=13 i=14 i=15 i=16 i=17 i=18 i=19 i=20 i=21 ] )" },
		{ 2012, "i!myrank *!rank( [ i!idx i!tuid @4002 i=12 i=2 s!tnick i!bestjob i!bestlevel i i!knights i!attack s!tclan ] )" },
		{ 2013, "i!mydefrank *!defrank( [ i!idx i!tuid i!tdefence @4002 i=2 s!tnick i!bestjob i!bestlevel i i!knights i!attack s!tclan ] )" },
		{ 2017, "*" },
		{ 2019, "*" },
		{ 2099, "i:ReqType d!last d!login b!first" },
		{ 2100, "i" },
		{ 2101, "i!rc i!tuid i " + OtherUser + " @4003 *2( [ l=1 i=2 s=3 i=5 i=9 i i i i i i i i i i i i i ] ) i i * s i" },
		{ 2102, "i!rc i:ReqType i:SrcUserId i:DestUserId i!tuid i:DestFriendType " + OtherUser },
		{ 2103, "i i:ReqType i:FriendUserId i!coin" },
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

	/// The GM command (10000): its types that act here (send a mail with a reward, user count, the cheat's
	/// full hearts and full gauge), and the mail it sends; a reward packet (4100) of type UPDATE_MAIL takes the mail it names.
	const int GmCommand = 10000, GmSendMail = 4, GmUserCount = 10, GmMaxHeart = 101, GmFullGauge = 100, MailSendGM = 2, MailTypeGM = 16, RewardFromMail = 38;

	/// The operators' GM level (GM.GMLv.Master), the error of a GM command from anyone else, and the
	/// server message (2504) type the client shows as a chat line.
	const int GmMaster = 2, NoPermission = 20007, ServerMessageChat = 2;

	/// The GM level of an account: Master for those the setting GAME_OPERATORS names (account ids, comma-separated).
	static int Operator(Account account)
	{
		string[] operators = (Environment.GetEnvironmentVariable("GAME_OPERATORS") ?? string.Empty).Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);
		return account != null && operators.Contains(account.AccountId) ? GmMaster : 0;
	}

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
		Msg friends;
		if (owner.Saves.TryGetValue(4010, out friends) == false)
		{
			owner.Saves[4010] = friends = new Msg();
		}
		friends.Fields.RemoveAll(f => f.Key == list && Msg.Parse((byte[])f.Value).Get(1) is long id && id == friend.Id);
		if (add)
		{
			friends.Fields.Add(new KeyValuePair<int, object>(list, FriendRow(friend, friendType, 0, 0, 0)));
		}
	}

	/// A friend entry (4010) with the friend as it is now: its name, guild level, flag, login, PvP points and
	/// best knight; then the entry's flags.
	static byte[] FriendRow(Account friend, long friendType, long useFriend, long sendItem, long recvItem)
	{
		Msg guild;
		friend.Saves.TryGetValue(4002, out guild);
		guild = guild ?? new Msg();
		return Msg.Encode(friend.Id, friendType, friend.NickName, guild.Get(21) ?? 0, guild.Get(2) ?? 0, new DateTimeOffset(friend.GameLogin).ToUnixTimeMilliseconds(), guild.Get(12) ?? 0, KnightValue(friend, "bestjob"), KnightValue(friend, "bestlevel"), useFriend, sendItem, recvItem);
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

	/// The client's own tables, filled as the client fills them: a material's sell gold, a guild level's
	/// reward row, a building's type and energy, the login rewards and a chapter's rewards.
	static GameAsset.AssetItemData_Helper _itemTable = new GameAsset.AssetItemData_Helper();
	static GameAsset.AssetGuildReward_Helper _guildRewardTable = new GameAsset.AssetGuildReward_Helper();
	static GameAsset.AssetBuildData_Helper _buildTable = new GameAsset.AssetBuildData_Helper();
	static GameAsset.AssetLoginReward_Helper _loginRewardTable = new GameAsset.AssetLoginReward_Helper();
	static GameAsset.AssetChapterReward_Helper _chapterRewardTable = new GameAsset.AssetChapterReward_Helper();

	/// The reward types (defRewardType) the server keeps, the guild packet's (4002) field of each money, and the guild packet's params (25) of the
	/// presents: today's taken and its day, for the daily present (reward kind 4) and the login present
	/// (59), which run over 28 days; and param 10, the friend quests left, three a day.
	const int RewardGold = 1, RewardCash = 2, RewardCoin = 3, RewardRedCube = 4, RewardHeart = 9, RewardPvpHeart = 10, RewardKnight = 11, RewardEquip = 12, RewardItem = 20;
	static readonly Dictionary<long, int> MoneyFields = new Dictionary<long, int> { { RewardGold, 4 }, { RewardCash, 5 }, { RewardCoin, 6 }, { RewardRedCube, 23 } };
	const int PresentToday = 4, PresentLogin = 59, PresentDays = 28, FriendQuests = 10, FriendQuestsADay = 3;
	static readonly Dictionary<long, int[]> PresentParams = new Dictionary<long, int[]> { { PresentToday, new[] { 0, 1 } }, { PresentLogin, new[] { 15, 2 } } };

	/// Reward kinds (4100 field 1) that change more than their list: a building worked, a material sold, a
	/// guild mission taken (its flag), a knight's level, grade and weapon up, a chapter's repeat and star
	/// rewards, the main knight's gift, and the guild level's reward the server sends (4101) on a level up.
	const int WorkBuilding = 3, SellMaterial = 21, GuildMission = 40, KnightLevelUp = 24, KnightGradeUp = 25, KnightWeaponUp = 43, ChapterRepeat = 15, ChapterStars = 16, KnightGift = 44, GuildLevelReward = 19;

	/// The story clears a chapter's repeat reward takes (UIStage_Explore.ChapterRepeatReward), and the
	/// knight packet's (4003) field of the day's gift taken (MissionReward).
	const int RepeatClears = 5, GiftTaken = 11;

	/// The chapter counts of save 2002: the story clears and the star reward's state, 2 once taken.
	const int ChapterClears = 1, StarReward = 2, StarRewardTaken = 2;

	/// A PvP win's points (the client's reward scene counts 5 for a win, none for a defeat).
	const int PvpWinPoints = 5;

	static long Num(Msg msg, int field)
	{
		return msg != null && msg.Get(field) is long value ? value : 0;
	}

	static string Text(Msg msg, int field)
	{
		return msg.Get(field) is byte[] bytes ? Encoding.UTF8.GetString(bytes) : string.Empty;
	}

	/// Sets element n of a repeated field (a record or a number).
	static void SetAt(Msg msg, int field, int n, object value)
	{
		int at = msg.Fields.Select((f, i) => f.Key == field ? i : -1).Where(i => i >= 0).ElementAt(n);
		msg.Fields[at] = new KeyValuePair<int, object>(field, value);
	}

	/// Sets the record of a save's list (field 2) whose key field holds key; null takes it out.
	static void SetRecord(Msg list, int keyField, long key, byte[] record)
	{
		int at = list.Fields.FindIndex(f => f.Key == 2 && Num(Msg.Parse((byte[])f.Value), keyField) == key);
		if (at >= 0)
		{
			list.Fields.RemoveAt(at);
		}
		if (record != null)
		{
			list.Fields.Insert(at >= 0 ? at : list.Fields.Count, new KeyValuePair<int, object>(2, record));
		}
	}

	/// The account's saved guild (4002); none saved yet (a new account, whose client saves its defaults
	/// first) keeps nothing.
	static Msg Guild(Account self)
	{
		Msg guild;
		return self.Saves.TryGetValue(4002, out guild) ? guild : new Msg();
	}

	static Msg Saved(Account self, int saveId)
	{
		Msg saved;
		if (self.Saves.TryGetValue(saveId, out saved) == false)
		{
			self.Saves[saveId] = saved = new Msg();
		}
		return saved;
	}

	/// A count charged back one per charge time up to max since time, as the client counts hearts and
	/// knight energy (GameUtil.UpdateHeartData); the time restarts when below max.
	static void Recharge(ref long count, ref long time, long max, long chargeTime)
	{
		long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		if (count < max && time > 0)
		{
			long restored = Math.Max(now - time, 0) / chargeTime;
			count = Math.Min(count + restored, max);
			time += restored * chargeTime;
		}
		time = count >= max ? 0 : time > 0 ? time : now;
	}

	/// Adds a reward to the account's saves as the client's RewardManager applies it: money and hearts
	/// to the guild packet (4002), items (4004) by code, an equipment (4005) under a new id of the
	/// server's (given back), a knight (4003) as hired. An equipment taken away the client deletes with
	/// a save of its own.
	static long Grant(Account self, long type, long code, long count)
	{
		Msg guild = Guild(self);
		int field;
		if (MoneyFields.TryGetValue(type, out field))
		{
			guild.With(field, Math.Max(Num(guild, field) + count, 0));
		}
		else if ((type == RewardHeart || type == RewardPvpHeart) && guild.All(24).Count > type - RewardHeart)
		{
			Msg heart = guild.All(24)[(int)(type - RewardHeart)];
			SetAt(guild, 24, (int)(type - RewardHeart), Msg.Encode(Math.Max(Num(heart, 1) + count, 0), Num(heart, 2)));
		}
		else if (type == RewardItem)
		{
			long total = Saved(self, 4004).All(2).Where(i => Num(i, 1) == code).Select(i => Num(i, 2)).FirstOrDefault() + count;
			SetRecord(Saved(self, 4004), 1, code, total > 0 ? Msg.Encode(code, total) : null);
		}
		else if (type == RewardEquip && count > 0)
		{
			long id = Math.Max(Saved(self, 4005).All(2).Select(e => Num(e, 1)).DefaultIfEmpty(0).Max(), 1L << 32) + 1;
			SetRecord(Saved(self, 4005), 1, id, Msg.Encode(id, code, 0, 0, 0, 0));
			return id;
		}
		else if (type == RewardKnight && count > 0 && Saved(self, 4003).All(2).Exists(k => Num(k, 2) == code) == false)
		{
			AddKnight(self, code);
		}
		return 0;
	}

	/// A knight joins the account's knights as the client makes it (KnightData.InitData): its code as id,
	/// level 1, full energy, grade 1, no weapon level, twelve properties at 0.
	static void AddKnight(Account self, long code)
	{
		Saved(self, 4003).Fields.Add(new KeyValuePair<int, object>(2, Msg.Encode(code, code, string.Empty, 0, 1, 100, 0, 1, 0, string.Join("|", Enumerable.Repeat("0", 12)))));
	}

	/// Keeps a reward packet (4100) as the game counts it: each reward of its list (8) granted, the gold of
	/// the materials sold added to it, and what its kind changes beside; the reply (the request's packet
	/// as saved) gives back the list as granted, each equipment with its id, and for a building worked
	/// the knight's energy and the building's points (fields 6 and 7, as the offline game sends them).
	static void Reward(Account self, Msg reward, Context c)
	{
		long kind = Num(reward, 1);
		string param = Text(reward, 4);
		if (kind == WorkBuilding && Work(self, reward, param) == false || kind == ChapterRepeat && ChapterCount(self, ChapterClears, int.Parse(param), 0) < RepeatClears
			|| kind == ChapterStars && ChapterCount(self, StarReward, int.Parse(param), 0) == StarRewardTaken)
		{
			c.Result = BadRequest;
			return;
		}
		// A chapter's repeat reward: its rows of the client's table (clear type 1) for five of its clears; the
		// clears left go back as resultStr1 (field 5). Its star reward: the rows of clear type 2, once.
		if (kind == ChapterRepeat || kind == ChapterStars)
		{
			int chapter = int.Parse(param);
			for (int i = 0; i < _chapterRewardTable.GetCount(); i++)
			{
				GameAsset.AssetChapterReward row = _chapterRewardTable[i];
				if (row._chapterNum == chapter && row._clearType == (kind == ChapterRepeat ? 1 : 2))
				{
					reward.Fields.Add(new KeyValuePair<int, object>(8, Msg.Encode(row._rewardType, row._rewardCode, row._rewardValue, 0, string.Empty)));
				}
			}
			if (kind == ChapterStars)
			{
				ChapterCount(self, StarReward, chapter, StarRewardTaken);
			}
			else
			{
				reward.Fields.RemoveAll(f => f.Key == 5);
				reward.Fields.Add(new KeyValuePair<int, object>(5, Encoding.UTF8.GetBytes(ChapterCount(self, ChapterClears, chapter, -RepeatClears).ToString())));
			}
		}
		var granted = new List<byte[]>();
		foreach (Msg r in reward.All(8))
		{
			long type = Num(r, 1), code = Num(r, 2), count = Num(r, 3);
			if (kind == SellMaterial && type == RewardItem && count < 0)
			{
				long gold = (_itemTable.FindCode((int)code)?._sellGold ?? 0) * -count;
				Grant(self, RewardGold, 0, gold);
				granted.Add(Msg.Encode(RewardGold, 0, gold, 0, string.Empty));
			}
			for (long n = 0; n < (type == RewardEquip && count > 1 ? count : 1); n++)
			{
				long one = type == RewardEquip && count > 1 ? 1 : count;
				long id = Grant(self, type, code, one);
				granted.Add(Msg.Encode(type, code, one, id != 0 ? id : Num(r, 4), Text(r, 5)));
			}
		}
		Msg guild = Guild(self);
		int[] present;
		if (PresentParams.TryGetValue(kind, out present) && guild.All(25).Count > present.Max())
		{
			long day = Num(guild.All(25)[present[1]], 0) + 1;
			SetAt(guild, 25, present[0], 1L);
			SetAt(guild, 25, present[1], day >= PresentDays ? 0L : day);
		}
		else if (kind == GuildMission)
		{
			guild.With(22, Num(guild, 22) | 1L << int.Parse(param));
		}
		else if (kind == KnightLevelUp || kind == KnightGradeUp || kind == KnightWeaponUp)
		{
			Msg knight = Saved(self, 4003).All(2).Find(k => Convert.ToString(Num(k, 2)) == param);
			// The client's caps (KnightPlayer): a level by its grade, checked before it asks; grade 12, weapon 49.
			int field = kind == KnightLevelUp ? 5 : kind == KnightGradeUp ? 8 : 9;
			if (knight != null)
			{
				SetRecord(Saved(self, 4003), 2, Num(knight, 2), knight.With(field, Math.Min(Num(knight, field) + 1, kind == KnightLevelUp ? short.MaxValue : kind == KnightGradeUp ? 12 : 49)));
			}
		}
		else if (kind == KnightGift)
		{
			// The main knight's gift is taken until the day's first login.
			Msg knight = Saved(self, 4003).All(2).Find(k => Convert.ToString(Num(k, 2)) == param);
			if (knight != null)
			{
				SetRecord(Saved(self, 4003), 2, Num(knight, 2), knight.With(GiftTaken, 1));
			}
		}
		reward.Fields.RemoveAll(f => f.Key == 8);
		reward.Fields.AddRange(granted.Select(g => new KeyValuePair<int, object>(8, g)));
		c.Request["Data"] = Convert.ToBase64String(reward.With(1, kind));
	}

	/// A building worked (4100 of kind 3: the building's code, the knight's in field 5) as the client
	/// counts it (Cha_Control_House.ValidActionComplete): a work or hunt building takes the knight's energy
	/// it needs and one point, a rest building gives the energy the knight lacks from its points; the
	/// knight's energy charges back one a minute up to 100.
	static bool Work(Account self, Msg reward, string buildCode)
	{
		GameAsset.AssetBuildData asset = _buildTable.FindCode(int.Parse(buildCode));
		Msg knight = Saved(self, 4003).All(2).Find(k => Convert.ToString(Num(k, 2)) == Text(reward, 5));
		Msg build = Saved(self, 4006).All(2).Find(b => Convert.ToString(Num(b, 1)) == buildCode);
		if (asset == null || knight == null || build == null)
		{
			return false;
		}
		long energy = Num(knight, 6), time = Num(knight, 7), point = Num(build, 3);
		Recharge(ref energy, ref time, 100, 60000);
		if (asset._buildType == 1 || asset._buildType == 3)
		{
			energy -= asset._requireEnergy;
			point--;
		}
		else if (asset._buildType == 6)
		{
			long rest = Math.Min(100 - energy, point);
			energy += rest;
			point -= rest;
		}
		energy = Math.Clamp(energy, 0, 100);
		point = Math.Max(point, 0);
		Recharge(ref energy, ref time, 100, 60000);
		knight.With(6, energy);
		SetRecord(Saved(self, 4003), 2, Num(knight, 2), knight.With(7, time));
		SetRecord(Saved(self, 4006), 1, Num(build, 1), build.With(3, point));
		reward.Fields.RemoveAll(f => f.Key == 6 || f.Key == 7);
		reward.Fields.Add(new KeyValuePair<int, object>(6, Encoding.UTF8.GetBytes(energy.ToString())));
		reward.Fields.Add(new KeyValuePair<int, object>(7, Encoding.UTF8.GetBytes(point.ToString())));
		return true;
	}

	/// The day's first login: the friends free again, the weekly and defence entries, the daily
	/// achievements and the presents of a new day.
	static void NewDay(Account self)
	{
		SetFriendFlag(self, 0, SendItem, 0);
		SetFriendFlag(self, 0, UseFriend, 0);
		self.WeeklyCount = WeeklyPerDay;
		self.DefenceCount = DefencePerDay;
		self.Saves[2011] = NewDailyAchives();
		NewDayPresents(self);
	}

	/// The presents of a new day (GuildManager.OnTodayFirstLogin): today's is not yet taken, nor the login
	/// present while its days have not all been taken, nor each knight's gift; and the day's three friend
	/// quests (guild param 10, as the cheat sets them beside the day's first login).
	static void NewDayPresents(Account self)
	{
		Msg guild, knights;
		foreach (Msg knight in self.Saves.TryGetValue(4003, out knights) ? knights.All(2) : new List<Msg>())
		{
			SetRecord(knights, 2, Num(knight, 2), knight.With(GiftTaken, 0));
		}
		if (self.Saves.TryGetValue(4002, out guild) && guild.All(25).Count > PresentParams[PresentLogin][0])
		{
			SetAt(guild, 25, PresentParams[PresentToday][0], 0L);
			SetAt(guild, 25, FriendQuests, (long)FriendQuestsADay);
			if (Num(guild.All(25)[PresentParams[PresentLogin][1]], 0) < _loginRewardTable.GetCount())
			{
				SetAt(guild, 25, PresentParams[PresentLogin][0], 0L);
			}
		}
	}

	/// Adds add to a chapter's count, kept as the account's save 2002 (one count a chapter from the first,
	/// loaded by 2002) and gives it: the story clears (field 1, ScoreManager.ClearChapter) or the star
	/// reward's state (field 2, GuildData.chapterRewardList, 2 taken).
	static long ChapterCount(Account self, int field, int chapter, long add)
	{
		Msg counts = Saved(self, 2002);
		for (int n = counts.All(field).Count; n < chapter; n++)
		{
			counts.Fields.Add(new KeyValuePair<int, object>(field, 0L));
		}
		long count = Num(counts.All(field)[chapter - 1], 0) + add;
		SetAt(counts, field, chapter - 1, count);
		return count;
	}

	/// The friend quests left (guild param 10) are counted here alone: a guild save of the client, which never
	/// lowers them, leaves them as they were.
	static void KeepFriendQuests(Account self, Msg old)
	{
		if (old.All(25).Count > FriendQuests && Guild(self).All(25).Count > FriendQuests)
		{
			SetAt(Guild(self), 25, FriendQuests, Num(old.All(25)[FriendQuests], 0));
		}
	}

	/// A clear's exp added to the saved guild (4002) as the client's GuildManager.AddExp counts it: a level
	/// up at each level's exp of the client's table, none past level 100.
	static void AddExp(Account self, long add)
	{
		Msg guild = Guild(self);
		long level = Num(guild, 2), exp = Num(guild, 3) + add, oldLevel = level;
		for (; level > 0 && level < 100 && exp >= (_guildRewardTable.FindID((int)level)?._exp ?? 99999999); level++)
		{
			exp -= _guildRewardTable.FindID((int)level)._exp;
		}
		guild.With(2, level);
		guild.With(3, level >= 100 ? 0 : exp);
		LevelReward(self, oldLevel);
	}

	/// A guild level up the client saved (4002) or a clear gave (5001) since oldLevel: each new level's
	/// row of the client's table (gold, cash, item) and ten bread (stage hearts) are granted and sent as a server
	/// reward (4101), as the game leaves it to the server in network play (GuildManager.LevelupReward).
	static void LevelReward(Account self, long oldLevel)
	{
		for (long level = oldLevel + 1; oldLevel > 0 && level <= Num(Guild(self), 2); level++)
		{
			FullEnergy(self);
			GameAsset.AssetGuildReward row = _guildRewardTable.FindID((int)level);
			if (row == null)
			{
				continue;
			}
			var rewards = new List<long[]>();
			if (row._rewardGold > 0)
			{
				rewards.Add(new long[] { RewardGold, 0, row._rewardGold });
			}
			if (row._rewardCash > 0)
			{
				rewards.Add(new long[] { RewardCash, 0, row._rewardCash });
			}
			if (row._rewardCode != 0)
			{
				rewards.Add(new long[] { row._rewardItemType, row._rewardCode, row._rewardCount });
			}
			rewards.Add(new long[] { RewardHeart, 0, 10 });
			var push = new Packet();
			push.Int(GuildLevelReward);
			push.Str(level.ToString());
			push.Int(rewards.Count);
			foreach (long[] r in rewards)
			{
				push.BeginRecord();
				push.Int((int)r[0]);
				push.Long(r[1]);
				push.Int((int)r[2]);
				push.Long(Grant(self, r[0], r[1], r[2]));
				push.Str(string.Empty);
				push.EndRecord();
			}
			push.Str(string.Empty);
			push.Str(string.Empty);
			push.Str(string.Empty);
			Queue<byte[]> queue;
			if (_pushes.TryGetValue(self.SessionId, out queue) == false)
			{
				_pushes[self.SessionId] = queue = new Queue<byte[]>();
			}
			queue.Enqueue(push.ToPackage(0, 0, string.Empty, 4101));
		}
	}

	/// Every knight's energy full as the guild level up sets it on the device (GuildManager.LevelupReward,
	/// KnightPlayer.SetActionEnergy): 100, no charge time.
	static void FullEnergy(Account self)
	{
		Msg knights;
		foreach (Msg knight in self.Saves.TryGetValue(4003, out knights) ? knights.All(2) : new List<Msg>())
		{
			knight.With(6, 100);
			SetRecord(knights, 2, Num(knight, 2), knight.With(7, 0));
		}
	}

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
	/// for the weekly dungeon's knights, and the mail (2009) always, which tells the mailbox its count.
	static int[] _loads = { 2002, 2003, 2004, 2005, 2006, 2007, 2008, 2009 };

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

	/// Queues a packet for the account's session: it goes with the reply to that session's next request.
	static void Push(Account account, byte[] packet)
	{
		Queue<byte[]> queue;
		if (account.SessionId == null)
		{
			return;
		}
		if (_pushes.TryGetValue(account.SessionId, out queue) == false)
		{
			_pushes[account.SessionId] = queue = new Queue<byte[]>();
		}
		queue.Enqueue(packet);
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
						NewDay(self);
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
					var connect = new Queue<byte[]>(_loads.Where(load => self.Saves.ContainsKey(load + 2000) || load >= 2008).Select(load => Load(load, self)));
					connect.Enqueue(Notify(NotifyConnectComplete));
					connect.Enqueue(Notify(NotifyConnectComplete2));
					_pushes[self.SessionId] = connect;
				}
				break;
			case 2101:
				c.Other = true;
				c.Target = _accounts.Find(a => a.Id == IntField(c, "FriendUserId") || (a.NickName.Length > 0 && a.NickName == Field(c.Request, "FriendNickName")));
				// Request 3 looks for a PvP opponent: any other player with a name and a team of three knights or
				// more, as the game shows no rival with fewer (PvpManager).
				if (IntField(c, "RequestType") == 3)
				{
					List<Account> others = _accounts.FindAll(a => a != self && a.NickName.Length > 0 && (int)KnightValue(a, "knights") >= 3);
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
			case 2010:
				// The friend list gives each friend as it is now, with the entry's flags as kept.
				Msg rows;
				for (int i = 0; self.Saves.TryGetValue(4010, out rows) && i < rows.Fields.Count; i++)
				{
					Msg row = rows.Fields[i].Key >= FriendList && rows.Fields[i].Key <= RequestList ? Msg.Parse((byte[])rows.Fields[i].Value) : null;
					Account friend = row == null ? null : _accounts.Find(a => a.Id == Num(row, 1));
					if (friend != null)
					{
						rows.Fields[i] = new KeyValuePair<int, object>(rows.Fields[i].Key, FriendRow(friend, Num(row, 2), Num(row, UseFriend), Num(row, SendItem), Num(row, RecvItem)));
					}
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
					// Each gift taken is a coin (FriendManager.Recv_UpdateFriend), kept and told back as the result coin.
					long gifts = mine == null ? 0 : mine.All(FriendList).Count(f => Num(f, RecvItem) != 0 && (bread == 4 || Num(f, 1) == to));
					Grant(self, RewardCoin, 0, gifts);
					SetFriendFlag(self, bread == 3 ? to : 0, RecvItem, 0);
				}
				else if (bread == 5)
				{
					// A friend game spends one of the day's friend quests (guild param 10).
					SetFriendFlag(self, to, UseFriend, 1);
					Msg quests = Guild(self);
					if (quests.All(25).Count > FriendQuests)
					{
						SetAt(quests, 25, FriendQuests, Math.Max(Num(quests.All(25)[FriendQuests], 0) - 1, 0));
					}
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
				if (clearMode == DefenceMode)
				{
					self.DefenceScore = result.Get(7) is long score ? (int)score : 0;
					self.DefenceBest = Math.Max(self.DefenceBest, self.DefenceScore);
				}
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
				// A story stage won is kept (4008, loaded by 2008) as the reward scene counts it: its best score and
				// stars (1 to 3), one clear more, and one more for its chapter on the main story's map.
				if (won && clearMode == 0)
				{
					long stageId = Num(result, 2);
					if (stageId / 10000 % 100 == 1)
					{
						ChapterCount(self, ChapterClears, (int)(stageId / 100 % 100), 1);
					}
					Msg kept = Saved(self, 4008).All(2).Find(s => Num(s, 1) == stageId);
					SetRecord(Saved(self, 4008), 1, stageId, Msg.Encode(stageId, Math.Max(Num(kept, 2), Num(result, 7)), Math.Max(Num(kept, 3), Math.Clamp(Num(result, 6), 1, 3)), Num(kept, 4) + 1));
				}
				// A win's exp (the reply's addexp) and a PvP win's points are kept; the reply gives the points back.
				if (won && clearMode != DefenceMode)
				{
					AddExp(self, Stage(result.Get(2))[1]);
				}
				if (clearMode == PvpMode && won)
				{
					Msg points = Guild(self);
					points.With(12, Num(points, 12) + PvpWinPoints);
				}
				break;
			case 3002:
				return new Packet().ToPackage(NotExistCoupon, msgId, "coupon", actionId);
			case GmCommand:
				if (Operator(self) == 0)
				{
					return new Packet().ToPackage(NoPermission, msgId, "not an operator", actionId);
				}
				c.Other = true;
				// A command with no target is the operator's own (the cheat screen's).
				c.Target = Field(c.Request, "Target").Length == 0 ? self : _accounts.Find(a => a.NickName.Length > 0 && a.NickName == Field(c.Request, "Target"));
				c.Result = c.Target == null && IntField(c, "Type") != GmUserCount ? FindNotGameUser : 0;
				if (c.Result == 0 && IntField(c, "Type") == GmFullGauge)
				{
					// The cheat's full gauge does the day's first login on the device (UI_cheat.Max_Full_Gauge).
					NewDay(c.Target);
				}
				if (c.Result == 0 && IntField(c, "Type") == GmMaxHeart)
				{
					// A heart below its cap is filled, with no charge time, as GuildData.InitHeartData raises a count
					// below its cap; one above it (guild level rewards) stays.
					Msg hearts = Guild(c.Target);
					List<object> had = hearts.Fields.Where(f => f.Key == 24).Select(f => f.Value).ToList();
					hearts.Fields.RemoveAll(f => f.Key == 24);
					hearts.Fields.AddRange(HeartMax.Select((max, n) => new KeyValuePair<int, object>(24, had.Count > n && Num(Msg.Parse((byte[])had[n]), 1) >= max ? had[n] : Msg.Encode(max, 0))));
				}
				if (c.Result == 0 && IntField(c, "Type") == GmSendMail)
				{
					string[] countAndText = Field(c.Request, "Value3").Split('#', 2);
					string text = countAndText.Length > 1 ? countAndText[1] : string.Empty;
					Msg mails;
					if (c.Target.Saves.TryGetValue(4009, out mails) == false)
					{
						c.Target.Saves[4009] = mails = new Msg();
					}
					long id = mails.All(2).Select(m => m.Get(1) is long n ? n : 0).DefaultIfEmpty(0).Max() + 1;
					mails.Fields.Add(new KeyValuePair<int, object>(2, Msg.Encode(id, MailSendGM, MailTypeGM, text, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), IntField(c, "Value1"), IntField(c, "Value2"), int.Parse(countAndText[0]), 0)));
					// The target's session is told its mail (2009) and the message (2504, a chat line from the operator).
					Push(c.Target, Load(2009, c.Target));
					var message = new Packet();
					message.Int(ServerMessageChat);
					message.Str(text);
					for (int i = 0; i < 5; i++)
					{
						message.Str(string.Empty);
					}
					Push(c.Target, message.ToPackage(0, 0, string.Empty, 2504));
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
				// A knight hired with gold or cash joins the account's knights.
				if (c.Result == 0 && reward.Get(1) is long hire && (hire == RewardHireGold || hire == RewardHireCash))
				{
					AddKnight(self, long.Parse(Encoding.UTF8.GetString((byte[])reward.Get(4))));
				}
				if (c.Result == 0)
				{
					Reward(self, reward, c);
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
			// A knight save of type 9999 holds the one knight named (KnightManager.Send_KnightData).
			self.Saves[saveId] = Msg.Merge(old, Msg.Parse(Convert.FromBase64String(data)), keys, saveId != 4003);
			if (saveId == 4002 && old != null)
			{
				KeepFriendQuests(self, old);
				LevelReward(self, Num(old, 2));
			}
			else if (saveId == 4002 && Guild(self).All(25).Count > FriendQuests)
			{
				// A new account's first guild save comes on its first login, the day's first login too.
				SetAt(Guild(self), 25, FriendQuests, (long)FriendQuestsADay);
			}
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
				List<Account> ranking = token == "*!rank(" ? Ranking() : token == "*!defrank(" ? DefenceRanking() : null;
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

	/// Accounts with a nickname and a defence score, the best score first.
	static List<Account> DefenceRanking()
	{
		return _accounts.FindAll(a => a.NickName.Length > 0 && a.DefenceBest > 0).OrderByDescending(a => a.DefenceBest).ToList();
	}

	/// The client's knight table: code 300010NN is job NN, and each job's attack power. A ranking row
	/// gives an account's best knight (the highest level, the first of them), the count of its knights
	/// and their attack at their level as KnightPlayer.GetKnightAttack counts it, weapons aside; another
	/// player's row and a friend entry give the best knight as the main one, which only its device knows.
	/// VIP points come only with purchases, which are never confirmed here: the rows give none.
	static readonly int[] KnightAttackPow = { 48, 67, 44, 45, 58, 39, 58, 50, 50, 42, 67, 47 };

	static object KnightValue(Account account, string name)
	{
		List<Msg> knights = account != null && account.Saves.TryGetValue(4003, out Msg saved) ? saved.All(2) : new List<Msg>();
		Msg best = knights.OrderByDescending(k => Convert.ToInt64(k.Get(5) ?? 0L)).FirstOrDefault();
		int Job(Msg k) => (int)(Convert.ToInt64(k.Get(2) ?? 0L) % 1000);
		switch (name)
		{
			case "bestjob": return best != null ? Job(best) : 0;
			case "bestlevel": return best != null ? best.Get(5) : 0;
			case "knights": return knights.Count;
		}
		return knights.Where(k => Job(k) >= 1 && Job(k) <= KnightAttackPow.Length).Sum(k => KnightAttackPow[Job(k) - 1] * Convert.ToInt64(k.Get(5) ?? 0L) / 10);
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
			case "bestjob": case "bestlevel": case "knights": case "attack": return KnightValue(target, name);
			case "tclan": return Clans.Of(target)?.Name ?? string.Empty;
			case "tdefence": return target != null ? target.DefenceBest : 0;
			case "mydefrank": return DefenceRanking().IndexOf(self) + 1;
			case "clan": return Clans.Of(self)?.Id ?? 0;
			case "clanname": return Clans.Of(self)?.Name ?? string.Empty;
			case "clanjoin": return Clans.Of(self)?.RegistTick ?? 0;
			case "gm": return Operator(self);
			case "startheart":
				// A PvP start (mode 10) spends PvP hearts, any other stage hearts.
				Msg start;
				return Value(self != null && self.Saves.TryGetValue(5000, out start) && start.Get(2) is long mode && mode == 10 ? "i!heart1" : "i!heart0", msg, c);
			case "arena": return self != null ? self.ArenaIndex : 0;
			case "weekly": return self != null ? self.WeeklyCount : 0;
			case "defence": return self != null ? self.DefenceCount : 0;
			case "defencescore": return self != null ? self.DefenceScore : 0;
			case "defencebest": return self != null ? self.DefenceBest : 0;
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
			case "coin":
				// The coin after gifts taken (2103 of type 3 or 4), none told otherwise.
				long bread = long.Parse(Field(c.Request, "ReqType"));
				return (bread == 3 || bread == 4) && self.Saves.TryGetValue(4002, out guild) ? Num(guild, 6) : 0;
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
