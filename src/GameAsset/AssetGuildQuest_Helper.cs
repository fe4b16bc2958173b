/*
 * Registers the fixed guild quest table into the generic list kept by AssetHelper and adds two
 * lookups by quest level. The base constructor calls the RegistryDefaultData override, which feeds
 * 115 rows through RegistData. Each row becomes an AssetGuildQuest, and Add stores it under its
 * ID, code and index, rejecting a repeated non-zero code. FindList and FindLevel then scan the
 * stored rows and compare each row's own _level field, not any of the three stored keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameAsset
{
	public class AssetGuildQuest_Helper : AssetHelper<AssetGuildQuest>
	{
		/// <summary>
		/// The body is empty because the default rows are already in place when it runs: the base
		/// AssetHelper constructor has called RegistryDefaultData before this body executes, so
		/// nothing the override needs can be set up here.
		/// </summary>
		public	AssetGuildQuest_Helper( )
		{}

		//======================================================================================================
		// 아이템 기본 데이터 등록
		//======================================================================================================
		public	bool		RegistData( Int16 ID, Int32 _code, Int32 _index, Int16 _level, Int32 _knightGrade, Int32 _knightCount, Int32 _limitLevel, Int32 _jobIndex, Int32 _upgrade, Int32 _lifeType)
		{
			// The Int16 ID and _level are widened to int on the way into Add. The object itself is
			// stored, so later changes to it show through every lookup.
			AssetGuildQuest asset_data = new AssetGuildQuest( ID, _code, _index, _level, _knightGrade, _knightCount, _limitLevel, _jobIndex, _upgrade, _lifeType );
			// Returns false, after Add logs an error, when a row with the same non-zero _code
			// already exists, and that row is then not stored. For example, calling
			// RegistData(1,410000000,...) a second time leaves the count at 115.
			return base.Add( ID, _code, _index, asset_data );
		}

		public	override	void	RegistryDefaultData()
		{
			// Every row follows one pattern: index is ID minus 1, _code is 410000000 plus index,
			// and _level equals ID. _knightCount is 1 and _lifeType is -1 throughout. Because
			// _level runs from 1 to 115 without repeats, each level matches exactly one row. The
			// first six rows of each block raise _limitLevel from 5 to 30 in steps of 5.
			RegistData(1,410000000,0,1,1,1,5,0,0,-1);
			RegistData(2,410000001,1,2,1,1,10,0,0,-1);
			RegistData(3,410000002,2,3,1,1,15,0,0,-1);
			RegistData(4,410000003,3,4,1,1,20,0,0,-1);
			RegistData(5,410000004,4,5,1,1,25,0,0,-1);
			RegistData(6,410000005,5,6,1,1,30,0,0,-1);
			// The next five rows of each block leave _limitLevel at 0 and count _upgrade from 1 to
			// 5.
			RegistData(7,410000006,6,7,1,1,0,0,1,-1);
			RegistData(8,410000007,7,8,1,1,0,0,2,-1);
			RegistData(9,410000008,8,9,1,1,0,0,3,-1);
			RegistData(10,410000009,9,10,1,1,0,0,4,-1);
			RegistData(11,410000010,10,11,1,1,0,0,5,-1);
			// The last twelve rows of each block count _jobIndex from 1 to 12. In every row only
			// one of _limitLevel, _upgrade and _jobIndex is non-zero.
			RegistData(12,410000011,11,12,1,1,0,1,0,-1);
			RegistData(13,410000012,12,13,1,1,0,2,0,-1);
			RegistData(14,410000013,13,14,1,1,0,3,0,-1);
			RegistData(15,410000014,14,15,1,1,0,4,0,-1);
			RegistData(16,410000015,15,16,1,1,0,5,0,-1);
			RegistData(17,410000016,16,17,1,1,0,6,0,-1);
			RegistData(18,410000017,17,18,1,1,0,7,0,-1);
			RegistData(19,410000018,18,19,1,1,0,8,0,-1);
			RegistData(20,410000019,19,20,1,1,0,9,0,-1);
			RegistData(21,410000020,20,21,1,1,0,10,0,-1);
			RegistData(22,410000021,21,22,1,1,0,11,0,-1);
			RegistData(23,410000022,22,23,1,1,0,12,0,-1);
			// _knightGrade steps to 2 here and the 23-row pattern repeats. Grades 3, 4 and 5 start
			// at IDs 47, 70 and 93, giving 5 × 23 = 115 rows.
			RegistData(24,410000023,23,24,2,1,5,0,0,-1);
			RegistData(25,410000024,24,25,2,1,10,0,0,-1);
			RegistData(26,410000025,25,26,2,1,15,0,0,-1);
			RegistData(27,410000026,26,27,2,1,20,0,0,-1);
			RegistData(28,410000027,27,28,2,1,25,0,0,-1);
			RegistData(29,410000028,28,29,2,1,30,0,0,-1);
			RegistData(30,410000029,29,30,2,1,0,0,1,-1);
			RegistData(31,410000030,30,31,2,1,0,0,2,-1);
			RegistData(32,410000031,31,32,2,1,0,0,3,-1);
			RegistData(33,410000032,32,33,2,1,0,0,4,-1);
			RegistData(34,410000033,33,34,2,1,0,0,5,-1);
			RegistData(35,410000034,34,35,2,1,0,1,0,-1);
			RegistData(36,410000035,35,36,2,1,0,2,0,-1);
			RegistData(37,410000036,36,37,2,1,0,3,0,-1);
			RegistData(38,410000037,37,38,2,1,0,4,0,-1);
			RegistData(39,410000038,38,39,2,1,0,5,0,-1);
			RegistData(40,410000039,39,40,2,1,0,6,0,-1);
			RegistData(41,410000040,40,41,2,1,0,7,0,-1);
			RegistData(42,410000041,41,42,2,1,0,8,0,-1);
			RegistData(43,410000042,42,43,2,1,0,9,0,-1);
			RegistData(44,410000043,43,44,2,1,0,10,0,-1);
			RegistData(45,410000044,44,45,2,1,0,11,0,-1);
			RegistData(46,410000045,45,46,2,1,0,12,0,-1);
			RegistData(47,410000046,46,47,3,1,5,0,0,-1);
			RegistData(48,410000047,47,48,3,1,10,0,0,-1);
			RegistData(49,410000048,48,49,3,1,15,0,0,-1);
			RegistData(50,410000049,49,50,3,1,20,0,0,-1);
			RegistData(51,410000050,50,51,3,1,25,0,0,-1);
			RegistData(52,410000051,51,52,3,1,30,0,0,-1);
			RegistData(53,410000052,52,53,3,1,0,0,1,-1);
			RegistData(54,410000053,53,54,3,1,0,0,2,-1);
			RegistData(55,410000054,54,55,3,1,0,0,3,-1);
			RegistData(56,410000055,55,56,3,1,0,0,4,-1);
			RegistData(57,410000056,56,57,3,1,0,0,5,-1);
			RegistData(58,410000057,57,58,3,1,0,1,0,-1);
			RegistData(59,410000058,58,59,3,1,0,2,0,-1);
			RegistData(60,410000059,59,60,3,1,0,3,0,-1);
			RegistData(61,410000060,60,61,3,1,0,4,0,-1);
			RegistData(62,410000061,61,62,3,1,0,5,0,-1);
			RegistData(63,410000062,62,63,3,1,0,6,0,-1);
			RegistData(64,410000063,63,64,3,1,0,7,0,-1);
			RegistData(65,410000064,64,65,3,1,0,8,0,-1);
			RegistData(66,410000065,65,66,3,1,0,9,0,-1);
			RegistData(67,410000066,66,67,3,1,0,10,0,-1);
			RegistData(68,410000067,67,68,3,1,0,11,0,-1);
			RegistData(69,410000068,68,69,3,1,0,12,0,-1);
			RegistData(70,410000069,69,70,4,1,5,0,0,-1);
			RegistData(71,410000070,70,71,4,1,10,0,0,-1);
			RegistData(72,410000071,71,72,4,1,15,0,0,-1);
			RegistData(73,410000072,72,73,4,1,20,0,0,-1);
			RegistData(74,410000073,73,74,4,1,25,0,0,-1);
			RegistData(75,410000074,74,75,4,1,30,0,0,-1);
			RegistData(76,410000075,75,76,4,1,0,0,1,-1);
			RegistData(77,410000076,76,77,4,1,0,0,2,-1);
			RegistData(78,410000077,77,78,4,1,0,0,3,-1);
			RegistData(79,410000078,78,79,4,1,0,0,4,-1);
			RegistData(80,410000079,79,80,4,1,0,0,5,-1);
			RegistData(81,410000080,80,81,4,1,0,1,0,-1);
			RegistData(82,410000081,81,82,4,1,0,2,0,-1);
			RegistData(83,410000082,82,83,4,1,0,3,0,-1);
			RegistData(84,410000083,83,84,4,1,0,4,0,-1);
			RegistData(85,410000084,84,85,4,1,0,5,0,-1);
			RegistData(86,410000085,85,86,4,1,0,6,0,-1);
			RegistData(87,410000086,86,87,4,1,0,7,0,-1);
			RegistData(88,410000087,87,88,4,1,0,8,0,-1);
			RegistData(89,410000088,88,89,4,1,0,9,0,-1);
			RegistData(90,410000089,89,90,4,1,0,10,0,-1);
			RegistData(91,410000090,90,91,4,1,0,11,0,-1);
			RegistData(92,410000091,91,92,4,1,0,12,0,-1);
			RegistData(93,410000092,92,93,5,1,5,0,0,-1);
			RegistData(94,410000093,93,94,5,1,10,0,0,-1);
			RegistData(95,410000094,94,95,5,1,15,0,0,-1);
			RegistData(96,410000095,95,96,5,1,20,0,0,-1);
			RegistData(97,410000096,96,97,5,1,25,0,0,-1);
			RegistData(98,410000097,97,98,5,1,30,0,0,-1);
			RegistData(99,410000098,98,99,5,1,0,0,1,-1);
			RegistData(100,410000099,99,100,5,1,0,0,2,-1);
			RegistData(101,410000100,100,101,5,1,0,0,3,-1);
			RegistData(102,410000101,101,102,5,1,0,0,4,-1);
			RegistData(103,410000102,102,103,5,1,0,0,5,-1);
			RegistData(104,410000103,103,104,5,1,0,1,0,-1);
			RegistData(105,410000104,104,105,5,1,0,2,0,-1);
			RegistData(106,410000105,105,106,5,1,0,3,0,-1);
			RegistData(107,410000106,106,107,5,1,0,4,0,-1);
			RegistData(108,410000107,107,108,5,1,0,5,0,-1);
			RegistData(109,410000108,108,109,5,1,0,6,0,-1);
			RegistData(110,410000109,109,110,5,1,0,7,0,-1);
			RegistData(111,410000110,110,111,5,1,0,8,0,-1);
			RegistData(112,410000111,111,112,5,1,0,9,0,-1);
			RegistData(113,410000112,112,113,5,1,0,10,0,-1);
			RegistData(114,410000113,113,114,5,1,0,11,0,-1);
			RegistData(115,410000114,114,115,5,1,0,12,0,-1);
		}

		//========================================================================
		// 검색또는 사용가능
		//========================================================================
		public	int	FindList( int guildLevel, out List<AssetGuildQuest> outAssetList )
		{
			// A new list is made on every call, so the caller owns it, and an unmatched level
			// yields an empty list rather than null.
			outAssetList = new List<AssetGuildQuest>();
			
			// Scans every row in insertion order. With the default table at most one row matches,
			// since each _level is unique, but rows added later with a repeated level would all be
			// returned.
			for (int i = 0; i < assetDataList.Count; i++) {
				AssetContext	context = assetDataList[i];
				
				// guildLevel is compared with the Int16 _level widened to int, so a level above
				// 32767 can never match.
				if (context._assetData._level == guildLevel) {
					outAssetList.Add( context._assetData );
				}
			}
			// The return value is the match count, 0 or 1 for the default rows. For example,
			// FindList(24, out list) returns 1, with the row whose code is 410000023.
			return outAssetList.Count;
		}

		/// <summary>
		/// Returns only the first row in insertion order whose _level equals guildLevel. For the
		/// default table, FindLevel(1) gives the row with code 410000000.
		/// </summary>
		public	AssetGuildQuest	FindLevel( int guildLevel )
		{
			var	context = assetDataList.Find( delegate(AssetContext item) {
				return (item._assetData._level == guildLevel);
			} );
			// Find yields null for a reference type when nothing matches, and that becomes a null
			// result rather than a default asset.
			if (context == null) {
				return	null;
			}
			
			return	context._assetData;
		}
	}
}
