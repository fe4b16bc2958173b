/*
 * Fixes the client's network limits and codes. These are length bounds for account IDs, passwords
 * and device IDs, per-service on/off switches, a numbered login state, account kinds, and the
 * result codes the server can return. Result codes fall into bands by thousands, with 0 as
 * success, so the band alone tells the area a code belongs to. The length bounds here pair with
 * the ErrorLength codes in the 12xxx band.
 */
namespace PrinoNia
{
	public static class HiNetDefine
	{
		/// <summary>
		/// Each Min/Max pair bounds one credential. A device ID's minimum is 16 against an account
		/// ID's 6, while both share 40 as the upper bound. The matching codes are
		/// ErrorLengthDeviceID, ErrorLengthAccountID and ErrorLengthAccountPW.
		/// </summary>
		public const int AccountID_MinLen = 6;
		public const int AccountID_MaxLen = 40;
		public const int AccountPwd_MinLen = 4;
		public const int AccountPwd_MaxLen = 32;
		public const int DeviceID_MinLen = 16;
		public const int DeviceID_MaxLen = 40;
	}

	public static class HiNetServer
	{
		/// <summary>
		/// These are const, so the compiler folds them into every caller. A branch on
		/// AccountService is dead code while it is false, and changing a value means rebuilding the
		/// code that reads it.
		/// </summary>
		public const bool AccountService = false;
		public const bool GameService = true;
		public const bool ChatService = true;
	}

	public static class HiNetStatus
	{
		/// <summary>
		/// The Try states are numbered one below the logged-in state they lead to, and the account
		/// steps come before the game steps.
		/// </summary>
		public const int None = 0;
		public const int TryAccountLogin = 1;
		public const int AccountLogined = 2;
		public const int TryGameLogin = 3;
		public const int GameLogined = 4;
	}

	public enum eAccountType
	{
		/// <summary>
		/// Value 9 is skipped, so Alvara_IOS is 10 and Other 11; map stored numbers through these
		/// names, not positions.
		/// </summary>
		None = 0,
		Normal = 1,
		Guest = 2,
		Passport = 3,
		Offline = 4,
		Google = 5,
		IOS = 6,
		FaceBook = 7,
		Twitter = 8,
		Alvara_IOS = 10,
		Other = 11,
		GooglePlay = Google,
		GameCenter = IOS,
	}

	public static class netErrorCode
	{
		/// <summary>
		/// Exception 1 sits just above Success; every other code is 10000 or more.
		/// </summary>
		public const int Success = 0;
		public const int Exception = 1;

		/// <summary>
		/// The 10000s band holds lookup, existence, coupon, friend, pvp and clan data results, with
		/// DataFailed as its base.
		/// </summary>
		public const int DataFailed = 10000;
		public const int FindNotGameUser = 10001;
		public const int FindNotGuildData = 10002;
		public const int ExistGuildData = 10003;
		public const int FindNotKnightPackage = 10004;
		public const int FindNotGameUserDataList = 10005;
		public const int ExistKnightCode = 10006;
		public const int FindNotItemPackage = 10007;
		public const int FindNotItemCode = 10008;
		public const int FindNotEquipPackage = 10009;
		public const int FindNotEquipCode = 10010;
		public const int IsNotOnlineUser = 10011;
		public const int ExistGameItemCode = 10012;
		public const int ExistEquipItemID = 10013;
		public const int PacketVersionError = 10014;
		public const int FindNotStageData = 10015;
		public const int LoadFailedMail = 10016;
		public const int LoadFailedFriend = 10017;
		public const int FriendFindNotData = 10018;
		public const int FriendMaxCount = 10019;
		public const int FriendRecvMax = 10020;
		public const int FriendExistData = 10021;
		public const int FriendUpdateFailed = 10022;
		public const int FriendDataFailed = 10023;
		public const int FindNotPvpUser = 10024;
		public const int NotExistCoupon = 10025;
		public const int UseCoupon = 10026;
		public const int ExpirationCoupon = 10027;
		public const int ReservationCoupon = 10028;
		public const int HeartShortage = 10029;
		public const int FriendItemSended = 10030;
		public const int FriendItemReceived = 10031;
		public const int FriendUsed = 10032;
		public const int FindNotLoginInfo = 10033;
		public const int InvalidGameLoginToken = 10034;
		public const int InvalidMemberInfo = 10035;
		public const int InvalidStageGameInfo = 10036;
		public const int FindNotEquipId = 10037;
		public const int FindNotItemId = 10038;
		public const int FindNotGachaCode = 10039;
		public const int InsertFailedMail = 10040;
		public const int FindNotStageCode = 10041;
		public const int FindNotBuildCode = 10042;
		public const int FindNotBuildData = 10043;
		public const int FindNotKnightCode = 10044;
		public const int FindNotMailData = 10045;
		public const int FindNotShopCode = 10046;
		public const int ErrorGmCommand = 10047;
		public const int FindNotAccountId = 10048;
		public const int InvalidParameter = 10049;
		public const int IsExistKnightReward = 10050;
		public const int IsBlockUser = 10051;
		public const int IsExistRecommendName = 10052;
		public const int WeeklyShortage = 10053;
		public const int ErrorPvpSearchRemainTime = 10054;
		public const int ErrorPvpProtectTime = 10055;
		public const int FindHackingUser = 10056;
		public const int DefenceShortage = 10057;
		public const int ErrorDefenceProtectTime = 10058;
		public const int ExistClanName = 10059;
		public const int ErrorClanNameLen = 10060;
		public const int ErrorClanJoinDate = 10061;
		public const int FindNotClanData = 10062;
		public const int FindNotClanMemberData = 10063;
		public const int ErrorArenaProtectTime = 10064;
		public const int ErrorBillingPrice = 10065;

		/// <summary>
		/// The 11xxx band covers shortages of currencies, hearts, items and energy, plus the
		/// zero-point cases.
		/// </summary>
		public const int NotEnoughGold = 11001;
		public const int NotEnoughCash = 11002;
		public const int NotEnoughCoin = 11003;
		public const int NotEnoughStageHeart = 11004;
		public const int NotEnoughGameItemCount = 11005;
		public const int NotEnoughKnightEnergy = 11006;
		public const int BuildPointIsZero = 11007;
		public const int HouseRewardIsZero = 11008;
		public const int NotEnoughRedCube = 11009;

		/// <summary>
		/// The 12xxx band covers login and account registration, including the length checks tied
		/// to HiNetDefine.
		/// </summary>
		public const int IsNullDeviceID = 12000;
		public const int ErrorLengthDeviceID = 12001;
		public const int ErrorLengthAccountID = 12002;
		public const int ErrorLengthAccountPW = 12003;
		public const int ErrorLengthGoogleID = 12004;
		public const int ErrorLengthGooglePW = 12005;
		public const int UnknownAccountType = 12006;
		public const int InvalidLoginParam = 12007;
		public const int FailedLoginToken = 12008;
		public const int ExistNotMemberInfo = 12009;
		public const int FailedInsertMember = 12010;
		public const int ExceptionAuthLogin = 12011;
		public const int ExceptionRegistLogin = 12012;
		public const int MissMatchLoginToken = 12013;
		public const int InvalidLoginToken = 12014;
		public const int InvalidQuickLoginParam = 12015;
		public const int FindNotMemberInfo = 12016;
		public const int ExceptionQuickLogin = 12017;
		public const int ErrorLengthIosID = 12018;
		public const int ErrorLengthIosPW = 12019;

		/// <summary>
		/// A lone code in the 15xxx range.
		/// </summary>
		public const int ErrorReward_GetEtcItem_1 = 15010;

		/// <summary>
		/// The 20xxx band covers nicknames, permissions and chat.
		/// </summary>
		public const int NicknameLength = 20001;
		public const int NicknameInvalid = 20002;
		public const int NicknameExist = 20003;
		public const int NotExistNickname = 20004;
		public const int Already = 20005;
		public const int NotExistAccountID = 20006;
		public const int NoPermission = 20007;
		public const int MySelf = 20008;
		public const int FoundNotChatUser = 20009;
		public const int FailChatChannelMove = 20010;
		public const int ChatError = 20011;
		public const int ChatBlock = 20012;

		/// <summary>
		/// The 21xxx band covers clan creation, membership and requests.
		/// </summary>
		public const int ClanCreateLimitLevel = 21001;
		public const int ClanCreateNotEnoughGold = 21002;
		public const int ClanMaxMember = 21003;
		public const int ClanSearchNotData = 21004;
		public const int ClanMaxRequestCount = 21005;
		public const int ClanExistRequestList = 21006;
		public const int ClanNotPermission = 21007;
		public const int ClanExistUser = 21008;
		public const int ClanFindNotData = 21009;
		public const int ClanDisbandExistMember = 21010;
	}
}
