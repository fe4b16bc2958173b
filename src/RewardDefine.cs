/*
 * Enums and constants that name reward and item types and request codes. Most members take their
 * value from defRewardType or defGuildItemType, so several enums give different names to the same
 * number. The bare numbers share one reqType space with other files, which the comments mark so
 * they do not collide.
 */
using TalvoLio;

// 보상 타입: 모두 defRewardType 값
public enum eRewardType
{
    NONE = defRewardType.None,
    Money = defRewardType.Cash,
    REWARD_TYPE_EQUIP = defRewardType.EquipItem,
    ITEM = defRewardType.Item,
}

public enum eREWARDTYPE
{
    CURRENCY_CASH = defRewardType.Cash,
    EQUIP = defRewardType.EquipItem,
    CLAN_CREATE = 35,   // reqType
}

public enum eREWARD_TYPE
{
    Gold = defRewardType.Gold,
}

public enum eITEM_TYPE
{
    eEQUIP = defRewardType.EquipItem,
}

public enum eItemType
{
    Gold = defRewardType.Gold,
    Coin = defRewardType.Coin,
}

public enum eItemCode
{
    Gold = defRewardType.Gold,
}

public enum ItemType
{
    BREAD = defRewardType.Heart,
    ITEM = defRewardType.Item,
}

public enum MailRewardType
{
    Gold = defRewardType.Gold,
    Gem = defRewardType.Cash,
    Coin = defRewardType.Coin,
    RedCube = defRewardType.RedCube,
}

public static class EGameRewardType
{
    public const int EGRT_MONEY = defRewardType.Gold;
    public const int EGRT_ETC_ITEM = defRewardType.Item;
    public const int EGRT_BUNDLE = defRewardType.PacakgeItem;
    public const int EGRT_SELL_GUILD_ITEM = 21;     // reqType
    public const int EGRT_SHOP_REFRESH = 26;        // reqType
}

// 아이템 종류 (AssetItemData._type)
public enum eITEM
{
    scroll = defGuildItemType.Scroll,
}

public enum GuildItemType
{
    Ore = defGuildItemType.Gold,
    Pet = 15,
}

// CUserRewardPacket.reqType: 번호로 쓰인 값(1~4, 15, 16, 22~25, 28~32, 34, 40~47, 52, 53, 59, 60)과 겹치지 않게
public enum PACKET_CODE
{
    STAGE_CLEAR_REWARD = 5,
    ITEM_DROP = 6,
    PVP_WIN_REWARD = 7,
    PVP_LOSE_REWARD = 8,
}

public static class WEB
{
    public enum PROTOCOL
    {
        USER_EQUIP_COMPOSE = 9,
        /// <summary>
        /// Without their own values these count on from 9: upgrade 10, dissolve 11, extract 12,
        /// sell 13, sell all 14. Dissolve all jumps to 17.
        /// </summary>
        USER_EQUIP_UPGRADE,
        USER_EQUIP_DISSOLVE,
        USER_EQUIP_EXTRACT,
        USER_EQUIP_SELL,
        USER_EQUIP_SELL_ALL,
        USER_EQUIP_DISSOLVE_ALL = 17,
    }
}

public enum ITEM_SRC
{
    FAILED_STAGE = 18,
}

public enum eCASH_FLOW
{
    ADD_CARGO_WEAPON_STORAGE = 20,
}

public enum eRewardLogType
{
    CASINO = 27,
}

public enum eCreateRewardType
{
    UnLockFlag = 37,    // 33 은 NetItem.ePacketType.PURCHASE_SCROLL
}
