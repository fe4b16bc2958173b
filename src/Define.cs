using System;
using UnityEngine;
using System.Xml.Serialization;
using System.Linq;
using System.IO;

#region NET

/// <summary>
/// Tells a reply to a request (Response) apart from a message the server sends unasked (Push); None
/// is the default value 0.
/// </summary>
public enum eNetReceiveType
{
    None,
    Response,
    Push,
}

public static class Network
{
    /// <summary>
    /// 자동로그인 클라이언트 고유 번호.
    /// </summary>
    public const int AUTO_AUTHTOKEN_LOGIN = 0;

    public const string EVENT_CHAT = "onChat";

    /// <summary>
    /// Values start at 1, so a zero-initialised field is not a valid server type.
    /// </summary>
    public enum eConnServerType
    {
        eServerType_Dev = 1,
        eServerType_Genghis,
        eServerType_Hong,
    }

    /// <summary>
    /// OK and FAIL use the HTTP status numbers 200 and 500; INCORRECT, 501, is a separate failure
    /// outcome and not the standard HTTP meaning.
    /// </summary>
    public enum eNetCodeType
    {
        OK = 200,
        FAIL = 500,
        INCORRECT = 501,
    }
}


public enum ResponseContentType
{
    Stream,
    Json
}


public enum NetworkType
{
    Http,
    Socket
}

public delegate void NetPushCallback(SocketPackage package);

#endregion

public delegate void SROptionsPropertyChanged(object sender, string propertyName);

/// <summary>
/// All three fields are strings, so the price in Cost is not parsed as a number here.
/// </summary>
public struct CashInfo
{
    public string pID;
    public string Cost;
    public string CurrencyCode;
}

/// <summary>
/// 이벤트 종류
/// </summary>
public enum eEventType
{
    None,
    Connected,
    TimeConnect,                        // 초기 접속(로그인)
    MAX,
}

/// <summary>
/// 이벤트 감정표현 
/// </summary>
public enum eEmotionKind
{
    noface,
    surprise,
    angry,
    smile,
    exciting,
    sneer,
    laugh,
    tired,
    sleep,
    think,
}

/// <summary>
/// Knight 종류
/// </summary>
public static class defKnightJob
{
    public const int None = 0;
    public const int Knight = 1;
    public const int Berserker = 2;
    public const int LanceKnight = 3;
    public const int Wizard = 4;
    public const int Gunner = 5;
    public const int Samurai = 6;
    public const int Sorceress = 7;
    public const int Archer = 8;
    public const int Pirates = 9;
    public const int Ninja = 10;
    public const int Rogue = 11;
    public const int Bard = 12;
    public const int MAX = 13;
};

public static class defKnightSexType
{
    public const int Male = 0;
    public const int Female = 1;
};

/// <summary>
/// 나이트 코드
/// </summary>
public static class defKnightCode
{
    public const int Knight_1 = 30001001;
    public const int Berserker_1 = 30001002;
    public const int LanceKnight_1 = 30001003;
    public const int Wizard_1 = 30001004;
    public const int Gunner_1 = 30001005;
    public const int Samurai_1 = 30001006;
    public const int Sorceress_1 = 30001007;
    public const int Archer_1 = 30001008;
    public const int Pirates_1 = 30001009;
    public const int Ninja_1 = 30001010;
    public const int Rogue_1 = 30001011;
    public const int Bard_1 = 30001012;
}

/// <summary>
/// These codes fall in the Item range (10000000 to 19999999). Their count matches MAX.MAGICSTONE,
/// which is 5.
/// </summary>
public static class ITEMCODE_MAGICSTONE
{
    public const int EQUIP_1 = 10006101;
    public const int EQUIP_2 = 10006102;
    public const int EQUIP_3 = 10006103;
    public const int EQUIP_4 = 10006104;
    public const int EQUIP_5 = 10006105;
}

/// <summary>
/// 친구 모드
/// </summary>
public static class defFriendMode
{
    public const int Friend = 1;
    public const int Receive = 2;
	public const int Recommend = 3;
	public const int Search = 4;
}


public static class defFriendCmdType
{
    public const int None = 0;
    public const int SendOne = 1;
    public const int SendAll = 2;
    public const int RecvOne = 3;
    public const int RecvAll = 4;
    public const int UseFriend = 5;
};

/// <summary>
/// 친구 신청 Type
/// </summary>
public static class defFriendReqType
{
    public const int None = 0;
    public const int Request = 1;
    public const int Cancel = 2;
    public const int Accept = 3;
    public const int Delete = 4;
}

/// <summary>
/// The values are implicit and sequential from 0, so inserting an entry anywhere but the end shifts
/// every later value.
/// </summary>
public enum eTutorial
{
    battle_move = 0,	//이동튜토리얼, 게임모드 익스플로어 일 때 항상 표시
    buyBerserker,		//상점 - 버서커 구매, 메인상점에서 버서커 구매 후 표시(팝업 내 노출)
    exploreStart,		//활동 - 활동시작, 각 나이트 페이스별 영웅편성에서 활동시작 아이콘 표시 후 노출
    battle_auto,		//전투 - 활동하기, 5-1 에서 전투팝업 노출되면 표시
    knightLevelup,		//영웅 - 레벨업 (영웅스탯), 각 나이트 페이스별 영웅편성 내에 팝업(아래 참조)에서 노출
    getTresure,			//보물상자 획득, 5-1에서 보물상자 획득 후 노출
    equip,				//활동 - 전투 중, 5-1 에서 전투중 노출
    sofa,		        // 상자획득
    mining,		        // 광산 - 광산진행하기
    weaponUpgrade,		//무기상점-무기고- 강화아이콘 옆에 팝업노출
    quest,		        // 길드 - 달성도보상획득
    magicStone,		    // 광산 - 마법돌강화
    forge,		        // 대장간 - 제작하기
    woodCut,		    // 벌목 - 벌목진행하기
    fishing,		    // 낚시 - 낚시진행하기
    farming,		    // 농장 - 농장진행하기
    pvp,		        // 대인전 - 시작하기
    potion,		        // 상점-포션 - 포션구매
    drink,		        // 포션 - 포션사용하기
    shop,               // 상점화면
    roullet,            // 룰렛
    desk,               // 제단
    scrollUse,//스트롤사용
    bread, // 빵 충전
    sleep, //itemSleep
    dispatch,
    assembling,
    equipLevelUp,
    land1F_2,
};

public static class defAttribute
{
    public const int Melee = 1;
    public const int Range = 2;
    public const int Gun = 3;
    public const int Magic = 4;
}
#region Type Declare

/// <summary>
/// The values are not in rank order; summon is 0 and flying is 5. Compare kinds only with equality.
/// </summary>
public static class EnemyKind
{
    public const int normal = 1;
    public const int middle = 2;
    public const int boss_normal = 10;      //일반 존재 빅이
    public const int boss_special = 1000;   //이벤트 보스
    /// <summary>
    /// Declared after the boss kinds, but its value of 5 sits between middle and boss_normal.
    /// </summary>
    public const int flying = 5;
    public const int summon = 0;
}

public static class GM
{
    public enum GMLv
    {
        None = 0,
        Searcher, //액션/조회만
        GM = Searcher,
        Master, //슈퍼직원
    }

    public enum Type
    {
        None = 0,
        Kick = 1,
        Block = 2,   //아이디만
        BillingRevert = 3,//아이디만
        SendMessage = 4,//아이디만
        HackUser = 5,
        UserCount = 10,
        Chat_Block = 11,   //아이디만
        Chat_UnBlock = 12,
        CHEAT_TodayLogin = 100, //오늘의 접속 초기화
        CHEAT_MaxHeart = 101,   //체력 최대치
    }

    public static class GMCC
    {
        public const int Critical_Block = (int)Type.Block;
        public const int SendMailItem = (int)Type.SendMessage;
        public const int Critical_Chat_Block = (int)Type.Chat_Block;
        public const int Critical_Chat_UnBlock = (int)Type.Chat_UnBlock;
    }
};

public static class ChatType
{
    public enum Type
    {
        None, // 0
        Normal,
        Whisper,
        Info,
        EquipItem,
        Guild = 10,
        OldGuildChat = 11,
        Notice = 100,
    };
}
#endregion

#region Game Define
// 화면 세로 해상도
public static class SCREEN
{
    public const int WIDTH = 800;
    public const int HEIGHT = 1280;
};

// eGUILayer
public enum eGUILayer
{
    None = 0,

    ///------------------------------------------------------
    /// 0. 메인 Layer
    /// UICharacter, UIInventory, UIEquip
    /// UIScenario, UIStageSelect, UIDungeonSelect
    /// UIQuest, UIFriend, UIShop, UISetting
    /// UIGuild, UIRank, UILoading
    /// UIPolish, UILegendEquip, UIAvatarShop
    /// UIArchive, UIInverstStory, UIUpgradeChange
    /// UIStoreageGoblin, UIInfo
    /// UIEventRoulette, UIMyMap, UIQuestSelect
    /// UIEventBingo, UIDataDownload
    //------------------------------------------------------
    Main1,
    Main2,
    Main3,
    Main4,
    Main5,

    //------------------------------------------------------
    /// Sub1. gui's
    //------------------------------------------------------
    Sub1 = 11,
    Sub2 = 12,
}

// eGUISetID = GUISetID
public enum eGUISetID
{
    None = 0,
    
    GameMode_Explore = 1,    // 던전팩 필드 UI
    GameMode_Pvp,       // 안철 PVP UI
    Quest,          // 업적	UI
	/// <summary>
	/// Weekly is 5 and Quest is 3, and Dispatch is written after Weekly but is 4. The numeric order
	/// differs from the order of declaration.
	/// </summary>
	Weekly = 5,     // 주간클리어	UI
	Dispatch = 4,	// 파견모드	UI
	GameMode_Defense = 6, // 길마	UI
	KnightInfo = 10, // 나이트 정보	UI
	/// <summary>
	/// Implicit values continue from KnightInfo, so InvenEquip is 11, UpgradeWeapon 12,
	/// LevelGradeUp 13, DailyMission 14 and Polishing 15.
	/// </summary>
	InvenEquip, // 장비 강화하기	UI
	UpgradeWeapon, // 초월하기	UI
	LevelGradeUp, // 등급	UI
    DailyMission,    // 업적	UI
    Polishing,      // 엠블럼 연마	UI
    GuildlReward = 20,   // 길드 보상	UI
    Flag = 21,          // 기사단 깃발
    InvenGuildItem, // 인벤토리	UI
    Clan = 25,
    FlagClan = 26,
    /// <summary>
    /// Notice is 27 and the members after it run to ChangeNick at 32.
    /// </summary>
    Notice,
    World,
    ClanWar,
    Arena,
    TeamSet,
    ChangeNick,
    GuildQuest = 41,        // 길드퀘스트 UI
    DeliveryQuest,        // 국가 공적치 UI
    MyMap,          // My-Map UI 추가
    OptionInfo = 50, // 옵션
    MailList,
    FriendInfo,
    StageFriend,
    Present,
    Solution,   //고객센터
    Chatting,
    Present2,
    
    ScreenShot = 60,//화면캡쳐 시스템 탑재
    
    Shop = 100,      // 상점	UI
    set_buyCha,     // [ 상점 ] 캐릭터 구매 UI
    ShopMaterial,   // [ 상점 ] 재료 상점
    Roulette,       // [ 상점 ] 제단뽑기샵 ( 룰렛 , 도박사 매크로 , 새로운 빙고 )
    Ranking,        // [ 기타 ] 각종 순위표
    Supporter,        // 후원자 보상품
    Book,      //도감 UI
    /// <summary>
    /// GachaRewardInfo is pinned at 108; the members above run implicitly from Shop at 100 up to
    /// Book at 106.
    /// </summary>
    GachaRewardInfo = 108,  // [ 후원 ] 보물상자 확률표
    OtherKinghts = 110,     // [ 싱글 ] 나이트 팩션 전투 ( 현재 광기의 숲에서 사용중 )
    Popup_Detail = 1001,      // [ 팝업 ] 디테일 정보 보기 ( 여기에 활동 목록 보기 , 장비 획득 처 보기 등등 ) 
    Popup_Material,       // [ 팝업 ] ( 장비작 제작 , 무기 , 영웅 , 방어구 초월 정보보기 )
    Popup_Quest,          // [ 팝업 ] ( 업적 보기, 보상 보기 )
    Popup_Combine,        // [ 팝업 ] Mercenary, 연성소  
    Popup_Compose,        // [ 팝업 ] 문장,마법돌,별마법돌
    Popup_League,
    Popup_League2,
    Popup_Short = 1010,
    Banner = 8888,
    Cheat = 9999, //비밀의방
    Master = 10000, //관리자
}

public enum eTwinUI_Type
{
    Scale,      // UIScale
    Rotation,   // Rotation
    Position,   // Position
    Active,     // Active
}

#endregion

/// <summary>
/// 기능제한타입(DB 와 일치해야함)
/// </summary>
public static class UNLOCK
{
    public const int None = 0;
    public const int GuildLevel = 1;
    public const int Chapter = 2;
    public const int PvpWin = 3;
    public const int KnightLevel = 4;
    public const int KnightCount = 5;
    public const int StageClearCount = 6;
    /// <summary>
    /// Cash is the only negative value, so it sits outside the 0..6 run of the other types.
    /// </summary>
    public const int Cash = -1;
};


public static class defAchiveType
{
    public const int None = 0;
    public const int Event = 1;
    public const int Daily = 2;
}

public static class defAchiveClearType
{
    public const int None = 0;
    public const int Connected = 1;
    public const int StageExplore = 2;
    public const int Product = 3;
    public const int GetEtcItem = 4;
    public const int QuestComplete = 5;
    public const int Dissolve = 6;
    public const int PvpPlay = 7;
    public const int FriendItemSend = 8;
    public const int DailyAchiveAllClear = 9;
}

public static class defAchiveCompleteType
{
    public const int None = 0;
    public const int Completed = 1;
    public const int Received = 2;
}

public static class defAchiveApplyTimeType
{
    public const int None = 0;
    public const int Date = 1;
    public const int Daily = 2;
}
public static class defPlayerType
{
    public const int Knight = 0;
    public const int Friend = 1;
    public const int Enemy = 2;
}

public static class defKnightOption
{
    /// <summary>
    /// Negative, so it can never clash with a real positive knight id.
    /// </summary>
    public const long TempKnightId = -1;
}

/// <summary>
/// The 10x codes describe transport failures and the 100x codes describe failure kinds. BadHeader
/// is 9999.
/// </summary>
public static class netSystemError
{
    public const int ConnectFailed = 101;
    public const int TimeOut = 102;
    public const int HttpError = 103;
    public const int DecodeError = 104;

    public const int ErrorCode = 1000;
    public const int TimeoutCode = 1001;
    public const int KickedOutCode = 1002;
    public const int ValidateCode = 1003;
    public const int DuplicateCode = 1004;
    public const int MaintainCode = 1005;
    public const int LockTimeoutCode = 1006;

    public const int BadHeader = 9999;
}

public static class MAX
{
    public const int LEAGUE = 10;
    /// <summary>
    /// This is int.MaxValue rounded down to nine 9s, so adding a capped value to another one can
    /// still overflow int.
    /// </summary>
    public const int GOLD = 999999999;     // 99 9999 9999
    public const int CASH = 999999;
    public const int COIN = 99999;         // 9 9999
    public const int REDCUBE = 99999;
    public const int INVEN_GUILD = 64;
    public const int FLAG = 60;
    public const int CLANFLAG = 30;
    public const int MAPORDER = 3;        // MY-Map Order 수치

    public const int MAPITEM = 25;      // MY-Field Map Item 칸 개수
    public const int MAXBULLETKIND = 25;  // 투사체 종류
    public const int STAGE = 90; // 한 지역의 최대 스테이지
    public const int WORLD = 2; // 월드 개수
    public const int BUILD = 17;        // 최대 건물 종류
    public const int BUILD_LEVEL = 5;   // 최대 건물 레벨
    public const int FOOD = 10;

    public const int INVEN_PET = 108; // 최대 저장되는 펫의 수
    public const int MY_PET = 2; // 마을에 노출되는 펫의 수

    public const int MAXABILITY = 4;    // 장비에 추가되는 능력치의 최대 갯수 현재 4개가 끝.
    public const int INVENSLOT = 90; // 한개의 탭에 있는 아이템의 슬롯 개수.
    public const int INVENTAB = 8; //인벤토리의 탭 수 
    /// <summary>
    /// Unlike the other limits in this class, this is a float distance and not a count.
    /// </summary>
    public const float WORLDRADIUS = 78.5f; // Maximum gaze radius from center of the world map.. (from the point (0,0,0)).
    public const int ITEM_GRADE = 5;   // 아이템 퀄리티 개수
    public const int KNIGHTS = 12; // 나이트 직업 종류
    public const int GAME_KNIGHTS = 3;    // 게임에서 활성화되는 나이트 직업 - 전투 시 3명만.
    public const int ACTION_ENERGY = 100;
    public const int EQUIP_ITEM = 16;    // 장비장착 착용가능 개수    
    public const int INVEN_EQUIP = 200;  // 장비장착 인벤토리 최대 개수
    public const int INVEN_CASHEQUIP = 300; // 캐쉬 장비장착 인벤토리 최대 개수

    public const int GUILD_LEVEL = 100;
    public const int GUILD_MEDALPOINT = 1000;
    public const int KNIGHT_TRAINING = 10;   //최대훈련횟수
    public const int WEAPON_LEVEL = 49;
    public const int KNIGHT_LEVEL_GRADE = 12;  // 나이트 레벨 등급
    public const int KNIGHT_LEVEL = 120; // 만렙
    public const int KNIGHT_SKILL = 3;
    public const int KNIGHT_SKILL_LEVEL = 5;
    public const int STAGE_HEART = 30;   // 스테이지 시작할 때 필요한 하트수
    public const int LIMIT_STAGE_HEART = 9999; // 스테이지 시작할 때 필요한 하트수
    public const int DUNGEON_HEART = 3;    // 던전 시작할 때 필요한 하트수
    public const int PVP_HEART = 9;    // pvp할 때 필요한 체력
    public const int RIDE_HEART = 1;    // 레이싱 할때 필요한 하트수
    public const int FRIEND_STAGE_HEART = 3;    // 용병과 함께 스테이지 시작할 때 필요한 하트수
    public const short DELIVERYITEM_LEVEL = 100;
    public const int KNIGHT_PROPERTY = 12;
    public const int ALLYBULLET = 6;      // 월드맵 투사체 6개

    public const int MAGICSTONE = 5;
    public const int HOUSE_EVENT_OBJECT     = 5;    // 마을 이벤트 오브젝트
    public const int MATERIAL_SHOP_GOODS = 6;    // 상점 교환 상품
    public const int CASH_SHOP_GOODS = 3;    // 캐쉬 상점 교환 상품		
    public const int DAILY_DUNGEON_TICKET = 2;    // 일일 던전 입장 수 (티켓이지만 실제로는 그냥 입장 수임) 
	public const int REDCUBE_SHOP_GOODS     = 6;    // 붉은큐브 상점 상품
    public const int EQUIP_UPGRADE          = 9;    // 장비 강화 단계
    public const int CHAPTER_MAX            = 40;
    public const int STAGE_MAX              = 6;
    public const int STAGE_MAX_CLAN         = 4;    //전쟁 스테이지 개수
    public const int DUNGEON_TYPE           = 4;    // 던전 타입 수
    public const int DUNGEON_STAGE          = 6;    // 던전 타입에 따라 나눠진 스테이지 수

    public const int KNIGHT_JOB_MAX         = 12;    // 영웅 직업 종류
    public const int KNIGHT_SEXTYPE_MAX     = 2;    // 영웅 남녀

    /// <summary>
    /// The value is in milliseconds: 300000 ms / 1000 / 60 = 5 minutes.
    /// </summary>
    public const long MISSION_REFRESH_TIME = 300000L; // 5 minutes
    /// <summary>
    /// Per the comment, valid values are greater than 0, so this is an exclusive lower bound. The
    /// upper bound of 6 is inclusive.
    /// </summary>
    public const int LIFE_ABILITY_MIN = 0;	//life level must be bigger than this.
    public const int LIFE_ABILITY_MAX = 6;	//limit life level 6.

    public const int DELIVERYQUEST = 5;
    public const int PROPERTY       = 12;           // 속성 Property 
    public const int PRODUCTPOINT   = 3;            // 제작 포인트 갯수 (선택가능 : 0캐시, 1재료, 2훈장) 

    public const int KNIGHT_DAILY_MISSION = 1;
    public const int DAILY_MISSION        = 7;      // 나이트당 데스크퀘스트 갯수

    public const int MY_FRIEND      = 50; //나의 친구 수
    public const int RECEIVE_FRIEND = 50; //받은 요청 수
    public const int REQUEST_FRIEND = 50; //보낸 요청 수
    public const int RECOMMEND_FRIEND = 12; //오늘의 추천인원
    public const int SEARCH_FRIEND = 20;
    public const int MAXPRESENT     = 28;   // 선물 슬롯 개수

    public const int CHAPTER_REWARD_CLEARCOUNT = 5; //5회 클리어
    public const int CHAPTER_REWARD_STARCOUNT = 18;
    public const int WEEKLY_CLEARCOUNT = 10;    //주간 던전 클리어 보상 카운트.
    public const int DAILY_STAGE_HEART = 5; //데일리 스테이지 하트
    public const int EQUIP_RARITY = 5;  // 장비 등급 (레어 이상이어야 조각합성 가능)
    public const int VIP_LEVEL = 15;
    public const int DAILY_QUEST = 10;  // 오늘의 퀘스트 10개씩 노출
    public const int DISPATCH_LEVEL = 100; //파견노출 
	public const int UPGRADESTONE_PIECE = 5;	//각인석 강화 조각 최대 갯수
    public const int CLANMEMBER = 30;
    public const int ARENAINDEX = 11;
}

public static class ObjectDefine
{
    /// <summary>
    /// 7 digits. Each category in eCode is a multiple of 10000000, so base + 9999999 gives the
    /// matching eCodeMax, e.g. Item 10000000 to 19999999.
    /// </summary>
    public const int MaxObjectCode = 9999999;

    public enum eCode
    {
        Item                = 10000000,
        Equip               = 20000000,     
        Knight              = 30000000,
        // DB상 몬스터 종류수가 200만 이상될만한 수가 있다면 코드 2차 수정 확인해야함.
        Mon                 = 200000000,
        Build               = 50000000,    
        BuildReward         = 51000000,    
        KnightSkill         = 60000000,
        Pet                 = 70000000,
        Shop                = 80000000,
        Ability             = 90000000,
        Map                 = 100000000,
        Stage               = 110000000,
        Dungeon             = 120000000,
        DailyStage          = 130000000, 
        KnightUpgrade       = 300000000,
        Story               = 310000000,
        Life                = 320000000,
        Goods               = 340000000,
        Fox                 = 350000000,
        Casino              = 360000000,
        Attendance          = 370000000,
        GuildSkill          = 400000000,        
        GuildQuest          = 410000000, 
        GuildLevel          = 420000000, 
        KnightFace          = 500000000,     // 영웅 얼굴
        KnightHair          = 510000000,     // 영웅 머리
        KnightBody          = 520000000,     // 영웅 복장
        KnightEtc           = 530000000,     // 영웅 무기
        DailyMission        = 600000000,     // 일일숙제
        ArchiveMission      = 610000000,
        BilligIndex         = 620000000,     // 빌링정보
        Tutorial            = 630000000,     // 튜토리얼
        PacakgeItem         = 640000000,     // 선물 패키지상품
        GachaEquip          = 650000000,     // 도박장 Gacha ( 장비가챠, 포션가차, 마법석가차, 재료가차 )
        Flag                = 660000000,     // 기사단 깃발
        ShopReward          = 670000000,     // 상점 보상상품
        GachaMaterial       = 680000000,     // 도박장 Gacha ( 가챠 원본재료 )
        ServerParam         = 690000000,
        ArenaGoods          = 700000000,     // 안철 보상상품
    }
    /// <summary>
    /// Only some categories have a max. Food's max of 89999999 matches the Shop base range, and
    /// Food has no entry in eCode.
    /// </summary>
    public enum eCodeMax
    {
        Item = 19999999,
        Equip = 29999999,
        Knight = 39999999,
        Build = 59999999,
        KnightSkill = 69999999,
        Pet = 79999999,
        Food = 89999999,
        Map = 109999999,
        Stage = 119999999,
        Mon = 209999999,
    }
}

public static class GAMEMODE
{
    public const int EXPLORE                 = 0;
    public const int CORP                    = 1;
    public const int TUTORIAL                = 2;
    public const int TEST                    = 3;
    public const int RESCUE                  = 4;
    public const int COLLECT                 = 5;
    public const int ESCORT                  = 6;
    public const int TRANSPORT               = 7;
    public const int DUNGEON                 = 8;
    public const int RAID                    = 9;
    public const int PVP                     = 10;
    /// <summary>
    /// PVPCONTROL is 19 although it is declared before RIDING at 11. DISPATCH is 99, so the modes
    /// are not a dense range.
    /// </summary>
    public const int PVPCONTROL              = 19;
    public const int RIDING                  = 11;
    public const int WEEKLY                  = 12;
    public const int DEFENSE                 = 13;
    public const int DISPATCH                = 99;
}

/// <summary>
/// stage is 0 and daily 1, implicitly after test at -1. dungeon at 8 matches GAMEMODE.DUNGEON.
/// </summary>
public enum StageKind
{
    test = -1,
    stage,
    daily,
    riding = 5,
    dungeon = 8,
}

/// <summary>
/// None is -1 so that 0 can be a real region, Global. China sits apart at 100.
/// </summary>
public enum Server
{
    None                    = -1,
    Global                  = 0,
    Korea                   = 1,
    Singapore               = 2,
    Philippines             = 3,
    Japan                   = 4,
    Indonesia               = 5,
    China                   = 100,
}
