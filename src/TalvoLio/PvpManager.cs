/*
 * Manages the current PvP opponent, one EnemyKnightList filled either from a server reply or, off
 * the network, from a randomly generated team. RefreshPvpUser picks the path: online it sends
 * request 2101 and SetPvpUser rebuilds the opponent from the reply, offline NewRandomTeamEnemy
 * builds one. Both ask the registered UIStage_Pvp to redraw, but only when the team is accepted or
 * generated. Loading and saving only manage a loaded flag and a stored data version. A separate
 * damage rate for PvP is set from a value and clamped.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PrinoNia;

namespace TalvoLio
{
	public class PvpManager : EvvafenStd.Singleton<PvpManager>
	{
		/// <summary>
		/// Set by LoadData, SaveData and SetDefaultData and reset by ClearData; LoadData returns
		/// early while it is true.
		/// </summary>
		public bool bLoadData { get; protected set;}
		
		UIStage_Pvp ui_script = null;
		
		public EnemyKnightList enemyKnight{ get; private set; }
		
		public PvpManager()
		{
			bLoadData = false;
			// Starts with no profile and room for three knights; each new opponent replaces the
			// size through SetMax.
			enemyKnight = new EnemyKnightList(null, 3);
			ui_script = null;
		}
		
		public void ClearData()
		{
			enemyKnight.Clear();
			
			bLoadData = false;
		}
		
		/// <summary>
		/// Stores the data version and then clears; _serverUpdate goes to SaveData, which only sets
		/// the flag.
		/// </summary>
		public void SetDefaultData(bool _serverUpdate)
		{
			EvvafenStd.Singleton<VersionManager>.Instance.Save("pvp_data_ver", "151005a");
			
			ClearData();
			SaveData(_serverUpdate);
			bLoadData = true;
		}
		
		/// <summary>
		/// A version mismatch resets through SetDefaultData, which stores the current version;
		/// otherwise the opponent is just cleared. No data is read either way, and the flag ends
		/// true.
		/// </summary>
		public void LoadData()
		{
			if( IsLoadedData() )
			{
				return;
			}
			if( !EvvafenStd.Singleton<VersionManager>.Instance.Check("pvp_data_ver", "151005a") )
			{
				SetDefaultData(false);
				return;
			}
			ClearData();
			bLoadData = true;
		}
		
		public void SaveData(bool _serverUpdate)
		{
			bLoadData = true;
		}
		
		public bool IsLoadedData()
		{
			return bLoadData;
		}
		
		public void SetUIScript( UIStage_Pvp _script )
		{
			ui_script = _script;
		}
		
		public int GetCountPvp()
		{
			return enemyKnight.GetCount();
		}
		
		/// <summary>
		/// Reads the same enemy list as GetCountPvp.
		/// </summary>
		public int GetCountArena()
		{
			return enemyKnight.GetCount();
		}
		
		/// <summary>
		/// Replaces the opponent with a random team of _enemyCount knights around the player's team
		/// level and returns true only if every slot was filled.
		/// </summary>
		public bool NewRandomTeamEnemy(int _enemyCount)
		{
			enemyKnight.Clear();
			if( enemyKnight.GetMax() != _enemyCount )
			{
				enemyKnight.SetMax(_enemyCount);
			}
			int gameTeamLevel = EvvafenStd.Singleton<KnightManager>.Instance.GetGameTeamLevel();
			
			int iTeamCount = enemyKnight.GetMax();
			
			BaseFriendData baseData = new BaseFriendData();
			// Int Random.Range excludes its maximum: user id 1 to 9,999,999, icon 1 to 30.
			baseData.userId = UnityEngine.Random.Range(1, 10000000);
			baseData.friendType = 100;
			string userNickname = "AIFriend__" + baseData.userId.ToString();
			baseData.strNickName = userNickname;
			baseData.iconIndex = UnityEngine.Random.Range(1, 31);
			int guildlevel = EvvafenStd.Singleton<GuildManager>.Instance.GetLevel();
			baseData.guildLevel = guildlevel;
			// PvP point falls in guildLevel*100 up to guildLevel*100+99; e.g. guild level 5 gives
			// 500 to 599.
			int random1level = guildlevel*100;
			int random2level = random1level + 100;
			baseData.pvpPoint = UnityEngine.Random.Range(random1level, random2level);
			long newLoginTimeTick = EvvafenStd.Singleton<UserManager>.Instance.GetServerTimeTick();
			baseData.loginDate = newLoginTimeTick;
			// Job 1 to 12 and level 1 to 119; both are overwritten below by the strongest rolled
			// knight.
			baseData.knightJobType = UnityEngine.Random.Range(0, 12) + 1;
			baseData.knightLevel = UnityEngine.Random.Range(1, 120);
			baseData.useFriend = false;
			baseData.sendItem = false;
			baseData.recvItem = false;
			
			enemyKnight.SetFriendData( baseData );
			
			
			int knightcount = EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.KnightList.GetCount();
			List<int> listIndex = new List<int> ();
			// Asks for iTeamCount indices from 0 to knightcount-1; a different count abandons the
			// team with the profile set and no knights.
			EvvafenStd.HiStdUtil.OutRandomRangeNumber(0, knightcount - 1, iTeamCount, out listIndex);
			
			if( listIndex.Count != iTeamCount )
			{
				return false;
			}
			
			// Tracks the highest rolled level and that knight's job; if every roll is 1, job and
			// level stay 1.
			int iMaxTeamJob = 1;
			int iMaxTeamLevel = 1;

			for (int i = 0; i < iTeamCount; ++i)
			{
				long knightId = UnityEngine.Random.Range(1, 10000000);
				int knightCodeIndex = listIndex[i];
				int knightCode = EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.KnightList[knightCodeIndex]._code;
				
				// The upper bound is exclusive, so levels run from max(1, team-10) to team+9; e.g.
				// team level 5 gives 1 to 14, team level 30 gives 20 to 39.
				int startLevel = Mathf.Max(1, gameTeamLevel - 10);
				int endLevel = gameTeamLevel + 10;
				int knightLv = UnityEngine.Random.Range(startLevel, endLevel);
				
				if( iMaxTeamLevel < knightLv )
				{
					iMaxTeamJob = EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.KnightList[knightCodeIndex]._job;
					iMaxTeamLevel = knightLv;
				}
				
				// The result is ignored; a failed add, such as an unknown knight code or a
				// repeated random id, leaves the team short, which the final count check reports.
				enemyKnight.NewRandomKnight( knightId, knightCode, knightLv );
			}
			enemyKnight.m_FriendData.knightJobType = iMaxTeamJob;
			enemyKnight.m_FriendData.knightLevel = (int)iMaxTeamLevel;
			
			if( enemyKnight.GetCount() >= enemyKnight.GetMax() )
				return true;
			return false;
		}
		
		public bool DeleteEnemy( long knightId )
		{
			bool bSuccess = false;
			bSuccess = enemyKnight.DelEnemy(knightId);
			return bSuccess;
		}
		
		float damageRate = 1.0f;
		/// <summary>
		/// Each point of _value lowers the rate by 0.0003, clamped to 0.05 through 1; e.g. 1000
		/// gives 0.7, 3167 or more gives 0.05, and negatives give 1.
		/// </summary>
		public void SetPvpDamageRate( float _value )
		{
			damageRate = 1.0f - (_value * 0.0003f);
			damageRate = Mathf.Clamp( damageRate, 0.05f, 1.0f );
		}
		public float GetPvpDamageRate()
		{
			return damageRate;
		}
		/// <summary>
		/// Adds without clamping, so the rate can leave the range SetPvpDamageRate keeps.
		/// </summary>
		public void ChangePvpDamageRate( float _value )
		{
			damageRate += _value;
		}

		public void ClearEnemy()
		{
			enemyKnight.Clear();
		}


		public void RefreshPvpUser()
		{
			int oppuserid = EvvafenStd.Singleton<GuildManager>.Instance.GetParam(12);
			
			if( EvvafenStd.Singleton<NetManager>.Instance.IsNetworkPlay() )
			{
				Send_FindPvpUser();
			}
			else
			{
				int myteamCount = EvvafenStd.Singleton<KnightManager>.Instance.GetCount();
				NewRandomTeamEnemy( myteamCount );
				if( ui_script != null )
				{
					ui_script.RefreshEnemyUI();
				}
			}
		}


		/// <summary>
		/// Each public search passes its own request type, 1 by id, 2 by nickname, 3 for a PvP
		/// opponent, and every reply goes to Recv_FindPvpUser.
		/// </summary>
		public void Send_FindUserId( int _userId, eFriendKnightData _knightData )
		{
			Send_FindUserInfo(_userId, string.Empty, (int)1, (int)_knightData);
		}

		public void Send_FindNickname( string _userNickname, eFriendKnightData _knightData )
		{
			Send_FindUserInfo(0, _userNickname, (int)2, (int)_knightData);
		}

		public void Send_FindPvpUser()
		{
			Send_FindUserInfo(0, string.Empty, 3, (int)1);
		}
		
		/// <summary>
		/// Packs the four fields into an ActionParam and sends request 2101 with Recv_FindPvpUser
		/// as the reply handler.
		/// </summary>
		private void Send_FindUserInfo( int _userId, string _userNickname, int _requestType, int _knightDataType )
		{
			ActionParam _param = new ActionParam();
			_param["friendUserId"] = _userId;
			_param["friendNickName"] = _userNickname;
			_param["RequestType"] = _requestType;
			_param["KnightDataType"] = _knightDataType;
			
			GameAction.Send(2101, _param, true, Recv_FindPvpUser);
		}
		
		/// <summary>
		/// A nonzero resultCode drops the reply without any state change.
		/// </summary>
		public void Recv_FindPvpUser( eNetReceiveType type, GameAction gameAction )
		{
			ActionResult result = gameAction.GetResponseData();
			int resultCode = (int)result["resultCode"];
			if( resultCode != 0 )
			{
				return;
			}
			
			SetPvpUser ( result );
		}
		
		/// <summary>
		/// Reads the opponent profile, then rejects a zero user id or an empty Children_1 before
		/// changing any state. After that the opponent is replaced, the cap becoming the Children_1
		/// length so every knight fits.
		/// </summary>
		private bool SetPvpUser( ActionResult actionResult )
		{
			int resultCode = (int)actionResult["resultCode"];
			if( resultCode != 0 )
			{
				return false;
			}
			
			int userid = (int)actionResult["UserId"];
			int friendtype = (int)actionResult["FriendType"];
			string nickname = (string)actionResult["NickName"];
			int iconindex = (int)actionResult["IconIndex"];
			int guildlevel = (int)actionResult["GuildLevel"];
			int pvppoint = (int)actionResult["PvpPoint"];
			long logindate = (long)actionResult["LoginDate"];
			int knightjobtype = (int)actionResult["KnightJobType"];
			int knightlevel =  (int)actionResult["KnightLevel"];
			
			int pvpremainsecond = (int)actionResult["PvpRemainSecond"];
			int targetUserId = (int)actionResult["TargetPvpUserId"];

			string clanname = (string)actionResult["ClanName"];
			int vipPoint = 0;
			// VipPoint is optional and stays 0 when absent.
			if(actionResult.IsExist("VipPoint"))
			{
				vipPoint = (int)actionResult["VipPoint"];
			}
			
			if( userid == 0 )
			{
				return false;
			}
			
			
			ActionResult[] childrenList = (ActionResult[])actionResult["Children_1"];
			
			if( childrenList.Length <= 0 )
			{
				return false;
			}
			
			// These guild updates happen once the reply has a user and knights, before any knight
			// is added.
			EvvafenStd.Singleton<GuildManager>.Instance.GetData().SetPvpRemainSecond(pvpremainsecond);
			EvvafenStd.Singleton<GuildManager>.Instance.SetParam(12, targetUserId, 200);
			
			
			enemyKnight.Clear();
			if( enemyKnight.GetMax() != (int)childrenList.Length )
			{
				enemyKnight.SetMax((int)childrenList.Length);
			}
			
			int iTeamCount = enemyKnight.GetMax();
			
			BaseFriendData newData = new BaseFriendData();
			newData.userId = userid;
			newData.friendType = 100;
			newData.strNickName = nickname;
			newData.iconIndex = iconindex;
			newData.guildLevel = guildlevel;
			newData.pvpPoint = pvppoint;
			newData.loginDate = logindate;
			newData.knightJobType = knightjobtype;
			newData.knightLevel = knightlevel;
			newData.useFriend = false;
			newData.sendItem = false;
			newData.recvItem = false;
			newData.ClanName = clanname;
			newData.vipPoint = vipPoint;
			
			enemyKnight.SetFriendData( newData );
			
			for( int i = 0; i < (int)childrenList.Length; ++i )
			{
				ActionResult knightResult = childrenList[i];
				
				// Each child's equip codes and upgrades 1 to 5 and costume codes 1 to 3 are copied
				// one to one into a FriendKnightData.
				long knightId = (long)knightResult["knightID"];
				int knightCode = (int)knightResult["Code"];
				string knightName = (string)knightResult["Name"];
				int knightLv = (int)knightResult["knightLevel"];
				int weaponLv = (int)knightResult["weaponLevel"];
				int equipCode1 = (int)knightResult["equipCode1"];
				int equipCode2 = (int)knightResult["equipCode2"];
				int equipCode3 = (int)knightResult["equipCode3"];
				int equipCode4 = (int)knightResult["equipCode4"];
				int equipUpgrade1 = (int)knightResult["equipUpgrade1"];
				int equipUpgrade2 = (int)knightResult["equipUpgrade2"];
				int equipUpgrade3 = (int)knightResult["equipUpgrade3"];
				int equipUpgrade4 = (int)knightResult["equipUpgrade4"];
				int equipCode5 = (int)knightResult["equipCode5"];
				int equipUpgrade5 = (int)knightResult["equipUpgrade5"];
				
				int costumeCode1 = (int)knightResult["costumeCode1"];
				int costumeCode2 = (int)knightResult["costumeCode2"];
				int costumeCode3 = (int)knightResult["costumeCode3"];
				
				FriendKnightData knightData = new FriendKnightData();
				knightData.knightId = knightId;
				knightData.knightCode = knightCode;
				knightData.knightLevel = knightLv;
				knightData.weaponLevel = weaponLv;
				knightData.equipCode1 = equipCode1;
				knightData.equipCode2 = equipCode2;
				knightData.equipCode3 = equipCode3;
				knightData.equipCode4 = equipCode4;
				knightData.equipUpgrade1 = equipUpgrade1;
				knightData.equipUpgrade2 = equipUpgrade2;
				knightData.equipUpgrade3 = equipUpgrade3;
				knightData.equipUpgrade4 = equipUpgrade4;
				knightData.equipCode5 = equipCode5;
				knightData.equipUpgrade5 = equipUpgrade5;
				
				knightData.costumeCode1 = costumeCode1;
				knightData.costumeCode2 = costumeCode2;
				knightData.costumeCode3 = costumeCode3;
				
				// AddKnight drops repeated knight ids, which can leave the team below the cap.
				enemyKnight.NewKnight( knightData );
			}

			// Fewer than three knights returns false: the partial team stays in enemyKnight, but
			// no fight order is set and the UI isn't refreshed.
			if( enemyKnight.GetCount() >= 3 )
			{
				List<int> tempKnightJobList = new List<int>();
				// Children_2 lists job types in fight order; SetPvpKnightList keeps them only with
				// one per knight and every job present on the team.
				ActionResult[] list = (ActionResult[])actionResult["Children_2"];
				foreach( ActionResult action in list )
				{
					int job = (int)action["Value"];
					tempKnightJobList.Add(job);
				}
				
				if( tempKnightJobList.Count > 0 )
				{
					enemyKnight.SetPvpKnightList( tempKnightJobList );
				}

				// Guild parameter 12 is set to this user only when a UI is registered and the
				// stored value differs.
				int oppuserid = EvvafenStd.Singleton<GuildManager>.Instance.GetParam(12);
				if( ui_script != null )
				{
					if( oppuserid != userid )
					{
						EvvafenStd.Singleton<GuildManager>.Instance.SetParam(12, userid, 200);
					}
					
					ui_script.RefreshEnemyUI();
				}
				return true;
			}
			return false;
		}
	}
}
