/*
 * Defines a per-stage score record and a wrapper that pairs it with its stage asset. BaseScoreData
 * is the plain serializable record: stage id, best score, best star count and clear count.
 * HiScoreData copies or builds one of these records and then looks up the stage asset by its id,
 * except in the default constructor, which leaves the asset null.
 */
using UnityEngine;

using GameAsset;
using EvvafenStd;

namespace TalvoLio
{
	public class BaseScoreData
	{
		public int m_StageId;
		public int m_BestScore;
		public int m_BestStarCount;
		public int m_ClearCount;

		public BaseScoreData()
		{
			ClearData();
		}

		public BaseScoreData(int _stageId, int _score, int _star, int _count)
		{
			m_StageId = _stageId;
			m_BestScore = _score;
			m_BestStarCount = _star;
			m_ClearCount = _count;
		}

		/// <summary>
		/// Copies field by field, so the new record shares no instance with the argument; a null
		/// argument throws.
		/// </summary>
		public BaseScoreData(BaseScoreData pCopyData)
		{
			m_StageId = pCopyData.m_StageId;
			m_BestScore = pCopyData.m_BestScore;
			m_BestStarCount = pCopyData.m_BestStarCount;
			m_ClearCount = pCopyData.m_ClearCount;
		}

		public void ClearData()
		{
			m_StageId = 0;
			m_BestScore = 0;
			m_BestStarCount = 0;
			m_ClearCount = 0;
		}

		public string ToJson()
		{
			string json = Newtonsoft.Json.JsonConvert.SerializeObject(this);
			return json;
		}

		public override string ToString()
		{
			string text = "stageId:" + m_StageId + ",score:" + m_BestScore + ",starCount:" + m_BestStarCount + ",clearCount:" + m_ClearCount;
			return text;
		}
	}

	public class HiScoreData
	{
		public BaseScoreData m_Data;
		public AssetStageData m_Assset { get; private set; }

		public HiScoreData()
		{
			m_Data = new BaseScoreData();
			m_Assset = null;
		}

		/// <summary>
		/// Wraps a copy of the given record, so later edits through m_Data do not reach the
		/// caller's object.
		/// </summary>
		public HiScoreData(BaseScoreData pBaseData)
		{
			m_Data = new BaseScoreData(pBaseData);
			UpdateLocalData();
		}

		public HiScoreData(int _stageId, int _score, int _star, int _count)
		{
			m_Data = new BaseScoreData(_stageId, _score, _star, _count);
			UpdateLocalData();
		}

		public void ClearData()
		{
			m_Data.ClearData();
			m_Assset = null;
		}

		// 스테이지 에셋 정보를 갱신한다.
		public void UpdateLocalData()
		{
			m_Assset = Singleton<AssetManager>.Instance.StageList.FindID(m_Data.m_StageId);
		}

		public int GetStageID()
		{
			// Returns the resolved asset's id rather than m_Data.m_StageId, so a record whose
			// asset is null reads as stage 0.
			if (m_Assset == null)
				return 0;

			return m_Assset.ID;
		}
	}
}
