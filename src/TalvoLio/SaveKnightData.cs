/*
 * Holds a snapshot of a knight's saved values, copied field by field from a KnightData. Outside
 * code can read every value. Most setters are protected, so only this class and subclasses can
 * change them. enterRaid, updateTime and the three equip codes have private setters, so only this
 * class sets those. actionEnergy and actionChargeTime are public fields that anyone can write.
 */
using UnityEngine;

namespace TalvoLio
{
	public class SaveKnightData
	{
		public long id
		{
			get; protected set;
		}
		public int code
		{
			get; protected set;
		}
		public string name
		{
			get; protected set;
		}
		public int actionType
		{
			get; protected set;
		}
		public int actionEnergy = 0;
		public long actionChargeTime = 0;
		public short level
		{
			get; protected set;
		}
		public int exp
		{
			get; protected set;
		}
		public int levelGrade
		{
			get; protected set;
		}
		public int weaponLevel
		{
			get; protected set;
		}
		public int happyPoint
		{
			get; protected set;
		}
		public string propertyList
		{
			get; protected set;
		}
		public bool missionReward
		{
			get; protected set;
		}
		public bool enterRaid
		{
			get; private set;
		}
		public long updateTime
		{
			get; private set;
		}
		public int equipCode1
		{
			get; private set;
		}
		public int equipCode2
		{
			get; private set;
		}
		public int equipCode3
		{
			get; private set;
		}

		/// <summary>
		/// Leaves every value at its type default: 0, false or null.
		/// </summary>
		public SaveKnightData(){

		}
		/// <summary>
		/// Copies each listed value from copyData. A null copyData throws on the first read.
		/// </summary>
		public SaveKnightData(KnightData copyData)
		{
			id = copyData.id;
			code = copyData.code;
			name = copyData.name;
			actionType = copyData.actionType;
			level = copyData.level;
			exp = copyData.exp;
			actionEnergy = copyData.actionEnergy;
			actionChargeTime = copyData.actionChargeTime;
			levelGrade = copyData.levelGrade;
			weaponLevel = copyData.weaponLevel;
			happyPoint = copyData.happyPoint;
			propertyList = copyData.propertyList;
			missionReward = copyData.missionReward;
			enterRaid = copyData.enterRaid;
			updateTime = copyData.updateTime;
			equipCode1 = copyData.equipCode1;
			equipCode2 = copyData.equipCode2;
			equipCode3 = copyData.equipCode3;
		}
	}
}
