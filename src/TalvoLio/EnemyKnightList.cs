/*
 * Holds one opponent's team: its profile, the raw knight records, the KnightPlayer objects built
 * from them, and an optional fight order given as job types. AddKnight is the one place that fills
 * both lists, keeping them paired by knight id and capped by the maximum count, and DelEnemy
 * removes from both. NewRandomKnight rolls a weapon level and equipment codes from the asset list
 * and goes through NewKnight into AddKnight. GetPvpPlayer follows the job order only when it has
 * one entry per player, and otherwise uses list position.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace TalvoLio
{
	public class EnemyKnightList
	{
		public BaseFriendData m_FriendData { get; private set; }
		
		/// <summary>
		/// AddKnight and both NewKnight overloads refuse once m_knightList reaches this count.
		/// </summary>
		private int m_MaxCount { get; set; }
		
		public BetterList<FriendKnightData> m_knightList { get; private set; }
		public BetterList<KnightPlayer> m_playerList { get; private set; }
		/// <summary>
		/// Job types in fight order; SetPvpKnightList fills it only after every job matches a
		/// player, otherwise it stays empty.
		/// </summary>
		public List<int> m_pvpKnightList;
		
		public EnemyKnightList(BaseFriendData _friendData, int _maxCount)
		{
			m_FriendData = _friendData;
			m_MaxCount = _maxCount;
			
			m_knightList = new BetterList<FriendKnightData>();
			m_playerList = new BetterList<KnightPlayer>();
			m_pvpKnightList = new List<int>();
		}
		
		public void Clear()
		{
			// Drops the profile as well but keeps m_MaxCount; callers wanting another size call
			// SetMax.
			m_FriendData = null;
			m_knightList.Clear();
			m_playerList.Clear();
			m_pvpKnightList.Clear();
		}
		
		public int GetCount()
		{
			return m_knightList.size;
		}
		
		public BaseFriendData GetFriendData()
		{
			return m_FriendData;
		}
		
		public void SetFriendData(BaseFriendData _friendData)
		{
			m_FriendData = _friendData;
		}
		
		public int GetMax()
		{
			return m_MaxCount;
		}
		
		public void SetMax(int _max)
		{
			m_MaxCount = _max;
		}
		
		public FriendKnightData Find(long _knightId)
		{
			for( int i = 0; i < m_knightList.size; ++i )
			{
				if( m_knightList[i].knightId == _knightId )
				{
					return m_knightList[i];
				}
			}
			
			return null;
		}
		
		public KnightPlayer FindPlayer(long _knightId)
		{
			for( int i = 0; i < m_playerList.size; ++i )
			{
				if(m_playerList[i].id == _knightId)
				{
					return m_playerList[i];
				}
			}
			
			return null;
		}

		/// <summary>
		/// Returns the first player with the job, so when two players share a job only the first in
		/// sorted order is ever found.
		/// </summary>
		public KnightPlayer FindPlayerJob(int _jobType)
		{
			for( int i = 0; i < m_playerList.size; ++i )
			{
				if(m_playerList[i].assetData._job == _jobType)
				{
					return m_playerList[i];
				}
			}
			
			return null;
		}

		/// <summary>
		/// When the job order has exactly one entry per player, slot i maps to the player with job
		/// m_pvpKnightList[i]; e.g. order [3,1,2] at index 0 returns the job-3 player. Otherwise
		/// slot i is the i-th player in sorted order.
		/// </summary>
		public KnightPlayer GetPvpPlayer(int _index)
		{
			if( _index < 0 || _index >= m_playerList.size )
			{
				return null;
			}
			if( m_pvpKnightList.Count == m_playerList.size )
			{
				int job = m_pvpKnightList[_index];
				return FindPlayerJob(job);
			}
			else
			{
				return m_playerList[_index];
			}
		}

		public List<KnightPlayer> GetPvpPlayerList()
		{
			List<KnightPlayer> list = new List<KnightPlayer>();
			for( int i = 0; i < m_playerList.size; ++i )
			{
				KnightPlayer play = GetPvpPlayer(i);
				list.Add(play);
			}
			return list;
		}
		
		/// <summary>
		/// Rejects when full or when the id is already stored, so ids stay unique. The record is
		/// stored as given and a matching KnightPlayer is built: each nonzero equip code 1 to 5
		/// goes to slot 11 to 15, and its upgrade is applied only if positive and the slot returns
		/// an item.
		/// </summary>
		public bool AddKnight(FriendKnightData pData)
		{
			if(m_knightList.size >= m_MaxCount)
				return false;
			
			if(Find(pData.knightId) != null)
				return false;
			
			m_knightList.Add(pData);

			KnightPlayer newPlayer = new KnightPlayer(2, pData.knightId, pData.knightCode, string.Empty, (short)pData.knightLevel);
			
			if(pData.equipCode1 != 0)
			{
				newPlayer.myEquip.NewEquipItem(0,11,pData.equipCode1);
				if(pData.equipUpgrade1 > 0)
				{
					HiEquipItemData item = newPlayer.myEquip.GetItemSlot(11);
					if(item!=null)
					{
						item.Data.SetUpgrade(pData.equipUpgrade1);
					}
				}
			}
			if(pData.equipCode2 != 0)
			{
				newPlayer.myEquip.NewEquipItem(0,12,pData.equipCode2);
				if(pData.equipUpgrade2 > 0)
				{
					HiEquipItemData item = newPlayer.myEquip.GetItemSlot(12);
					if(item!=null)
					{
						item.Data.SetUpgrade(pData.equipUpgrade2);
					}
				}
			}
			if(pData.equipCode3 != 0)
			{
				newPlayer.myEquip.NewEquipItem(0,13,pData.equipCode3);
				if(pData.equipUpgrade3 > 0)
				{
					HiEquipItemData item = newPlayer.myEquip.GetItemSlot(13);
					if(item!=null)
					{
						item.Data.SetUpgrade(pData.equipUpgrade3);
					}
				}
			}
			if(pData.equipCode4 != 0)
			{
				newPlayer.myEquip.NewEquipItem(0,14,pData.equipCode4);
				if(pData.equipUpgrade4 > 0)
				{
					HiEquipItemData item = newPlayer.myEquip.GetItemSlot(14);
					if(item!=null)
					{
						item.Data.SetUpgrade(pData.equipUpgrade4);
					}
				}
			}
			if(pData.equipCode5 != 0)
			{
				newPlayer.myEquip.NewEquipItem(0,15,pData.equipCode5);
				if(pData.equipUpgrade5 > 0)
				{
					HiEquipItemData item = newPlayer.myEquip.GetItemSlot(15);
					if(item!=null)
					{
						item.Data.SetUpgrade(pData.equipUpgrade5);
					}
				}
			}
			newPlayer.SetEquipCode1(pData.costumeCode1);
			newPlayer.SetEquipCode2(pData.costumeCode2);
			newPlayer.SetEquipCode3(pData.costumeCode3);
			
			newPlayer.ChangeWeaponLevel(pData.weaponLevel, 0);
			
			m_playerList.Add(newPlayer);
			// Sorting after each add means m_playerList order no longer follows m_knightList; pair
			// the two by id, never by index.
			m_playerList.Sort(EvvafenStd.Singleton<KnightManager>.Instance.SortKnightAttackFunc);
			return true;
		}


		/// <summary>
		/// Clears the old order first, so a rejected list leaves no order and GetPvpPlayer falls
		/// back to position. Accepted only with one entry per stored knight and every job present
		/// on the team; repeated jobs are not rejected.
		/// </summary>
		public bool SetPvpKnightList(List<int> _knightJobList)
		{
			m_pvpKnightList.Clear();
			if( _knightJobList.Count != m_knightList.size )
			{
				return false;
			}
			bool isSafe = true;
			foreach( int job in _knightJobList )
			{
				KnightPlayer knight = FindPlayerJob(job);
				if( knight == null )
				{
					isSafe = false;
					break;
				}
			}
			if( !isSafe )
			{
				return false;
			}
			foreach( int job in _knightJobList )
			{
				m_pvpKnightList.Add(job);
			}
			return true;
		}

		/// <summary>
		/// Collects codes of the given equipment type whose job is the requested one or 0 and whose
		/// sex matches; a negative job or sex turns that filter off. One is picked uniformly; with
		/// no match, codelist[0] throws ArgumentOutOfRangeException.
		/// </summary>
		int GetRndCode( short _type, short _job, short _sex )
		{
			int count = EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.EquipList.GetCount();
			List<int> codelist = new List<int>();

			for( int i = 0; i < count; ++i )
			{
				GameAsset.AssetEquipData equip = EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.EquipList[i];
				if( equip._type == _type )
				{
					if( equip._jobType == _job || equip._jobType == 0 || _job < 0 )
					if( equip._sexType == _sex || _sex < 0 )
					{
						codelist.Add(equip._code);
					}
				}
			}
			int index = UnityEngine.Random.Range(0, codelist.Count);
			return codelist[index];
		}
		
		public bool NewRandomKnight(long _knightId, int _knightCode, int _knightLv)
		{
			GameAsset.AssetKnightData asset = EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.KnightList.FindCode(_knightCode);
			if( asset == null )
			{
				return false;
			}
			// The int overload of Random.Range excludes its maximum, so the weapon level is 1 to
			// 48.
			int _weaponLv = UnityEngine.Random.Range(1, 49);
			short job = asset._job;
			short sex = asset._sex;
			
			// Types 11 and 12 are filtered by this knight's job and sex; 13 and 14 pass -1 to
			// accept any.
			int _hairCode = GetRndCode(11, job, sex);
			int _bodyCode = GetRndCode(12, job, sex);
			int _accessoryCode = GetRndCode(13, -1, -1);
			int _petCode = GetRndCode(14, -1, -1);
			return NewKnight( _knightId, _knightCode, _knightLv, _weaponLv, _hairCode, _bodyCode, _accessoryCode, _petCode );
		}
		
		/// <summary>
		/// Sets only four equip codes; upgrades, the fifth code and costumes keep whatever a new
		/// FriendKnightData holds.
		/// </summary>
		public bool NewKnight(long _knightId, int _knightCode, int _knightLv, int _weaponLv, int _hairCode, int _bodyCode, int _accessoryCode, int _petCode)
		{
			if(m_knightList.size >= m_MaxCount)
				return false;
			
			FriendKnightData newData = new FriendKnightData();
			newData.knightId = _knightId;
			newData.knightCode = _knightCode;
			newData.knightLevel = _knightLv;
			newData.weaponLevel = _weaponLv;
			newData.equipCode1 = _hairCode;
			newData.equipCode2 = _bodyCode;
			newData.equipCode3 = _accessoryCode;
			newData.equipCode4 = _petCode;
			
			return NewKnight(newData);
		}
		
		/// <summary>
		/// The result is AddKnight's: false when full or when the id is already stored.
		/// </summary>
		public bool NewKnight(FriendKnightData _knightData)
		{
			if(m_knightList.size >= m_MaxCount)
				return false;
			
			bool bSuccess = AddKnight(_knightData);
			
			return bSuccess;
			
		}
		
		/// <summary>
		/// Success reflects only the record removal; the player with the same id is removed if
		/// present. m_pvpKnightList is untouched, so its length can then differ from the player
		/// count and GetPvpPlayer falls back to position.
		/// </summary>
		public bool DelEnemy(long _knightId)
		{
			bool bSuccess = false;
			
			FriendKnightData data = null;
			KnightPlayer player = null;
			
			data = Find(_knightId);
			if( data == null )
			{
				return false;
			}
			
			if( m_knightList.Remove(data) )
			{
				bSuccess = true;
			}
			
			player = FindPlayer(_knightId);
			if( player != null )
			{
				m_playerList.Remove(player);
			}
			
			return bSuccess;
		}
	}
}
