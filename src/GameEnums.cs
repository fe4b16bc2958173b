/*
 * Gives client-side enum and constant names to values defined in the TalvoLio and PrinoNia types.
 * Most names alias one of those values directly; a few are plain numbers for effect, building,
 * guild-parameter and protocol indexes. Several names share a single underlying value, so a
 * converted value cannot tell them apart.
 */
using TalvoLio;
using PrinoNia;

// 장비 슬롯 타입 (defEquipSlotType)
public enum eEquipSlot
{
    WEAPON = defEquipSlotType.Weapon,
    COSTUME_2 = defEquipSlotType.Costume2,
    COSTUME_3 = defEquipSlotType.Costume3,
    /// <summary>
    /// ARMOR has the same value as COSTUME_3. The two compare equal, and converting that value back
    /// to a name yields only one of them.
    /// </summary>
    ARMOR = defEquipSlotType.Costume3,
}

public enum eEquipType
{
    Head = defEquipSlotType.Costume1,
    Body = defEquipSlotType.Costume2,
    Etc = defEquipSlotType.Costume3,
    Pet = defEquipSlotType.Pet,
    Wing = defEquipSlotType.Wing,
}

public enum eRarity
{
    L = MAX.ITEM_GRADE,
}

// 필요 길드 레벨
public enum eUNLOCK
{
    DISSOLVE = 7,
    CHANGE_COSTUME = 10,
}

// AssetKnightData._job (defKnightJob)
public enum eJobIndex
{
    /// <summary>
    /// Many names here differ from the defKnightJob members they alias, such as Monk for Berserker
    /// and Paladin for Gunner. Only the value is compared against _job.
    /// </summary>
    Knight = defKnightJob.Knight,
    Monk = defKnightJob.Berserker,
    Valkyrie = defKnightJob.LanceKnight,
    Mage = defKnightJob.Wizard,
    Paladin = defKnightJob.Gunner,
    Assassine = defKnightJob.Samurai,
    Archer_Dark = defKnightJob.Sorceress,
    Archer = defKnightJob.Archer,
    Darkness = defKnightJob.Pirates,
    Ninja = defKnightJob.Ninja,
    Thief = defKnightJob.Rogue,
    Cleric = defKnightJob.Bard,
}

public static class eKnightPlayerType
{
    /// <summary>
    /// These are const ints rather than enum members, so they can be used as int without a cast.
    /// </summary>
    public const int MyKnight = defPlayerType.Knight;
    public const int FriendKnight = defPlayerType.Friend;
}

// StageManager.m_gameMode (GAMEMODE)
public enum GameMode
{
    DEFENSE = GAMEMODE.DEFENSE,
}

public enum eStageMode
{
    Pvp = GAMEMODE.PVP,
    /// <summary>
    /// DefenceRaidBattle shares GAMEMODE.DEFENSE with GameMode.DEFENSE, so the two enums agree on
    /// that value.
    /// </summary>
    DefenceRaidBattle = GAMEMODE.DEFENSE,
}

public enum eGameModeType
{
    NONE = 0,
}

public static class STAGE_MODE
{
    /// <summary>
    /// DISPATCH is a map type, not a game mode. AssetStageData_Helper passes it as the mode of
    /// dispatch stages.
    /// </summary>
    public const int DISPATCH = defMapType.Dispatch;
    public const int FRIEND = GAMEMODE.CORP;
}

// 계정 타입 (eAccountType)
public enum LoginMethod
{
    /// <summary>
    /// Each login method maps to one eAccountType value. LoginState.ACCOUNT_EMAIL and
    /// eLinkType.GOOGLE_PLAY reuse the Normal and Google values.
    /// </summary>
    EVVAFEN = eAccountType.Normal,
    GUEST = eAccountType.Guest,
    SERVER = eAccountType.Passport,
    GOOGLE = eAccountType.Google,
    GAME_CENTER = eAccountType.IOS,
    FACEBOOK = eAccountType.FaceBook,
    ZWAN = eAccountType.Other,
}

public enum LoginState
{
    ACCOUNT_EMAIL = eAccountType.Normal,
}

public enum eLinkType
{
    GOOGLE_PLAY = eAccountType.Google,
}

public static class eFriendType
{
    public const int FRIENDS_TYPE_NONE = defFriendlType.None;
    public const int FRIENDS_TYPE_FRIEND_USER = defFriendlType.MyFriend;
    public const int FRIENDS_TYPE_REQUEST_USER = defFriendlType.Request;
}

public static class eFriendRequestType
{
    public const int REQ_FRIEND_REQUEST = defFriendReqType.Request;
    public const int REQ_FRIEND_CANCEL = defFriendReqType.Cancel;
    public const int REQ_FRIEND_ACCEPT = defFriendReqType.Accept;
    public const int REQ_FRIEND_DELETE = defFriendReqType.Delete;
}

public enum FRIENDCMD
{
    FEEDBACK = defFriendCmdType.UseFriend,
}

// EffectManager.EffectOn index
public enum eEffect
{
    shield = 3,
    Impact = 5,
}

// 건물 타입 (defHouseBuildType)
public enum NPCPortraitType
{
    Shop = defHouseBuildType.Npc_Penguin,
}

// 건물 ID
public enum eUIBuild
{
    Dispatch = 13,
}

public static class eBuildInfoType
{
    public const int NONE = 0;
}

public enum eChattingType
{
    Clan = TNetPacket<NetChat>.ChatMode.Clan,
}

public enum eTutorialIndex
{
    MESSAGE_003 = eTutorial.battle_auto,
}

// GuildManager.GetParam index
public enum eGuildParam
{
    boostType = 3,
}

// 액션 번호
public static class eCommand
{
    public const int ReqCreateUser = 2000;
}

public enum eRequestType
{
    FRIEND_SEARCH = 2101,
}

public enum eNetClientProtocolDefine
{
    KNIGHT_INFO = 4003,
}

// KnightManager.GetCreatePlayer 타입 (defPlayerType) / Save_KnightData 저장타입 (0: 로컬)
public enum KNIGHT_SAVE_SLOT
{
    Knight = defPlayerType.Knight,
}
