/*
 * Holds a snapshot of one equipped item's fields, copied from a BaseEquipItem; the setters are
 * private, so the values are set only by that copying constructor.
 */
namespace TalvoLio
{
	public class SaveEquipItem
	{
		/// <summary>
		/// Leaves every value at its default.
		/// </summary>
		public SaveEquipItem () {}
		public SaveEquipItem (BaseEquipItem pEquipData)
		{
			id			= pEquipData.id;
			code		= pEquipData.code;
			slotType	= pEquipData.slotType;
			knightCode	= pEquipData.knightCode;
			upgrade		= pEquipData.upgrade;
			param1		= pEquipData.param1;
			updateTime	= pEquipData.updateTime;
			newMark		= pEquipData.newMark;
		}

		public long id { get; private set; }
		public int code { get; private set; }
		public int slotType { get; private set; }
		public int knightCode { get; private set; }
		public int upgrade { get; private set; }
		public int param1 { get; private set; }
		public long updateTime { get; private set; }
		public bool newMark { get; private set; }
	}
}
