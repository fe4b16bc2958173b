/*
 * Sends a knight change request with request type, knight code, an int, a long and a string. It
 * decodes those five values sent back, then a counted list of knight rows under Children_1, for
 * NetKnight.Recv_UpdateKnight.
 */
using PrinoNia;

/// <summary>
/// ナイト情報変更リクエスト
/// </summary>
public class Action4103 : GameAction
{

	//========================================

	//----  [4103]ナイト情報変更リクエスト -------

	//アクションは、受信データ

	////////////////////////////////////////////

	private ActionResult actionResult;

	public Action4103() : base(4103, new System.Action<eNetReceiveType, GameAction>(PrinoNia.NetKnight.Recv_UpdateKnight))
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("ReqType", actionParam.Get<int>("ReqType"));
		writer.writeInt32("KnightCode", actionParam.Get<int>("KnightCode"));
		writer.writeInt32("IntParam", actionParam.Get<int>("IntParam"));
		writer.writeInt64("LongParam", actionParam.Get<long>("LongParam"));
		writer.writeString("StrParam", actionParam.Get<string>("StrParam"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		// The five returned fields are read in the same order they were written in SendParameter.
		actionResult["ReqType"] = reader.getInt();
		actionResult["KnightCode"] = reader.getInt();
		actionResult["IntParam"] = reader.getInt();
		actionResult["LongParam"] = reader.getLong();
		actionResult["StrParam"] = reader.readString();
		// Each row below is sixteen fields read in a fixed order; a zero count gives an empty
		// array.
		int count = reader.getInt();
		ActionResult[] Children_1 = new ActionResult[count];
		for (int i = 0; i < count; i++)
		{
			ActionResult tempActionResult = new ActionResult();
			reader.recordBegin();
			tempActionResult["knightID"] = reader.getLong();
			tempActionResult["Code"] = reader.getInt();
			tempActionResult["Name"] = reader.readString();
			tempActionResult["ActionType"] = reader.getInt();
			// Level and ActionEnergy are read as shorts, the only 16-bit fields in the row, so
			// changing their width would misalign everything after them.
			tempActionResult["Level"] = reader.getShort();
			tempActionResult["ActionEnergy"] = reader.getShort();
			tempActionResult["ActionChargeTime"] = reader.getLong();
			tempActionResult["LevelGrade"] = reader.getInt();
			tempActionResult["WeaponLevel"] = reader.getInt();
			// PropertyList arrives as one string, not as a nested record list.
			tempActionResult["PropertyList"] = reader.readString();
			// Each flag byte becomes true for any non-zero value and false only for zero; a byte
			// of 2, for example, reads as true.
			tempActionResult["MissionReward"] = reader.getByte() != 0 ? true : false;
			tempActionResult["EnterRaid"] = reader.getByte() != 0 ? true : false;
			tempActionResult["UpdateTime"] = reader.getLong();
			tempActionResult["EquipCode1"] = reader.getInt();
			tempActionResult["EquipCode2"] = reader.getInt();
			tempActionResult["EquipCode3"] = reader.getInt();
			reader.recordEnd();
			Children_1[i] = tempActionResult;
		}
		// 配列用のキー
		actionResult["Children_1"] = Children_1;
	}	
	public override ActionResult GetResponseData()
	{
		return actionResult;
	}
}
