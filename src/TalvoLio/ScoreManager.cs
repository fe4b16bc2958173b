/*
 * Keeps the player's per-stage score records in memory, saves them as JSON in encrypted
 * preferences and sends them to the server. Records come in through LoadStageData from
 * preferences, LoadNetData from a server response, or ClearStage after play. Every new record
 * passes through AddStageData, which keeps the derived totals in step: overall stars, stars per
 * chapter and the highest stage in each story world. SaveStageData writes the whole list and hands
 * off to Send_SaveData, which sends only for a non-zero save type.
 */
using PacketModel;
using EvvafenStd;
using UnityEngine;

using System;
using System.Collections.Generic;

using PrinoNia;
using GameAsset;

using LitJson;
using Crypto = EvvafenStd.Crypto;

namespace TalvoLio
{
	public class ScoreManager : Singleton<ScoreManager>
	{
		public ScoreManager()
		{
			m_LoadData = false;
			m_scoreList = new List<HiScoreData>();
			m_HighStageId = 0;
			m_HighStageId_2 = 0;
			m_TotalStarCount = 0;
			m_ChapterStarCount = new List<int>();
		}
		/// <summary>
		/// True once the list has been filled from preferences, server data or defaults;
		/// ClearStageData sets it back to false.
		/// </summary>
		public bool m_LoadData { get; protected set; }
		public List<HiScoreData> m_scoreList { get; private set; }
		/// <summary>
		/// Highest stage ids in the main story and secret story worlds, read as world index 1 and 2
		/// by GetHighStageId.
		/// </summary>
		public int m_HighStageId { get; private set;}
		public int m_HighStageId_2 { get; private set;}
		public int m_TotalStarCount { get; private set;}
		/// <summary>
		/// Star totals per main story chapter, indexed by chapter number minus one and grown on
		/// demand by AddChapterStarCount.
		/// </summary>
		public List<int> m_ChapterStarCount { get; private set;}
	
		/// <summary>
		/// Writes the stage version marker, empties the list and saves it; true selects save type
		/// 100, which Send_SaveData sends to the server, while false only writes preferences.
		/// </summary>
		public void SetDefaultStage(bool _sendServer)
		{
			string GameAppVersion =	"150923a";
			VersionManager.Instance.Save("stage_data_ver", GameAppVersion) ;
			
			ClearStageData();
			int saveType = 0;
			if (_sendServer)
				saveType = 100;
			
			SaveStageData(saveType, 0);
			// Marked loaded after saving, so a later LoadStageData returns early instead of
			// reading preferences again.
			m_LoadData = true; 
		}
		
		public void ClearStageData()
		{
			m_scoreList.Clear();
			m_HighStageId = 0;
			m_HighStageId_2 = 0;
			
			m_TotalStarCount = 0;
			m_ChapterStarCount.Clear();
			
			m_LoadData = false;
		}
				
		public int LoadStageData()
		{
			// Returns 0 without reading when data is already loaded; a stored version marker that
			// doesn't match resets the list to defaults and returns 1001 instead.
			if (IsLoadedData()){
				return 0;
			}
			if (VersionManager.Instance.Check("stage_data_ver", "150923a") == false){
				SetDefaultStage(false);
				return 1001;
			}
			
			string strStageDataList = Crypto.GetPrefsString("Data_StageInfo", string.Empty);
			Debug.Log("-- strStageDataList : " + strStageDataList);
			
			List<BaseScoreData> stageDataList = new List<BaseScoreData>();
			// An empty stored string leaves the list empty rather than being handed to the JSON
			// parser.
			if (strStageDataList.Length > 0) {
				stageDataList = JsonMapper.ToObject<List<BaseScoreData>>(strStageDataList);
			}
			
			// The totals are reset here because AddStageData adds to them rather than recomputing
			// them.
			m_scoreList.Clear();
			m_HighStageId = 0;
			m_HighStageId_2 = 0;
			m_TotalStarCount = 0;
			m_ChapterStarCount.Clear();
			
			for (int ii=0; ii<stageDataList.Count; ii++) {
				// Each record goes through AddStageData, so totals, chapter stars and high stages
				// are rebuilt from the stored records.
				HiScoreData scoreData = new HiScoreData(stageDataList[ii]);
				AddStageData(scoreData);
			}
			
			m_LoadData = true;
			return 0;
		}

		// 서버 값만 불러오도록 변경
		public void LoadNetData(ActionResult[] _pResultArray)	// 서버에 저장된 스테이지 데이터를 불러온다.
		{
			if (_pResultArray == null)
				return ;
			
			// 로컬데이터가 없으면 로컬데이터를 읽는다.
			if (IsLoadedData() == false)
			{
				// The local load runs the version check first, but its records are then thrown
				// away by ClearStageData below.
				LoadStageData();
			}
			
			// 뒤늦게 데이터를 받아오므로, 로컬데이터를 모두 클리어하고 서버 데이터를 추가한다.
			ClearStageData();
			// Server rows replace local ones: the list starts empty, so each row is added through
			// AddStageData unless an earlier row had the same stage id, in which case the later
			// row overwrites it.
			for (int ii = 0; ii < _pResultArray.Length; ii++) {
				ActionResult row = _pResultArray[ii];
				
				int _stageId = (int)row["StageId"];
				int _bestScore = (int)row["BestScore"];
				int _bestStarCount = (int)row["BestStarCount"];
				int _bastClearCount = (int)row["ClearCount"];
				
				HiScoreData scoreData = new HiScoreData(_stageId, _bestScore, _bestStarCount, _bastClearCount);
				UpdateStageData(scoreData);
			}
			
			m_LoadData = true;
			// Save type 0 writes the server data to preferences without sending it back.
			SaveStageData(0, 0);
		}
		
		public void SaveStageData(int _saveType, int _stageId)
		{				
			// Only the BaseScoreData part of each record is serialized; the assets are looked up
			// again on load by the HiScoreData constructor.
			List<BaseScoreData> stageDataList = new List<BaseScoreData>();
			for (int ii=0; ii<m_scoreList.Count; ii++){
				stageDataList.Add(m_scoreList[ii].m_Data);
			}
			
			string _key = "Data_StageInfo";
			string _value = Newtonsoft.Json.JsonConvert.SerializeObject(stageDataList);
			
			Crypto.SetPrefsString(_key, _value);
			
			Send_SaveData(_saveType, _stageId);
		}
	
		
		// 서버로 스코어 데이터를 보낸다. 
		public void Send_SaveData(int _saveType, int _stagdId)
		{
			// Type 0 means a local save only.
			if (_saveType == 0)
				return;
			
			CStageScorePacket stageScorePacket = new CStageScorePacket();
			stageScorePacket._saveType = _saveType;
			for (int ii=0; ii<m_scoreList.Count; ii++) {
				// A non-zero stage id restricts the packet to that stage's record; 0 sends every
				// record.
				if (_stagdId != 0 &&
				    m_scoreList[ii].m_Data.m_StageId != _stagdId)
					continue;

				CScoreData scoreData = new CScoreData();
				scoreData.StageId = m_scoreList[ii].m_Data.m_StageId;
				scoreData.BestScore = m_scoreList[ii].m_Data.m_BestScore;
				scoreData.BestStarCount = m_scoreList[ii].m_Data.m_BestStarCount;
				scoreData.ClearCount = m_scoreList[ii].m_Data.m_ClearCount;
				stageScorePacket.stageList.Add(scoreData);
			}

			GameAction.Send( (int)eGameType.PT_Sch_StageScore, new ActionParam(stageScorePacket), false, NetStage.Recv_SaveStageScore );
		}
				
		// 데이터가 로딩되었는지 체크
		public bool IsLoadedData()
		{
			return m_LoadData;
		}
		
		public int GetHighStageId(int _worldIndex)
		{
			switch (_worldIndex)
			{
				case 1:	{return m_HighStageId;}
				case 2: {return m_HighStageId_2;}
				default:
					break;	
			}
			
			return 0;
		}
		
		// 최고 스테이지 설정
		private bool SetHighStageId(int _stageId)
		{
			// An unknown stage, or a map type outside the two story worlds, returns false and
			// leaves both ids unchanged.
			AssetStageData stageData = Singleton<AssetManager>.Instance.StageList.FindID(_stageId);
			if (stageData == null)
				return false;
			
			if (stageData._mapType == (int)eWorldType.MAIN_STORY) {
				m_HighStageId = _stageId;
				return true;
			} else if (stageData._mapType == (int)eWorldType.SECRET_STORY) {
				m_HighStageId_2 = _stageId;
				return true;
			}
			return false;
		}

		/// <summary>
		/// World index read by GetHighStageAsset and GetHighChapterComplete; starts at 1, the main
		/// story.
		/// </summary>
		private int worldIndex = 1;
		public void SetWorld(int _worldIndex)
		{
			worldIndex = _worldIndex;
		}
		
		public AssetStageData GetHighStageAsset()
		{
			switch (worldIndex)
			{
				case 1:	{return Singleton<AssetManager>.Instance.StageList.FindID(m_HighStageId);}
				case 2: {return Singleton<AssetManager>.Instance.StageList.FindID(m_HighStageId_2);}
				default:
					break;	
			}
			
			return null;
		}
		
		
		public int GetHighChapterComplete()
		{
			AssetStageData stage = GetHighStageAsset();
			if (stage == null)
				return 0;

			// A chapter counts as complete only when the high stage has stage number 6 in world 1
			// or 4 in world 2; for example, a main story high stage at chapter 3 stage 6 gives 3,
			// while chapter 3 stage 2 gives 2.
			switch (worldIndex)
			{
				case 1:	
					{
						// 챕터 번호가 변경되는 스테이지가~~
						if (stage._stageNum == 6)
							return stage._chapterNum;
						else 
							return (stage._chapterNum -1);
					}
				case 2: {
						if (stage._stageNum == 4)
							return stage._chapterNum;
						else 
							return (stage._chapterNum -1);
					}
				default:
					break;	
			}
			
			return 0;
		}
		// 최고 클리어 챕터를 구한다.
		public int GetHighChapter()
		{
			AssetStageData stage = GetHighStageAsset();
			if (stage == null)
				return 0;
			
			return stage._chapterNum;
		}
		
		// 하이챕터
		public bool SetHighChapter(int _chapter)
		{
			// Returns false without changes when the chapter equals the current high chapter;
			// otherwise each main story stage at or below it is cleared with score 1 and 1 star,
			// and each stored stage above it is removed.
			int ori= GetHighChapter();
			if (ori == _chapter)
				return false;
			
			for (int ii=0; ii<Singleton<AssetManager>.Instance.StageList.GetCount(); ii++) {
				AssetStageData stage = Singleton<AssetManager>.Instance.StageList[ii];
				if (stage._mapType != (int)eWorldType.MAIN_STORY) 
					continue;
				
				// 해당 챕터보다 좋은 챕터가되면... 해당 챕터들은 Perfect하지 않지만, 클리어는 한다.
				if (stage._chapterNum <= _chapter) {
					// Passing false skips a save per stage; the single SaveStageData(100, 0) below
					// writes and sends the whole list once.
					ClearStage(stage.ID, 1, 1, false); // 특정챕터까지 클리어를 변경합니다
				}
				else {
					HiScoreData hiData = FindStageID(stage.ID);
					if (hiData != null) {
						DelStageData(stage.ID);		// 현재 클리어된 스테이지보다 높은 스테이지를 삭제한다.
					}
				}
			}
			
			SaveStageData(100, 0);
			return true;
		}
		
		// 스테이지 검색
		public HiScoreData FindStageID(int _stageId)
		{
			// Matches on the resolved asset id, not m_Data.m_StageId, and returns the first match
			// or null.
			return m_scoreList.Find(item => item.m_Assset.ID == _stageId);
		}
		
		// 리스트 검색
		public HiScoreData FindIndex(int _index)
		{
			if (_index < 0 || _index >= m_scoreList.Count)
				return null;

			return m_scoreList[_index];
		}
		
		// 주간퀘스트 스테이지 약식
		public AssetStageData FindWeeklyAsset(int _knightJobType)
		{
			// 테이블에 db_MapID를 넣어뒀다. _mode가 knightJobType
			for (int ii=0; ii<Singleton<AssetManager>.Instance.StageList.GetCount(); ii++) {
				AssetStageData stage = Singleton<AssetManager>.Instance.StageList[ii];
				
				// Returns the first weekly stage in StageList order whose _mode equals the job
				// type, or null.
				if (stage._mapType != (int)eWorldType.WEEKLY)
					continue;
				if (stage._mode == _knightJobType)
					return stage;
			}
			
			return null;
		}
		
		public int FindWeeklyStageId(int _knightJobType)
		{
			AssetStageData stage = FindWeeklyAsset(_knightJobType);
			if (stage == null)
				return 0;
			
			return stage.ID;
		}

		public HiScoreData FindWeeklyStageData(int _knightJob)
		{
			// Searches the stored records rather than the asset table, so it returns null until a
			// weekly stage with that mode has a record.
			foreach (HiScoreData scoreData in m_scoreList)
			{
				if (scoreData.m_Assset._mapType != (int)eWorldType.WEEKLY)
					continue;

				if (scoreData.m_Assset._mode == _knightJob)
					return scoreData;
			}

			return null;
		}
		
		public int GetBestScore(int _stageId)
		{
			HiScoreData scoreData = FindStageID(_stageId);
			if (scoreData == null)
				return 0;
			
			return scoreData.m_Data.m_BestScore;
		}
		
		public int GetBestStarCount(int _stageId)
		{
			HiScoreData scoreData = FindStageID(_stageId);
			if (scoreData == null)
				return 0;
			
			return scoreData.m_Data.m_BestStarCount;
		}
		
		public int GetClearCount(int _stageId)
		{
			HiScoreData scoreData = FindStageID(_stageId);
			if (scoreData == null)
				return 0;
			
			return scoreData.m_Data.m_ClearCount;
		}
		
		public int GetTotalStarCount()
		{
			return m_TotalStarCount;
		}
		
		public void UpdateTotalStarCount()
		{
			// Rebuilds the total from scratch by summing each record's best star count.
			m_TotalStarCount = 0;
			for (int ii=0; ii<m_scoreList.Count; ii++)
			{
				m_TotalStarCount += m_scoreList[ii].m_Data.m_BestStarCount;
			}
		}
		
		public int GetChapterStarCount(int _chapterNum)
		{
			// Chapters outside 1 to 40, or not yet tracked in the list, read as 0 stars.
			if (_chapterNum <= 0 || _chapterNum > 40)
				return 0;
			
			if (_chapterNum > m_ChapterStarCount.Count)
				return 0;
			
			return m_ChapterStarCount[_chapterNum-1];
		}
		
		public bool AddChapterStarCount(int _chapterNum, int _count)
		{
			if (_chapterNum <= 0 || _chapterNum > 40)
				return false;
			
			// Pads with zeros up to the chapter: chapter 5 on a two-entry list adds three entries,
			// so index 4 exists.
			if (_chapterNum > m_ChapterStarCount.Count) {
				int loopCount = _chapterNum - m_ChapterStarCount.Count;
				for (int ii=0; ii<loopCount; ii++) {
					m_ChapterStarCount.Add(0);
				}
			}
				
			// _count may be negative; DelStageData passes one to subtract a removed stage's stars.
			m_ChapterStarCount[_chapterNum-1] += _count;
			
			return true;
		}
		
		public void RefreshChapterStarCount(int _chapterNum)
		{
			if (_chapterNum <= 0 || _chapterNum > 40)
				return;
			
			if (_chapterNum > m_ChapterStarCount.Count) {
				int loopCount = _chapterNum - m_ChapterStarCount.Count;
				for (int ii=0; ii<loopCount; ii++) {
					m_ChapterStarCount.Add(0);
				}
			}
			
			// Zeroes the chapter, then re-adds the best stars of each stored main story record in
			// that chapter.
			m_ChapterStarCount[_chapterNum-1] = 0;
			
			for (int ii=0; ii<m_scoreList.Count; ii++) {
				
				if (m_scoreList[ii].m_Assset._mapType != (int)eWorldType.MAIN_STORY)
					continue;
				
				int tempClear = m_scoreList[ii].m_Assset._chapterNum;
				int tempStar = m_scoreList[ii].m_Data.m_BestStarCount;
				
				if (tempClear == _chapterNum)
				{
					AddChapterStarCount(_chapterNum, tempStar);
				}
			}			
		}

		// 지금 어떤 챕터를 해야하는가?
		public void SetNextStage(int _chapterNum, int _stageNum)
		{
			Crypto.SetPrefsInt("curChapter", _chapterNum);
			Crypto.SetPrefsInt("curStage", _stageNum);
		}
		
		// 스테이지를 클리어한다.
		public bool ClearStage(int _stageId, int _score, int _star, bool _save)
		{
			// A stage with no record is added as new with a clear count of 1; otherwise score and
			// stars only ever rise and the clear count grows by one.
			HiScoreData scoreData = FindStageID(_stageId);
			if (scoreData == null)
				return AddStageScore(_stageId, _score, _star, _save);
			
			bool change = false;
			
			// 최고 점수 갱신
			if (_score > scoreData.m_Data.m_BestScore) {
				scoreData.m_Data.m_BestScore = _score;
				change = true;
			}
			
			// 최고 별갯수 갱신
			if (_star > scoreData.m_Data.m_BestStarCount)
			{
				// Only the gain is added: raising a stage from 1 to 3 stars adds 2 to the total
				// and, for a main story stage, 2 to its chapter.
				int incStar = _star - scoreData.m_Data.m_BestStarCount;
				scoreData.m_Data.m_BestStarCount = _star;

				m_TotalStarCount += incStar;
				
				if (scoreData.m_Assset._mapType == (int)eWorldType.MAIN_STORY)
					AddChapterStarCount(scoreData.m_Assset._chapterNum, incStar);
				
				change = true;
			}
			// 클리어 횟수 ++
			scoreData.m_Data.m_ClearCount++;
			// change is always true here because the clear count changed, so _save alone decides
			// whether to save.
			change = true;
			
			// Chapter progress is updated on every clear, even when score and stars did not
			// improve.
			ClearChapter(_stageId, _save);
			
			if (change && _save)
				SaveStageData(0, _stageId);
			
			return true;
		}
		
		public bool ClearChapter(int _stageId, bool _save)
		{
			AssetStageData stage = Singleton<AssetManager>.Instance.StageList.FindID(_stageId);
			if (stage == null)
				return false;
			
			if (stage._mapType != (int)eWorldType.MAIN_STORY)
				return false;

			int chapterNum = stage._chapterNum;
			GuildManager.Instance.AddChapterClearCount(chapterNum, _save);
			RefreshChapterRewardType(chapterNum);
			
			return true;
		}
		
		public void RefreshChapterRewardType(int chapterNum)
		{
			int starCount = GetChapterStarCount(chapterNum);
			// Sets the reward type to 1 only when the chapter has at least 18 stars and its reward
			// type is still 0, so an existing type is never overwritten.
			if (starCount >= 18)
			{
				int rewardType = GuildManager.Instance.GetChapterRewardType(chapterNum);
				if (rewardType == 0) {
					GuildManager.Instance.SetChapterRewardType(chapterNum, 1, true);
				}
			}
		}
		
		// 이건 새롭게 스테이지를 추가한다.
		private bool AddStageScore(int _stageId, int _score, int _star, bool _save)
		{
			// Refuses a stage that already has a record or is missing from StageList, returning
			// false without changes.
			if (FindStageID(_stageId) != null)
				return false;
			
			AssetStageData stage = Singleton<AssetManager>.Instance.StageList.FindID(_stageId);
			if (stage == null)
				return false;
			
			HiScoreData scoreData = new HiScoreData(_stageId, _score, _star, 1);
			AddStageData(scoreData);
			
			ClearChapter(_stageId, _save);
			
			if (_save)
				SaveStageData(0, _stageId);

			return true;
		}
		
		// 서버보다 로컬 스테이지가 높을 때, 로컬을 서버로 갱신
		private void UpdateStageData(HiScoreData _stageData)
		{
			HiScoreData scoreData = FindStageID(_stageData.m_Data.m_StageId);
			if (scoreData != null) {
				// The gain is taken before overwriting; server values replace local ones even when
				// lower, and only a positive star gain is added to the totals.
				int _incStarCount = _stageData.m_Data.m_BestStarCount - scoreData.m_Data.m_BestStarCount;
				
				scoreData.m_Data.m_BestScore = _stageData.m_Data.m_BestScore;
				scoreData.m_Data.m_BestStarCount = _stageData.m_Data.m_BestStarCount;
				scoreData.m_Data.m_ClearCount = _stageData.m_Data.m_ClearCount;

				if (scoreData.m_Assset._mapType == (int)eWorldType.MAIN_STORY)
				{
					if (_incStarCount > 0) {
						m_TotalStarCount += _incStarCount;
						
						int chapterNum = scoreData.m_Assset._chapterNum;
						AddChapterStarCount(chapterNum, _incStarCount);
					}
				
					if (_stageData.GetStageID() > m_HighStageId) {
						SetHighStageId(_stageData.GetStageID());
					}
				}
				
				return ;
			}
			
			AddStageData(_stageData);
		}
		
		private void AddStageData(HiScoreData _newData)
		{
			// The record is appended first. A main story record then adds to the total, to its
			// chapter and possibly to the main high stage. A secret story record adds to the total
			// and possibly to the secret high stage. Other map types only join the list.
			m_scoreList.Add(_newData);
			int chapterNum = 0;
			int starCount = 0;
			
			switch (_newData.m_Assset._mapType)
			{
				case (int)eWorldType.MAIN_STORY: {
					m_TotalStarCount += _newData.m_Data.m_BestStarCount;
					
					chapterNum = _newData.m_Assset._chapterNum;
					starCount = _newData.m_Data.m_BestStarCount;
					AddChapterStarCount(chapterNum, starCount);
					
					// Progress is judged by comparing stage ids as numbers.
					if (_newData.GetStageID() > m_HighStageId)
						SetHighStageId(_newData.GetStageID());
					
					break;
				}
				
				case (int)eWorldType.SECRET_STORY: {
					m_TotalStarCount += _newData.m_Data.m_BestStarCount;

					chapterNum = _newData.m_Assset._chapterNum;
					starCount = _newData.m_Data.m_BestStarCount;
					
					if (_newData.GetStageID() > m_HighStageId_2)
						SetHighStageId(_newData.GetStageID());
					
					break;
				}
			}
		}	
		
		public bool DelStageData(int _stageId)
		{
			HiScoreData scoreData = FindStageID(_stageId);
			if (scoreData == null)
				return false;
			
			// 만약 최고 스테이지라면, 이전 스테이지로 설정
			if (m_HighStageId >= _stageId) {
				int prevStageId = StageManager.Instance.GetPrevStageId(_stageId);
				SetHighStageId(prevStageId);
			}
			
			// The totals lose the stage's best stars before the record is removed.
			m_TotalStarCount -= scoreData.m_Data.m_BestStarCount;
			if (scoreData.m_Assset._mapType == (int)eWorldType.MAIN_STORY)
				AddChapterStarCount(scoreData.m_Assset._chapterNum, -scoreData.m_Data.m_BestStarCount);
			
			return m_scoreList.Remove(scoreData);
		}
	}
}
