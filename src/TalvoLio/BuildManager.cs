/*
 * Holds one record per building (code, level, point, exp and charge count) in a singleton list,
 * filled either from the JSON string kept through Crypto's prefs helpers under a version check or
 * from a server result array merged over that local data. Queries and setters find a record by the
 * asset index, code, ID, build type or action type of its asset, by a linear scan that returns the
 * first match. Changes are written back by SaveBuildData, which always rewrites the prefs string
 * and sends packet 4006 unless the save type is LOCAL_ONLY. m_LoadData stops a second load;
 * ClearBuildData resets it so the next load runs again.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using PacketModel;
using System.Collections.Generic;
using LitJson;
using Newtonsoft.Json;
using Crypto = EvvafenStd.Crypto;

namespace TalvoLio
{
	/// <summary>
	/// The constructor leaves the list empty and unloaded, so lookups return null or zero until
	/// LoadBuildData, LoadNetData or SetDefaultBuild has run.
	/// </summary>
	public class BuildManager : EvvafenStd.Singleton<BuildManager> {

		public BuildManager()
		{
			m_LoadData = false;
			m_ltBuildData = new List<HiBuildData>();
		}

		public bool m_LoadData { get; protected set; }
		public List<HiBuildData> m_ltBuildData { get; private set; }

		/// <summary>
		/// Stamps the current data version first, so the next LoadBuildData passes its version
		/// check and reads the defaults written here. Each default record starts at level 0, with
		/// the point GetMaxPoint gives for that level, e.g. 40 for a MAIN building (80 + (0 - 1) *
		/// 40), 3 for a gate or tower, and 0 for a missing asset.
		/// </summary>
		public void SetDefaultBuild(bool _netSave)
		{
			EvvafenStd.Singleton<VersionManager>.Instance.Save("build_data_ver", "150327a");
			// 데이타셋팅
			m_ltBuildData.Clear();
			for(int i = 0; i < 17; i++) {
				GameAsset.AssetBuildData asset = EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.BuildList.FindIndex(i);

				int assetCode = 0;
				if(asset != null)
				{
					assetCode = asset._code;	
				}
				// 기본 정보 셋팅
				int level = 0;
				int point = (asset != null) ? GetMaxPoint(asset._buildType, level) : 0;
				long chargeTime = 0;
				HiBuildData buildData = new HiBuildData( assetCode, level, point, chargeTime );
				m_ltBuildData.Add(buildData);
			}
				
			int playerNum = 0;
			SaveBuildData(playerNum);
			
			m_LoadData = true;
		}

		public void ClearBuildData()
		{
			m_ltBuildData.Clear();
			m_LoadData = false;
		}

		
		/// <summary>
		/// Returns 0 when data is already loaded or was loaded from prefs, and 1001 when the stored
		/// version differs and defaults were written instead. An empty prefs string gives an empty
		/// list, so every asset then gets a level 0, point 0 record from the second loop.
		/// </summary>
		public int LoadBuildData() 
		{
			// 이미 로드되었으면 넘어간다.
			if( IsLoadedData() == true )
				return 0;
			
			// 버전 체크
			if( EvvafenStd.Singleton<VersionManager>.Instance.Check("build_data_ver", "150327a") == false )
			{
				// 버전이 다르면 초기화
				SetDefaultBuild(false);

				// 디폴트셋팅하면 오류 메세지도 같이 나간다.
				return 1001;
			}

			// The string read here is written by SaveBuildData with Newtonsoft and read back below
			// with LitJson, so BuildSaveData has to round-trip through both serializers.
			string strBuildDataList = Crypto.GetPrefsString("Data_buildList", string.Empty);
			
			Debug.Log("-- strBuildDataList : " + strBuildDataList);

			List<BuildSaveData> tmpBuildDataList = new List<BuildSaveData>();
			if(strBuildDataList.Length > 0 ) {
				tmpBuildDataList = JsonMapper.ToObject<List<BuildSaveData>>( strBuildDataList );
			}

			m_ltBuildData.Clear();

			// 저장된 데이타로드
			for(int i = 0; i < tmpBuildDataList.Count; i++)
			{
				HiBuildData tmpData = new HiBuildData(tmpBuildDataList[i]);
				m_ltBuildData.Add( tmpData );
			}
			
			// 저장되지 않은 리스트는 디폴트 값으로
			for(int i = 0; i < EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.BuildList.GetCount(); i++)
			{
				// Matching is by the asset code of each record, so a saved entry whose code is
				// still in the asset list is kept as saved and never overwritten with defaults.
				GameAsset.AssetBuildData asset = EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.BuildList.FindIndex(i);

				// 데이타 리스트에 없을 경우
				if( IsExistCode(asset._code) == false )
				{
					// 기본 정보 셋팅
					long chargeTime = 0;					
					HiBuildData buildData = new HiBuildData(asset._code, 0, 0, chargeTime);
					m_ltBuildData.Add(buildData);
				}
			}
			
			m_LoadData = true;

			return 0;
		}

		//-------------------------------------------------------------------

		public void LoadNetData(bool _isClear, ActionResult[] _pResultArray)
		{
			// A null array returns before anything else, so no local load happens either.
			if(_pResultArray == null) return;

			if(IsLoadedData() == false)
			{
				// 먼저 로컬 데이타를 로드하고,
				LoadBuildData();
			}

			// Clearing after the local load makes the server array the only source besides the
			// asset defaults below, but for the exp, which the server's list does not hold: each
			// building keeps the exp saved on the device.
			List<HiBuildData> localList = new List<HiBuildData>(m_ltBuildData);
			if(_isClear == true)
			{
				// 리스트를 클리어
				ClearBuildData();
			}

			for(int i = 0; i < _pResultArray.Length; i++)
			{
				ActionResult bd = _pResultArray[i];
				
				// Each server entry updates the record with the same code in place, or adds a new
				// one when none exists, e.g. after a clear.
				int code = (int)bd["Code"];
				int level = (int)bd["Level"];
				int point = (int)bd["Point"];
				long chargeCount = (long)bd["ChargeTime"];

				HiBuildData Data = FindCode(code);
				if(null == Data)
				{
					HiBuildData buildData = new HiBuildData(code, level, point, chargeCount);
					m_ltBuildData.Add(buildData);
				}
				else
				{
					Data.m_Data.m_level = level;
					Data.m_Data.m_point = point;
					Data.m_Data.m_chargeCount = chargeCount;
				}
			}


			// 저장되지 않은 리스트는 디폴트 값으로
			for(int i = 0; i < EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.BuildList.GetCount(); i++)
			{
				GameAsset.AssetBuildData asset = EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.BuildList.FindIndex(i);

				// 데이타 리스트에 없을 경우
				if( IsExistCode(asset._code) == false )
				{
					HiBuildData buildData = new HiBuildData( asset._code, 0, 0, 0 );
					m_ltBuildData.Add(buildData);
				}
			}
			
			// Runs after the merge and defaults, so a building that the server added but that had
			// no local record keeps exp 0.
			foreach(HiBuildData local in localList)
			{
				HiBuildData buildData = FindCode(local.m_Data.m_code);
				if(buildData != null)
					buildData.m_Data.m_exp = local.m_Data.m_exp;
			}

			m_LoadData = true;

			// Writes the merged list to prefs only; nothing is sent back to the server.
			SaveBuildData( (int)eDATA_SAVE_TYPE.LOCAL_ONLY );
		}

		public void SaveBuildData(int _saveType)
		{	
			List<BuildSaveData> buildDataList = new List<BuildSaveData>();
			for(int i = 0; i < m_ltBuildData.Count; i++)
			{
				BuildSaveData tmpBuildData = new BuildSaveData(m_ltBuildData[i].m_Data);
				buildDataList.Add(tmpBuildData);
			}
			// The prefs copy holds the whole record, including exp, which the packet built below
			// does not carry.
			Crypto.SetPrefsString("Data_buildList", JsonConvert.SerializeObject(buildDataList));

			Send_SaveData(_saveType);
		}
		
		public void Send_SaveData(int _saveType)
		{
			// LOCAL_ONLY ends here, so only other save types reach the network.
			if((eDATA_SAVE_TYPE)_saveType == eDATA_SAVE_TYPE.LOCAL_ONLY)
				return;

			CBuildPacket tmpData = new CBuildPacket();
			tmpData._saveType = _saveType;

			for(int i = 0; i < m_ltBuildData.Count; i++)
			{
				CBuildData buildData = new CBuildData();
				buildData.Code 			= m_ltBuildData[i].m_Data.m_code;
				buildData.Level 		= m_ltBuildData[i].m_Data.m_level;
				buildData.Point 		= m_ltBuildData[i].m_Data.m_point;
				buildData.ChargeTime 	= m_ltBuildData[i].m_Data.m_chargeCount;

				tmpData.buildList.Add(buildData);
			}

			// Every record goes in one packet, so the server receives the full list, not only the
			// changed buildings.
			GameAction.Send(4006, new ActionParam(tmpData), false, PrinoNia.NetGuild.Recv_SaveBuild);
		}

		//-------------------------------------------------------------------

		public bool IsLoadedData()
		{
			return m_LoadData;
		}

		//-------------------------------------------------------------------

		public bool IsExistIndex(int buildIndex)
		{
			for(int i = 0; i < m_ltBuildData.Count; i++)
			{
				if(m_ltBuildData[i].m_Assset._index == buildIndex)
				{
					return true;
				}
			}

			return false;
		}

		public bool IsExistCode(int buildCode)
		{
			for(int i = 0; i < m_ltBuildData.Count; i++)
			{
				if(m_ltBuildData[i].m_Assset._code == buildCode)
				{
					return true;
				}
			}
			
			return false;
		}

		/// <summary>
		/// Returns the first record whose asset has this knight action type, or null when none
		/// does.
		/// </summary>
		public HiBuildData FindActionType(int knightActionType)
		{
			for(int i = 0; i < m_ltBuildData.Count; i++)
			{
				if(m_ltBuildData[i].m_Assset._knightAction == knightActionType)
				{
					return m_ltBuildData[i];
				}
			}
			
			return null;
		}

		public HiBuildData FindIndex(int buildIndex)
		{
			for(int i = 0; i < m_ltBuildData.Count; i++)
			{
				if(m_ltBuildData[i].m_Assset._index == buildIndex)
				{
					return m_ltBuildData[i];
				}
			}
			
			return null;
		}

		public HiBuildData FindID(int _ID)
		{
			for(int i = 0; i < m_ltBuildData.Count; i++)
			{
				if(m_ltBuildData[i].m_Assset.ID == _ID)
				{
					return m_ltBuildData[i];
				}
			}
			
			return null;
		}

		public HiBuildData FindNpcByBuildType(int _buildType)
		{
			for(int i = 0; i < m_ltBuildData.Count; i++)
			{
				if(m_ltBuildData[i].m_Assset._buildType == _buildType)
				{
					return m_ltBuildData[i];
				}
			}
			
			return null;
		}

		public HiBuildData FindCode(int buildCode)
		{
			for(int i = 0; i < m_ltBuildData.Count; i++)
			{
				if(m_ltBuildData[i].m_Assset._code == buildCode)
				{
					return m_ltBuildData[i];
				}
			}
			
			return null;
		}

		//-------------------------------------------------------------------
		
		public HiBuildData FindBiggestPointBuild( int _buildType )
		{
			HiBuildData pData = null;

			for(int i = 0; i < m_ltBuildData.Count; i++)
			{
				HiBuildData pBuild = m_ltBuildData[i];
				
				if( pBuild.m_Data.m_level == 0 ) continue;

				if( pBuild.m_Assset._buildType == _buildType )
				{
					if( pData == null )
					{
						pData = pBuild;
					}
					else
					{
						if( pBuild.m_Data.m_point > pData.m_Data.m_point )
						{
							pData = pBuild;
						}
					}
				}
			}
			
			return pData;
		}
		
		/// <summary>
		/// Returns the asset ID, not the index, of the best building; -1 means no built building of
		/// the type or a best point of 0 or less.
		/// </summary>
		public int GetIndexBiggestPoint( int _buildType )
		{
			HiBuildData buildData = FindBiggestPointBuild( _buildType );
			
			if( null == buildData )
			{
				return -1;
			}
			
			if( !(buildData.m_Data.m_point > 0) )
			{
				return -1;
			}
			
			return buildData.m_Assset.ID;
		}
		
		//-------------------------------------------------------------------

		public int GetBuildLevelByType(int _type)
		{
			HiBuildData buildData = FindNpcByBuildType(_type);

			if(null == buildData)
			{
				return 0;
			}

			return buildData.m_Data.m_level;
		}

		public int GetBuildLevel(int index) 
		{
			HiBuildData buildData = FindIndex(index);

			if( null == buildData )
			{
				return 0;
			}
			
			return buildData.m_Data.m_level;
		}

		/// <summary>
		/// Goes from code to asset index through the asset list, then to the record by that index;
		/// a code unknown to either gives 0.
		/// </summary>
		public int GetBuildCodeLevel(int buildCode)
		{
			GameAsset.AssetBuildData asset = EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.BuildList.FindCode(buildCode);

			if(null == asset)
			{
				return 0;
			}

			int index = asset._index;
			HiBuildData buildData = FindIndex(index);
			
			if( null == buildData )
			{
				return 0;
			}
			
			return buildData.m_Data.m_level;			
		}

		public int GetBuildExp(int index)
		{
			HiBuildData buildData = FindIndex(index);
			
			if( null == buildData )
			{
				return 0;
			}
			
			return buildData.m_Data.m_exp;
		}

		/// <summary>
		/// Needs (level + 1) * 500 exp, e.g. 500 at level 0 and 1500 at level 2; a negative level
		/// is treated as level 0.
		/// </summary>
		public int GetBuildLevelupExp(int index)
		{
			HiBuildData buildData = FindIndex(index);
			
			if( null == buildData )
			{
				return 0;
			}
			
			int GetBuildLevel = buildData.m_Data.m_level + 1;

			if( GetBuildLevel <= 0 ) GetBuildLevel = 1;

			return (int) ( GetBuildLevel * 500 * 1f );
		}

		public int GetBuildPoint(int index)
		{
			HiBuildData buildData = FindIndex(index);
			
			if( null == buildData )
			{
				return 0;
			}
			
			return buildData.m_Data.m_point;
		}
		
		/// <summary>
		/// Setting the same level returns false and leaves the point as it is; otherwise the point
		/// is reset to GetMaxPoint for the new level, dropping any points already used.
		/// </summary>
		public bool SetBuildLevel(int index, int level, int _saveType)
		{
			HiBuildData buildData = FindIndex(index);
			
			if( null == buildData )
			{
				return false;
			}

			if( buildData.m_Data.m_level == level )
			{
				return false;
			}

			buildData.m_Data.m_level = level;
			buildData.m_Data.m_point = GetMaxPoint( buildData.m_Assset._buildType, level );

			// Any save type other than LOCAL_ONLY writes prefs only; LOCAL_ONLY writes nothing,
			// leaving saving to the caller.
			if( _saveType != (int)eDATA_SAVE_TYPE.LOCAL_ONLY )
			{
				SaveBuildData( (int)eDATA_SAVE_TYPE.LOCAL_ONLY );
			}
			
			return true;
		}

		/// <summary>
		/// Stores the exp as given, with no range check against the level-up cost.
		/// </summary>
		public bool SetBuildExp(int index, int exp, int _saveType)
		{
			HiBuildData buildData = FindIndex(index);
			
			if( null == buildData )
			{
				return false;
			}
			
			buildData.m_Data.m_exp = exp;
			
			if( _saveType != (int)eDATA_SAVE_TYPE.LOCAL_ONLY )
			{
				SaveBuildData( (int)eDATA_SAVE_TYPE.LOCAL_ONLY );
			}
			
			return true;
		}

		/// <summary>
		/// Level 5 is the cap. With exp_check the cost is deducted, e.g. level 1 with 1200 exp
		/// needs 1000, keeps 200 and goes to level 2; without it exp is set to 0.
		/// </summary>
		public bool SetBuildLevelup(int index, bool exp_check = true, int _saveType = 0)
		{
			HiBuildData buildData = FindIndex(index);
			
			if( null == buildData )
			{
				return false;
			}

			int BuildLevel = buildData.m_Data.m_level;

			if( BuildLevel >= 5 )
			{
				return false;
			}

			if( exp_check )
			{
				int BuildExp = buildData.m_Data.m_exp;
				int BuildLevelupExp = GetBuildLevelupExp(index);

				if( BuildExp < BuildLevelupExp )
				{
					return false;
				}

				// 경험치 차감
				buildData.m_Data.m_exp = BuildExp - BuildLevelupExp;
			}
			else
			{
				buildData.m_Data.m_exp = 0;
			}

			int BuildLevelup = BuildLevel + 1;

			// 레벨 셋팅
			SetBuildLevel(index, BuildLevelup, (int)eDATA_SAVE_TYPE.LOCAL_ONLY);

			return true;
		}

		/// <summary>
		/// Always returns true and does not check the point against the building's maximum;
		/// ChangeBuildPoint does that before calling it.
		/// </summary>
		public bool SetBuildPoint(HiBuildData _pBuildData, int new_point, int _saveType)
		{
			int old_point = _pBuildData.m_Data.m_point;

			_pBuildData.m_Data.m_point = new_point;

			if( _saveType != (int)eDATA_SAVE_TYPE.LOCAL_ONLY )
			{
				SaveBuildData( (int)eDATA_SAVE_TYPE.LOCAL_ONLY );
			}

			return true;
		}

		//-------------------------------------------------------------------

		// 차감 차감하는 것인데, 실제 증가는 +를 준다
		public bool ChangeBuildPoint(int _index, int _point, int _saveType)
		{
			HiBuildData buildData = FindIndex(_index);
			
			if( null == buildData )
			{
				return false;
			}

			int cur_point = buildData.m_Data.m_point;
			int new_point = cur_point + _point;

			// 포인트 0보다 작으면 문제~!
			if( new_point < 0 )
			{
				return false;
			}

			// 건물의 max 값은 넘지 않도록
			int max_point = buildData.GetMaxPoint();

			if( new_point > max_point )
			{
				new_point = max_point;
			}

			return SetBuildPoint( buildData, new_point, _saveType );
		}

		/// <summary>
		/// MAIN grows by 40 per level from 80 at level 1, e.g. 160 at level 3; gate and tower stay
		/// at 3; every other type gets 0.
		/// </summary>
		public int GetMaxPoint(int buildType, int buildLevel) {
			
			int point = 0;

			switch( buildType )
			{
			case (int)eBUILD_TYPE.MAIN:
				{
					// 주둔지는 레벨업하면 개수가 늘어난다.
					point = 80 + ((buildLevel - 1) * 40);
				}
				break;

			case (int)eBUILD_TYPE.GATE:
			case (int)eBUILD_TYPE.TOWER:
				point = 3;
				break;
			}
			
			return point;
		}

		//-------------------------------------------------------------------

		// Npc의 배치가능 숫자를 다시 셋팅(현재 Npc 배치된거 상관없이)
		public void RefreshAllBuildPoint(int _saveType)
		{	
			// 배치 가능 포인트 셋팅
			for(int index = 0; index < m_ltBuildData.Count; index++)
			{
				// Each record's charge count is zeroed below, but only the listed types have their
				// point refilled; other types, NPC_KNIGHT among them, keep their point.
				HiBuildData buildData = m_ltBuildData[index];

				int maxPoint = buildData.GetMaxPoint();

				switch( buildData.m_Assset._buildType )
				{
				case (int)eBUILD_TYPE.MAIN:
				case (int)eBUILD_TYPE.GATE:
				case (int)eBUILD_TYPE.TOWER:
				case (int)eBUILD_TYPE.NPC_QUEEN:
				case (int)eBUILD_TYPE.NPC_BISHOP:
				case (int)eBUILD_TYPE.NPC_KING:
				case (int)eBUILD_TYPE.NPC_KING_2:
					SetBuildPoint( buildData, maxPoint, (int)eDATA_SAVE_TYPE.LOCAL_ONLY );
					break;
				}
				
				buildData.m_Data.m_chargeCount = 0;
			}

			// Saves once after the loop with the caller's save type, since each SetBuildPoint
			// above used LOCAL_ONLY and saved nothing.
			EvvafenStd.Singleton<BuildManager>.Instance.SaveBuildData(_saveType);
			
			// 집에 있으면 아이콘 갱신
			if(EvvafenStd.Singleton<SceneManager>.Instance.IsHouse() == true)
			{
				UI_House house = GameObject.FindWithTag("ui").GetComponent<UI_House>();

				if(null != house)
				{
					house.RefreshBuildIconPoint();
				}
			}
		}

		/// <summary>
		/// An unknown index gives type 0, which IsBuildNpcType treats as not an NPC.
		/// </summary>
		public int GetBuildType(int _index)
		{
			HiBuildData buildData = FindIndex(_index);

			if(null == buildData)
			{
				return 0;
			}
			else
			{
				return buildData.m_Assset._buildType;
			}
		}

		public bool IsBuildNpcType(int _index)
		{
			int buildType = GetBuildType(_index);	
			
			switch(buildType)
			{
				case (int)eBUILD_TYPE.NPC_KING:	
				case (int)eBUILD_TYPE.NPC_KING_2:
				case (int)eBUILD_TYPE.NPC_QUEEN:
				case (int)eBUILD_TYPE.NPC_BISHOP:
				case (int)eBUILD_TYPE.NPC_KNIGHT:
					return true;

				default:
					break;
			}

			return false;
		}

		/// <summary>
		/// Walks the guild reward rows in order, keeping the highest build level listed for this
		/// building's code, and stops after the first row whose guild level reaches _guildLevel,
		/// that row included. E.g. rows at guild levels 1, 3 and 5 granting levels 1, 2 and 3 give
		/// 2 for guild level 3.
		/// </summary>
		public int GetLimitBuildLevel(int _guildLevel, int _buildIndex)
		{
			// 길드레벨, 건물 Index를 넘어주면 해당 길드레벨에서 건물의 최대 레벨을 뽑아준다.
			GameAsset.AssetBuildData buildData = EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.BuildList.FindIndex(_buildIndex);

			if(null == buildData)
			{
				return 0;
			}

			int maxlevel = 0;

			for( int i = 0; i < EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.GuildReward.GetCount(); i++ )
			{
				GameAsset.AssetGuildReward Data = EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.GuildReward[i];
				
				// 해당 길드레벨의 건물 Code의 Level을 찾는다. <= 오버된 경우, 무시할 수 있으니 변수를 고려해서 셋팅해야 한다
				if( Data._buildCode == buildData._code )
				{
					if( maxlevel < Data._buildLevel )
					{
						maxlevel = Data._buildLevel;
					}
				}

				// 길드레벨 체크
				if( Data._level >= _guildLevel )
				{
					// The break comes after the level check, so the row that ends the walk still
					// counts toward maxlevel.
					break;
				}
			}

			return maxlevel;
		}


	}// end of BuildManager
}
