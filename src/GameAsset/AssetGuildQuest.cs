/*
 * Holds one row of the guild quest table as public fields: an Int16 ID and level, plus Int32 code,
 * index and requirement values. AssetGuildQuest_Helper builds one object per row through the
 * ten-argument constructor and stores it in AssetHelper's list under its ID, code and index.
 */
using System;
using UnityEngine;

namespace GameAsset
{
	#region 길드 퀘스트

	//=========================================
	// AssetGuildQuest
	//=========================================
	public class AssetGuildQuest
	{
		public Int16	ID;					// ID
		public Int32	_code;				// 퀘스트코드
		public Int32	_index;				// 퀘스트인덱스
		public Int16	_level;				// 설정 퀘스트 레벨단계
		public Int32	_knightGrade;		// 기사 등급
		public Int32	_knightCount;		// 기사 숫자
		public Int32	_limitLevel;		// 도전 기사최대레벨
		public Int32	_jobIndex;			// 직업인덱스
		public Int32	_upgrade;			// 승급
		public Int32	_lifeType;			// 생활타입

		//============================================================
		// 기본 초기화 설정
		//============================================================
		public	AssetGuildQuest( )
		{
			// This parameterless constructor lets the type meet the class, new() constraint of
			// AssetHelper<T>; every field starts at zero.
			ID = 0;
			_code = 0;
			_index = 0;
			_level = 0;
			_knightGrade = 0;
			_knightCount = 0;
			_limitLevel = 0;
			_jobIndex = 0;
			_upgrade = 0;
			_lifeType = 0;
		}

		/// <summary>
		/// Copies each argument into the field of the same name. The six Int32 parameters after
		/// _level are positional, so a swapped pair still compiles.
		/// </summary>
		public	AssetGuildQuest( Int16 ID, Int32 _code, Int32 _index, Int16 _level, Int32 _knightGrade, Int32 _knightCount, Int32 _limitLevel, Int32 _jobIndex, Int32 _upgrade, Int32 _lifeType) 
		{
			this.ID = ID;
			this._code = _code;
			this._index = _index;
			this._level = _level;
			this._knightGrade = _knightGrade;
			this._knightCount = _knightCount;
			this._limitLevel = _limitLevel;
			this._jobIndex = _jobIndex;
			this._upgrade = _upgrade;
			this._lifeType = _lifeType;
		}

		~AssetGuildQuest()
		{
		}
	}
	#endregion
}
