/*
 * Holds the built-in chapter reward table. RegistryDefaultData overrides the AssetHelper base and
 * calls RegistData once per row. RegistData wraps that row's values in an AssetChapterReward and
 * passes it to the base class's Add, keyed by the ID, a constant 0 and the row's index. Rows fall
 * into three clear types, Normal, Boss and Treasure. Each row names its group through _rewardId,
 * which is the ID of the group's first row, and its place in the group through _rewardIndex. The
 * registration pass ignores the bool that Add returns, so a row Add refuses leaves no sign here.
 */
using System.Xml.Serialization;
using UnityEngine;

namespace GameAsset
{
	/// <summary>
	/// Typed helper for AssetChapterReward records. Storage and lookup live in the AssetHelper
	/// base; this class adds only the row-building wrapper and the default rows.
	/// </summary>
	public class AssetChapterReward_Helper : AssetHelper<AssetChapterReward>
	{
		/// <summary>
		/// Has an empty body, so any setup comes from the base class constructor.
		/// </summary>
		public AssetChapterReward_Helper() { }

		/// <summary>
		/// Parameters follow the AssetChapterReward constructor's order: ID, clear type, group id,
		/// index, chapter number, position in the group, reward type, reward code and reward value.
		/// Callers pass clear type and reward type either as enum values cast to int or as bare
		/// numbers such as 3 and 20 where no enum member is used.
		/// </summary>
		public bool RegistData( int ID, int _clearType, int _rewardId, short _index,int _chapterNum,int _rewardIndex,short _rewardType, int _rewardCode,int _rewardValue)
		{
			// Every argument goes into the record unchanged. No value is checked or clamped, so a
			// wrong chapter number or an odd value is stored exactly as given.
			AssetChapterReward assetData = new AssetChapterReward(ID,_clearType, _rewardId, _index, _chapterNum, _rewardIndex, _rewardType, _rewardCode, _rewardValue);
			// The record is registered under three keys: the ID, a second key that this helper
			// always passes as 0, and _index. Add decides what happens to a repeated key, and its
			// bool result is what this method returns.
			return Add(ID, 0, _index, assetData);
		}

		/// <summary>
		/// Registers the fixed table in three blocks, Normal, Boss and Treasure, each starting
		/// _index again at 0. In the Normal block each chapter gets a coin row at rewardIndex 0 and
		/// a video row at rewardIndex 1, and both share the group id 210000 + chapter * 100.
		/// Chapter 7, for example, gives IDs 210700 and 210701. Boss groups use 220000 + chapter *
		/// 100 with four rows each. Treasure groups use 230000 + chapter * 100 with three rows
		/// each, except the last two Treasure groups.
		/// </summary>
		public override void RegistryDefaultData()
		{
			//1-1 클리어 시 보상
			RegistData(210100, (int)eChapterClearType.Normal, 210100, 0,1,0, (int)TYPE.COIN, 0, 3000);
			//1-2스테이지 진행 시 영상 보여주기
			RegistData(210101, (int)eChapterClearType.Normal, 210100, 1, 1, 1, (int)TYPE.VIDEO, 0,1);  
			//1-2 클리어 시 보상
			RegistData(210200, (int)eChapterClearType.Normal, 210200, 2, 2, 0, (int)TYPE.COIN, 0, 3100);
			//1-3스테이지 진행 시 영상 보여주기
			RegistData(210201, (int)eChapterClearType.Normal, 210200, 3, 2, 1, (int)TYPE.VIDEO, 0, 1);  
			//1-3 클리어 시 보상
			RegistData(210300, (int)eChapterClearType.Normal, 210300, 4, 3, 0, (int)TYPE.COIN, 0, 3200);
			//1-4스테이지 진행 시 영상 보여주기
			RegistData(210301, (int)eChapterClearType.Normal, 210300, 5, 3, 1, (int)TYPE.VIDEO, 0, 1);  
			//1-4 클리어 시 보상
			RegistData(210400, (int)eChapterClearType.Normal, 210400, 6, 4, 0, (int)TYPE.COIN, 0, 3300);
			//1-5스테이지 진행 시 영상 보여주기
			RegistData(210401, (int)eChapterClearType.Normal, 210400, 7, 4, 1, (int)TYPE.VIDEO, 0, 1);
			//1-5 클리어 시 보상
			RegistData(210500, (int)eChapterClearType.Normal, 210500, 8, 5, 0, (int)TYPE.COIN, 0, 3800);  
			//1-6스테이지 진행 시 영상 보여주기
			RegistData(210501, (int)eChapterClearType.Normal, 210500, 9, 5, 1, (int)TYPE.VIDEO, 0, 1);  
			//1-6 클리어 시 보상
			RegistData(210600, (int)eChapterClearType.Normal, 210600, 10, 6, 0, (int)TYPE.COIN, 0, 4000);
			//1-7스테이지 진행 시 영상 보여주기
			RegistData(210601, (int)eChapterClearType.Normal, 210600, 11, 6, 1, (int)TYPE.VIDEO, 0, 1);  
			//1-7 클리어 시 보상
			RegistData(210700, (int)eChapterClearType.Normal, 210700, 12, 7, 0, (int)TYPE.COIN, 0, 4200);
			//1-8스테이지 진행 시 영상 보여주기
			RegistData(210701, (int)eChapterClearType.Normal, 210700, 13, 7, 1, (int)TYPE.VIDEO, 0, 1);
			//1-8 클리어 시 보상
			RegistData(210800, (int)eChapterClearType.Normal, 210800, 14, 8, 0, (int)TYPE.COIN, 0, 4400);
			//1-9스테이지 진행 시 영상 보여주기
			RegistData(210801, (int)eChapterClearType.Normal, 210800, 15, 8, 1, (int)TYPE.VIDEO, 0, 1);  
			//1-9 클리어 시 보상
			RegistData(210900, (int)eChapterClearType.Normal, 210900, 16, 9, 0, (int)TYPE.COIN, 0, 4600);
			//1-10스테이지 진행 시 영상 보여주기
			RegistData(210901, (int)eChapterClearType.Normal, 210900, 17, 9, 1, (int)TYPE.VIDEO, 0, 1);  
			
			//1-10 클리어 시 보상
			RegistData(211000, (int)eChapterClearType.Normal, 211000, 18, 10, 0, (int)TYPE.COIN, 0, 4800);
			//2-1스테이지 진행 시 영상 보여주기
			RegistData(211001, (int)eChapterClearType.Normal, 211000, 19, 10, 1, (int)TYPE.VIDEO, 0, 1);  
			//2-1 클리어 시 보상
			RegistData(211100, (int)eChapterClearType.Normal, 211100, 20, 11, 0, (int)TYPE.COIN, 0, 5000);
			//2-2스테이지 진행 시 영상 보여주기
			RegistData(211101, (int)eChapterClearType.Normal, 211100, 21, 11, 1, (int)TYPE.VIDEO, 0, 1);  
			//2-2 클리어 시 보상
			RegistData(211200, (int)eChapterClearType.Normal, 211200, 22, 12, 0, (int)TYPE.COIN, 0, 5200);
			//2-3스테이지 진행 시 영상 보여주기
			RegistData(211201, (int)eChapterClearType.Normal, 211200, 23, 12, 1, (int)TYPE.VIDEO, 0, 1); 
			//2-3 클리어 시 보상
			RegistData(211300, (int)eChapterClearType.Normal, 211300, 24, 13, 0, (int)TYPE.COIN, 0, 5400);
			//2-4스테이지 진행 시 영상 보여주기
			RegistData(211301, (int)eChapterClearType.Normal, 211300, 25, 13, 1, (int)TYPE.VIDEO, 0, 1);   

			//2-4 클리어 시 보상
			RegistData(211400, (int)eChapterClearType.Normal, 211400, 26, 14, 0, (int)TYPE.COIN, 0, 5600);
			//2-5스테이지 진행 시 영상 보여주기
			RegistData(211401, (int)eChapterClearType.Normal, 211400, 27, 14, 1, (int)TYPE.VIDEO, 0, 1);  
			//2-5 클리어 시 보상
			RegistData(211500, (int)eChapterClearType.Normal, 211500, 28, 15, 0, (int)TYPE.COIN, 0, 5800);
			//2-6스테이지 진행 시 영상 보여주기
			RegistData(211501, (int)eChapterClearType.Normal, 211500, 29,15, 1, (int)TYPE.VIDEO, 0, 1); 
			//2-6 클리어 시 보상
			RegistData(211600, (int)eChapterClearType.Normal, 211600, 30, 16, 0, (int)TYPE.COIN, 0, 6000);
			//2-7스테이지 진행 시 영상 보여주기
			RegistData(211601, (int)eChapterClearType.Normal, 211600, 31, 16, 1, (int)TYPE.VIDEO, 0, 1);  
			
			//2-7 클리어 시 보상
			RegistData(211700, (int)eChapterClearType.Normal, 211700, 32, 17, 0, (int)TYPE.COIN, 0, 6200);
			//2-8스테이지 진행 시 영상 보여주기
			RegistData(211701, (int)eChapterClearType.Normal, 211700, 33, 17, 1, (int)TYPE.VIDEO, 0, 1); 
			//2-8 클리어 시 보상
			RegistData(211800, (int)eChapterClearType.Normal, 211800, 34, 18, 0, (int)TYPE.COIN, 0, 6400);
			//2-9스테이지 진행 시 영상 보여주기
			RegistData(211801, (int)eChapterClearType.Normal, 211800, 35, 18, 1, (int)TYPE.VIDEO, 0, 1);  
			
			//2-9 클리어 시 보상
			RegistData(211900, (int)eChapterClearType.Normal, 211900, 36, 19, 0, (int)TYPE.COIN, 0, 6600);
			//2-10스테이지 진행 시 영상 보여주기
			RegistData(211901, (int)eChapterClearType.Normal, 211900, 37, 19, 1, (int)TYPE.VIDEO, 0, 1);  
			
			//2-10 클리어 시 보상
			RegistData(212000, (int)eChapterClearType.Normal, 212000, 38, 20, 0, (int)TYPE.COIN, 0, 6800);
			//3-1스테이지 진행 시 영상 보여주기
			RegistData(212001, (int)eChapterClearType.Normal, 212000, 39, 20, 1, (int)TYPE.VIDEO, 0, 1);  
			//3-1 클리어 시 보상
			RegistData(212100, (int)eChapterClearType.Normal, 212100, 40, 21, 0, (int)TYPE.COIN, 0, 7000);
			//3-2스테이지 진행 시 영상 보여주기
			RegistData(212101, (int)eChapterClearType.Normal, 212100, 41, 21, 1, (int)TYPE.VIDEO, 0, 1);  
			//3-2 클리어 시 보상
			RegistData(212200, (int)eChapterClearType.Normal, 212200, 42, 22, 0, (int)TYPE.COIN, 0, 7200);
			//3-3스테이지 진행 시 영상 보여주기
			RegistData(212201, (int)eChapterClearType.Normal, 212200, 43, 22, 1, (int)TYPE.VIDEO, 0, 1);   
			//3-3 클리어 시 보상
			RegistData(212300, (int)eChapterClearType.Normal, 212300, 44, 23, 0, (int)TYPE.COIN, 0, 7400);
			//3-4스테이지 진행 시 영상 보여주기
			RegistData(212301, (int)eChapterClearType.Normal, 212300, 45, 23, 1, (int)TYPE.VIDEO, 0, 1);   
			
			//3-4 클리어 시 보상
			RegistData(212400, (int)eChapterClearType.Normal, 212400, 46, 24, 0, (int)TYPE.COIN, 0, 7600);
			//3-5스테이지 진행 시 영상 보여주기
			RegistData(212401, (int)eChapterClearType.Normal, 212400, 47, 24, 1, (int)TYPE.VIDEO, 0, 1);
			//3-5 클리어 시 보상
			RegistData(212500, (int)eChapterClearType.Normal, 212500, 48, 25, 0, (int)TYPE.COIN, 0, 7800);
			//3-6스테이지 진행 시 영상 보여주기
			RegistData(212501, (int)eChapterClearType.Normal, 212500, 49, 25, 1, (int)TYPE.VIDEO, 0, 1);  
			//3-6 클리어 시 보상
			RegistData(212600, (int)eChapterClearType.Normal, 212600, 50, 26, 0, (int)TYPE.COIN, 0, 8000);
			//3-7스테이지 진행 시 영상 보여주기
			RegistData(212601, (int)eChapterClearType.Normal, 212600, 51, 26, 1, (int)TYPE.VIDEO, 0, 1);
			//3-7 클리어 시 보상
			RegistData(212700, (int)eChapterClearType.Normal, 212700, 52, 27, 0, (int)TYPE.COIN, 0, 8200);
			//3-8스테이지 진행 시 영상 보여주기
			RegistData(212701, (int)eChapterClearType.Normal, 212700, 53, 27, 1, (int)TYPE.VIDEO, 0, 1);
			//3-8 클리어 시 보상
			RegistData(212800, (int)eChapterClearType.Normal, 212800, 54, 28, 0, (int)TYPE.COIN, 0, 8400);
			//3-9스테이지 진행 시 영상 보여주기
			RegistData(212801, (int)eChapterClearType.Normal, 212800, 55, 28, 1, (int)TYPE.VIDEO, 0, 1);
			//3-9 클리어 시 보상
			RegistData(212900, (int)eChapterClearType.Normal, 212900, 56, 29, 0, (int)TYPE.COIN, 0, 8600);
			//3-10스테이지 진행 시 영상 보여주기
			RegistData(212901, (int)eChapterClearType.Normal, 212900, 57, 29, 1, (int)TYPE.VIDEO, 0, 1);
			
			//3-10 클리어 시 보상
			RegistData(213000, (int)eChapterClearType.Normal, 213000, 58, 30, 0, (int)TYPE.COIN, 0, 8800);
			//4-1스테이지 진행 시 영상 보여주기
			RegistData(213001, (int)eChapterClearType.Normal, 213000, 59, 30, 1, (int)TYPE.VIDEO, 0, 1);  
			//4-1 클리어 시 보상
			RegistData(213100, (int)eChapterClearType.Normal, 213100, 60, 31, 0, (int)TYPE.COIN, 0, 9000);
			//4-2스테이지 진행 시 영상 보여주기
			RegistData(213101, (int)eChapterClearType.Normal, 213100, 61, 31, 1, (int)TYPE.VIDEO, 0, 1);
			//4-2 클리어 시 보상
			RegistData(213200, (int)eChapterClearType.Normal, 213200, 62, 32, 0, (int)TYPE.COIN, 0, 9200);
			//4-3스테이지 진행 시 영상 보여주기
			RegistData(213201, (int)eChapterClearType.Normal, 213200, 63, 32, 1, (int)TYPE.VIDEO, 0, 1);
			//4-3 클리어 시 보상
			RegistData(213300, (int)eChapterClearType.Normal, 213300, 64, 33, 0, (int)TYPE.COIN, 0, 9400);
			//4-4스테이지 진행 시 영상 보여주기
			RegistData(213301, (int)eChapterClearType.Normal, 213300, 65, 33, 1, (int)TYPE.VIDEO, 0, 1);
			//4-4 클리어 시 보상
			RegistData(213400, (int)eChapterClearType.Normal, 213400, 66, 34, 0, (int)TYPE.COIN, 0, 9600);
			//4-5스테이지 진행 시 영상 보여주기
			RegistData(213401, (int)eChapterClearType.Normal, 213400, 67, 34, 1, (int)TYPE.VIDEO, 0, 1);
			//4-5 클리어 시 보상
			RegistData(213500, (int)eChapterClearType.Normal, 213500, 68, 35, 0, (int)TYPE.COIN, 0, 9800);
			//4-6스테이지 진행 시 영상 보여주기
			RegistData(213501, (int)eChapterClearType.Normal, 213500, 69, 35, 1, (int)TYPE.VIDEO, 0, 1);
			//4-6 클리어 시 보상
			RegistData(213600, (int)eChapterClearType.Normal, 213600, 70, 36, 0, (int)TYPE.COIN, 0, 10000);
			//4-7스테이지 진행 시 영상 보여주기
			RegistData(213601, (int)eChapterClearType.Normal, 213600, 71, 36, 1, (int)TYPE.VIDEO, 0, 1);
			//4-7 클리어 시 보상
			RegistData(213700, (int)eChapterClearType.Normal, 213700, 72, 37, 0, (int)TYPE.COIN, 0, 10200);
			//4-8스테이지 진행 시 영상 보여주기
			RegistData(213701, (int)eChapterClearType.Normal, 213700, 73, 37, 1, (int)TYPE.VIDEO, 0, 1);
			//4-8 클리어 시 보상
			RegistData(213800, (int)eChapterClearType.Normal, 213800, 74, 38, 0, (int)TYPE.COIN, 0, 10400);
			//4-9스테이지 진행 시 영상 보여주기
			RegistData(213801, (int)eChapterClearType.Normal, 213800, 75, 38, 1, (int)TYPE.VIDEO, 0, 1);
			//4-9 클리어 시 보상
			RegistData(213900, (int)eChapterClearType.Normal, 213900, 76, 39, 0, (int)TYPE.COIN, 0, 10600);
			//4-10스테이지 진행 시 영상 보여주기
			RegistData(213901, (int)eChapterClearType.Normal, 213900, 77, 39, 1, (int)TYPE.VIDEO, 0, 1);
			
			//4-10 클리어 시 보상
			RegistData(214000, (int)eChapterClearType.Normal, 214000, 78, 40, 0, (int)TYPE.COIN, 0, 10800);
			//5-1스테이지 진행 시 영상 보여주기
			RegistData(214001, (int)eChapterClearType.Normal, 214000, 79, 40, 1, (int)TYPE.VIDEO, 0, 1);  
			//5-1 클리어 시 보상
			RegistData(214100, (int)eChapterClearType.Normal, 214100, 80, 41, 0, (int)TYPE.COIN, 0, 10800);
			//5-2스테이지 진행 시 영상 보여주기
			RegistData(214101, (int)eChapterClearType.Normal, 214100, 81, 41, 1, (int)TYPE.VIDEO, 0, 1);
			//5-2 클리어 시 보상
			RegistData(214200, (int)eChapterClearType.Normal, 214200, 82, 42, 0, (int)TYPE.COIN, 0, 10800);
			//5-3스테이지 진행 시 영상 보여주기
			RegistData(214201, (int)eChapterClearType.Normal, 214200, 83, 42, 1, (int)TYPE.VIDEO, 0, 1);
			//5-3 클리어 시 보상
			RegistData(214300, (int)eChapterClearType.Normal, 214300, 84, 43, 0, (int)TYPE.COIN, 0, 10800);
			//5-4스테이지 진행 시 영상 보여주기
			RegistData(214301, (int)eChapterClearType.Normal, 214300, 85, 43, 1, (int)TYPE.VIDEO, 0, 1);
			//5-4 클리어 시 보상
			RegistData(214400, (int)eChapterClearType.Normal, 214400, 86, 44, 0, (int)TYPE.COIN, 0, 10800);
			//5-5스테이지 진행 시 영상 보여주기
			RegistData(214401, (int)eChapterClearType.Normal, 214400, 87, 44, 1, (int)TYPE.VIDEO, 0, 1);
			//5-5 클리어 시 보상
			RegistData(214500, (int)eChapterClearType.Normal, 214500, 88, 45, 0, (int)TYPE.COIN, 0, 10800);
			//5-6스테이지 진행 시 영상 보여주기
			RegistData(214501, (int)eChapterClearType.Normal, 214500, 89, 45, 1, (int)TYPE.VIDEO, 0, 1);
			//5-6 클리어 시 보상
			RegistData(214600, (int)eChapterClearType.Normal, 214600, 90, 46, 0, (int)TYPE.COIN, 0, 10800);
			//5-7스테이지 진행 시 영상 보여주기
			RegistData(214601, (int)eChapterClearType.Normal, 214600, 91, 46, 1, (int)TYPE.VIDEO, 0, 1);
			//5-7 클리어 시 보상
			RegistData(214700, (int)eChapterClearType.Normal, 214700, 92, 47, 0, (int)TYPE.COIN, 0, 10800);
			//5-8스테이지 진행 시 영상 보여주기
			RegistData(214701, (int)eChapterClearType.Normal, 214700, 93, 47, 1, (int)TYPE.VIDEO, 0, 1);
			//5-8 클리어 시 보상
			RegistData(214800, (int)eChapterClearType.Normal, 214800, 94, 48, 0, (int)TYPE.COIN, 0, 10800);
			//5-9스테이지 진행 시 영상 보여주기
			RegistData(214801, (int)eChapterClearType.Normal, 214800, 95, 48, 1, (int)TYPE.VIDEO, 0, 1);
			//5-9 클리어 시 보상
			RegistData(214900, (int)eChapterClearType.Normal, 214900, 96, 49, 0, (int)TYPE.COIN, 0, 10800);
			//5-10스테이지 진행 시 영상 보여주기
			RegistData(214901, (int)eChapterClearType.Normal, 214900, 97, 49, 1, (int)TYPE.VIDEO, 0, 1);
			
			//5-10 클리어 시 보상
			RegistData(215000, (int)eChapterClearType.Normal, 215000, 98, 50, 0, (int)TYPE.COIN, 0, 10800);
			//6-1스테이지 진행 시 영상 보여주기
			RegistData(215001, (int)eChapterClearType.Normal, 215000, 99, 50, 1, (int)TYPE.VIDEO, 0, 1);  
			//6-1 클리어 시 보상
			RegistData(215100, (int)eChapterClearType.Normal, 215100, 100, 51, 0, (int)TYPE.COIN, 0, 10800);
			//6-2스테이지 진행 시 영상 보여주기
			RegistData(215101, (int)eChapterClearType.Normal, 215100, 101, 51, 1, (int)TYPE.VIDEO, 0, 1);  
			//6-2 클리어 시 보상
			RegistData(215200, (int)eChapterClearType.Normal, 215200, 100, 52, 0, (int)TYPE.COIN, 0, 10800);
			//6-3스테이지 진행 시 영상 보여주기
			RegistData(215201, (int)eChapterClearType.Normal, 215200, 101, 52, 1, (int)TYPE.VIDEO, 0, 1); 

			
			//5-1 스테이지 클리어 시 보상
			RegistData(220100, (int)eChapterClearType.Boss, 220100, 0, 1, 0, (int)TYPE.COIN, 0, 10000);
			// Boss video rows carry the value 5, where Normal video rows carry 1. The Normal coin
			// values above run 3000, 3100, 3200 and 3300 for chapters 1 to 4, then jump to 3800
			// and 4000. After that they add 200 per chapter up to 10800 at chapter 40 and stay at
			// 10800 through chapter 52.
			RegistData(220101, (int)eChapterClearType.Boss, 220100, 1, 1, 1, (int)TYPE.VIDEO, 0, 5);
			// The third row of a Boss group uses the bare reward type 3 with code 0. Its value is
			// 40 for chapters 1 to 32 and 50 from chapter 33 on.
			RegistData(220102, (int)eChapterClearType.Boss, 220100, 2, 1, 2, 3, 0, 40);
			// The fourth row of a Boss group uses the bare reward type 20 with a nonzero reward
			// code. Every type 20 row in the Boss and Treasure blocks uses this same code. Its
			// value steps up by chapter: 3 for chapters 1 to 8, 5 for 9 to 16, 7 for 17 to 24, 10
			// for 25 to 32 and 15 from 33 on.
			RegistData(220103, (int)eChapterClearType.Boss, 220100, 3, 1, 3, 20, 10003102, 3);
			//5-2 클리어 시 보상
			RegistData(220200, (int)eChapterClearType.Boss, 220200, 4, 2, 0, (int)TYPE.COIN, 0, 11000);
			// Boss coin rows, each registered just above its video row, grow by 1000 per chapter
			// from 10000 at chapter 1. Chapter 2 gives 10000 + 1 * 1000 = 11000.
			RegistData(220201, (int)eChapterClearType.Boss, 220200, 5, 2, 1, (int)TYPE.VIDEO, 0, 5);
			// In this group only, the type 20 row is registered before the type 3 row. This row
			// has _index 6 but rewardIndex 3, and the next row has _index 7 with rewardIndex 2. So
			// _index follows registration order while rewardIndex gives the position inside the
			// group, and ordering the group by _index shows these two rows swapped.
			RegistData(220202, (int)eChapterClearType.Boss, 220200, 6, 2, 3, 20, 10003102, 3);
			// This group's IDs end in 02 and 03 while their rewardIndex values are 3 and 2. An ID
			// suffix therefore does not always give the position in the group; _rewardIndex does.
			RegistData(220203, (int)eChapterClearType.Boss, 220200, 7, 2, 2, 3, 0, 40);
			//5-3 클리어 시 보상
			RegistData(220300, (int)eChapterClearType.Boss, 220300, 8, 3, 0, (int)TYPE.COIN, 0, 12000);
			// From chapter 3 on, the ID suffix, the _index offset within the group and rewardIndex
			// agree again. For example, 220302 is rewardIndex 2 of group 220300.
			RegistData(220301, (int)eChapterClearType.Boss, 220300, 9, 3, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(220302, (int)eChapterClearType.Boss, 220300, 10, 3, 2, 3, 0, 40);
			RegistData(220303, (int)eChapterClearType.Boss, 220300, 11, 3, 3, 20, 10003102, 3);
			//5-4 스테이지 클리어 시 보상
			RegistData(220400, (int)eChapterClearType.Boss, 220400, 12, 4, 0, (int)TYPE.COIN, 0, 13000);
			// Chapter 4's coin row just above holds 10000 + 3 * 1000 = 13000. This growth
			// continues to 49000 at chapter 40.
			RegistData(220401, (int)eChapterClearType.Boss, 220400, 13, 4, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(220402, (int)eChapterClearType.Boss, 220400, 14, 4, 2, 3, 0, 40);
			RegistData(220403, (int)eChapterClearType.Boss, 220400, 15, 4, 3, 20, 10003102, 3);
			//5-5 스테이지 클리어 시 보상
			RegistData(220500, (int)eChapterClearType.Boss, 220500, 16, 5, 0, (int)TYPE.COIN, 0, 14000);
			RegistData(220501, (int)eChapterClearType.Boss, 220500, 17, 5, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(220502, (int)eChapterClearType.Boss, 220500, 18, 5, 2, 3, 0, 40);
			RegistData(220503, (int)eChapterClearType.Boss, 220500, 19, 5, 3, 20, 10003102, 3);
			//5-6 스테이지 클리어 시 보상
			RegistData(220600, (int)eChapterClearType.Boss, 220600, 20, 6, 0, (int)TYPE.COIN, 0, 15000);
			RegistData(220601, (int)eChapterClearType.Boss, 220600, 21, 6, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(220602, (int)eChapterClearType.Boss, 220600, 22, 6, 2, 3, 0, 40);
			RegistData(220603, (int)eChapterClearType.Boss, 220600, 23, 6, 3, 20, 10003102, 3);
			//5-7 스테이지 클리어 시 보상
			RegistData(220700, (int)eChapterClearType.Boss, 220700, 24, 7, 0, (int)TYPE.COIN, 0, 16000);
			RegistData(220701, (int)eChapterClearType.Boss, 220700, 25, 7, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(220702, (int)eChapterClearType.Boss, 220700, 26, 7, 2, 3, 0, 40);
			RegistData(220703, (int)eChapterClearType.Boss, 220700, 27, 7, 3, 20, 10003102, 3);
			//5-8 스테이지 클리어 시 보상
			RegistData(220800, (int)eChapterClearType.Boss, 220800, 28, 8, 0, (int)TYPE.COIN, 0, 17000);
			RegistData(220801, (int)eChapterClearType.Boss, 220800, 29, 8, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(220802, (int)eChapterClearType.Boss, 220800, 30, 8, 2, 3, 0, 40);
			RegistData(220803, (int)eChapterClearType.Boss, 220800, 31, 8, 3, 20, 10003102, 3);
			//5-9 스테이지 클리어 시 보상
			RegistData(220900, (int)eChapterClearType.Boss, 220900, 32, 9, 0, (int)TYPE.COIN, 0, 18000);
			RegistData(220901, (int)eChapterClearType.Boss, 220900, 33, 9, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(220902, (int)eChapterClearType.Boss, 220900, 34, 9, 2, 3, 0, 40);
			// Chapter 9 is the first with a type 20 value of 5. The type 3 row beside it stays at
			// 40.
			RegistData(220903, (int)eChapterClearType.Boss, 220900, 35, 9, 3, 20, 10003102, 5);
			//5-10 스테이지 클리어 시 보상
			RegistData(221000, (int)eChapterClearType.Boss, 221000, 36, 10, 0, (int)TYPE.COIN, 0, 19000);
			RegistData(221001, (int)eChapterClearType.Boss, 221000, 37, 10, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(221002, (int)eChapterClearType.Boss, 221000, 38, 10, 2, 3, 0, 40);
			RegistData(221003, (int)eChapterClearType.Boss, 221000, 39, 10, 3, 20, 10003102, 5);
			//6-1 스테이지 클리어 시 보상
			RegistData(221100, (int)eChapterClearType.Boss, 221100, 40, 11, 0, (int)TYPE.COIN, 0, 20000);
			// Chapter 11's coin row holds 10000 + 10 * 1000 = 20000, and its type 20 value is
			// still 5.
			RegistData(221101, (int)eChapterClearType.Boss, 221100, 41, 11, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(221102, (int)eChapterClearType.Boss, 221100, 42, 11, 2, 3, 0, 40);
			RegistData(221103, (int)eChapterClearType.Boss, 221100, 43, 11, 3, 20, 10003102, 5);
			//6-2 스테이지 클리어 시 보상
			RegistData(221200, (int)eChapterClearType.Boss, 221200, 44, 12, 0, (int)TYPE.COIN, 0, 21000);
			RegistData(221201, (int)eChapterClearType.Boss, 221200, 45, 12, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(221202, (int)eChapterClearType.Boss, 221200, 46, 12, 2, 3, 0, 40);
			RegistData(221203, (int)eChapterClearType.Boss, 221200, 47, 12, 3, 20, 10003102, 5);
			//6-3 스테이지 클리어 시 보상
			RegistData(221300, (int)eChapterClearType.Boss, 221300, 48, 13, 0, (int)TYPE.COIN, 0, 22000);
			RegistData(221301, (int)eChapterClearType.Boss, 221300, 49, 13, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(221302, (int)eChapterClearType.Boss, 221300, 50, 13, 2, 3, 0, 40);
			RegistData(221303, (int)eChapterClearType.Boss, 221300, 51, 13, 3, 20, 10003102, 5);
			//6-4 스테이지 클리어 시 보상
			RegistData(221400, (int)eChapterClearType.Boss, 221400, 52, 14, 0, (int)TYPE.COIN, 0, 23000);
			RegistData(221401, (int)eChapterClearType.Boss, 221400, 53, 14, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(221402, (int)eChapterClearType.Boss, 221400, 54, 14, 2, 3, 0, 40);
			RegistData(221403, (int)eChapterClearType.Boss, 221400, 55, 14, 3, 20, 10003102, 5);
			//6-5 스테이지 클리어 시 보상
			RegistData(221500, (int)eChapterClearType.Boss, 221500, 56, 15, 0, (int)TYPE.COIN, 0, 24000);
			RegistData(221501, (int)eChapterClearType.Boss, 221500, 57, 15, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(221502, (int)eChapterClearType.Boss, 221500, 58, 15, 2, 3, 0, 40);
			RegistData(221503, (int)eChapterClearType.Boss, 221500, 59, 15, 3, 20, 10003102, 5);
			//6-6 스테이지 클리어 시 보상
			RegistData(221600, (int)eChapterClearType.Boss, 221600, 60, 16, 0, (int)TYPE.COIN, 0, 25000);
			RegistData(221601, (int)eChapterClearType.Boss, 221600, 61, 16, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(221602, (int)eChapterClearType.Boss, 221600, 62, 16, 2, 3, 0, 40);
			RegistData(221603, (int)eChapterClearType.Boss, 221600, 63, 16, 3, 20, 10003102, 5);
			//6-7 스테이지 클리어 시 보상
			RegistData(221700, (int)eChapterClearType.Boss, 221700, 64, 17, 0, (int)TYPE.COIN, 0, 26000);
			RegistData(221701, (int)eChapterClearType.Boss, 221700, 65, 17, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(221702, (int)eChapterClearType.Boss, 221700, 66, 17, 2, 3, 0, 40);
			// Chapter 17 is the first with a type 20 value of 7.
			RegistData(221703, (int)eChapterClearType.Boss, 221700, 67, 17, 3, 20, 10003102, 7);
			//6-8 스테이지 클리어 시 보상
			RegistData(221800, (int)eChapterClearType.Boss, 221800, 68, 18, 0, (int)TYPE.COIN, 0, 27000);
			RegistData(221801, (int)eChapterClearType.Boss, 221800, 69, 18, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(221802, (int)eChapterClearType.Boss, 221800, 70, 18, 2, 3, 0, 40);
			RegistData(221803, (int)eChapterClearType.Boss, 221800, 71, 18, 3, 20, 10003102, 7);
			//6-9 스테이지 클리어 시 보상
			RegistData(221900, (int)eChapterClearType.Boss, 221900, 72, 19, 0, (int)TYPE.COIN, 0, 28000);
			RegistData(221901, (int)eChapterClearType.Boss, 221900, 73, 19, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(221902, (int)eChapterClearType.Boss, 221900, 74, 19, 2, 3, 0, 40);
			RegistData(221903, (int)eChapterClearType.Boss, 221900, 75, 19, 3, 20, 10003102, 7);
			//6-10 스테이지 클리어 시 보상
			RegistData(222000, (int)eChapterClearType.Boss, 222000, 76, 20, 0, (int)TYPE.COIN, 0, 29000);
			RegistData(222001, (int)eChapterClearType.Boss, 222000, 77, 20, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(222002, (int)eChapterClearType.Boss, 222000, 78, 20, 2, 3, 0, 40);
			RegistData(222003, (int)eChapterClearType.Boss, 222000, 79, 20, 3, 20, 10003102, 7);
			//7-1 스테이지 클리어 시 보상
			RegistData(222100, (int)eChapterClearType.Boss, 222100, 80, 21, 0, (int)TYPE.COIN, 0, 30000);
			RegistData(222101, (int)eChapterClearType.Boss, 222100, 81, 21, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(222102, (int)eChapterClearType.Boss, 222100, 82, 21, 2, 3, 0, 40);
			RegistData(222103, (int)eChapterClearType.Boss, 222100, 83, 21, 3, 20, 10003102, 7);
			//7-2 스테이지 클리어 시 보상
			RegistData(222200, (int)eChapterClearType.Boss, 222200, 84, 22, 0, (int)TYPE.COIN, 0, 31000);
			RegistData(222201, (int)eChapterClearType.Boss, 222200, 85, 22, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(222202, (int)eChapterClearType.Boss, 222200, 86, 22, 2, 3, 0, 40);
			RegistData(222203, (int)eChapterClearType.Boss, 222200, 87, 22, 3, 20, 10003102, 7);
			//7-3 스테이지 클리어 시 보상
			RegistData(222300, (int)eChapterClearType.Boss, 222300, 88, 23, 0, (int)TYPE.COIN, 0, 32000);
			RegistData(222301, (int)eChapterClearType.Boss, 222300, 89, 23, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(222302, (int)eChapterClearType.Boss, 222300, 90, 23, 2, 3, 0, 40);
			RegistData(222303, (int)eChapterClearType.Boss, 222300, 91, 23, 3, 20, 10003102, 7);
			//7-4 스테이지 클리어 시 보상
			RegistData(222400, (int)eChapterClearType.Boss, 222400, 92, 24, 0, (int)TYPE.COIN, 0, 33000);
			RegistData(222401, (int)eChapterClearType.Boss, 222400, 93, 24, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(222402, (int)eChapterClearType.Boss, 222400, 94, 24, 2, 3, 0, 40);
			RegistData(222403, (int)eChapterClearType.Boss, 222400, 95, 24, 3, 20, 10003102, 7);
			//7-5 스테이지 클리어 시 보상
			RegistData(222500, (int)eChapterClearType.Boss, 222500, 96, 25, 0, (int)TYPE.COIN, 0, 34000);
			RegistData(222501, (int)eChapterClearType.Boss, 222500, 97, 25, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(222502, (int)eChapterClearType.Boss, 222500, 98, 25, 2, 3, 0, 40);
			// Chapter 25 is the first with a type 20 value of 10.
			RegistData(222503, (int)eChapterClearType.Boss, 222500, 99, 25, 3, 20, 10003102, 10);
			//7-6 스테이지 클리어 시 보상
			RegistData(222600, (int)eChapterClearType.Boss, 222600, 100, 26, 0, (int)TYPE.COIN, 0, 35000);
			RegistData(222601, (int)eChapterClearType.Boss, 222600, 101, 26, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(222602, (int)eChapterClearType.Boss, 222600, 102, 26, 2, 3, 0, 40);
			RegistData(222603, (int)eChapterClearType.Boss, 222600, 103, 26, 3, 20, 10003102, 10);
			//7-7 스테이지 클리어 시 보상
			RegistData(222700, (int)eChapterClearType.Boss, 222700, 104, 27, 0, (int)TYPE.COIN, 0, 36000);
			RegistData(222701, (int)eChapterClearType.Boss, 222700, 105, 27, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(222702, (int)eChapterClearType.Boss, 222700, 106, 27, 2, 3, 0, 40);
			RegistData(222703, (int)eChapterClearType.Boss, 222700, 107, 27, 3, 20, 10003102, 10);
			//7-8 스테이지 클리어 시 보상
			RegistData(222800, (int)eChapterClearType.Boss, 222800, 108, 28, 0, (int)TYPE.COIN, 0, 37000);
			RegistData(222801, (int)eChapterClearType.Boss, 222800, 109, 28, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(222802, (int)eChapterClearType.Boss, 222800, 110, 28, 2, 3, 0, 40);
			RegistData(222803, (int)eChapterClearType.Boss, 222800, 111, 28, 3, 20, 10003102, 10);
			//7-9 스테이지 클리어 시 보상
			RegistData(222900, (int)eChapterClearType.Boss, 222900, 112, 29, 0, (int)TYPE.COIN, 0, 38000);
			RegistData(222901, (int)eChapterClearType.Boss, 222900, 113, 29, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(222902, (int)eChapterClearType.Boss, 222900, 114, 29, 2, 3, 0, 40);
			RegistData(222903, (int)eChapterClearType.Boss, 222900, 115, 29, 3, 20, 10003102, 10);
			//7-10 스테이지 클리어 시 보상
			RegistData(223000, (int)eChapterClearType.Boss, 223000, 116, 30, 0, (int)TYPE.COIN, 0, 39000);
			RegistData(223001, (int)eChapterClearType.Boss, 223000, 117, 30, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(223002, (int)eChapterClearType.Boss, 223000, 118, 30, 2, 3, 0, 40);
			RegistData(223003, (int)eChapterClearType.Boss, 223000, 119, 30, 3, 20, 10003102, 10);
			//8-1 스테이지 클리어 시 보상
			RegistData(223100, (int)eChapterClearType.Boss, 223100, 120, 31, 0, (int)TYPE.COIN, 0, 40000);
			RegistData(223101, (int)eChapterClearType.Boss, 223100, 121, 31, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(223102, (int)eChapterClearType.Boss, 223100, 122, 31, 2, 3, 0, 40);
			RegistData(223103, (int)eChapterClearType.Boss, 223100, 123, 31, 3, 20, 10003102, 10);
			//8-2 스테이지 클리어 시 보상
			RegistData(223200, (int)eChapterClearType.Boss, 223200, 124, 32, 0, (int)TYPE.COIN, 0, 41000);
			RegistData(223201, (int)eChapterClearType.Boss, 223200, 125, 32, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(223202, (int)eChapterClearType.Boss, 223200, 126, 32, 2, 3, 0, 40);
			RegistData(223203, (int)eChapterClearType.Boss, 223200, 127, 32, 3, 20, 10003102, 10);
			//8-3 스테이지 클리어 시 보상
			RegistData(223300, (int)eChapterClearType.Boss, 223300, 128, 33, 0, (int)TYPE.COIN, 0, 42000);
			RegistData(223301, (int)eChapterClearType.Boss, 223300, 129, 33, 1, (int)TYPE.VIDEO, 0, 5);
			// From chapter 33 the type 3 value rises from 40 to 50, and the next row's type 20
			// value rises from 10 to 15. Both stay the same to the end of the Boss block.
			RegistData(223302, (int)eChapterClearType.Boss, 223300, 130, 33, 2, 3, 0, 50);
			RegistData(223303, (int)eChapterClearType.Boss, 223300, 131, 33, 3, 20, 10003102, 15);
			//8-4 스테이지 클리어 시 보상
			RegistData(223400, (int)eChapterClearType.Boss, 223400, 132, 34, 0, (int)TYPE.COIN, 0, 43000);
			RegistData(223401, (int)eChapterClearType.Boss, 223400, 133, 34, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(223402, (int)eChapterClearType.Boss, 223400, 134, 34, 2, 3, 0, 50);
			RegistData(223403, (int)eChapterClearType.Boss, 223400, 135, 34, 3, 20, 10003102, 15);
			//8-5 스테이지 클리어 시 보상
			RegistData(223500, (int)eChapterClearType.Boss, 223500, 136, 35, 0, (int)TYPE.COIN, 0, 44000);
			RegistData(223501, (int)eChapterClearType.Boss, 223500, 137, 35, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(223502, (int)eChapterClearType.Boss, 223500, 138, 35, 2, 3, 0, 50);
			RegistData(223503, (int)eChapterClearType.Boss, 223500, 139, 35, 3, 20, 10003102, 15);
			//8-6 스테이지 클리어 시 보상
			RegistData(223600, (int)eChapterClearType.Boss, 223600, 140, 36, 0, (int)TYPE.COIN, 0, 45000);
			RegistData(223601, (int)eChapterClearType.Boss, 223600, 141, 36, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(223602, (int)eChapterClearType.Boss, 223600, 142, 36, 2, 3, 0, 50);
			RegistData(223603, (int)eChapterClearType.Boss, 223600, 143, 36, 3, 20, 10003102, 15);
			//8-7 스테이지 클리어 시 보상
			RegistData(223700, (int)eChapterClearType.Boss, 223700, 144, 37, 0, (int)TYPE.COIN, 0, 46000);
			RegistData(223701, (int)eChapterClearType.Boss, 223700, 145, 37, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(223702, (int)eChapterClearType.Boss, 223700, 146, 37, 2, 3, 0, 50);
			RegistData(223703, (int)eChapterClearType.Boss, 223700, 147, 37, 3, 20, 10003102, 15);
			//8-8 스테이지 클리어 시 보상
			RegistData(223800, (int)eChapterClearType.Boss, 223800, 148, 38, 0, (int)TYPE.COIN, 0, 47000);
			RegistData(223801, (int)eChapterClearType.Boss, 223800, 149, 38, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(223802, (int)eChapterClearType.Boss, 223800, 150, 38, 2, 3, 0, 50);
			RegistData(223803, (int)eChapterClearType.Boss, 223800, 151, 38, 3, 20, 10003102, 15);
			//8-9 스테이지 클리어 시 보상
			RegistData(223900, (int)eChapterClearType.Boss, 223900, 152, 39, 0, (int)TYPE.COIN, 0, 48000);
			RegistData(223901, (int)eChapterClearType.Boss, 223900, 153, 39, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(223902, (int)eChapterClearType.Boss, 223900, 154, 39, 2, 3, 0, 50);
			RegistData(223903, (int)eChapterClearType.Boss, 223900, 155, 39, 3, 20, 10003102, 15);
			//8-10 스테이지 클리어 시 보상
			RegistData(224000, (int)eChapterClearType.Boss, 224000, 156, 40, 0, (int)TYPE.COIN, 0, 49000);
			// Chapter 40 holds the largest Boss coin value, 10000 + 39 * 1000 = 49000.
			RegistData(224001, (int)eChapterClearType.Boss, 224000, 157, 40, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(224002, (int)eChapterClearType.Boss, 224000, 158, 40, 2, 3, 0, 50);
			RegistData(224003, (int)eChapterClearType.Boss, 224000, 159, 40, 3, 20, 10003102, 15);
			//9-1 스테이지 클리어 시 보상
			RegistData(224100, (int)eChapterClearType.Boss, 224100, 156, 41, 0, (int)TYPE.COIN, 0, 49000);
			// From chapter 41 on, every Boss group repeats chapter 40's values: coin 49000, video
			// 5, type 3 value 50 and type 20 value 15. Only the IDs, group id and chapter number
			// change.
			RegistData(224101, (int)eChapterClearType.Boss, 224100, 157, 41, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(224102, (int)eChapterClearType.Boss, 224100, 158, 41, 2, 3, 0, 50);
			RegistData(224103, (int)eChapterClearType.Boss, 224100, 159, 41, 3, 20, 10003102, 15);
			//9-2 스테이지 클리어 시 보상
			RegistData(224200, (int)eChapterClearType.Boss, 224200, 156, 42, 0, (int)TYPE.COIN, 0, 49000);
			RegistData(224201, (int)eChapterClearType.Boss, 224200, 157, 42, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(224202, (int)eChapterClearType.Boss, 224200, 158, 42, 2, 3, 0, 50);
			RegistData(224203, (int)eChapterClearType.Boss, 224200, 159, 42, 3, 20, 10003102, 15);
			//9-3 스테이지 클리어 시 보상
			RegistData(224300, (int)eChapterClearType.Boss, 224300, 156, 43, 0, (int)TYPE.COIN, 0, 49000);
			RegistData(224301, (int)eChapterClearType.Boss, 224300, 157, 43, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(224302, (int)eChapterClearType.Boss, 224300, 158, 43, 2, 3, 0, 50);
			RegistData(224303, (int)eChapterClearType.Boss, 224300, 159, 43, 3, 20, 10003102, 15);
			//9-4 스테이지 클리어 시 보상
			RegistData(224400, (int)eChapterClearType.Boss, 224400, 156, 44, 0, (int)TYPE.COIN, 0, 49000);
			RegistData(224401, (int)eChapterClearType.Boss, 224400, 157, 44, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(224402, (int)eChapterClearType.Boss, 224400, 158, 44, 2, 3, 0, 50);
			RegistData(224403, (int)eChapterClearType.Boss, 224400, 159, 44, 3, 20, 10003102, 15);
			//9-5 스테이지 클리어 시 보상
			RegistData(224500, (int)eChapterClearType.Boss, 224500, 156, 45, 0, (int)TYPE.COIN, 0, 49000);
			RegistData(224501, (int)eChapterClearType.Boss, 224500, 157, 45, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(224502, (int)eChapterClearType.Boss, 224500, 158, 45, 2, 3, 0, 50);
			RegistData(224503, (int)eChapterClearType.Boss, 224500, 159, 45, 3, 20, 10003102, 15);
			//9-6 스테이지 클리어 시 보상
			RegistData(224600, (int)eChapterClearType.Boss, 224600, 156, 46, 0, (int)TYPE.COIN, 0, 49000);
			RegistData(224601, (int)eChapterClearType.Boss, 224600, 157, 46, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(224602, (int)eChapterClearType.Boss, 224600, 158, 46, 2, 3, 0, 50);
			RegistData(224603, (int)eChapterClearType.Boss, 224600, 159, 46, 3, 20, 10003102, 15);
			//9-7 스테이지 클리어 시 보상
			RegistData(224700, (int)eChapterClearType.Boss, 224700, 156, 47, 0, (int)TYPE.COIN, 0, 49000);
			RegistData(224701, (int)eChapterClearType.Boss, 224700, 157, 47, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(224702, (int)eChapterClearType.Boss, 224700, 158, 47, 2, 3, 0, 50);
			RegistData(224703, (int)eChapterClearType.Boss, 224700, 159, 47, 3, 20, 10003102, 15);
			//9-8 스테이지 클리어 시 보상
			RegistData(224800, (int)eChapterClearType.Boss, 224800, 156, 48, 0, (int)TYPE.COIN, 0, 49000);
			RegistData(224801, (int)eChapterClearType.Boss, 224800, 157, 48, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(224802, (int)eChapterClearType.Boss, 224800, 158, 48, 2, 3, 0, 50);
			RegistData(224803, (int)eChapterClearType.Boss, 224800, 159, 48, 3, 20, 10003102, 15);
			//9-9 스테이지 클리어 시 보상
			RegistData(224900, (int)eChapterClearType.Boss, 224900, 156, 49, 0, (int)TYPE.COIN, 0, 49000);
			RegistData(224901, (int)eChapterClearType.Boss, 224900, 157, 49, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(224902, (int)eChapterClearType.Boss, 224900, 158, 49, 2, 3, 0, 50);
			RegistData(224903, (int)eChapterClearType.Boss, 224900, 159, 49, 3, 20, 10003102, 15);
			//9-10 스테이지 클리어 시 보상
			RegistData(225000, (int)eChapterClearType.Boss, 225000, 156, 50, 0, (int)TYPE.COIN, 0, 49000);
			RegistData(225001, (int)eChapterClearType.Boss, 225000, 157, 50, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(225002, (int)eChapterClearType.Boss, 225000, 158, 50, 2, 3, 0, 50);
			RegistData(225003, (int)eChapterClearType.Boss, 225000, 159, 50, 3, 20, 10003102, 15);
			//10-1 스테이지 클리어 시 보상
			RegistData(225100, (int)eChapterClearType.Boss, 225100, 156, 51, 0, (int)TYPE.COIN, 0, 49000);
			RegistData(225101, (int)eChapterClearType.Boss, 225100, 157, 51, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(225102, (int)eChapterClearType.Boss, 225100, 158, 51, 2, 3, 0, 50);
			RegistData(225103, (int)eChapterClearType.Boss, 225100, 159, 51, 3, 20, 10003102, 15);
			//10-2 스테이지 클리어 시 보상
			RegistData(225200, (int)eChapterClearType.Boss, 225200, 156, 52, 0, (int)TYPE.COIN, 0, 49000);
			RegistData(225201, (int)eChapterClearType.Boss, 225200, 157, 52, 1, (int)TYPE.VIDEO, 0, 5);
			RegistData(225202, (int)eChapterClearType.Boss, 225200, 158, 52, 2, 3, 0, 50);
			// Last Boss group, for chapter 52, the same last chapter number as the Normal block.
			RegistData(225203, (int)eChapterClearType.Boss, 225200, 159, 52, 3, 20, 10003102, 15);
			
			
			
			//Normal 보물 보상 데이터
			
			//1
			//획득재화
			RegistData(230100, (int)eChapterClearType.Treasure, 230100, 0, 1, 0, (int)TYPE.COIN, 0, 1500);
			// Treasure groups have a coin row, then bare type 3, then type 20, with no video row.
			// The type 3 value is chapter + 5, so chapter 1 gives 6 and chapter 10 gives 15.
			// Chapter numbers start again at 1 and _index at 0 for this block.
			RegistData(230101, (int)eChapterClearType.Treasure, 230100, 1, 1, 1, 3, 0, 6);
			// The type 20 value is 1 for Treasure chapters 1 to 5 and 2 for chapters 6 to 10.
			RegistData(230102, (int)eChapterClearType.Treasure, 230100, 2, 1, 2, 20, 10003102, 1);
			//2
			//획득재화
			RegistData(230200, (int)eChapterClearType.Treasure, 230200, 3, 2, 0, (int)TYPE.COIN, 0, 1800);
			RegistData(230201, (int)eChapterClearType.Treasure, 230200, 4, 2, 1, 3, 0, 7);
			RegistData(230202, (int)eChapterClearType.Treasure, 230200, 5, 2, 2, 20, 10003102, 1);
			//3
			//획득재화
			RegistData(230300, (int)eChapterClearType.Treasure, 230300, 6, 3, 0, (int)TYPE.COIN, 0, 2100);
			RegistData(230301, (int)eChapterClearType.Treasure, 230300, 7, 3, 1, 3, 0, 8);
			RegistData(230302, (int)eChapterClearType.Treasure, 230300, 8, 3, 2, 20, 10003102, 1);
			//4
			//획득재화
			RegistData(230400, (int)eChapterClearType.Treasure, 230400, 9, 4, 0, (int)TYPE.COIN, 0, 2400);
			// Treasure coin adds 300 per chapter from 1500 to 2700 at chapter 5. It is then 3000
			// at chapter 6 and adds 500 per chapter after that, reaching 5000 at chapter 10.
			RegistData(230401, (int)eChapterClearType.Treasure, 230400, 10, 4, 1, 3, 0, 9);
			RegistData(230402, (int)eChapterClearType.Treasure, 230400, 11, 4, 2, 20, 10003102, 1);
			//5
			//획득재화
			RegistData(230500, (int)eChapterClearType.Treasure, 230500, 12, 5, 0, (int)TYPE.COIN, 0, 2700);
			RegistData(230501, (int)eChapterClearType.Treasure, 230500, 13, 5, 1, 3, 0, 10);
			RegistData(230502, (int)eChapterClearType.Treasure, 230500, 14, 5, 2, 20, 10003102, 1);
			//6
			//획득재화
			RegistData(230600, (int)eChapterClearType.Treasure, 230600, 15, 6, 0, (int)TYPE.COIN, 0, 3000);
			RegistData(230601, (int)eChapterClearType.Treasure, 230600, 16, 6, 1, 3, 0, 11);
			// Chapter 6 is the first Treasure group with a type 20 value of 2.
			RegistData(230602, (int)eChapterClearType.Treasure, 230600, 17, 6, 2, 20, 10003102, 2);
			//7
			//획득재화
			RegistData(230700, (int)eChapterClearType.Treasure, 230700, 18, 7, 0, (int)TYPE.COIN, 0, 3500);
			RegistData(230701, (int)eChapterClearType.Treasure, 230700, 19, 7, 1, 3, 0, 12);
			RegistData(230702, (int)eChapterClearType.Treasure, 230700, 20, 7, 2, 20, 10003102, 2);
			//8
			//획득재화
			RegistData(230800, (int)eChapterClearType.Treasure, 230800, 21, 8, 0, (int)TYPE.COIN, 0, 4000);
			RegistData(230801, (int)eChapterClearType.Treasure, 230800, 22, 8, 1, 3, 0, 13);
			RegistData(230802, (int)eChapterClearType.Treasure, 230800, 23, 8, 2, 20, 10003102, 2);
			//9
			//획득재화
			RegistData(230900, (int)eChapterClearType.Treasure, 230900, 24, 9, 0, (int)TYPE.COIN, 0, 4500);
			RegistData(230901, (int)eChapterClearType.Treasure, 230900, 25, 9, 1, 3, 0, 14);
			RegistData(230902, (int)eChapterClearType.Treasure, 230900, 26, 9, 2, 20, 10003102, 2);
			//10
			//획득재화
			RegistData(231000, (int)eChapterClearType.Treasure, 231000, 27, 10, 0, (int)TYPE.COIN, 0, 5000);
			RegistData(231001, (int)eChapterClearType.Treasure, 231000, 28, 10, 1, 3, 0, 15);
			// Last of the ten Normal Treasure groups. Its _index of 29 is followed directly by 30
			// in the next block, so both Treasure sub-blocks share one index sequence and one
			// chapter count.
			RegistData(231002, (int)eChapterClearType.Treasure, 231000, 29, 10, 2, 20, 10003102, 2);

			
			// Boss 보물 보상
			
			//1
			//영상 보여주기
			RegistData(232000, (int)eChapterClearType.Treasure, 232000, 30, 11, 0, (int)TYPE.VIDEO, 0, 1);
			// The two Boss Treasure groups continue the chapter numbers at 11 and 12. They open
			// with a video row of value 1 instead of a coin row. Their IDs, 232000 and 233000, do
			// not follow 230000 + chapter * 100, so an ID built from the chapter number with that
			// formula would not match; the stored _chapterNum and _rewardId would.
			RegistData(232001, (int)eChapterClearType.Treasure, 232000, 31, 11, 1, 3, 0, 20);
			// Boss Treasure rewards are larger than the Normal Treasure ones. The type 3 value
			// here is 20, against at most 15, and the next row's type 20 value is 3, against 1 or
			// 2.
			RegistData(232002, (int)eChapterClearType.Treasure, 232000, 32, 11, 2, 20, 10003102, 3);
			//2
			//영상 보여주기
			RegistData(233000, (int)eChapterClearType.Treasure, 233000, 33, 12, 0, (int)TYPE.VIDEO, 0, 1);
			// The second Boss Treasure group raises the type 3 value to 25.
			RegistData(233001, (int)eChapterClearType.Treasure, 233000, 34, 12, 1, 3, 0, 25);
			// Type 20 value of 5, in the last row the table registers.
			RegistData(233002, (int)eChapterClearType.Treasure, 233000, 35, 12, 2, 20, 10003102, 5);
			
		}
	}
}
