/*
 * Tracks the current scene and drives the loading and clearing of user data around scene changes.
 * StartScene is the entry point: on a real change of scene it stores the new type and runs the
 * network login. It then wipes every manager's data for the login scene, or loads it for the
 * house, game and reward scenes. bLoadUserData is the shared flag: ClearData resets it and
 * LoadUserData sets it, so user data loads once until the next return to login.
 */
using UnityEngine;

using PacketModel;
using GameAsset;

using EvvafenStd;
using PrinoNia;

namespace TalvoLio
{
	public class SceneManager : Singleton<SceneManager>
	{
		public bool bLoadUserData { get; private set; }
		private eSceneType m_SceneType;
		
		public SceneManager()
		{
			bLoadUserData = false;
			m_SceneType = eSceneType.None;

			Singleton<VersionManager>.Instance.CheckPlayerPrefsData();
			Singleton<UserManager>.Instance.LoadSetup();
		}

		public eSceneType GetScene()
		{return m_SceneType;}

		public bool IsGameScene()
		{
			switch (m_SceneType) 
			{
			case eSceneType.House:
			case eSceneType.Game:
			case eSceneType.Reward:
				return true;
			}

			return false;
		}

		public bool IsLoadData()
		{return bLoadUserData;}

		public bool IsHouse()
		{
			return m_SceneType == eSceneType.House;
		}

		public bool IsGame()
		{
			return m_SceneType == eSceneType.Game;
		}

		public void SetScene(eSceneType eType)
		{
			m_SceneType = eType;
		}

		/// <summary>
		/// The name "Stage" maps to eSceneType.Game, and any unrecognised name, including null,
		/// yields None.
		/// </summary>
		public eSceneType GetSceneType(string sceneName)
		{
			if (sceneName == "Login")
				return eSceneType.Login;
			else if (sceneName == "House")
				return eSceneType.House;
			else if (sceneName == "Stage")
				return eSceneType.Game;
			else if (sceneName == "Reward")
				return eSceneType.Reward;

			return eSceneType.None;
		}
		
		public void StartScene( eSceneType eType )
		{
			// 씬을 바꾸면 무조건 로그인 패킷을 태운다.
			if (eType != m_SceneType)
			{
				// Only a real change reaches here; calling with the current scene neither re-runs
				// login nor reloads data.
				m_SceneType = eType;
				Singleton<PrinoNia.NetManager>.Instance.RunLogin();
				
				// Only Login and the three game scenes touch data; None just changes the stored
				// type.
				switch (eType)
				{
					case eSceneType.Login:
					{
						ClearData();
						
					}
					break;
				case eSceneType.House:
				case eSceneType.Game:
				case eSceneType.Reward:
					{
						LoadUserData();
					}
					break;
				}
			}
		}

		public void InitDefaultData(bool _serverUpdate)
		{
			// Records the user data version marker, then resets each manager to defaults; most
			// managers get _serverUpdate, but the inventory and score defaults are always created
			// with false.
			string GameAppVersion =	"150708c";
			Singleton<VersionManager>.Instance.Save("user_data_ver", GameAppVersion) ;

			Singleton<GuildManager>.Instance.SetDefaultData(_serverUpdate);
			Singleton<GuildItemManager>.Instance.SetDefaultData(_serverUpdate);
			Singleton<BuildManager>.Instance.SetDefaultBuild(_serverUpdate);
			Singleton<KnightManager>.Instance.SetDefaultData(_serverUpdate);
			Singleton<InvenManager>.Instance.SetDefaultData(false);
			Singleton<ScoreManager>.Instance.SetDefaultStage(false);
			Singleton<MailManager>.Instance.SetDefaultData(_serverUpdate);
			Singleton<FriendManager>.Instance.SetDefaultData(_serverUpdate);
			Singleton<MaterialShopMng>.Instance.SetDefaultShop(_serverUpdate);
			Singleton<RedCubeShopMng>.Instance.SetDefaultShop(_serverUpdate);
			Singleton<DailyDungeonManager>.Instance.SetDefaultData(_serverUpdate);
			Singleton<LifeItemManager>.Instance.SetDefaultData(_serverUpdate);
			Singleton<PvpManager>.Instance.SetDefaultData(_serverUpdate);

			// Called only after every default above is in place.
			Singleton<GuildManager>.Instance.OnTodayFirstLogin();
		}
		
		/// <summary>
		/// Clears bLoadUserData last, so the next LoadUserData call reloads everything.
		/// </summary>
		public void ClearData()
		{
			Singleton<GuildManager>.Instance.ClearData();
			Singleton<GuildItemManager>.Instance.ClearData();
			Singleton<BuildManager>.Instance.ClearBuildData();
			Singleton<KnightManager>.Instance.ClearData();
			Singleton<InvenManager>.Instance.ClearData();
			Singleton<ScoreManager>.Instance.ClearStageData();
			Singleton<KnightMissionManager>.Instance.ClearData();
			Singleton<MailManager>.Instance.ClearData();
			Singleton<FriendManager>.Instance.ClearData();
			Singleton<MaterialShopMng>.Instance.ClearShopData();
			Singleton<RedCubeShopMng>.Instance.ClearShopData();
			Singleton<DailyDungeonManager>.Instance.ClearDungeon();
			Singleton<LifeItemManager>.Instance.ClearData();
			bLoadUserData = false;
		}
	
		/// <summary>
		/// Guarded by bLoadUserData, so only the first call after construction or ClearData loads
		/// anything; the flag is set last, so an exception part-way leaves it false and the next
		/// call starts over.
		/// </summary>
		public void LoadUserData()
		{
			if (bLoadUserData) 
				return;
			
			Singleton<GuildManager>.Instance.LoadData();
			Singleton<GuildItemManager>.Instance.LoadData();
			Singleton<BuildManager>.Instance.LoadBuildData();
			Singleton<KnightManager>.Instance.LoadData();
			Singleton<InvenManager>.Instance.LoadAllData();
			Singleton<ScoreManager>.Instance.LoadStageData();
			Singleton<MailManager>.Instance.LoadData();
			Singleton<FriendManager>.Instance.LoadData();
			Singleton<MaterialShopMng>.Instance.LoadShopData();
			Singleton<RedCubeShopMng>.Instance.LoadShopData();
			Singleton<DailyDungeonManager>.Instance.LoadDungeon();
			Singleton<LifeItemManager>.Instance.LoadData();
			Singleton<PvpManager>.Instance.LoadData();
			Singleton<DeliveryManager>.Instance.LoadData();

			// The first-login check runs only after every manager has loaded.
			Singleton<GuildManager>.Instance.TodayFirstLoginCheck();
			bLoadUserData = true;
		}

		public void SaveUserData()
		{
			Singleton<GuildManager>.Instance.SaveGameData(100);
			
			Singleton<GuildItemManager>.Instance.SaveData(0, 0);
			Singleton<BuildManager>.Instance.SaveBuildData(0);
			Singleton<KnightManager>.Instance.SaveData(100);
			Singleton<InvenManager>.Instance.SaveAllData(true);
			Singleton<FriendManager>.Instance.SaveData(100, 0, 0);
			Singleton<LifeItemManager>.Instance.SaveData(true);
		}
	}
}
