/*
 * Builds the default table of monster definitions. Each definition is one AssetMonData created
 * from a fixed list of stats and handed to the generic AssetHelper store. RegistData is the single
 * entry point: it turns the nineteen arguments into an AssetMonData and passes it to base.Add with
 * three keys, the ID, the code and the index, returning Add's result. RegistryDefaultData makes
 * one RegistData call per monster, in blocks: plain numbered enemies, flying enemies, dark-beam
 * and snail enemies, dungeon enemies and money enemies. The class holds no state of its own; the
 * registered entries live in the base helper.
 */
using UnityEngine;

using GameAsset;

namespace GameAsset
{
	/// <summary>
	/// Specialises AssetHelper for AssetMonData. It adds a typed registration method whose
	/// arguments spell out every stat, and it overrides RegistryDefaultData to fill the store with
	/// the built-in monster rows. Lookups and storage come from the base class; this class only
	/// decides what goes in and under which ID, code and index.
	/// </summary>
	public class AssetMonData_Helper : AssetHelper<AssetMonData>
	{
		/// <summary>
		/// Adds no setup of its own. The store starts with whatever the base constructor leaves in
		/// it, and no monster is registered until RegistryDefaultData runs.
		/// </summary>
		public AssetMonData_Helper()
		{
		}
		
		/// <summary>
		/// Registers one monster. The parameters come in this fixed order: ID, code, index, monster
		/// type, attack range, hp, attack, defence, size, the four attribute values (melee, gun,
		/// range, magic), bullet kind, bullet level, bullet index, resource name, then the extra
		/// bullet index and extra bullet kind. Most stats are short, so every row in
		/// RegistryDefaultData passes small integer literals or constants that fit in a short. The
		/// method gives back whatever bool base.Add returns for the new entry.
		/// </summary>
		public bool RegistData(int ID, int _code, short _index, int _monType, short _atkRange, short _hp, short _atk, short _def, short _size, short _attribute_melee, short _attribute_gun, short _attribute_range, short _attribute_magic, short _bulletKind, int _bulletLevel, short _bulletIndex, string _resName, int _bulletIndex_extra, int _bulletKind_extra)
		{
			// The AssetMonData constructor takes the same nineteen values in the same order as
			// this method. If a field is added, removed or moved, change this method, the
			// constructor and every row in RegistryDefaultData together, because the arguments are
			// positional and a shift would still compile whenever the neighbouring types match.
			AssetMonData assetData = new AssetMonData(ID, _code, _index, _monType, _atkRange, _hp, _atk, _def, _size, _attribute_melee, _attribute_gun, _attribute_range, _attribute_magic, _bulletKind, _bulletLevel, _bulletIndex, _resName, _bulletIndex_extra, _bulletKind_extra);
			// ID, code and index are passed again as separate keys next to the data object, so
			// base.Add can register the entry under all three. The bool result is returned
			// unchanged to the caller.
			return base.Add(ID, _code, _index, assetData);
		}
		
		/// <summary>
		/// Fills the store with the built-in monster rows by calling RegistData once per row, in
		/// the order written. No call checks the bool that RegistData returns, so the method
		/// carries on whether or not a row was accepted. For every row from 10000 to 11115 the ID
		/// is 10000 plus the index and the code is 200000000 plus the index. The dungeon and money
		/// rows use a different rule, described where they start.
		/// </summary>
		public override void RegistryDefaultData()
		{
			// Worked example of the argument order: ID 10000, code 200000000, index 0, type
			// NormalMon, attack range MON_ATK_RANGE_0, hp 10, attack MON0_ATK, defence MON0_DEF,
			// size 6, attributes melee 0, gun -10, range 0, magic 0, bullet kind 0, bullet level
			// 1, bullet index 0, resource "enemy0", extra bullet index -1, extra bullet kind 0.
			// Every plain enemy row shares the type, attack range, attack, defence, size, bullet
			// kind, bullet level and the -1/0 extra pair; the rows differ in hp, attributes,
			// bullet index and name.
			RegistData(10000, 200000000, 0, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 10, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, -10, 0, 0, 0, 1, 0, "enemy0", -1, 0);
			// Indices 0 to 7 use hp 10. Each of these rows sets exactly one of the four attribute
			// values to -10 and leaves the other three at 0; which slot gets the -10 changes from
			// row to row. The bullet index equals the index and the resource name is "enemy"
			// followed by the index.
			RegistData(10001, 200000001, 1, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 10, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, -10, 0, 0, 0, 1, 1, "enemy1", -1, 0);
			RegistData(10002, 200000002, 2, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 10, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 0, 0, 0, 0, 1, 2, "enemy2", -1, 0);
			RegistData(10003, 200000003, 3, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 10, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, -10, 0, 0, 0, 1, 3, "enemy3", -1, 0);
			RegistData(10004, 200000004, 4, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 10, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, -10, 0, 0, 1, 4, "enemy4", -1, 0);
			RegistData(10005, 200000005, 5, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 10, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 0, 0, 0, 0, 1, 5, "enemy5", -1, 0);
			RegistData(10006, 200000006, 6, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 10, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, -10, 0, 0, 1, 6, "enemy6", -1, 0);
			RegistData(10007, 200000007, 7, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 10, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, -10, 0, 0, 0, 1, 7, "enemy7", -1, 0);
			// From index 8 the hp rises to 15. The rows up to index 23 keep the pattern of a
			// single -10 attribute; for example 10008 puts -10 in the melee slot and 10009 puts it
			// in the range slot.
			RegistData(10008, 200000008, 8, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 0, 0, 0, 0, 1, 8, "enemy8", -1, 0);
			RegistData(10009, 200000009, 9, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, -10, 0, 0, 1, 9, "enemy9", -1, 0);
			RegistData(10010, 200000010, 10, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, -10, 0, 1, 10, "enemy10", -1, 0);
			RegistData(10011, 200000011, 11, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 0, 0, 0, 0, 1, 11, "enemy11", -1, 0);
			RegistData(10012, 200000012, 12, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, -10, 0, 1, 12, "enemy12", -1, 0);
			RegistData(10013, 200000013, 13, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, -10, 0, 0, 1, 13, "enemy13", -1, 0);
			RegistData(10014, 200000014, 14, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, -10, 0, 1, 14, "enemy14", -1, 0);
			RegistData(10015, 200000015, 15, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, -10, 0, 1, 15, "enemy15", -1, 0);
			RegistData(10016, 200000016, 16, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, -10, 0, 1, 16, "enemy16", -1, 0);
			RegistData(10017, 200000017, 17, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, -10, 0, 0, 1, 17, "enemy17", -1, 0);
			RegistData(10018, 200000018, 18, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, -10, 0, 1, 18, "enemy18", -1, 0);
			RegistData(10019, 200000019, 19, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, -10, 0, 0, 0, 1, 19, "enemy19", -1, 0);
			RegistData(10020, 200000020, 20, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, -10, 0, 0, 1, 20, "enemy20", -1, 0);
			RegistData(10021, 200000021, 21, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, -10, 0, 0, 0, 1, 21, "enemy21", -1, 0);
			RegistData(10022, 200000022, 22, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 0, 0, 0, 0, 1, 22, "enemy22", -1, 0);
			RegistData(10023, 200000023, 23, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 0, 0, 0, 0, 1, 23, "enemy23", -1, 0);
			// Index 24 breaks the -10 pattern: all four attribute values are 5. No row is
			// registered for indices 25 to 29, so there are no IDs 10025 to 10029 or codes
			// 200000025 to 200000029.
			RegistData(10024, 200000024, 24, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, 5, 5, 5, 0, 1, 24, "enemy24", -1, 0);
			// Indices 30 to 39 use hp 20. Rows 30 to 33 each set one attribute to 50 and the rest
			// to 0, in the slot order melee, range, gun, magic, so 10030 has melee 50 and 10031
			// has range 50.
			RegistData(10030, 200000030, 30, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 20, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 50, 0, 0, 0, 0, 1, 30, "enemy30", -1, 0);
			RegistData(10031, 200000031, 31, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 20, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 50, 0, 0, 1, 31, "enemy31", -1, 0);
			RegistData(10032, 200000032, 32, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 20, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 50, 0, 0, 0, 1, 32, "enemy32", -1, 0);
			RegistData(10033, 200000033, 33, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 20, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, 50, 0, 1, 33, "enemy33", -1, 0);
			// Rows 34 to 37 copy the attribute pattern of rows 30 to 33 and also reuse their
			// bullet indices 30 to 33, so here the bullet index no longer equals the index. For
			// example, 10034 has index 34 but bullet index 30 and melee 50, the same as 10030.
			RegistData(10034, 200000034, 34, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 20, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 50, 0, 0, 0, 0, 1, 30, "enemy34", -1, 0);
			RegistData(10035, 200000035, 35, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 20, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 50, 0, 0, 1, 31, "enemy35", -1, 0);
			RegistData(10036, 200000036, 36, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 20, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 50, 0, 0, 0, 1, 32, "enemy36", -1, 0);
			RegistData(10037, 200000037, 37, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 20, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, 50, 0, 1, 33, "enemy37", -1, 0);
			// Rows 38 and 39 set all four attributes to 20 and are identical apart from ID, code,
			// index, bullet index and resource name.
			RegistData(10038, 200000038, 38, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 20, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 20, 20, 20, 20, 0, 1, 38, "enemy38", -1, 0);
			RegistData(10039, 200000039, 39, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 20, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 20, 20, 20, 20, 0, 1, 39, "enemy39", -1, 0);
			
			// A second block repeats the first block's stats with 100 added to ID, code and index:
			// 10100 has code 200000100 and index 100. The bullet index is not offset; it drops the
			// hundreds and goes back to 0 to 39, so 10100 uses bullet index 0 like 10000. The
			// resource name still follows the index, giving "enemy100".
			RegistData(10100, 200000100, 100, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 10, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, -10, 0, 0, 0, 1, 0, "enemy100", -1, 0);
			RegistData(10101, 200000101, 101, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 10, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, -10, 0, 0, 0, 1, 1, "enemy101", -1, 0);
			RegistData(10102, 200000102, 102, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 10, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 0, 0, 0, 0, 1, 2, "enemy102", -1, 0);
			RegistData(10103, 200000103, 103, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 10, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, -10, 0, 0, 0, 1, 3, "enemy103", -1, 0);
			RegistData(10104, 200000104, 104, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 10, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, -10, 0, 0, 1, 4, "enemy104", -1, 0);
			RegistData(10105, 200000105, 105, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 10, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 0, 0, 0, 0, 1, 5, "enemy105", -1, 0);
			RegistData(10106, 200000106, 106, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 10, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, -10, 0, 0, 1, 6, "enemy106", -1, 0);
			RegistData(10107, 200000107, 107, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 10, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, -10, 0, 0, 0, 1, 7, "enemy107", -1, 0);
			// As in the first block, hp becomes 15 from index 108, and the attribute slot holding
			// -10 follows the same sequence as rows 10008 onward.
			RegistData(10108, 200000108, 108, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 0, 0, 0, 0, 1, 8, "enemy108", -1, 0);
			RegistData(10109, 200000109, 109, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, -10, 0, 0, 1, 9, "enemy109", -1, 0);
			RegistData(10110, 200000110, 110, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, -10, 0, 1, 10, "enemy110", -1, 0);
			RegistData(10111, 200000111, 111, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 0, 0, 0, 0, 1, 11, "enemy111", -1, 0);
			RegistData(10112, 200000112, 112, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, -10, 0, 1, 12, "enemy112", -1, 0);
			RegistData(10113, 200000113, 113, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, -10, 0, 0, 1, 13, "enemy113", -1, 0);
			RegistData(10114, 200000114, 114, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, -10, 0, 1, 14, "enemy114", -1, 0);
			RegistData(10115, 200000115, 115, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, -10, 0, 1, 15, "enemy115", -1, 0);
			RegistData(10116, 200000116, 116, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, -10, 0, 1, 16, "enemy116", -1, 0);
			RegistData(10117, 200000117, 117, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, -10, 0, 0, 1, 17, "enemy117", -1, 0);
			RegistData(10118, 200000118, 118, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, -10, 0, 1, 18, "enemy118", -1, 0);
			RegistData(10119, 200000119, 119, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, -10, 0, 0, 0, 1, 19, "enemy119", -1, 0);
			RegistData(10120, 200000120, 120, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, -10, 0, 0, 1, 20, "enemy120", -1, 0);
			RegistData(10121, 200000121, 121, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, -10, 0, 0, 0, 1, 21, "enemy121", -1, 0);
			RegistData(10122, 200000122, 122, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 0, 0, 0, 0, 1, 22, "enemy122", -1, 0);
			RegistData(10123, 200000123, 123, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 0, 0, 0, 0, 1, 23, "enemy123", -1, 0);
			RegistData(10124, 200000124, 124, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, 5, 5, 5, 0, 1, 24, "enemy124", -1, 0);
			// Rows 130 to 139 repeat rows 30 to 39, including the reuse of bullet indices 30 to 33
			// for rows 134 to 137.
			RegistData(10130, 200000130, 130, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 20, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 50, 0, 0, 0, 0, 1, 30, "enemy130", -1, 0);
			RegistData(10131, 200000131, 131, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 20, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 50, 0, 0, 1, 31, "enemy131", -1, 0);
			RegistData(10132, 200000132, 132, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 20, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 50, 0, 0, 0, 1, 32, "enemy132", -1, 0);
			RegistData(10133, 200000133, 133, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 20, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, 50, 0, 1, 33, "enemy133", -1, 0);
			RegistData(10134, 200000134, 134, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 20, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 50, 0, 0, 0, 0, 1, 30, "enemy134", -1, 0);
			RegistData(10135, 200000135, 135, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 20, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 50, 0, 0, 1, 31, "enemy135", -1, 0);
			RegistData(10136, 200000136, 136, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 20, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 50, 0, 0, 0, 1, 32, "enemy136", -1, 0);
			RegistData(10137, 200000137, 137, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 20, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, 50, 0, 1, 33, "enemy137", -1, 0);
			RegistData(10138, 200000138, 138, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 20, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 20, 20, 20, 20, 0, 1, 38, "enemy138", -1, 0);
			RegistData(10139, 200000139, 139, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 20, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 20, 20, 20, 20, 0, 1, 39, "enemy139", -1, 0);
			
			// The third block adds 200 to ID, code and index (10200 has code 200000200 and index
			// 200) and keeps the bullet indices 0 to 39, so every stat except the keys and the
			// name matches the first block.
			RegistData(10200, 200000200, 200, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 10, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, -10, 0, 0, 0, 1, 0, "enemy200", -1, 0);
			RegistData(10201, 200000201, 201, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 10, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, -10, 0, 0, 0, 1, 1, "enemy201", -1, 0);
			RegistData(10202, 200000202, 202, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 10, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 0, 0, 0, 0, 1, 2, "enemy202", -1, 0);
			RegistData(10203, 200000203, 203, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 10, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, -10, 0, 0, 0, 1, 3, "enemy203", -1, 0);
			RegistData(10204, 200000204, 204, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 10, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, -10, 0, 0, 1, 4, "enemy204", -1, 0);
			RegistData(10205, 200000205, 205, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 10, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 0, 0, 0, 0, 1, 5, "enemy205", -1, 0);
			RegistData(10206, 200000206, 206, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 10, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, -10, 0, 0, 1, 6, "enemy206", -1, 0);
			RegistData(10207, 200000207, 207, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 10, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, -10, 0, 0, 0, 1, 7, "enemy207", -1, 0);
			RegistData(10208, 200000208, 208, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 0, 0, 0, 0, 1, 8, "enemy208", -1, 0);
			RegistData(10209, 200000209, 209, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, -10, 0, 0, 1, 9, "enemy209", -1, 0);
			RegistData(10210, 200000210, 210, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, -10, 0, 1, 10, "enemy210", -1, 0);
			RegistData(10211, 200000211, 211, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 0, 0, 0, 0, 1, 11, "enemy211", -1, 0);
			RegistData(10212, 200000212, 212, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, -10, 0, 1, 12, "enemy212", -1, 0);
			RegistData(10213, 200000213, 213, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, -10, 0, 0, 1, 13, "enemy213", -1, 0);
			RegistData(10214, 200000214, 214, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, -10, 0, 1, 14, "enemy214", -1, 0);
			RegistData(10215, 200000215, 215, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, -10, 0, 1, 15, "enemy215", -1, 0);
			RegistData(10216, 200000216, 216, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, -10, 0, 1, 16, "enemy216", -1, 0);
			RegistData(10217, 200000217, 217, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, -10, 0, 0, 1, 17, "enemy217", -1, 0);
			RegistData(10218, 200000218, 218, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, -10, 0, 1, 18, "enemy218", -1, 0);
			RegistData(10219, 200000219, 219, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, -10, 0, 0, 0, 1, 19, "enemy219", -1, 0);
			RegistData(10220, 200000220, 220, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, -10, 0, 0, 1, 20, "enemy220", -1, 0);
			RegistData(10221, 200000221, 221, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, -10, 0, 0, 0, 1, 21, "enemy221", -1, 0);
			RegistData(10222, 200000222, 222, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 0, 0, 0, 0, 1, 22, "enemy222", -1, 0);
			RegistData(10223, 200000223, 223, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 0, 0, 0, 0, 1, 23, "enemy223", -1, 0);
			RegistData(10224, 200000224, 224, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, 5, 5, 5, 0, 1, 24, "enemy224", -1, 0);
			// Rows 230 to 239 repeat the hp 20 block; 234 to 237 again reuse bullet indices 30 to
			// 33.
			RegistData(10230, 200000230, 230, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 20, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 50, 0, 0, 0, 0, 1, 30, "enemy230", -1, 0);
			RegistData(10231, 200000231, 231, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 20, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 50, 0, 0, 1, 31, "enemy231", -1, 0);
			RegistData(10232, 200000232, 232, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 20, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 50, 0, 0, 0, 1, 32, "enemy232", -1, 0);
			RegistData(10233, 200000233, 233, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 20, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, 50, 0, 1, 33, "enemy233", -1, 0);
			RegistData(10234, 200000234, 234, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 20, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 50, 0, 0, 0, 0, 1, 30, "enemy234", -1, 0);
			RegistData(10235, 200000235, 235, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 20, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 50, 0, 0, 1, 31, "enemy235", -1, 0);
			RegistData(10236, 200000236, 236, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 20, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 50, 0, 0, 0, 1, 32, "enemy236", -1, 0);
			RegistData(10237, 200000237, 237, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 20, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, 50, 0, 1, 33, "enemy237", -1, 0);
			RegistData(10238, 200000238, 238, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 20, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 20, 20, 20, 20, 0, 1, 38, "enemy238", -1, 0);
			RegistData(10239, 200000239, 239, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 20, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 20, 20, 20, 20, 0, 1, 39, "enemy239", -1, 0);
			
			// The fourth block adds 300 but stops at index 324: it has no counterpart of rows 30
			// to 39, so IDs 10330 to 10339 are never registered.
			RegistData(10300, 200000300, 300, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 10, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, -10, 0, 0, 0, 1, 0, "enemy300", -1, 0);
			RegistData(10301, 200000301, 301, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 10, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, -10, 0, 0, 0, 1, 1, "enemy301", -1, 0);
			RegistData(10302, 200000302, 302, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 10, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 0, 0, 0, 0, 1, 2, "enemy302", -1, 0);
			RegistData(10303, 200000303, 303, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 10, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, -10, 0, 0, 0, 1, 3, "enemy303", -1, 0);
			RegistData(10304, 200000304, 304, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 10, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, -10, 0, 0, 1, 4, "enemy304", -1, 0);
			RegistData(10305, 200000305, 305, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 10, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 0, 0, 0, 0, 1, 5, "enemy305", -1, 0);
			RegistData(10306, 200000306, 306, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 10, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, -10, 0, 0, 1, 6, "enemy306", -1, 0);
			RegistData(10307, 200000307, 307, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 10, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, -10, 0, 0, 0, 1, 7, "enemy307", -1, 0);
			RegistData(10308, 200000308, 308, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 0, 0, 0, 0, 1, 8, "enemy308", -1, 0);
			RegistData(10309, 200000309, 309, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, -10, 0, 0, 1, 9, "enemy309", -1, 0);
			RegistData(10310, 200000310, 310, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, -10, 0, 1, 10, "enemy310", -1, 0);
			RegistData(10311, 200000311, 311, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 0, 0, 0, 0, 1, 11, "enemy311", -1, 0);
			RegistData(10312, 200000312, 312, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, -10, 0, 1, 12, "enemy312", -1, 0);
			RegistData(10313, 200000313, 313, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, -10, 0, 0, 1, 13, "enemy313", -1, 0);
			RegistData(10314, 200000314, 314, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, -10, 0, 1, 14, "enemy314", -1, 0);
			RegistData(10315, 200000315, 315, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, -10, 0, 1, 15, "enemy315", -1, 0);
			RegistData(10316, 200000316, 316, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, -10, 0, 1, 16, "enemy316", -1, 0);
			RegistData(10317, 200000317, 317, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, -10, 0, 0, 1, 17, "enemy317", -1, 0);
			RegistData(10318, 200000318, 318, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, -10, 0, 1, 18, "enemy318", -1, 0);
			RegistData(10319, 200000319, 319, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, -10, 0, 0, 0, 1, 19, "enemy319", -1, 0);
			RegistData(10320, 200000320, 320, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, -10, 0, 0, 1, 20, "enemy320", -1, 0);
			RegistData(10321, 200000321, 321, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, -10, 0, 0, 0, 1, 21, "enemy321", -1, 0);
			RegistData(10322, 200000322, 322, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 0, 0, 0, 0, 1, 22, "enemy322", -1, 0);
			RegistData(10323, 200000323, 323, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 0, 0, 0, 0, 1, 23, "enemy323", -1, 0);
			RegistData(10324, 200000324, 324, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, 5, 5, 5, 0, 1, 24, "enemy324", -1, 0);

			// The fifth block adds 400 and, unlike the blocks before it, uses hp 15 for every row,
			// including indices 400 to 407 where the earlier blocks use 10. Attributes and bullet
			// indices follow the first block's rows 0 to 24, and like the fourth block it stops at
			// index 424.
			RegistData(10400, 200000400, 400, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, -10, 0, 0, 0, 1, 0, "enemy400", -1, 0);
			RegistData(10401, 200000401, 401, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, -10, 0, 0, 0, 1, 1, "enemy401", -1, 0);
			RegistData(10402, 200000402, 402, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 0, 0, 0, 0, 1, 2, "enemy402", -1, 0);
			RegistData(10403, 200000403, 403, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, -10, 0, 0, 0, 1, 3, "enemy403", -1, 0);
			RegistData(10404, 200000404, 404, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, -10, 0, 0, 1, 4, "enemy404", -1, 0);
			RegistData(10405, 200000405, 405, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 0, 0, 0, 0, 1, 5, "enemy405", -1, 0);
			RegistData(10406, 200000406, 406, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, -10, 0, 0, 1, 6, "enemy406", -1, 0);
			RegistData(10407, 200000407, 407, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, -10, 0, 0, 0, 1, 7, "enemy407", -1, 0);
			RegistData(10408, 200000408, 408, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 0, 0, 0, 0, 1, 8, "enemy408", -1, 0);
			RegistData(10409, 200000409, 409, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, -10, 0, 0, 1, 9, "enemy409", -1, 0);
			RegistData(10410, 200000410, 410, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, -10, 0, 1, 10, "enemy410", -1, 0);
			RegistData(10411, 200000411, 411, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 0, 0, 0, 0, 1, 11, "enemy411", -1, 0);
			RegistData(10412, 200000412, 412, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, -10, 0, 1, 12, "enemy412", -1, 0);
			RegistData(10413, 200000413, 413, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, -10, 0, 0, 1, 13, "enemy413", -1, 0);
			RegistData(10414, 200000414, 414, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, -10, 0, 1, 14, "enemy414", -1, 0);
			RegistData(10415, 200000415, 415, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, -10, 0, 1, 15, "enemy415", -1, 0);
			RegistData(10416, 200000416, 416, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, -10, 0, 1, 16, "enemy416", -1, 0);
			RegistData(10417, 200000417, 417, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, -10, 0, 0, 1, 17, "enemy417", -1, 0);
			RegistData(10418, 200000418, 418, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, -10, 0, 1, 18, "enemy418", -1, 0);
			RegistData(10419, 200000419, 419, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, -10, 0, 0, 0, 1, 19, "enemy419", -1, 0);
			RegistData(10420, 200000420, 420, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, -10, 0, 0, 1, 20, "enemy420", -1, 0);
			RegistData(10421, 200000421, 421, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, -10, 0, 0, 0, 1, 21, "enemy421", -1, 0);
			RegistData(10422, 200000422, 422, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 0, 0, 0, 0, 1, 22, "enemy422", -1, 0);
			RegistData(10423, 200000423, 423, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 0, 0, 0, 0, 1, 23, "enemy423", -1, 0);
			RegistData(10424, 200000424, 424, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, 5, 5, 5, 0, 1, 24, "enemy424", -1, 0);
			
			// Rows 500 to 503 keep the ID and code rules but break the naming rule: the resource
			// names are "flyingEnemy1" to "flyingEnemy4" rather than "enemy" plus the index. All
			// four share bullet index 91 and hp 15, and each sets a single attribute to 5 instead
			// of -10, moving through melee, gun, range and magic in that order.
			RegistData(10500, 200000500, 500, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, 0, 0, 0, 0, 1, 91, "flyingEnemy1", -1, 0);
			RegistData(10501, 200000501, 501, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 5, 0, 0, 0, 1, 91, "flyingEnemy2", -1, 0);
			RegistData(10502, 200000502, 502, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 5, 0, 0, 1, 91, "flyingEnemy3", -1, 0);
			RegistData(10503, 200000503, 503, (int)MonType.NormalMon, MonsterInfo.MON_ATK_RANGE_0, 15, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, 5, 0, 1, 91, "flyingEnemy4", -1, 0);
			
			// 다크빔			
			RegistData(11000, 200001000, 1000, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 5, 5, 5, 100, 1, 5, "enemy1000", 1001, (int)BulletKind.Bullet_Sprite);
			// These DarkBeamMon rows start at ID 11000 (index 1000, code 200001000) and come in
			// repeating blocks of eight that share hp 100, bullet level 1 and the per-position
			// attributes, bullet indices and extra bullet data. Unlike the plain rows, they fill
			// the extra bullet index and kind: the extra index runs 1001 to 1008 within each
			// block, so 11009, the second row of the second block, gets 1002 like 11001.
			RegistData(11001, 200001001, 1001, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 5, 5, 5, 100, 1, 102, "enemy1001", 1002, (int)BulletKind.Bullet_5Gun);
			RegistData(11002, 200001002, 1002, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, 5, -10, 5, 100, 1, 6, "enemy1002", 1003, 0);
			// In the extra bullet kind column, some rows give a BulletKind member and others give
			// the plain numbers 0 or 1. The value is stored as an int either way, so the two forms
			// can share a column without a compile error.
			RegistData(11003, 200001003, 1003, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, -10, 5, 5, 100, 1, 104, "enemy1003", 1004, 1);
			RegistData(11004, 200001004, 1004, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, 5, 5, -10, 100, 1, 105, "enemy1004", 1005, 0);
			// The sixth position in each block differs from its neighbours: bullet kind is 7
			// instead of 100 and the magic attribute is 0 instead of 5, while gun still carries
			// the -10. The rows 11013, 11021, 11029 and 11037 repeat this same exception.
			RegistData(11005, 200001005, 1005, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, -10, 5, 0, 7, 1, 106, "enemy1005", 1006, (int)BulletKind.Bullet_Sprite);
			RegistData(11006, 200001006, 1006, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, 5, 5, -10, 100, 1, 107, "enemy1006", 1007, (int)BulletKind.Bullet_5Gun);
			RegistData(11007, 200001007, 1007, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, 5, -10, 5, 100, 1, 20, "enemy1007", 1008, 0);
			
			// The second block (11008 to 11015) copies the first block position by position. Only
			// the ID, code, index and resource name change. For any row in these blocks the extra
			// bullet index is 1001 plus the row's position within its block of eight: for 11013,
			// (1013 - 1000) mod 8 is 5, which gives 1006, matching 11005.
			RegistData(11008, 200001008, 1008, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 5, 5, 5, 100, 1, 5, "enemy1008", 1001, (int)BulletKind.Bullet_Sprite);
			RegistData(11009, 200001009, 1009, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 5, 5, 5, 100, 1, 102, "enemy1009", 1002, (int)BulletKind.Bullet_5Gun);
			RegistData(11010, 200001010, 1010, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, 5, -10, 5, 100, 1, 6, "enemy1010", 1003, 0);
			RegistData(11011, 200001011, 1011, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, -10, 5, 5, 100, 1, 104, "enemy1011", 1004, 1);
			RegistData(11012, 200001012, 1012, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, 5, 5, -10, 100, 1, 105, "enemy1012", 1005, 0);
			RegistData(11013, 200001013, 1013, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, -10, 5, 0, 7, 1, 106, "enemy1013", 1006, (int)BulletKind.Bullet_Sprite);
			RegistData(11014, 200001014, 1014, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, 5, 5, -10, 100, 1, 107, "enemy1014", 1007, (int)BulletKind.Bullet_5Gun);
			RegistData(11015, 200001015, 1015, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, 5, -10, 5, 100, 1, 20, "enemy1015", 1008, 0);
			
			// The third block, 11016 to 11023, is again a position-by-position copy of the first.
			RegistData(11016, 200001016, 1016, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 5, 5, 5, 100, 1, 5, "enemy1016", 1001, (int)BulletKind.Bullet_Sprite);
			RegistData(11017, 200001017, 1017, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 5, 5, 5, 100, 1, 102, "enemy1017", 1002, (int)BulletKind.Bullet_5Gun);
			RegistData(11018, 200001018, 1018, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, 5, -10, 5, 100, 1, 6, "enemy1018", 1003, 0);
			RegistData(11019, 200001019, 1019, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, -10, 5, 5, 100, 1, 104, "enemy1019", 1004, 1);
			RegistData(11020, 200001020, 1020, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, 5, 5, -10, 100, 1, 105, "enemy1020", 1005, 0);
			RegistData(11021, 200001021, 1021, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, -10, 5, 0, 7, 1, 106, "enemy1021", 1006, (int)BulletKind.Bullet_Sprite);
			RegistData(11022, 200001022, 1022, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, 5, 5, -10, 100, 1, 107, "enemy1022", 1007, (int)BulletKind.Bullet_5Gun);
			RegistData(11023, 200001023, 1023, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, 5, -10, 5, 100, 1, 20, "enemy1023", 1008, 0);
			
			// The fourth block, 11024 to 11031, repeats the same eight stat rows.
			RegistData(11024, 200001024, 1024, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 5, 5, 5, 100, 1, 5, "enemy1024", 1001, (int)BulletKind.Bullet_Sprite);
			RegistData(11025, 200001025, 1025, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 5, 5, 5, 100, 1, 102, "enemy1025", 1002, (int)BulletKind.Bullet_5Gun);
			RegistData(11026, 200001026, 1026, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, 5, -10, 5, 100, 1, 6, "enemy1026", 1003, 0);
			RegistData(11027, 200001027, 1027, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, -10, 5, 5, 100, 1, 104, "enemy1027", 1004, 1);
			RegistData(11028, 200001028, 1028, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, 5, 5, -10, 100, 1, 105, "enemy1028", 1005, 0);
			RegistData(11029, 200001029, 1029, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, -10, 5, 0, 7, 1, 106, "enemy1029", 1006, (int)BulletKind.Bullet_Sprite);
			RegistData(11030, 200001030, 1030, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, 5, 5, -10, 100, 1, 107, "enemy1030", 1007, (int)BulletKind.Bullet_5Gun);
			RegistData(11031, 200001031, 1031, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, 5, -10, 5, 100, 1, 20, "enemy1031", 1008, 0);
			
			// The fifth and last block, 11032 to 11039, finishes the DarkBeamMon run; the next
			// rows skip to index 1100.
			RegistData(11032, 200001032, 1032, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 5, 5, 5, 100, 1, 5, "enemy1032", 1001, (int)BulletKind.Bullet_Sprite);
			RegistData(11033, 200001033, 1033, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, -10, 5, 5, 5, 100, 1, 102, "enemy1033", 1002, (int)BulletKind.Bullet_5Gun);
			RegistData(11034, 200001034, 1034, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, 5, -10, 5, 100, 1, 6, "enemy1034", 1003, 0);
			RegistData(11035, 200001035, 1035, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, -10, 5, 5, 100, 1, 104, "enemy1035", 1004, 1);
			RegistData(11036, 200001036, 1036, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, 5, 5, -10, 100, 1, 105, "enemy1036", 1005, 0);
			RegistData(11037, 200001037, 1037, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, -10, 5, 0, 7, 1, 106, "enemy1037", 1006, (int)BulletKind.Bullet_Sprite);
			RegistData(11038, 200001038, 1038, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, 5, 5, -10, 100, 1, 107, "enemy1038", 1007, (int)BulletKind.Bullet_5Gun);
			RegistData(11039, 200001039, 1039, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 5, 5, -10, 5, 100, 1, 20, "enemy1039", 1008, 0);
			
			// 달팽이
			RegistData(11100, 200001100, 1100, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, 0, 1, 1, 8, "enemy1100", 10001, (int)BulletKind.Bullet_Snail1);
			// The rows from 11100 also use type DarkBeamMon; what sets them apart is their bullet
			// data. All four attributes are 0. Rows 11100 to 11102 use extra bullet indices 10001
			// to 10003 with extra kind Bullet_Snail1; 11100 has bullet kind 1 and bullet index 8,
			// while 11101 and 11102 have bullet kind 100 with bullet indices 4 and 104.
			RegistData(11101, 200001101, 1101, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, 0, 100, 1, 4, "enemy1101", 10002, (int)BulletKind.Bullet_Snail1);
			RegistData(11102, 200001102, 1102, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, 0, 100, 1, 104, "enemy1102", 10003, (int)BulletKind.Bullet_Snail1);

			// 11103 copies 11100's bullet setup (bullet kind 1, bullet index 8, extra index 10001,
			// extra kind Bullet_Snail1).
			RegistData(11103, 200001103, 1103, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, 0, 1, 1, 8, "enemy1103", 10001, (int)BulletKind.Bullet_Snail1);
			// From 11104 to 11115 the rows match 11103 except that the extra bullet kind is 0
			// instead of Bullet_Snail1. These twelve rows are otherwise identical apart from their
			// keys and resource names.
			RegistData(11104, 200001104, 1104, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, 0, 1, 1, 8, "enemy1104", 10001, 0);
			RegistData(11105, 200001105, 1105, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, 0, 1, 1, 8, "enemy1105", 10001, 0);
			RegistData(11106, 200001106, 1106, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, 0, 1, 1, 8, "enemy1106", 10001, 0);
			RegistData(11107, 200001107, 1107, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, 0, 1, 1, 8, "enemy1107", 10001, 0);
			RegistData(11108, 200001108, 1108, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, 0, 1, 1, 8, "enemy1108", 10001, 0);
			RegistData(11109, 200001109, 1109, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, 0, 1, 1, 8, "enemy1109", 10001, 0);
			RegistData(11110, 200001110, 1110, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, 0, 1, 1, 8, "enemy1110", 10001, 0);
			RegistData(11111, 200001111, 1111, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, 0, 1, 1, 8, "enemy1111", 10001, 0);
			RegistData(11112, 200001112, 1112, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, 0, 1, 1, 8, "enemy1112", 10001, 0);
			RegistData(11113, 200001113, 1113, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, 0, 1, 1, 8, "enemy1113", 10001, 0);
			RegistData(11114, 200001114, 1114, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, 0, 1, 1, 8, "enemy1114", 10001, 0);
			RegistData(11115, 200001115, 1115, (int)MonType.DarkBeamMon, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, 0, 1, 1, 8, "enemy1115", 10001, 0);
			
			// 특수 몬스터(일반몹)
			// 던전 몬스터
			RegistData(20001, 200020001, 1, (int)MonType.SpecialMon, MonsterInfo.MON_ATK_RANGE_0, 1, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, 0, 0, 1, 0, "dunEnemy1", -1, 0);
			// SpecialMon rows switch to a different key rule. The ID is 20000 plus the index and
			// the code is 200000000 plus the full ID, so 20001 has code 200020001 while its index
			// is just 1. Index values 1 to 4 are therefore also used by rows 10001 to 10004; only
			// the ID and code keep these rows apart. They have hp 1, all attributes 0, bullet
			// index 0, and resource names "dunEnemy1" to "dunEnemy4".
			RegistData(20002, 200020002, 2, (int)MonType.SpecialMon, MonsterInfo.MON_ATK_RANGE_0, 1, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, 0, 0, 1, 0, "dunEnemy2", -1, 0);
			RegistData(20003, 200020003, 3, (int)MonType.SpecialMon, MonsterInfo.MON_ATK_RANGE_0, 1, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, 0, 0, 1, 0, "dunEnemy3", -1, 0);
			RegistData(20004, 200020004, 4, (int)MonType.SpecialMon, MonsterInfo.MON_ATK_RANGE_0, 1, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, 0, 0, 1, 0, "dunEnemy4", -1, 0);
			
			// 돈 몬스터(일반몹)
			RegistData(30001, 200030001, 1, 3, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, 0, 0, 1, 8, "moneyEnemy1", -1, 0);
			// The money rows follow the same key rule as the SpecialMon rows: ID 30001 gives code
			// 200030001 and index 1, so indices 1 and 2 appear here for the third time. Their
			// monster type is the plain number 3 rather than a MonType member. They use hp 100,
			// all attributes 0, bullet index 8, no extra bullet (-1 and 0) and the names
			// "moneyEnemy1" and "moneyEnemy2".
			RegistData(30002, 200030002, 2, 3, MonsterInfo.MON_ATK_RANGE_0, 100, MonsterInfo.MON0_ATK, MonsterInfo.MON0_DEF, 6, 0, 0, 0, 0, 0, 1, 8, "moneyEnemy2", -1, 0);
		}
	}
}
