/*
 * Tracks only whether monster stage data counts as loaded. LoadStageData sets the flag once, and
 * repeat calls return early until ClearStageData resets it; SaveData does nothing.
 */
using UnityEngine;
using TalvoLio;
using EvvafenStd;

namespace TalvoLio
{
    public class MonManager : Singleton<MonManager>
    {

        public MonManager()
        {
            m_LoadData = false;
        }
        
        public bool m_LoadData { get; protected set; }

        public void ClearStageData()
        {
            m_LoadData = false;
        }

        public void LoadStageData()
        {
            if (IsLoadedData() == true)
                return;
            
            m_LoadData = true;
        }

        public void SaveData()
        {
        }

        public bool IsLoadedData()
        {
            return m_LoadData;
        }
    }
}
