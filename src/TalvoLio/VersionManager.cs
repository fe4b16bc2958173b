using UnityEngine;
using EvvafenStd;
using CodeStage.AntiCheat.ObscuredTypes;

//! 버전 체커
namespace TalvoLio
{
    public class VersionManager : EvvafenStd.Singleton<VersionManager>
    {
        public void Save(string keyString,string verString)
        {

#if UNITY_EDITOR

            Debug.LogWarning("SavedVer: " + keyString + "." + verString);
#endif

            Crypto.SetPrefsString(keyString, verString);
        }

        public void CheckPlayerPrefsData()
        {
            string verString = PlayerPrefs.GetString("PlayerPrefsDeleteAll");

            if (verString != "150922b")
                PlayerPrefs.SetString("PlayerPrefsDeleteAll", "150922b");
        }

        // 정상. true
        // 이상. false
        // Version이 잇는지 확인하고 version이 같은지 확인.
        public bool Check(string keyString,string verString)
        {
            // 글로벌 정보를 가지고 잇는지 확인.
            // 키가 잇으면 제대로 다운된것.
            // 키가 없으면 구버전이거나 다운이 떠다는 뜻.
            if (!Crypto.HasPrefsKey(keyString))
            {
#if UNITY_EDITOR
                Debug.LogWarning("Not Find Key : " + keyString);
#endif
                return false;
            }

            // 버전을 받자.
            string loadString = Crypto.GetPrefsString(keyString);

            if (verString != loadString)
            {
#if UNITY_EDITOR
                Debug.LogWarning("Not Match Ver : " + keyString);
#endif
                return false;
            }

            // 버전이 다르다는것은 신규 다운로드나 갱신이 필요함.

#if UNITY_EDITOR
            Debug.LogWarning("Matched Data : " + keyString + " " + verString);
#endif
            return true;
        }


    }
}
