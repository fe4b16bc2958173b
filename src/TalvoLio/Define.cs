/*
 * Holds the shared constants and enums that game code compares against. They cover house build
 * kinds, knight mission groups, IDs, statuses and types, scene and action steps, reward, mail and
 * friend codes, equipment numbering, guild inventory options, map and dungeon kinds, and
 * key/version string pairs. Nothing here runs: every value is a compile-time constant or enum
 * member, so callers carry the number itself. Several tables number the same idea differently, so
 * a value should only be used with the class it comes from.
 */
using System;

namespace TalvoLio
{
	/// <summary>
	/// Build kind codes are sparse (2, 4 and 7 to 10 are unused), so they cannot index an array
	/// sized by member count; match them by constant.
	/// </summary>
	public static class defHouseBuildType
	{
		public const int Product = 1;
		public const int Ad = 3;
		public const int Quest = 5;
		public const int Energy = 6;
		public const int Npc_Guard = 11;
		public const int Npc_Penguin = 12;
		public const int Npc_Fox = 13;
		public const int Npc_Dino = 14;
		public const int Flag = 15;
	}

	/// <summary>
	/// Groups run 1 to 8 with None as 0. Most mission IDs below reuse the group as their hundreds
	/// digit, e.g. ClearStage 501 / 100 = 5 = StageClear.
	/// </summary>
	public static class defKnightMissionGroup
	{
		public const int None = 0;
		public const int HouseBuild = 1;
		public const int KnightLevelUp = 2;
		public const int ProductBuild = 3;
		public const int StageJoin = 4;
		public const int StageClear = 5;
		public const int GetItemCount = 6;
		public const int GuildUpgrade = 7;
		public const int HousePoint = 8;
	}

	public static class defKnightMissionID
	{
		/// <summary>
		/// The 10x IDs count house objects and the 11x IDs give their points, and both have
		/// hundreds digit 1. HousePoint is group 8, so for these the group cannot be read from the
		/// ID digit alone.
		/// </summary>
		public const int BedCount = 101;
		public const int SofaCount = 102;
		public const int DeskCount = 103;
		public const int FireCount = 104;
		public const int BoxCount = 105;
		public const int BedPoint = 111;
		public const int SofaPoint = 112;
		public const int DeskPoint = 113;
		public const int FirePoint = 114;
		public const int KnightLevelUp = 201;
		public const int KnightEquipUp = 202;
		public const int MiningCount = 301;
		public const int LoggingCount = 302;
		public const int FishingCount = 303;
		public const int FarmingCount = 304;
		public const int JoinStage = 401;
		public const int JoinDungeon = 402;
		public const int JoinPvp = 403;
		public const int ClearStage = 501;
		public const int ClearDungeon = 502;
		public const int ClearPvp = 503;
		public const int GetProductItem = 601;
		public const int GetEquipItem = 602;
		public const int GetPetItem = 603;
		public const int GuildLevelup = 701;
		public const int GuildSkillLevelup = 702;

		/// <summary>
		/// Random sits outside every hundreds band, so no group number follows from it.
		/// </summary>
		public const int Random = 9999;
	}

	public static class defKnightMissionStatus
	{
		/// <summary>
		/// Status values rise in step order: None 0, Completed 1, Received 2.
		/// </summary>
		public const int None = 0;
		public const int Completed = 1;
		public const int Received = 2;
	}

	public static class defKnightMissionType
	{
		public const int None = 0;
		public const int DailyKnight = 1;
		public const int AchieveGuild = 2;
	}

	public static class defHouseEventObj
	{
		public const int Max = 24;
	}

	public enum eSceneType
	{
		/// <summary>
		/// Members after an explicit value count on from it: Loading is 1 and Login 2, then House
		/// is set to 4. So 3 is unused, Game becomes 5 and Reward 6.
		/// </summary>
		None = 0,
		Loading,
		Login,
		House = 4,
		Game,
		Reward,
	}

	public enum eKnightActionType
	{
		/// <summary>
		/// NONE takes 0 and MAX_ACTION lands on 13, one past WALKING at 12, so MAX_ACTION works as
		/// a length for arrays indexed by action. MINING to FARMING are 1 to 4 here but 0 to 3 in
		/// eLifeActionType, so converting between the two needs a shift of one.
		/// </summary>
		NONE = 0,
		MINING,
		LOGGING,
		FISHING,
		FARMING,
		COOKING,
		SEWING,
		SLEEPING,
		SEATING,
		DESK,
		FIREPLACE,
		ITEMBOX,
		WALKING,
		MAX_ACTION,
		MAX = MAX_ACTION,
		Normal = NONE,
		WORK_NORMAL = NONE,
	}

	public enum eKnightGrade
	{
		/// <summary>
		/// Grades start at 1, so default(eKnightGrade), which is 0, matches no named grade.
		/// </summary>
		Grade_D = 1,
		Grade_C,
		Grade_B,
		Grade_A,
		Grade_S,
	}

	public enum eKnightLifeGrade
	{
		/// <summary>
		/// Max is 6, one past Grade_5, and counts Grade_None too.
		/// </summary>
		Grade_None = 0,
		Grade_1,
		Grade_2,
		Grade_3,
		Grade_4,
		Grade_5,
		Max,
		Grade_Min = Grade_None,
		Grade_Max = Max,
	}

	public enum eKnightTimeType
	{
		None = 0,
		Buff = 1,
		none = None,
	}

	/// <summary>
	/// Backed by short; Max is 4, the count of actions 0 to 3, and fits as a length for per-action
	/// arrays.
	/// </summary>
	public enum eLifeActionType : short
	{
		Mining = 0,
		Logging = 1,
		Fishing = 2,
		Farming = 3,
		Max = 4,
	}

	public static class defReturnCode
	{
		/// <summary>
		/// Fail is negative and ResetData is a positive code distinct from success, so a non-zero
		/// result is not by itself a failure.
		/// </summary>
		public const int Success = 0;
		public const int Fail = -1;
		public const int ResetData = 1001;
	}
	
	public static class defErrorCode
	{
		/// <summary>
		/// Like defSystemCode.Success and netErrorCode.Success, this is 0.
		/// </summary>
		public const int Success = 0;
	}
	
	public static class defSystemCode
	{
		public const int Success = 0;
	}

	public static class defPopupOption
	{
		public const int MaxItem = 16;
	}

	public static class defQuestOption
	{
		public const int MaxItem = 3;
	}

	public static class defMonType
	{
		public const int None = 0;
		public const int Enemy = 1;
		public const int Dungeon = 2;
		public const int Boss = 10;
	}
	
	public static class defRewardType
	{
		/// <summary>
		/// Reward codes are sparse and live in their own number space: PresentItem is 29 here but
		/// 37 in defMailType. Heart and PvpHeart, 9 and 10, are unrelated to defHeartIndex's 0 and
		/// 1.
		/// </summary>
		public const int None = 0;
		public const int Gold = 1;
		public const int Cash = 2;
		public const int Coin = 3;
		public const int RedCube = 4;
		public const int Heart = 9;
		public const int PvpHeart = 10;
		public const int Knight = 11;
		public const int EquipItem = 12;
		public const int Item = 20;
		public const int PacakgeItem = 26;
		public const int Days30 = 27;
		public const int Days30_ItemPac = 28;
		public const int PresentItem = 29;

		public const int GachaPoint = 50;
		public const int ArenaIndex = 51;

		public const int ItemGacha = 98;
		public const int FreeGacha = 99;
	}
	
	public static class defMailSendType
	{
		public const int System = 1;
		public const int GM = 2;
	}

	public static class defMailType
	{
		/// <summary>
		/// Mail type codes run 0 to 37 without gaps. The digits in the Coupon names are not the
		/// values: Coupon1000 is 13 and Coupon1005 is 32.
		/// </summary>
		public const int None = 0;
		public const int Mail1 = 1;
		public const int Mail2 = 2;
		public const int Mail3 = 3;
		public const int MaxInven = 4;
		public const int GuildLevelup = 5;
		public const int Coupon = 6;
		public const int BillingItem = 7;
		public const int Days30Reward = 8;
		public const int Days30BuyReward = 9;
		public const int BillingItemFirstTime = 10;
		public const int EventReward = 11;
		public const int PackageReward = 12;
		public const int Coupon1000 = 13;
		public const int Coupon1001 = 14;
		public const int Coupon1002 = 15;
		public const int GMSend = 16;
		public const int FriendExplore = 17;
		public const int Coupon1003 = 18;
		public const int Coupon1004 = 19;
		public const int RecommendFriend = 20;
		public const int FriendExplore2 = 21;
		public const int PvpRewardWeekilyLeague = 22;
		public const int PvpRewardWeekilyRank = 23;
		public const int PvpRewardSeasonLeague = 24;
		public const int PvpRewardSeasonRank = 25;
		public const int EventReward2 = 26;
		public const int EventReward3 = 27;
		public const int EventReward4 = 28;
		public const int EventReward5 = 29;
		public const int GrowPackage = 30;
		public const int DefenceRankReward = 31;
		public const int Coupon1005 = 32;
		public const int Coupon1006 = 33;
		public const int Coupon1007 = 34;
		public const int Coupon1008 = 35;
		public const int RewardItem = 36;
		public const int PresentItem = 37;
	}

	public static class defFriendlType
	{
		public const int None = 0;
		public const int MyFriend = 1;
		public const int Request = 2;
		public const int Receive = 3;
		public const int Recommend = 4;
		public const int Search = 5;
		/// <summary>
		/// Enemy stands apart at 100, well above the list kinds 0 to 5.
		/// </summary>
		public const int Enemy = 100;
	}

	public static class defFriendOption
	{
		public const int MaxRecommend = 10;
	}

	public enum eFriendKnightData
	{
		None = 0,
		All = 1,
		Main = 2,
		Summary = Main,
	}
	
	public enum eFriendReqType 
	{
		None = 0,
		UserId = 1,
		Nickname = 2,
		PvpUser = 3,
	}

	public enum eAbilityType
	{
		/// <summary>
		/// Values are explicit and grouped by ten-thousands band (1xxxx, 2xxxx, 3xxxx, 5xxxx).
		/// Declaration order is not numeric order: item_use 30007 comes before creatShield 30001,
		/// and 10019 is skipped. Reordering members changes nothing, but renumbering them does.
		/// </summary>
		nullify_damage = 10001,
		critical_rate = 10002,
		rage = 10003,
		critical_damage = 10004,
		absorb_hp = 10005,
		skill_boost = 10006,
		bullet_eraser = 10007,
		ultimate_boost = 10008,
		explode_guard = 10009,
		boss_killer = 10010,
		freeStyle = 10011,
		gold_boost = 10012,
		magnetic = 10013,
		ultimate_rate = 10014,
		after_power = 10015,
		after_time = 10016,
		evade_heal = 10017,
		night_vision = 10018,
		weapon_master = 10020,
		attack_boost = 20001,
		defence_boost = 20002,
		hp_boost = 20003,
		pet_attack_boost_melee = 50001,
		pet_attack_boost_range = 50002,
		pet_attack_boost_gun = 50003,
		pet_attack_boost_magic = 50004,
		pet_attackRate_boost = 50010,
		item_use = 30007,
		revenge = 30008,
		creatShield = 30001,
		freeze = 30002,
		stream = 30003,
		evade_ego = 30004,
		lockOn = 30005,
		hit_lightning = 30006,
		dash = 30009,
		dead_rage = 30010,
		party_heal = 30011,
		fire_pillar = 30012,
		pet_master = 30013,
		attention = 30014,
		lurkark = 30015
	};

	public static class defEquipIndex
	{
		/// <summary>
		/// Zero-based slot positions, with Max 5 as the array length. defEquipUpgradeIndex numbers
		/// the first four one higher and has no Wing, e.g. Pet is 3 here and 4 there.
		/// </summary>
		public const int Head = 0;
		public const int Body = 1;
		public const int Accessory = 2;
		public const int Pet = 3;
		public const int Wing = 4;
		public const int Max = 5;
	}

	public static class defEquipSlotType
	{
		/// <summary>
		/// Slot type codes are a third numbering, unrelated to the two index tables: Pet is 14 here
		/// against 3 and 4 there.
		/// </summary>
		public const int Face = 5;
		public const int Weapon = 8;
		public const int Costume1 = 11;
		public const int Costume2 = 12;
		public const int Costume3 = 13;
		
		public const int Pet = 14;
		public const int Wing = 15;
	}

	public static class defEquipOption
	{
		/// <summary>
		/// GradeRandom, TypeRandom and rarityRandom all share 0, and SexAll and JobAll share -1, so
		/// the value alone cannot tell which option was meant.
		/// </summary>
		public const int GradeRandom = 0;
		public const int TypeRandom = 0;
		public const int SexAll = -1;
		public const int JobAll = -1;
		public const int rarityRandom = 0;
	}

	public static class defEquipUpgradeIndex
	{
		public const int Head = 1;
		public const int Body = 2;
		public const int Accessory = 3;
		public const int Pet = 4;
	}

	public static class defGuildItemType
	{
		public const short Material = 1;
		public const short Medicine = 4;
		public const short EquipUpgrade = 11;
		public const short Gold = 12;
		public const short Trash = 13;
		public const short StarOrb = 14;
		public const short Scroll = 30;
	}

	public static class defGuildOption
	{
		/// <summary>
		/// Seven groups of seven steps, numbered group * 7 + (step - 2), with groups Head 0, Body
		/// 1, Glass 2, Pet 3, Wing 4, Neck 5 and Ring 6. For example, WingInven5 = 4 * 7 + 3 = 31,
		/// and Max 49 = 7 * 7 serves as the array length.
		/// </summary>
		public const int HeadInven2 = 0;
		public const int HeadInven3 = 1;
		public const int HeadInven4 = 2;
		public const int HeadInven5 = 3;
		public const int HeadInven6 = 4;
		public const int HeadInven7 = 5;
		public const int HeadInven8 = 6;
		public const int BodyInven2 = 7;
		public const int BodyInven3 = 8;
		public const int BodyInven4 = 9;
		public const int BodyInven5 = 10;
		public const int BodyInven6 = 11;
		public const int BodyInven7 = 12;
		public const int BodyInven8 = 13;
		public const int GlassInven2 = 14;
		public const int GlassInven3 = 15;
		public const int GlassInven4 = 16;
		public const int GlassInven5 = 17;
		public const int GlassInven6 = 18;
		public const int GlassInven7 = 19;
		public const int GlassInven8 = 20;
		public const int PetInven2 = 21;
		public const int PetInven3 = 22;
		public const int PetInven4 = 23;
		public const int PetInven5 = 24;
		public const int PetInven6 = 25;
		public const int PetInven7 = 26;
		public const int PetInven8 = 27;
		public const int WingInven2 = 28;
		public const int WingInven3 = 29;
		public const int WingInven4 = 30;
		public const int WingInven5 = 31;
		public const int WingInven6 = 32;
		public const int WingInven7 = 33;
		public const int WingInven8 = 34;
		public const int NeckInven2 = 35;
		public const int NeckInven3 = 36;
		public const int NeckInven4 = 37;
		public const int NeckInven5 = 38;
		public const int NeckInven6 = 39;
		public const int NeckInven7 = 40;
		public const int NeckInven8 = 41;
		public const int RingInven2 = 42;
		public const int RingInven3 = 43;
		public const int RingInven4 = 44;
		public const int RingInven5 = 45;
		public const int RingInven6 = 46;
		public const int RingInven7 = 47;
		public const int RingInven8 = 48;
		public const int Max = 49;
	}

	public static class defDungeonType
	{
		public const int Normal = 1;
		public const int Daily = 2;
	}

	public static class defMapType
	{
		public const int Explorer = 1;
		public const int Explorer2 = 2;
		public const int Daily = 3;
		public const int Weekly = 4;
		public const int Dispatch = 5;
		public const int Tutorial = 10;
	}

	public static class defHeartIndex
	{
		/// <summary>
		/// Zero-based positions into a two-element array, with Max as its length.
		/// </summary>
		public const int Stage = 0;
		public const int Pvp = 1;
		public const int Max = 2;
	}

	public static class defVersionOptioin
	{
		/// <summary>
		/// Each _Key constant pairs with the _Ver constant right after it. The Ver values are
		/// letter-suffixed tokens rather than numbers, so treat them as whole strings. The
		/// DeleteAll pair stands apart from the per-area pairs below.
		/// </summary>
		public const string DeleteAll_Key = "PlayerPrefsDeleteAll";
		public const string DeleteAll_Ver = "150922b";

		public const string All_Key = "user_data_ver";
		public const string All_Ver = "150708c";
		public const string Guild_Key = "guild_data_ver";
		public const string Guild_Ver = "150909e";
		public const string GuildItem_Key = "guild_item_ver";
		public const string GuildItem_Ver = "150402a";
		public const string Build_Key = "build_data_ver";
		public const string Build_Ver = "150327a";
		public const string Knight_Key = "knight_data_ver";
		public const string Knight_Ver = "150709a";
		public const string Equip_Key = "equip_data_ver";
		public const string Equip_Ver = "150726a";
		public const string Life_Key = "life_data_ver";
		public const string Life_Ver = "141221a";
		public const string Desire_Key = "desire_data_ver";
		public const string Desire_Ver = "141221a";
		/// <summary>
		/// The constant is named Delivery, but its key text is quest_data_ver.
		/// </summary>
		public const string Delivery_Key = "quest_data_ver";
		public const string Delivery_Ver = "150318a";
		public const string Suggest_Key = "suggest_data_ver";
		public const string Suggest_Ver = "150105a";
		public const string Mission_Key = "mission_data_ver";
		public const string Mission_Ver = "160201a";
		public const string Mail_Key = "mail_data_ver";
		public const string Mail_Ver = "150409b";
		public const string Friend_Key = "friend_data_ver";
		public const string Friend_Ver = "151005a";
		public const string Pvp_Key = "pvp_data_ver";
		public const string Pvp_Ver = "151005a";
		public const string Stage_Key = "stage_data_ver";
		public const string Stage_Ver = "150923a";
		public const string Dungeon_Key = "dungeon_data_ver";
		public const string Dungeon_Ver = "151030a";
	}
}
