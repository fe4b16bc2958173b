/*
 * Part of the game server stand-in: the clans. A clan is made by the reward packet (4100) of type
 * CLAN_CREATE (name in paramStr, flag in resultStr1), its master its first member; players ask to
 * join, the master approves, denies or kicks, members leave and the master disbands (2105). The
 * clan's data (2014), members (2015), join requests (2016), a player's own requests (2018), the
 * search (2104) and the look-up of a clan (2020, 2021; id 0 is one's own) are read from here.
 */
using System.Text;

class Clan
{
	public int Id, Flag;
	public string Name;
	public long RegistTick;
	public List<Account> Members = new List<Account>();
	public List<KeyValuePair<Account, long>> Requests = new List<KeyValuePair<Account, long>>();
}

static class Clans
{
	const int CreateClan = 35, SlotCount = 30;
	const int Join = 1, CancelJoin = 2, Leave = 3, Approve = 10, Deny = 11, Kick = 12, Disband = 1000;
	const int ExistClanName = 10059, ClanMaxMember = 21003, ClanNotPermission = 21007, ClanExistUser = 21008, ClanFindNotData = 21009, ClanDisbandExistMember = 21010;

	static List<Clan> _clans = new List<Clan>();

	public static Clan Of(Account account)
	{
		return _clans.Find(c => c.Members.Contains(account));
	}

	static long Now()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
	}

	static int Guild(Account a, int field)
	{
		Msg guild;
		return a.Saves.TryGetValue(4002, out guild) && guild.Get(field) is long value ? (int)value : 0;
	}

	/// Makes the clan a CLAN_CREATE reward packet asks for; gives the error code or 0.
	public static int Create(Account self, Msg reward)
	{
		if (!(reward.Get(1) is long req && req == CreateClan))
		{
			return 0;
		}
		string name = Encoding.UTF8.GetString((byte[])reward.Get(4) ?? new byte[0]);
		if (Of(self) != null)
		{
			return ClanExistUser;
		}
		if (_clans.Exists(c => c.Name == name))
		{
			return ExistClanName;
		}
		int flag;
		int.TryParse(Encoding.UTF8.GetString((byte[])reward.Get(5) ?? new byte[0]), out flag);
		var clan = new Clan { Id = _clans.Count == 0 ? 1 : _clans.Max(c => c.Id) + 1, Name = name, Flag = flag, RegistTick = Now() };
		clan.Members.Add(self);
		_clans.Add(clan);
		foreach (Clan other in _clans)
		{
			other.Requests.RemoveAll(r => r.Key == self);
		}
		return 0;
	}

	/// The clan command (2105) on the target (a clan or a user id); gives the error code or 0.
	public static int Command(Account self, int cmdType, int targetId, List<Account> accounts)
	{
		Clan mine = Of(self), clan = _clans.Find(c => c.Id == targetId);
		Account user = accounts.Find(a => a.Id == targetId);
		bool master = mine != null && mine.Members[0] == self;
		switch (cmdType)
		{
			case Join:
				if (clan == null) return ClanFindNotData;
				if (mine != null) return ClanExistUser;
				if (clan.Members.Count >= SlotCount) return ClanMaxMember;
				clan.Requests.RemoveAll(r => r.Key == self);
				clan.Requests.Add(new KeyValuePair<Account, long>(self, Now()));
				break;
			case CancelJoin:
				if (clan == null) return ClanFindNotData;
				clan.Requests.RemoveAll(r => r.Key == self);
				break;
			case Leave:
				if (mine == null) return ClanFindNotData;
				if (master) return ClanNotPermission;
				mine.Members.Remove(self);
				break;
			case Approve:
			case Deny:
			case Kick:
				if (!master) return ClanNotPermission;
				if (user == null || (cmdType == Kick ? !mine.Members.Contains(user) || user == self : !mine.Requests.Exists(r => r.Key == user))) return ClanFindNotData;
				mine.Requests.RemoveAll(r => r.Key == user);
				if (cmdType == Kick)
				{
					mine.Members.Remove(user);
				}
				else if (cmdType == Approve)
				{
					if (Of(user) != null) return ClanExistUser;
					if (mine.Members.Count >= SlotCount) return ClanMaxMember;
					mine.Members.Add(user);
					foreach (Clan other in _clans)
					{
						other.Requests.RemoveAll(r => r.Key == user);
					}
				}
				break;
			case Disband:
				if (!master) return ClanNotPermission;
				if (mine.Members.Count > 1) return ClanDisbandExistMember;
				_clans.Remove(mine);
				break;
		}
		return 0;
	}

	static void Info(Packet p, Clan clan)
	{
		p.Int(clan != null ? clan.Id : 0);
		p.Str(clan != null ? clan.Name : string.Empty);
		p.Int(clan != null ? 1 : 0);
		p.Int(0);
		p.Int(0);
		p.Int(clan != null ? clan.Members.Count : 0);
		p.Int(clan != null ? SlotCount : 0);
		p.Int(clan != null ? clan.Members[0].Id : 0);
		p.Str(clan != null ? clan.Members[0].NickName : string.Empty);
		p.Long(clan != null ? clan.RegistTick : 0);
		p.Int(clan != null ? clan.Flag : 0);
	}

	static void Members(Packet p, Clan clan)
	{
		List<Account> members = clan != null ? clan.Members : new List<Account>();
		p.Int(members.Count);
		foreach (Account a in members)
		{
			p.BeginRecord();
			p.Int(a.Id);
			p.Str(a.NickName);
			p.Int(a == clan.Members[0] ? 1 : 0);
			p.Int(0);
			p.Long(0);
			p.Long(0);
			p.Long(0);
			p.Str(string.Empty);
			p.Str(string.Empty);
			p.Str(string.Empty);
			p.Int(Guild(a, 2));
			p.Int(0);
			p.Int(0);
			p.Long(new DateTimeOffset(a.GameLogin).ToUnixTimeMilliseconds());
			p.EndRecord();
		}
	}

	/// Writes the reply of a clan action; false for other actions.
	public static bool Answer(int actionId, Packet p, Account self, Func<string, string> field)
	{
		Clan mine = Of(self);
		int id;
		switch (actionId)
		{
			case 2014:
				Info(p, mine);
				for (int i = 0; i < 5; i++)
				{
					p.Long(0);
				}
				for (int i = 0; i < 5; i++)
				{
					p.Str(string.Empty);
				}
				return true;
			case 2015:
				p.Int(mine != null ? mine.Id : 0);
				Members(p, mine);
				return true;
			case 2016:
				var requests = mine != null && mine.Members[0] == self ? mine.Requests : new List<KeyValuePair<Account, long>>();
				p.Int(mine != null ? mine.Id : 0);
				p.Int(requests.Count);
				foreach (var r in requests)
				{
					p.BeginRecord();
					p.Int(r.Key.Id);
					p.Str(r.Key.NickName);
					p.Long(r.Value);
					p.Int(Guild(r.Key, 2));
					p.Int(0);
					p.Int(0);
					p.EndRecord();
				}
				return true;
			case 2018:
				List<Clan> asked = _clans.FindAll(c => c.Requests.Exists(r => r.Key == self));
				p.Int(asked.Count);
				foreach (Clan c in asked)
				{
					p.BeginRecord();
					p.Int(c.Id);
					p.Str(c.Name);
					p.Long(c.Requests.Find(r => r.Key == self).Value);
					p.Int(c.Flag);
					p.EndRecord();
				}
				return true;
			case 2104:
				int.TryParse(field("ClanID"), out id);
				int count;
				int.TryParse(field("ClanCount"), out count);
				string name = field("ClanName");
				List<Clan> found = _clans.FindAll(c => c != mine && (field("CmdType") == "0" || c.Id == id || (name.Length > 0 && c.Name.Contains(name)))).Take(count).ToList();
				p.Int(int.Parse(field("CmdType")));
				p.Int(count);
				p.Int(id);
				p.Str(name);
				p.Int(found.Count);
				foreach (Clan c in found)
				{
					p.BeginRecord();
					p.Int(c.Id);
					p.Str(c.Name);
					p.Int(1);
					p.Int(0);
					p.Int(0);
					p.Int(c.Members.Count);
					p.Int(SlotCount);
					p.Str(c.Members[0].NickName);
					p.Int(c.Requests.Exists(r => r.Key == self) ? 1 : 0);
					p.Int(c.Flag);
					p.EndRecord();
				}
				return true;
			case 2020:
			case 2021:
				int.TryParse(field("FindClanID"), out id);
				Clan other = field("CmdType") == "0" && id == 0 ? mine : _clans.Find(c => field("CmdType") == "0" ? c.Id == id : c.Name.Contains(field("FindClanName")));
				p.Int(int.Parse(field("CmdType")));
				if (actionId == 2020)
				{
					Info(p, other);
				}
				else
				{
					p.Int(id);
					p.Str(field("FindClanName"));
					Members(p, other);
				}
				return true;
		}
		return false;
	}
}
