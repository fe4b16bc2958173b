/*
 * Keeps daily missions per knight. BaseMissionData holds the stored fields, and HiMissionData
 * pairs them with the asset row found by code. HiKnightMission holds one knight's list, and
 * KnightMissionManager keeps a flat list of every mission, saves it as JSON in prefs and rebuilds
 * each knight's list from it. Status goes from 0 (in progress) to 1 (target reached) to 2
 * (rewarded). Each knight list holds at most one mission, because LoadMission and AddDailyMission
 * both refuse a second. Progress enters through KnightMissionManager.MissionAchieve, which routes
 * it to knights, and each applied progress step or reward calls SaveData(true).
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using GameAsset;
using LitJson;
using Newtonsoft.Json;
using PrinoNia;
using TalvoLio;
using EvvafenStd;

namespace TalvoLio
{
	/// <summary>
	/// Public fields only, so the Newtonsoft save and the LitJson load both map it by field name.
	/// </summary>
	public class BaseMissionData
	{
		public long		m_Id;			// mission id
		public int		m_type;			// mission type [ 1: daily, 2: achive ]
		public int		m_code;			// mission asset code
		public int		m_count;		// mission clear count
		public int		m_knightCode;	// knight asset code
		public int		m_status;		// mission status [ 0: not completed, 1: completed, 2: rewared ]
		public long		m_updateTime;	// regin time
		
		public BaseMissionData()	{ ClearData(); }
		/// <summary>
		/// Field-by-field copy, so the HiMissionData built from loaded data holds its own object
		/// rather than the caller's.
		/// </summary>
		public BaseMissionData( BaseMissionData pMissionData ) 
		{
			m_Id			= pMissionData.m_Id;
			m_type			= pMissionData.m_type;
			m_code			= pMissionData.m_code;
			m_count			= pMissionData.m_count;
			m_knightCode	= pMissionData.m_knightCode;
			
			m_status				= pMissionData.m_status;
			m_updateTime			= pMissionData.m_updateTime;
		}

		/// <summary>
		/// A fresh mission starts at count 0 and status 0, stamped with the current server tick.
		/// </summary>
		public BaseMissionData( long id, int type, int code, int knightCode )
		{
			m_Id			= id;
			m_type			= type;
			m_code			= code;
			m_count			= 0;
			m_knightCode	= knightCode;
			
			m_status				= 0;		// not complete	
			m_updateTime			= Singleton<UserManager>.Instance.GetServerTimeTick();
		}
		
		public void ClearData()
		{
			m_Id			= 0;
			m_type			= 0;
			m_code			= 0;
			m_count			= 0;
			m_knightCode	= 0;
			m_status		= 0;				
			m_updateTime	= 0;
		}
		
		public override string ToString ()
		{
			string str = "id:"+m_Id+",type:"+m_type+",code:"+m_code+",count:"+m_count+",knightCode:"+m_knightCode+",status:"+m_status+",time:"+m_updateTime;
			return str;
		}
	}
	
	/// <summary>
	/// m_Asset stays null after the default constructor or ClearData, and again whenever
	/// SetLocalData finds no row for the stored code.
	/// </summary>
	public class HiMissionData 
	{
		public BaseMissionData m_Data { get; private set; }
		public AssetMissionData m_Asset { get; private set; }

		// 초기 생성자.
		public HiMissionData()
		{
			m_Data	= new BaseMissionData();
			m_Asset = null;
		}

		// 서버에서 받은 데이터로 생성자.
		public HiMissionData( BaseMissionData pMissionData )
		{
			m_Data = new BaseMissionData( pMissionData );
			SetLocalData();
		}

		// 클라이언트에서 받은 데이터로 생성자.
		public HiMissionData( long id, int type, int code, int knightCode )
		{
			m_Data	= new BaseMissionData( id, type, code, knightCode );
			SetLocalData();
		}

		public void ClearData()
		{
			m_Data.ClearData();
			m_Asset = null;
		}

		// 서버에만 있는 데이터로 로컬 데이터를 생성.
		public void SetLocalData()
		{
			m_Asset	= Singleton<AssetManager>.Instance.MissionList.FindCode(m_Data.m_code);
		}

		public long GetID()
		{
			return m_Data.m_Id;
		}

		public int GetCode() 
		{
			return m_Data.m_code;
		}

		public bool IsCompleted()
		{
			// Status 1 (cleared) and 2 (rewarded) both count as completed.
			return ( m_Data.m_status >= 1 );
		}

		public void SetUpdateTime()
		{
			m_Data.m_updateTime = Singleton<UserManager>.Instance.GetServerTimeTick();
		}

		// 서버에서 로드한 정보.
		public bool SetItem( BaseMissionData pMissionData )
		{
			AssetMissionData item = Singleton<AssetManager>.Instance.MissionList.FindCode( pMissionData.m_code );
			// An unknown code is rejected before anything is copied, so on false m_Data is left
			// unchanged.
			if (item == null) return false;
			
			m_Data.m_Id				= pMissionData.m_Id;
			m_Data.m_type			= pMissionData.m_type;
			m_Data.m_code			= pMissionData.m_code;
			m_Data.m_count			= pMissionData.m_count;
			m_Data.m_knightCode		= pMissionData.m_knightCode;
			m_Data.m_status			= pMissionData.m_status;
			m_Data.m_updateTime		= pMissionData.m_updateTime;
			SetLocalData();
			
			return true;
		}

		// 초기 미션을 생성할때 정보.
		public bool SetItem( long id, int type, int code, int count, int knightCode, long update_time )
		{
			AssetMissionData item = Singleton<AssetManager>.Instance.MissionList.FindCode( code );
			if (item == null) return false;

			// Unlike the overload above, m_status is not written here and keeps its current value.
			m_Data.m_Id				= id;
			m_Data.m_type			= type;
			m_Data.m_code			= code;
			m_Data.m_count			= count;
			m_Data.m_knightCode		= knightCode;
			m_Data.m_updateTime		= update_time;
			SetLocalData();

			return true;
		}

		public bool IsPossibleShortcut()
		{
			// Only groups 1 and 3 offer a shortcut; any other group returns false.
			switch (m_Asset._group) 
			{
			case 1: // 스테이지 이동.
				return true;
			case 3: // 탐색하기.
				return true;
			}
			return false;
		}
	}
	
	/// <summary>
	/// Every mission added here is also registered in KnightMissionManager's flat list, which is
	/// what SaveData writes out.
	/// </summary>
	public class HiKnightMission 
	{
		public int	myKnightCode;			// 미션을 가진 기사코드
		public HiKnightMission( int _knightCode ) 
		{
			myKnightCode	= _knightCode;		
			ltDailyMission	= new List<HiMissionData>();
		}
		
		public List<HiMissionData> ltDailyMission { get; private set; }	// 데일리 미션, DailyMission	
		
		public void ClearData()	// 기사 퇴직시 정보 초기화.
		{
			// Each mission is unregistered from the manager before the local list is emptied, so
			// the next save drops them as well.
			for (int i=0; i < ltDailyMission.Count; i++)
			{
				Singleton<KnightMissionManager>.Instance.RemoveKnightMission( ltDailyMission[i].m_Data.m_Id);
			}
			ltDailyMission.Clear();
		}
		
		public HiMissionData GetMission( int index )
		{
			if ( index < 0 || index >= ltDailyMission.Count ) return null;
			return ltDailyMission[index];
		}
		
		public HiMissionData GetMissionId( long missionId )
		{
			for (int i=0; i < ltDailyMission.Count; i++)
			{
				if ( ltDailyMission[i].GetID() == missionId ) return ltDailyMission[i];
			}
			return null;
		}
		
		public int GetCount()
		{
			return ltDailyMission.Count;
		}
		
		public int GetClearCount()
		{
			// Status 1 or 2 counts as cleared here; GetRewardCount below counts only status 2.
			int clearCount = 0;
			for (int i=0; i < ltDailyMission.Count; i++)
			{
				if (ltDailyMission[i].m_Data.m_status >= 1 ) clearCount++;
			}
			return clearCount;
		}
		
		public int GetRewardCount()
		{
			int rewardCount = 0;
			for (int i=0; i < ltDailyMission.Count; i++)
			{
				if (ltDailyMission[i].m_Data.m_status >= 2 ) rewardCount++;
			}
			return rewardCount;
		}

		// 서버 데이터 셋팅.
		public HiMissionData LoadMission( BaseMissionData pMissionData )
		{
			// A duplicate id, or a knight that already has one mission, returns null. Otherwise
			// count and status come straight from the saved data.
			if ( GetMissionId(pMissionData.m_Id) != null ) return null;
			if ( ltDailyMission.Count >= 1 ) return null;
			HiMissionData data = new HiMissionData( pMissionData );
			ltDailyMission.Add( data );
			Singleton<KnightMissionManager>.Instance.AddKnightMission( data );
			return data;
		}

		public void RenewalMission( bool bSave )
		{
			// ClearData also runs inside NewRandMission; that second call finds an empty list.
			// Passing false lets a caller that renews many knights save once afterwards.
			ClearData();
			NewRandMission();
			if ( bSave) Singleton<KnightMissionManager>.Instance.SaveData(true);
		}

		// 완전 미션 초기화.
		public bool NewRandMission()
		{
			ClearData();
			
			// 리스트 준비.
			List<AssetMissionData> ltOutMission = new List<AssetMissionData>();
			// 이중체크.
			for (short i=0; i < Singleton<AssetManager>.Instance.MissionList.GetCount(); i++)
			{
				AssetMissionData ass = Singleton<AssetManager>.Instance.MissionList[i];
				if ( ass._type == 1 ) // 데일리 미션만 체크한다.
				{
					ltOutMission.Add(ass);
				}
			}
			
			if (ltOutMission.Count <= 0) return false;

			List<int> outIndex;
			// Requests one pick from indices 0 to Count-1 of the candidates. On false the knight
			// is left with no mission, since ClearData already ran.
			if ( HiStdUtil.OutRandomRangeNumber(0, ltOutMission.Count-1, 1, out outIndex) == false)
			{
				Debug.LogError("[NewRandMission.OutRandomRangeNumber] out of range!");
				return false;
			}
			
			bool bResult = true;
			
			// 미션을 생성해 준다.
			for (short i=0; i < outIndex.Count; i++)
			{
				int id = outIndex[i];
				int code = ltOutMission[id]._code;
				// A failed add makes the result false, but the loop carries on.
				if ( AddDailyMission( code ) == false ) bResult = false;
			}
			
			return bResult;
		}

		//1개만 발생.
		public bool AddGroupRandMission( int missionGroup )
		{
			List<AssetMissionData> ltOutMission = new List<AssetMissionData>();
			// 이중체크.
			for (short i=0; i < Singleton<AssetManager>.Instance.MissionList.GetCount(); i++)
			{
				AssetMissionData ass = Singleton<AssetManager>.Instance.MissionList[i];
				if ( ass._group == missionGroup && ass._type == 1 ) // 데일리 미션만 체크한다.
				{
					ltOutMission.Add(ass);
				}
			}
			
			if (ltOutMission.Count <= 0) return false;
			
			// The int overload of Random.Range excludes the upper bound; with 3 candidates the
			// pick is 0, 1 or 2.
			int addMissionIndex = UnityEngine.Random.Range(0, ltOutMission.Count);
			int code = ltOutMission[addMissionIndex]._code;
			
			// AddDailyMission refuses when the knight already has a mission, so this only adds to
			// an empty list.
			return AddDailyMission( code );
		}

		// 미션 추가.
		public bool AddMissionId( int missionTypeId ) // 9999이면 전체에서 랜덤.
		{
			List<AssetMissionData> ltOutMission = new List<AssetMissionData>();
			// 이중체크.
			for (short i=0; i < Singleton<AssetManager>.Instance.MissionList.GetCount(); i++)
			{
				AssetMissionData ass = Singleton<AssetManager>.Instance.MissionList[i];
				if ( ass._type == 1 ) // 데일리 미션만 체크한다.
				{
					// 9999 accepts every daily row; any other value accepts only rows whose
					// _missionId matches it.
					if ( missionTypeId == 9999 || missionTypeId == ass._missionId )
					{
						ltOutMission.Add(ass);
					}
				}
			}
			
			if (ltOutMission.Count <= 0) return false;
			
			int addMissionIndex = UnityEngine.Random.Range(0, ltOutMission.Count);
			int code = ltOutMission[addMissionIndex]._code;
			
			return AddDailyMission( code );
		}

		//mission type id list = special_value _(참고:MISSION.CSV)_
		// 401: 스테이지 몬스터 처치수, 
		// 501: 스테이지 미니몬 처치수, 
		// 601: 스테이지 보스 처치수, 
		// 701: 스테이지 데미지, 
		// 801: 미션 개수.
		public void MissionAchieve( int missionTypeId, int achieveCount )
		{
			for (int i=0; i < ltDailyMission.Count; i++)
			{
				HiMissionData mission = ltDailyMission[i]; 
				// Only the first matching in-progress mission advances, because the loop breaks
				// after it.
				if ( mission.m_Asset._missionId != missionTypeId ) continue;
				if ( mission.m_Data.m_status != 0 ) continue;
				mission.m_Data.m_count += achieveCount;
				// Count is capped at the target and status becomes 1. For example, target 50 with
				// count 45 plus 10 ends at 50 with status 1.
				if ( mission.m_Data.m_count >= mission.m_Asset._archiveCount ) 
				{
					mission.m_Data.m_count = mission.m_Asset._archiveCount;
					mission.m_Data.m_status = 1;
				}		
				Singleton<KnightMissionManager>.Instance.SaveData(true);
				break;
			}
			return;
		}
		
		
		// 미션 보상. 데일리 전체 미션 포함.
		public bool MissionReward( long missionId )
		{
			HiMissionData mission = GetMissionId( missionId );
			if (mission == null ) return false;
			// Only status 1 pays out, so a rewarded mission (status 2) cannot be claimed twice.
			if (mission.m_Data.m_status != 1) return false;
	
			int rewardType = mission.m_Asset._rewardType;
			int rewardCode = mission.m_Asset._rewardCode;
			int rewardValue = mission.m_Asset._rewardValue;

			Singleton<RewardManager>.Instance.Create( rewardType, rewardCode, (short)rewardValue );
			// Status changes to 2 only after the reward is created, and is then saved.
			mission.m_Data.m_status = 2;

			Singleton<KnightMissionManager>.Instance.SaveData(true);

			return true;
		}
		
		// 기사의 데일리 전체 미션 확인 클리어 보상.
		public bool DailyMissionReward() 
		{
			if ( IsCompletedMission() == false ) return false;

			KnightPlayer knight = Singleton<KnightManager>.Instance.FindCode(myKnightCode);
			if (knight == null) return false;

			// 완료.
			Singleton<RewardManager>.Instance.Create(2, 0, 1);
			knight.SetMissionReward(true, true); // 바로 저장..
			return true;
		}
		
		
		// 미션을 추가한다. 미션코드로...
		private bool AddDailyMission(int code)
		{
			// Enforces the one-mission limit per knight.
			if ( ltDailyMission.Count >= 1 ) return false;
			
			AssetMissionData item = Singleton<AssetManager>.Instance.MissionList.FindCode(code);
			if (item == null) return false;
			
			// Ids come from the counter kept in prefs, so they keep rising across sessions until
			// SetDefaultData resets the counter to 0.
			long _newMissionId = Singleton<KnightMissionManager>.Instance.GenerateItemIndex();
			int _missionType = 1;	// 1: 일일 미션.
			
			HiMissionData missionData = new HiMissionData( _newMissionId, _missionType, code, myKnightCode );
			
			ltDailyMission.Add(missionData);
			
			Singleton<KnightMissionManager>.Instance.AddKnightMission( missionData );
			
			return true;
		}
						
		// 미션을 삭제 한다.
		public bool RemoveDailyMission( long missionId )
		{
			HiMissionData pItem = GetMissionId( missionId );
			if ( pItem == null ) return false;

			// The entry leaves the manager's list first, then the knight's own list.
			Singleton<KnightMissionManager>.Instance.RemoveKnightMission(missionId);
			return ltDailyMission.Remove( pItem );
		}
				
		// 미션을 완료한 상태인지.
		public bool IsCompletedMission()
		{
			KnightPlayer knight = Singleton<KnightManager>.Instance.FindCode(myKnightCode);
			if ( knight == null ) return false;
			if ( ltDailyMission.Count < 1 ) return false;
			int nCount = 0; // 완료한 미션 개수.
			for (int i=0; i < ltDailyMission.Count; i++)
			{
				// Only status 2 counts, so every mission must already have been rewarded
				// individually. An empty list was already refused above.
				if ( ltDailyMission[i].m_Data.m_status == 2 ) nCount++;
			}
			// 모든 미션을 완료했고, 보상을 받지 않았을때만 보상이 가능하다.
			if ( nCount >= ltDailyMission.Count && knight.GetMissionReward() == false ) return true;
			return false;
		}
	}

	// 기사의 전체 미션리스트를 관리.
	public class KnightMissionManager : Singleton<KnightMissionManager>
	{
		/// <summary>
		/// The value last issued; GenerateItemIndex rereads the stored prefs value each time rather
		/// than trusting this field.
		/// </summary>
		public long 			missionGenId { get; protected set; } 			// Generate Base Key
		/// <summary>
		/// Set by LoadData and SaveData; while it is true, LoadData returns at once without reading
		/// prefs.
		/// </summary>
		public bool 			bLoadData { get; protected set; }
		public List<HiMissionData> ltKnightMission { get; private set; }
		
		public KnightMissionManager()
		{
			missionGenId 	= 0;
			bLoadData 	= false;
			ltKnightMission = new List<HiMissionData>();
		}
		
		public void ClearData()
		{
			// Clearing each knight also removes that knight's entries from ltKnightMission, and
			// the flat list is cleared anyway afterwards.
			for (short i=0; i < Singleton<KnightManager>.Instance.ltKnightPlayer.size; i++ )
			{
				KnightPlayer knight = Singleton<KnightManager>.Instance.ltKnightPlayer[i];
				knight.myMission.ClearData();
			}

			ltKnightMission.Clear();
			bLoadData = false;
		}
		
		public void SetDefaultData( bool _serverUpdate )
		{
			// Stamps the version string that LoadData checks, so later offline loads read the data
			// instead of resetting it.
			Singleton<VersionManager>.Instance.Save("mission_data_ver", "160201a");
			missionGenId 		= 0;
			Crypto.SetPrefsLong("missionGenerateIndex", missionGenId);

			ClearData();
			for ( short i=0; i < Singleton<KnightManager>.Instance.ltKnightPlayer.size; i++ )
			{
				KnightPlayer knight = Singleton<KnightManager>.Instance.ltKnightPlayer[i];
				HiKnightMission newKnightMission = knight.myMission;
				// false avoids one save per knight; a single SaveData follows the loop.
				newKnightMission.RenewalMission(false);
			}

			SaveData(_serverUpdate);
			// SaveData has just set this to true; resetting it makes the next LoadData read back
			// from prefs.
			bLoadData = false;
		}

		public void LoadData()
		{
			//Load가 완료 되어있다면 Load하지 않는다.
			if( IsLoadedData() )
			{
				return;
			}

			//네트워크 사용중이 아니고 버전체크가 유효하지 않다면 리셋후 저장
			if ( !Singleton<NetManager>.Instance.IsNetworkPlay() 
				&& Singleton<VersionManager>.Instance.Check("mission_data_ver", "160201a") == false )
			{
				SetDefaultData(true);
				return;
			}

			ClearData();		
			
			Debug.Log("LoadData - mission data.");

			string json = Crypto.GetPrefsString("mission_data_list",string.Empty);
			List<BaseMissionData> ltMission = new List<BaseMissionData>();

			if (json.Length > 0) 
			{
				// LitJson reads back what SaveData wrote with Newtonsoft; empty prefs leave the
				// list empty.
				ltMission = JsonMapper.ToObject<List<BaseMissionData>>(json);
			}

			for ( short i = 0; i < ltMission.Count; i++ )
			{
				BaseMissionData item = ltMission[i];
								
				// Only type 1 entries are restored. Entries for unknown knights are dropped, and
				// LoadMission keeps only the first entry per knight.
				if ( item.m_type == 1 )	
				{
					if ( item.m_knightCode == 0 ) Debug.LogError("invalid knightId is Zero. [Mission KnightId]");
					KnightPlayer knight = Singleton<KnightManager>.Instance.FindCode( item.m_knightCode );
					if ( knight == null ) continue;
					knight.myMission.LoadMission( item );
				}
			}
			bLoadData = true;
		}
		
		public void SaveData( bool _serverUpdate )
		{
			// The list holds references to the live m_Data of every mission across all knights.
			List<BaseMissionData> removeDB = new List<BaseMissionData>();
			for ( int i = 0; i < ltKnightMission.Count; i++ )
			{				
				HiMissionData item = ltKnightMission[i];
				removeDB.Add(item.m_Data);
			}
						
			Debug.Log("SaveData - mission data.");

			//Mission Local Save.
			string key = "mission_data_list";
			string value = JsonConvert.SerializeObject( removeDB );
			Crypto.SetPrefsString("mission_data_list", value);
			// The same JSON is sent to the server only when _serverUpdate is true and network play
			// is active.
			if ( _serverUpdate && Singleton<NetManager>.Instance.IsNetworkPlay() ) NetUser.Send_SaveGameData( 8, key, value );

			bLoadData = true;
		}

		public bool IsLoadedData() { return bLoadData; }
		
		// Get a New Item Index.
		public long GenerateItemIndex()
		{
			// Reads the stored counter, increments it and writes it back before returning. A
			// stored 41 returns 42 and stores 42; after a reset the first id is 1.
			missionGenId = Crypto.GetPrefsLong("missionGenerateIndex",0);
			missionGenId++;
			Crypto.SetPrefsLong("missionGenerateIndex", missionGenId);
			return missionGenId;
		}

		public HiMissionData Find( long _id )
		{
			return ltKnightMission.Find( item => item.m_Data.m_Id == _id );
		}
		
		public bool AddKnightMission( HiMissionData _missionData )
		{
			// Duplicate ids are rejected, so each id appears once in the flat list.
			if ( Find( _missionData.m_Data.m_Id ) != null ) return false;
			ltKnightMission.Add( _missionData );
			return true;
		}

		public bool RemoveKnightMission( long _id )
		{
			HiMissionData _data = Find( _id );
			if ( _data == null ) return false;
			ltKnightMission.Remove( _data );
			return true;
		}

		//mission type id list = special_value _(참고:MISSION.CSV)_
		// 401: 스테이지 몬스터 처치수, 
		// 501: 스테이지 미니몬 처치수, 
		// 601: 스테이지 보스 처치수, 
		// 701: 스테이지 데미지, 
		// 801: 미션 개수.
		public void MissionAchieve( int missionTypeId, int achieveCount )
		{
			KnightPlayer knight = Singleton<KnightManager>.Instance.GetMainKnight();
			switch (missionTypeId)
			{
			// Kill counts (401, 501) go to every knight in the current game team; every other type
			// goes only to the main knight.
			case 401:	// 스테이지 몬스터 처치수.
			case 501:	// 스테이지 미니몬 처치수.
				// 스테이지 이동 미션.  
				// 현재 편성중인 기사수 만큼 체크해줌.

				for (int i=0; i < Singleton<KnightManager>.Instance.ltGameTeamId.Count; i++ )
				{
					long knightId = Singleton<KnightManager>.Instance.ltGameTeamId[i];
					KnightPlayer item = Singleton<KnightManager>.Instance.FindId(knightId);
					if ( item != null )
					{
						item.myMission.MissionAchieve(missionTypeId, achieveCount);
					}
				}
				break;

			default:
				if (knight != null) 
				{
					knight.myMission.MissionAchieve(missionTypeId, achieveCount);
				}
				break;
			}
		}
	}
}
