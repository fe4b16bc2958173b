/*
 * Builds the client settings once as a singleton. The account server, game server and game IDs and
 * the retail code start from built-in defaults, and values saved in PlayerPrefs replace them. The
 * device ID comes from a stored value, the platform identifier or a fresh GUID, and screen size is
 * read when the object is constructed. SaveSetting writes back only the four server, game and
 * retail values; GetDeviceID stores the device ID separately.
 */
using System;
using System.Text;
using UnityEngine;

namespace PrinoNia
{
    // ==========================================================================
    // 클라이언트 셋팅정보
    public class GameSetting : EvvafenStd.Singleton<GameSetting>
    {

        public int MobileType { get; set; }
        // 1 : 안드로이드
        // 2 : ios

        public int AccountSvID { get; set; }
        public int GameSvID { get; set; }
        public int GameID { get; set; }                    // 게임 ID
        public string RetailID { get; set; }               // 소매코드
        public string DeviceID { get; set; }               // 단말기 ID

        public int ScreenX { get; set; }
        public int ScreenY { get; set; }

        public string RoleName { get; set; }

        // ========================================================================
        // 초기화
        public GameSetting()
        {
            MobileType = PlatformUtil.MobileType;

            AccountSvID = 101;
            // PlayerPrefs.GetInt yields 0 for a missing key, so 0 means unset here, and a saved 0
            // can never override the default 101. GameSvID and GameID follow the same rule with
            // their own defaults.
            int tempPort = UnityEngine.PlayerPrefs.GetInt("g_AccountSvID");
            if (0 != tempPort)
            {
                AccountSvID = tempPort;
            }

            GameSvID = 1001;
            int gamePort = UnityEngine.PlayerPrefs.GetInt("g_GameSvID");
            if (0 != gamePort)
            {
                GameSvID = gamePort;
            }


            GameID = 10;
            int tempGameID = UnityEngine.PlayerPrefs.GetInt("g_GameID");
            if (0 != tempGameID)
            {
                GameID = tempGameID;
            }

            RetailID = "0000";
            string tempRetailID = UnityEngine.PlayerPrefs.GetString("g_RetailID");
            // An empty saved string keeps the default "0000".
            if (tempRetailID.Length != 0)
            {
                RetailID = tempRetailID;
            }

            DeviceID = GetDeviceID();
            Debug.Log("-- deviceIDKey : " + DeviceID);

            // Captured once at construction, so later resolution or orientation changes are not
            // reflected in these properties.
            ScreenX = UnityEngine.Screen.width;
            ScreenY = UnityEngine.Screen.height;
        }

        // 게임셋팅을 저장한다
        public void SaveSetting()
        {
            // DeviceID, MobileType and the screen size are not written here.
            PlayerPrefs.SetInt("g_AccountSvID", AccountSvID);
            PlayerPrefs.SetInt("g_GameSvID", GameSvID);
            PlayerPrefs.SetInt("g_GameID", GameID);
            PlayerPrefs.SetString("g_RetailID", RetailID);
        }

        #region 내부 함수 모음
        // 단말기 고유값
        public string GetDeviceID()
        {
            string deviceID = UnityEngine.PlayerPrefs.GetString("s_DeviceID");
            // A previously stored ID is returned first, which keeps the value stable across runs.
            if (false == string.IsNullOrEmpty(deviceID))
            {
                return deviceID;
            }

            deviceID = UnityEngine.SystemInfo.deviceUniqueIdentifier;

            // When the platform returns nothing or exactly this fixed identifier, a new GUID in
            // format N (32 hex digits, no hyphens) is stored and used. A usable platform value is
            // returned without being stored, so it is read again on each run.
            if (true == string.IsNullOrEmpty(deviceID) || (0 == string.Compare(deviceID, "cd9e459ea708a948d5c2f5a6ca8838cf")))
            {
                deviceID = System.Guid.NewGuid().ToString("N");
                PlayerPrefs.SetString("s_DeviceID", deviceID);
            }
            return deviceID;
        }
        #endregion
    }
}
