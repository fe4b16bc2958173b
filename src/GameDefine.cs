/// <summary>
/// Holds an empty event class plus enums naming user-data save/code values and the item reward
/// type.
/// </summary>
public class GameDefine
{
	public static class EventDefine
	{
	}

	// CUserDataPacket 저장타입 / CUserGameData 코드
	public enum eUserGameDataDef
	{
		SAVE_TYPE_UPDATE = 1,
		CODE_DUNGEON = 2,
		CODE_SHOP_MATERIAL = 5,
		CODE_SHOP_RED_CUBE = 9,
	}

	public enum eReward
	{
		ITEM = TalvoLio.defRewardType.Item,
	}
}
