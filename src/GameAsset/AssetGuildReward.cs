/*
 * Holds one row of the guild level reward table as public fields: an Int16 ID and level, plus
 * Int32 experience, gold, cash, a building code and stage, and a reward item type, code and count.
 * It carries no logic beyond its two constructors.
 */
using System;
using UnityEngine;

namespace GameAsset
{
	#region 길드레벨 보상테이블
	public class AssetGuildReward
	{
		public Int16	ID;					// ID
		public Int32	_code;				// 길드레벨코드
		public Int32	_index;				// 길드레벨인덱스
		public Int16	_level;				// 길드 레벨
		public Int32	_exp;				// 길드 경험치
		public Int32	_rewardGold;		// 보상 골드
		public Int32	_rewardCash;		// 보상 캐시
		public Int32	_buildCode;			// 개방건물
		public Int32	_buildLevel;		// 개방건물 단계
		public Int32	_rewardItemType;	// 보상 아이템 타입
		public Int32	_rewardCode;		// 보상 아이템
		public Int32	_rewardCount;		// 보상 수량

		//============================================================
		// 기본 초기화 설정
		//============================================================
		public	AssetGuildReward( )
		{
			// This parameterless constructor lets the type meet the class, new() constraint of
			// AssetHelper<T>; every field starts at zero.
			ID = 0;
			_code = 0;
			_index = 0;
			_level = 0;
			_exp = 0;
			_rewardGold = 0;
			_rewardCash = 0;
			_buildCode = 0;
			_buildLevel = 0;
			_rewardItemType = 0;
			_rewardCode = 0;
			_rewardCount = 0;
		}

		/// <summary>
		/// Copies each of the twelve arguments into the field of the same name. The eight Int32
		/// parameters after _level are positional, so a swapped pair compiles without error.
		/// </summary>
		public	AssetGuildReward( Int16 ID, Int32 _code, Int32 _index, Int16 _level, Int32 _exp, Int32 _rewardGold, Int32 _rewardCash, Int32 _buildCode, Int32 _buildLevel, Int32 _rewardItemType, Int32 _rewardCode, Int32 _rewardCount) 
		{
			this.ID = ID;
			this._code = _code;
			this._index = _index;
			this._level = _level;
			this._exp = _exp;
			this._rewardGold = _rewardGold;
			this._rewardCash = _rewardCash;
			this._buildCode = _buildCode;
			this._buildLevel = _buildLevel;
			this._rewardItemType = _rewardItemType;
			this._rewardCode = _rewardCode;
			this._rewardCount = _rewardCount;
		}

		~AssetGuildReward()
		{
		}
	}
	#endregion
}
