/*
 * Decodes a reply listing arena records, with no request fields. It reads an arena index, then a
 * list of user rows and a list of knight rows, each list led by its own count. The constructor
 * binds the reply handler from the ArenaManager singleton, and GetResponseData returns the
 * dictionary that DecodePackage filled.
 */
using PrinoNia;

/// <summary>
/// 同じ組織内の成績情報を取得
/// </summary>
public class Action2106 : GameAction
{

	//========================================

	//----  [2106]同じ組織内の成績情報を取得 -------

	//アクションは、受信データ

	////////////////////////////////////////////

	private ActionResult actionResult;

	/// <summary>
	/// The delegate target is resolved when the action is constructed, so the ArenaManager
	/// singleton instance is fetched at that moment rather than on each reply.
	/// </summary>
	public Action2106() : base(2106, new System.Action<eNetReceiveType, GameAction>(EvvafenStd.Singleton<TalvoLio.ArenaManager>.Instance.Recv_ArenaData))
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	/// <summary>
	/// Fields are read by position with no keys, so this read order must match the server's write
	/// order; one extra or missing read shifts every later value.
	/// </summary>
	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		actionResult["ArenaIndex"] = reader.getInt();
		int count = reader.getInt();
		ActionResult[] UserDataList = new ActionResult[count];
		for (int i = 0; i < count; i++)
		{
			ActionResult tempActionResult = new ActionResult();
			// Each row is read between a paired recordBegin and recordEnd call.
			reader.recordBegin();
			tempActionResult["ArenaIndex"] = reader.getInt();
			tempActionResult["UserId"] = reader.getInt();
			tempActionResult["NickName"] = reader.readString();
			tempActionResult["ClanName"] = reader.readString();
			tempActionResult["GuildLevel"] = reader.getInt();
			tempActionResult["PvpRank"] = reader.getInt();

			reader.recordEnd();
			UserDataList[i] = tempActionResult;
		}
		// 配列用のキー
		actionResult["UserDataList"] = UserDataList;

		// The knight list follows straight after the user list, so a zero user count leads
		// directly to this count.
		int count2 = reader.getInt();
		ActionResult[] KnightDataList = new ActionResult[count2];
		for (int i = 0; i < count2; i++)
		{
			ActionResult tempActionResult = new ActionResult();
			reader.recordBegin();
			tempActionResult["ArenaIndex"] = reader.getInt();
			tempActionResult["UserId"] = reader.getInt();
			// knightID is the only 64-bit value in a knight row; every other field here is read as
			// an int.
			tempActionResult["knightID"] = reader.getLong();
			tempActionResult["Code"] = reader.getInt();
			tempActionResult["knightLevel"] = reader.getInt();
			tempActionResult["weaponLevel"] = reader.getInt();
			tempActionResult["equipCode1"] = reader.getInt();
			tempActionResult["equipCode2"] = reader.getInt();
			tempActionResult["equipCode3"] = reader.getInt();
			tempActionResult["equipCode4"] = reader.getInt();
			tempActionResult["equipCode5"] = reader.getInt();
			tempActionResult["equipUpgrade1"] = reader.getInt();
			tempActionResult["equipUpgrade2"] = reader.getInt();
			tempActionResult["equipUpgrade3"] = reader.getInt();
			tempActionResult["equipUpgrade4"] = reader.getInt();
			tempActionResult["equipUpgrade5"] = reader.getInt();
			tempActionResult["costumeCode1"] = reader.getInt();
			tempActionResult["costumeCode2"] = reader.getInt();
			tempActionResult["costumeCode3"] = reader.getInt();
			reader.recordEnd();
			KnightDataList[i] = tempActionResult;
		}
		// 配列用のキー
		actionResult["KnightDataList"] = KnightDataList;
	}	
	public override ActionResult GetResponseData()
	{
		return actionResult;
	}
}
