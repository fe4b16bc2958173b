/*
 * Holds a building's code, level, experience, points and charge count in two forms. BuildSaveData
 * has plain fields for serialization, and BuildBaseData has ObscuredInt and ObscuredLong fields
 * that stay encrypted in memory. Each form has a constructor that copies every field from the
 * other. HiBuildData wraps a BuildBaseData together with the asset entry found by code through the
 * AssetManager singleton. It divides its points by BuildManager's maximum for its level to give a
 * 0 to 1 gauge. GetMaxPoint reads the asset's build type, so the asset lookup must have succeeded
 * before it is called.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;

namespace TalvoLio
{
    [Serializable]
    public class BuildSaveData
    {
        public	int		m_code;        // 고유코드
        public	int		m_level;          // 레벨
        public	int		m_exp;
        public	int		m_point;

        public	long	m_chargeCount;  // 포인트 충전 사용시간

        public BuildSaveData()
        {
        }
        
        /// <summary>
        /// Each obscured field is read out through its implicit conversion to plain int or long.
        /// </summary>
        public BuildSaveData(BuildBaseData pBuildData)
        {
            m_code = pBuildData.m_code;
            m_level = pBuildData.m_level;
            m_exp = pBuildData.m_exp;
            m_point = pBuildData.m_point;
            m_chargeCount = pBuildData.m_chargeCount;
        }
    }

    // 건물 베이스 데이터
    [Serializable]
    public class BuildBaseData
    {
        public	ObscuredInt	m_code;        // 고유코드
        public	ObscuredInt	m_level;          // 레벨
        public	ObscuredInt	m_exp;
        public	ObscuredInt	m_point;

        public	ObscuredLong m_chargeCount;  // 포인트 충전 사용시간

        public BuildBaseData()
        {
            ClearData();
        }
        
        /// <summary>
        /// New buildings start with zero experience; the time argument goes into m_chargeCount.
        /// </summary>
        public BuildBaseData(Int32 code, Int32 level, Int32 point, Int64 time)
        {
            m_code = code;
            m_level = level;
            m_exp = 0;
            m_point = point;
            m_chargeCount = time;
        }

        public BuildBaseData(BuildBaseData pBuildData)
        {
            m_code = pBuildData.m_code;
            m_level = pBuildData.m_level;
            m_exp = pBuildData.m_exp;
            m_point = pBuildData.m_point;
            m_chargeCount = pBuildData.m_chargeCount;            
        }
        
        public BuildBaseData(BuildSaveData pBuildData)
        {
            m_code = pBuildData.m_code;
            m_level = pBuildData.m_level;
            m_exp = pBuildData.m_exp;
            m_point = pBuildData.m_point;
            m_chargeCount = pBuildData.m_chargeCount;            
        }

        public void ClearData()
        {
            m_code = 0;
            m_level = 0;
            m_exp = 0;
            m_point = 0;
            m_chargeCount = 0L;                        
        }

        /// <summary>
        /// Serializes the fields with Newtonsoft.Json's default settings through a BuildSaveData
        /// copy that holds plain values.
        /// </summary>
        public string ToJson()
        {
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(new BuildSaveData(this));
            return json;
        }

        public override string ToString()
        {
            // The summary leaves out m_exp.
            return "code:" + m_code + ",level:" + m_level + ",point:" + m_point + ",point_time:" + m_chargeCount;
        }
    }

    // 건물 세이브 데이터--------------------------------------------------------------------
    public class HiBuildData
    {
        public BuildBaseData m_Data;
        public GameAsset.AssetBuildData m_Assset { get; private set; }

        public HiBuildData()
        {
            m_Data = new BuildBaseData();
            // The asset stays null until UpdateLocalData runs, and ClearData sets it back to null.
            m_Assset = null;
        }

        public HiBuildData(BuildBaseData pBuildData)
        {
            // Builds a new BuildBaseData from the argument instead of keeping a reference to it.
            m_Data = new BuildBaseData(pBuildData);
            UpdateLocalData();
        }
        
        public HiBuildData(BuildSaveData pBuildData)
        {
            m_Data = new BuildBaseData(pBuildData);
            UpdateLocalData();
        }

        public HiBuildData(Int32 code, Int32 level, Int32 point, Int64 count)
        {
            m_Data = new BuildBaseData(code, level, point, count);
            UpdateLocalData();
        }

        public void ClearData()
        {
            m_Data.ClearData();
            m_Assset = null;
        }

        public void UpdateLocalData()
        {
            // Looks up the asset entry by m_code; run it again after the code changes so that
            // GetMaxPoint reads the matching build type.
            m_Assset = EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.BuildList.FindCode(m_Data.m_code);
        }

        public int GetPoint()
        {
            return m_Data.m_point;
        }

        public int GetMaxPoint()
        {
            return EvvafenStd.Singleton<BuildManager>.Instance.GetMaxPoint(m_Assset._buildType, m_Data.m_level);
        }

        public float GetPointGaugeValue()
        {
            var point = GetPoint();
            var max = GetMaxPoint();
            // For example, 30 points out of 120 gives 0.25, while 150 out of 100 gives 1.5, which
            // is clamped to 1.
            float rate = (float)point / (float)max;
            if (rate > 1f)
            	rate = 1f;
            return rate;
        }
    }
}
