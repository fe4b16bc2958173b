namespace TalvoLio
{
	// GuildData.paramList slots (17): 3 해금 수치, 10 친구 기사, 11 튜토리얼, 12 대전 상대 (번호로 쓰임)
	public enum BUILD_TYPE
	{
		GUILD = 0,			// 일일초기화: 오늘의 보상 받음
		LOGIN_REWARD_COUNT = 2,
		MOKOKO = 4,
		PET = 5,
		MAGOMART = 6,
		LOGIN_REWARD = 15,
		MAX = 17,
	}

	public enum eLocalParam
	{
		RewardTodayReceive = BUILD_TYPE.GUILD,
		RewardDay = 1,
		RewardTodayReceive_KR = BUILD_TYPE.LOGIN_REWARD,
		RewardDay_KR = BUILD_TYPE.LOGIN_REWARD_COUNT,
		UI_OtherKnights = 7,
	}

	public enum PARAM_TYPE
	{
		QUEST_CLEAR_COUNT = 8,
		DISPATCH_CLEAR_COUNT = 9,
		PVP_ATTACK_WIN = 13,
		PVP_ATTACK_LOSE = 14,
		PVP_DEFENCE_WIN = PVP_ATTACK_WIN,
		PVP_DEFENCE_LOSE = PVP_ATTACK_LOSE,
		FRIEND_GAME_PASHUR_COUNT = 16,
		// 10 은 친구 퀘스트 남은 횟수(Cha_Control_House, UI_FriendQuest): 17칸이 다 차서 친구 게임 수와 같이 센다.
		FRIEND_GAME_CLEAR_COUNT = FRIEND_GAME_PASHUR_COUNT,
	}

	[System.Flags]
	public enum MOKOKO_STATUS
	{
		RECV = 1,
		MONOLOGUE = 2,
	}

	// GuildData.optionData bit index
	public enum OPTION_TYPE
	{
		INVEN_BALANCE,
		INVEN_MAGIC_RATE,
		INVEN_BALANCE_MAX,
		INVEN_MAGIC_RATE_MAX,
		INVEN_BALANCE_CUBE,
		INVEN_MAGIC_RATE_CUBE,
		INVEN_POWER,
		INVEN_LUCKY_STAT,
	}

	public enum MONEY_TYPE
	{
		GOLD = defRewardType.Gold,
		CASH = defRewardType.Cash,
		COIN = defRewardType.Coin,
		REDCUBE = defRewardType.RedCube,
	}

	public enum REWARD_TYPE
	{
		HOPE_POINT = defRewardType.Heart,
	}

	public enum HEART_TYPE
	{
		STAGE = defHeartIndex.Stage,
		PVP = defHeartIndex.Pvp,
	}

	public enum DUNGEON_TYPE
	{
		MAX_COUNT = MAX.DUNGEON_TYPE,
	}

	public enum eYesNo
	{
		No = 0,
		Yes = 1,
	}

	// CUserRewardPacket.reqType
	public enum GET_TYPE
	{
		GUILD = 19,
	}

	public enum NET_TYPE
	{
		GUILD_SAVE = 4002,
	}

	// NetGuild.Send_UpdateGuild reqType
	public enum eUpdateGuildType
	{
		PvpKnightList = 1,
	}

	public enum eBUILD_TYPE
	{
		MAIN = defHouseBuildType.Product,
		GATE = defHouseBuildType.Ad,
		TOWER = defHouseBuildType.Energy,
		NPC_KNIGHT = defHouseBuildType.Npc_Guard,
		NPC_QUEEN = defHouseBuildType.Npc_Penguin,
		NPC_BISHOP = defHouseBuildType.Npc_Fox,
		NPC_KING = defHouseBuildType.Npc_Dino,
		NPC_KING_2 = 16,
	}

	// 200 is the save type GuildManager.Send_SaveData keeps local besides 0; 0 itself goes to the server.
	public enum eDATA_SAVE_TYPE
	{
		LOCAL_ONLY = 200,
	}

	// AssetStageData._mapType
	public enum eWorldType
	{
		MAIN_STORY = defMapType.Explorer,
		SECRET_STORY = defMapType.Explorer2,
		WEEKLY = defMapType.Weekly,
	}

	public enum eGameType
	{
		PT_Poll_RealTimeAssetData = 2017,
		PT_Poll_LoadAssetData = 2019,
		PT_Sch_StageScore = 4008,
	}

	public enum eTransID
	{
		LOAD_MAIL = 2009,
		SAVE_MAIL = 4009,
	}

	// NetUser.Send_SaveGameData code
	public enum eJsonDataType
	{
		LIFE_ITEM = 3,
	}

	public enum eMailSendType
	{
		NONE = 0,
		SERVER = defMailSendType.System,
	}

	// AssetBuildReward._rewardType: the dice rows' type is also the type of the reward they give.
	public enum eRewardPrototype
	{
		dice = defRewardType.Item,
		diceAmountByLevel,
		diceSameType,
		diceEquip = defRewardType.EquipItem,
	}

	public enum eJobType
	{
		NONE = defEquipOption.JobAll,
	}

	public static class UserDefine
	{
		public enum LoginState
		{
			LS_LOGINED = 1,
		}
	}
}
