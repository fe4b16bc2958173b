/*
 * Keeps an in-memory roster of friends split into five lists by kind, and for each confirmed
 * friend a small roster of knight snapshots with matching KnightPlayer objects built from them.
 * FriendDataList routes each operation through GetFriendList, which maps an EFriendSendType value
 * to one list, and GetMax, which gives that list's capacity. Adds are rejected when the list is
 * full or the user id is already present. Adding or deleting a FRIEND entry also creates or drops
 * that user's FriendKnightList, so knight lookups by user id succeed only for friends of that
 * kind. Knights can be set from given data or generated at random from the asset tables, and
 * NewFriend and DelFriend pass successful changes to FriendManager.SaveData when the save type is
 * non-zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PacketModel;
using EvvafenStd;
using GameAsset;

namespace TalvoLio
{
	/// <summary>
	/// One friend entry as held in the lists below; friendType selects which FriendDataList list it
	/// belongs in, and userId is the key for duplicate checks and lookups.
	/// </summary>
	public class BaseFriendData
	{
		public int userId = 0;
		public int friendType = 0;
		public string	strNickName;
		public int		iconIndex;
		public int		guildLevel;
		public int		pvpPoint;
		public long	    loginDate;
		public int		knightJobType;
		public int		knightLevel;
		public bool		useFriend;
		public bool 	sendItem;
		public bool 	recvItem;
        public string ClanName;
        public int vipPoint = 0;

		/// <summary>
		/// Starts from ClearData's defaults rather than the field initializers, so a new entry has
		/// level 1, icon 1 and 100 pvp points.
		/// </summary>
		public BaseFriendData()
		{
			ClearData();
		}

        /// <summary>
        /// Field-by-field copy of every member, ClanName and vipPoint included.
        /// </summary>
        public BaseFriendData(BaseFriendData pFriendData)
        {
            userId = pFriendData.userId;
            friendType = pFriendData.friendType;
            strNickName = pFriendData.strNickName;
            iconIndex = pFriendData.iconIndex;
            guildLevel = pFriendData.guildLevel;
            pvpPoint = pFriendData.pvpPoint;
            loginDate = pFriendData.loginDate;
            knightJobType = pFriendData.knightJobType;
            knightLevel = pFriendData.knightLevel;
            useFriend = pFriendData.useFriend;
            sendItem = pFriendData.sendItem;
            recvItem = pFriendData.recvItem;
            ClanName = pFriendData.ClanName;
            vipPoint = pFriendData.vipPoint;
        }

		/// <summary>
		/// Resets to defaults; userId 0 marks the entry as unset, which NewFriendPacket and
		/// NewFriend both test for.
		/// </summary>
		public void ClearData()
		{
			userId = 0;
			friendType = 0;
			strNickName = (string)string.Empty;
			iconIndex = 1;
			guildLevel = 1;
			pvpPoint = 100;
			loginDate = 0;
			knightJobType = 1;
			knightLevel = 1;
			useFriend	= false;
			sendItem	= false;
			recvItem	= false;
            ClanName = (string)string.Empty;
            vipPoint = 0;
		}

		/// <summary>
		/// Returns null while userId is still 0; otherwise it fills a new CFriendData from the
		/// matching fields.
		/// </summary>
		public CFriendData NewFriendPacket()
		{
			if( userId == 0 )
			{
				return null;
			}

			CFriendData ret = new CFriendData() { userID = userId, friendType = friendType, nickName = strNickName , iconIndex = iconIndex, guildLevel = guildLevel, loginDate = loginDate,
				pvpPoint = pvpPoint, knightJobType = knightJobType, knightLevel = knightLevel, useFriend = useFriend, sendItem = sendItem, recvItem = recvItem };

			return ret;
		}
	}

	/// <summary>
	/// Owns the five friend lists and the per-friend knight lists. Capacities for the first three
	/// kinds come from the constructor, and the last two are fixed in GetMax.
	/// </summary>
	public class FriendDataList
	{
		public int m_MaxFriend { get; set; }
		public int m_MaxRequest { get; set; }
        public int m_MaxReceive { get; set; }
        public BetterList<BaseFriendData>   m_ltMyFriend { get; private set; }
        public BetterList<BaseFriendData>   m_ltRequest { get; private set; }
		public BetterList<BaseFriendData>	m_ltReceive { get; private set; }
		public BetterList<BaseFriendData>   m_ltRecommend { get; private set; }
		public BetterList<BaseFriendData>	m_ltSearch { get; private set; }
		/// <summary>
		/// Holds one entry per user added as FRIEND; AddFriend creates it and DelFriend removes it.
		/// </summary>
		public BetterList<FriendKnightList>	m_friendKnightList { get; private set; }

		public FriendDataList(int maxFriend, int maxRequest, int maxReceive)
		{
			m_MaxFriend = maxFriend;
            m_MaxRequest = maxRequest;
			m_MaxReceive = maxReceive;

			m_ltMyFriend = new BetterList<BaseFriendData>();
            m_ltRequest = new BetterList<BaseFriendData>();
			m_ltReceive = new BetterList<BaseFriendData>();
			m_ltRecommend = new BetterList<BaseFriendData>();
			m_ltSearch = new BetterList<BaseFriendData>();
			m_friendKnightList = new BetterList<FriendKnightList>();
		}

		/// <summary>
		/// Empties every list but keeps the capacities.
		/// </summary>
		public void Clear()
		{
			m_ltMyFriend.Clear();
			m_ltRequest.Clear();
			m_ltReceive.Clear();
			m_ltRecommend.Clear();
			m_ltSearch.Clear();
			m_friendKnightList.Clear();
		}

		/// <summary>
		/// Maps a kind to its list: FRIEND to m_ltMyFriend, ASK to m_ltReceive, BREQ to
		/// m_ltRequest, and RECOMMEND and SEARCH to their own lists. Any other value gives null,
		/// which every caller here treats as failure.
		/// </summary>
		public BetterList<BaseFriendData> GetFriendList(int _friendType)
		{
			switch( (EFriendSendType)_friendType )
			{
				case EFriendSendType.FRIEND:		return m_ltMyFriend;
				case EFriendSendType.ASK:			return m_ltReceive;
				case EFriendSendType.BREQ:			return m_ltRequest;
				case EFriendSendType.RECOMMEND:		return m_ltRecommend;
				case EFriendSendType.SEARCH:		return m_ltSearch;
			}
			return null;
		}

        public BetterList<FriendKnightList> GetKnightList()
        {
            return m_friendKnightList;
        }

		/// <summary>
		/// An unknown kind counts as 0 instead of failing.
		/// </summary>
		public int GetFriendCount(int _friendType)
		{
			BetterList<BaseFriendData> ltFriend = GetFriendList(_friendType);
			if( ltFriend == null )
			{
				return 0;
			}
			return ltFriend.size;
		}

		/// <summary>
		/// Capacity per kind, mirroring GetFriendList: recommended entries cap at 12 and search
		/// results at 20. An unknown kind gives 0, so AddFriend would reject it even without its
		/// null-list check.
		/// </summary>
		public int GetMax(int _friendType)
		{
			switch( (EFriendSendType)_friendType )
			{
				case EFriendSendType.FRIEND:		return m_MaxFriend;
				case EFriendSendType.ASK:			return m_MaxReceive;
				case EFriendSendType.BREQ:			return m_MaxRequest;
				case EFriendSendType.RECOMMEND:		return 12;
				case EFriendSendType.SEARCH:		return 20;
			}
			return 0;
		}

		public BaseFriendData Find(int _friendType, int _friendId)
		{
			BetterList<BaseFriendData> ltFreind = GetFriendList(_friendType);
			if( ltFreind == null )
			{
				return null;
			}
			return Find(ltFreind, _friendId);
		}

		/// <summary>
		/// Linear scan that returns the first entry with that userId; the list must hold no null
		/// entries.
		/// </summary>
		public BaseFriendData Find(BetterList<BaseFriendData> _friendList, int _friendId)
		{
			if( _friendList == null )
			{
				return null;
			}
			for( int i = 0; i < _friendList.size; ++i )
			{
				if( _friendList[i].userId == _friendId )
				{
					return _friendList[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Three checks run in order: the kind is known, the list size is below GetMax, and no
		/// entry has the same userId. The entry is stored by reference, not copied, and the whole
		/// list is then re-sorted with SortMyFriendFunc, so positions shift after every add.
		/// Example: with m_MaxFriend 30 and 30 friends stored, it returns false before the
		/// duplicate check runs.
		/// </summary>
		public bool AddFriend(BaseFriendData pFriendData)
		{
			int friendType = pFriendData.friendType;
			BetterList<BaseFriendData> ltFriend = GetFriendList(friendType);
			if( ltFriend == null )
			{
				return false;
			}
			if( ltFriend.size >= GetMax(friendType) )
			{
				return false;
			}
			if( Find(friendType, pFriendData.userId) != null )
			{
				return false;
			}
			ltFriend.Add(pFriendData);

			ltFriend.Sort((BetterList<BaseFriendData>.CompareFunc)SortMyFriendFunc);

			// Each FRIEND entry gets a knight list capped at one knight. The list starts empty
			// until AddKnightData or AddRandomKnight fills it.
			if( friendType == (int)EFriendSendType.FRIEND )
			{
				FriendKnightList newKnight = new FriendKnightList(pFriendData.userId, 1);
				m_friendKnightList.Add(newKnight);
			}
			return true;
		}

		/// <summary>
		/// A zero userId is replaced with an id from FriendManager before adding. That assignment
		/// stays on the passed object even when AddFriend then refuses it.
		/// </summary>
		public bool NewFriend(BaseFriendData _newFriendData, int _saveType)
		{
			bool bRet = false;

			if( _newFriendData.userId == 0 )
			{
				_newFriendData.userId = (int)Singleton<FriendManager>.Instance.GenerateItemIndex();
			}

			bRet = AddFriend(_newFriendData);

			// Saving happens only after a successful add; a save type of 0 keeps the change in
			// memory only.
			if (bRet && _saveType != 0)
            {
                Singleton<FriendManager>.Instance.SaveData(_saveType, _newFriendData.friendType, _newFriendData.userId);
            }

			return bRet;
		}

		/// <summary>
		/// Removes an entry by kind and user id, and returns false for an unknown kind or an absent
		/// id. For FRIEND the user's knight list is dropped as well. A non-zero save type saves the
		/// removal, in the same way as NewFriend.
		/// </summary>
		public bool DelFriend(int friendType, int friendId, int _saveType)
		{
			bool bRet = false;

			BetterList<BaseFriendData> ltFriend = GetFriendList(friendType);
			if( ltFriend == null )
			{
				return false;
			}

			BaseFriendData delData = Find(ltFriend, friendId);
			if( delData == null )
			{
				return false;
			}

			if( ltFriend.Remove(delData) == true )
			{
				if( friendType == (int)EFriendSendType.FRIEND )
				{
					FriendKnightList delKnightList = FindKnightList(friendId);
					if( delKnightList != null )
					{
						m_friendKnightList.Remove(delKnightList);
					}
				}
				bRet = true;
			}

			if( bRet && _saveType != 0 )
			{
				Singleton<FriendManager>.Instance.SaveData(_saveType, friendType, friendId);
			}

			return bRet;
		}

        /// <summary>
        /// Returns the first knight list whose m_UserId matches, or null for a user never added as
        /// FRIEND.
        /// </summary>
        public FriendKnightList FindKnightList(int _userId)
        {
            for (int i = 0; i < m_friendKnightList.size; ++i)
            {
                if (m_friendKnightList[i].m_UserId == _userId)
                {
                    return m_friendKnightList[i];
                }
            }
			return null;
        }

        /// <summary>
        /// Returns null for an unknown user or for an index outside the stored knight data.
        /// </summary>
        public FriendKnightData GetKnightData(int _userId, int _index)
        {
            FriendKnightList ltKnight = FindKnightList(_userId);
            if (ltKnight == null)
            {
                return null;
            }

            return ltKnight.GetData(_index);
        }

		public KnightPlayer GetKnightPlayer(int _userId, int _index)
        {
			FriendKnightList ltKnight = FindKnightList(_userId);
            if (ltKnight == null)
            {
                return null;
            }

            return ltKnight.GetPlayer(_index);
        }

		/// <summary>
		/// Places the knight at position _index through FriendKnightList.SetKnight, which replaces
		/// whatever is there. It fails when the user has no knight list or when the add itself
		/// fails.
		/// </summary>
		public bool AddKnightData(int _userId, int _index, FriendKnightData newKnightData)
		{
			FriendKnightList ltKnight = FindKnightList(_userId);
			if( ltKnight == null )
			{
				return false;
			}

			return ltKnight.SetKnight(_index, newKnightData);
		}

		/// <summary>
		/// Rebuilds the user's knights from scratch at random, scaled by _guildLevel. It returns
		/// true once the list is found, even if some generated knights were not added.
		/// </summary>
		public bool AddRandomKnight(int _userId, int _guildLevel)
        {
			FriendKnightList ltKnight = FindKnightList(_userId);
            if (ltKnight == null)
            {
                return false;
            }

			ltKnight.NewRandomAll(_guildLevel);
            return true;
        }

        /// <summary>
        /// A sort type of 1 sorts by level through SortMyFriendFunc and 2 sorts by login time. Any
        /// other value leaves the order as it is but still returns true.
        /// </summary>
        public bool SetSortFriend(int _friendType, int _sortType)
        {
            BetterList<BaseFriendData> ltFriend = GetFriendList(_friendType);
            if (ltFriend == null)
            {
                return false;
            }

            if (_sortType == 1)
            {
                ltFriend.Sort((BetterList<BaseFriendData>.CompareFunc)SortMyFriendFunc);
            }
            else if (_sortType == 2)
            {
                ltFriend.Sort((BetterList<BaseFriendData>.CompareFunc)SortMyFriendLoginTimeFunc);
            }
            return true;
        }

        /// <summary>
        /// Orders by guildLevel descending, then knightLevel descending, then loginDate descending;
        /// -1 means leftData goes first. Example: two friends at guild level 5 and knight level 10
        /// with login dates 200 and 100 sort the 200 entry first.
        /// </summary>
        public int SortMyFriendFunc(BaseFriendData leftData, BaseFriendData rightData)
        {
			if( leftData.guildLevel > rightData.guildLevel )
			{
				return -1;
			}
			if( leftData.guildLevel < rightData.guildLevel )
			{
				return 1;
			}

			if( leftData.knightLevel > rightData.knightLevel )
			{
				return -1;
			}
			if( leftData.knightLevel < rightData.knightLevel )
			{
				return 1;
			}

			if( leftData.loginDate > rightData.loginDate )
			{
				return -1;
			}
			if( leftData.loginDate < rightData.loginDate )
			{
				return 1;
			}
			return 0;
        }

		/// <summary>
		/// Sorts by loginDate ascending, so the smallest loginDate comes first; ties fall back to
		/// guildLevel and then knightLevel, both descending. Example: dates 100 and 200 put the 100
		/// entry first whatever the levels.
		/// </summary>
		public int SortMyFriendLoginTimeFunc(BaseFriendData leftData, BaseFriendData rightData)
        {
			if( leftData.loginDate < rightData.loginDate )
			{
				return -1;
			}
			if( leftData.loginDate > rightData.loginDate )
			{
				return 1;
			}
			if( leftData.guildLevel > rightData.guildLevel )
			{
				return -1;
			}
			if( leftData.guildLevel < rightData.guildLevel )
			{
				return 1;
			}
			if( leftData.knightLevel > rightData.knightLevel )
			{
				return -1;
			}
			if( leftData.knightLevel < rightData.knightLevel )
			{
				return 1;
			}
			return 0;
        }
	}

	/// <summary>
	/// Snapshot of one knight and its gear as plain numbers: five equipment codes with matching
	/// upgrade levels and three costume codes.
	/// </summary>
	public class FriendKnightData
	{
		public long		knightId;
		public int		knightCode;
		public int		knightLevel;
		public int		weaponLevel;
		public int		equipCode1 = 0;
        public int		equipCode2 = 0;
        public int		equipCode3 = 0;
        public int		equipCode4 = 0;
        public int		equipUpgrade1 = 0;
        public int		equipUpgrade2 = 0;
        public int		equipUpgrade3 = 0;
        public int		equipUpgrade4 = 0;
        public int		equipCode5 = 0;
        public int		equipUpgrade5 = 0;
		public int		costumeCode1 = 0;
		public int		costumeCode2 = 0;
		public int		costumeCode3 = 0;

		public FriendKnightData()
		{
			ClearData();
		}

		/// <summary>
		/// Copies all seventeen fields.
		/// </summary>
		public FriendKnightData(FriendKnightData pEnemyData)
		{
			knightId		= pEnemyData.knightId;
			knightCode		= pEnemyData.knightCode;
			knightLevel		= pEnemyData.knightLevel;
			weaponLevel		= pEnemyData.weaponLevel;
			equipCode1		= pEnemyData.equipCode1;
			equipCode2		= pEnemyData.equipCode2;
			equipCode3		= pEnemyData.equipCode3;
			equipCode4		= pEnemyData.equipCode4;
			equipUpgrade1	= pEnemyData.equipUpgrade1;
			equipUpgrade2	= pEnemyData.equipUpgrade2;
			equipUpgrade3	= pEnemyData.equipUpgrade3;
			equipUpgrade4	= pEnemyData.equipUpgrade4;
			equipCode5		= pEnemyData.equipCode5;
			equipUpgrade5	= pEnemyData.equipUpgrade5;
			costumeCode1	= pEnemyData.costumeCode1;
			costumeCode2	= pEnemyData.costumeCode2;
			costumeCode3	= pEnemyData.costumeCode3;
		}

		/// <summary>
		/// Sets identity, levels, equipment codes and costume codes. Upgrade levels are left
		/// untouched, so pair this with SetUpgrade when they matter.
		/// </summary>
		public void SetData(
			long _id
			, int _code
			, int _level
			, int _weaponLv
			, int _equip1
			, int _equip2
			, int _equip3
			, int _equip4
			, int _equip5
			, int _costume1
			, int _costume2
			, int _costume3
		)
		{
		    knightId = _id;
			knightCode = _code;
			knightLevel = _level;
			weaponLevel = _weaponLv;
			equipCode1 = _equip1;
			equipCode2 = _equip2;
			equipCode3 = _equip3;
			equipCode4 = _equip4;
			equipCode5 = _equip5;
			costumeCode1 = _costume1;
			costumeCode2 = _costume2;
			costumeCode3 = _costume3;
		}

		public void SetUpgrade(
			int _upgrade1
			, int _upgrade2
			, int _upgrade3
			, int _upgrade4
			, int _upgrade5
		)
		{
			equipUpgrade1 = _upgrade1;
			equipUpgrade2 = _upgrade2;
			equipUpgrade3 = _upgrade3;
			equipUpgrade4 = _upgrade4;
			equipUpgrade5 = _upgrade5;
		}

        public void ClearData()
        {
            knightId = 0;
            knightCode = 0;
            knightLevel = 0;
            weaponLevel = 0;
            equipCode1 = 0;
            equipCode2 = 0;
            equipCode3 = 0;
            equipCode4 = 0;
            equipUpgrade1 = 0;
            equipUpgrade2 = 0;
            equipUpgrade3 = 0;
            equipUpgrade4 = 0;
            equipCode5 = 0;
            equipUpgrade5 = 0;
            costumeCode1 = 0;
            costumeCode2 = 0;
            costumeCode3 = 0;
        }
	}

	/// <summary>
	/// Keeps each knight twice: m_knightList holds the FriendKnightData in insertion order, and
	/// m_playerList holds the KnightPlayer built from each one, re-sorted by attack after every
	/// add. Both lists are capped by m_MaxCount and keyed by knightId.
	/// </summary>
	public class FriendKnightList
	{
		public int m_UserId { get; private set; }
		private int m_MaxCount { get; set; }
		public BetterList<FriendKnightData>	m_knightList { get; private set; }
        public BetterList<KnightPlayer> m_playerList { get; private set; }

		public FriendKnightList(int _userId, int _maxCount)
		{
			m_UserId = _userId;
			m_MaxCount = _maxCount;

			m_knightList = new BetterList<FriendKnightData>();
            m_playerList = new BetterList<KnightPlayer>();
        }

        /// <summary>
        /// Also resets the owner id and the cap to 0, after which AddKnight rejects every knight
        /// until SetMax is called; ClearKnight keeps both values.
        /// </summary>
        public void Clear()
        {
            m_UserId = 0;
            m_MaxCount = 0;
            m_knightList.Clear();
            m_playerList.Clear();
        }

        public void ClearKnight()
        {
            m_knightList.Clear();
            m_playerList.Clear();
        }

        public int GetCount()
        {
            return m_knightList.size;
        }

		public int GetUserId()
		{
			return m_UserId;
		}

        public int GetMax()
        {
            return m_MaxCount;
        }

        /// <summary>
        /// Lowering the cap does not trim knights already stored; it only limits later adds.
        /// </summary>
        public void SetMax(int _max)
        {
            m_MaxCount = _max;
        }

        public FriendKnightData GetData(int _index)
        {
            if (_index < 0 || _index >= m_knightList.size)
            {
                return null;
            }
            return m_knightList[_index];
        }

        /// <summary>
        /// Indexes m_playerList, which AddKnight re-sorts by attack, so position _index here need
        /// not hold the knight that GetData returns for the same index.
        /// </summary>
        public KnightPlayer GetPlayer(int _index)
        {
            if (_index < 0 || _index >= m_knightList.size)
            {
                return null;
            }
            return m_playerList[_index];
        }

        public FriendKnightData Find(long _knightId)
        {
            for (int i = 0; i < m_knightList.size; ++i)
            {
                if (m_knightList[i].knightId == _knightId)
                {
                    return m_knightList[i];
                }
            }
            return null;
        }

        public KnightPlayer FindPlayer(long _knightId)
        {
            for (int i = 0; i < m_playerList.size; ++i)
            {
                if (m_playerList[i].id == _knightId)
                {
                    return m_playerList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Rejects the knight when the list is full or its knightId already exists, then stores the
        /// data and builds a KnightPlayer from it. Equipment codes 1 to 5 go into slots 11 to 15,
        /// and any slot whose code is 0 is skipped. An upgrade is applied only when it is above 0
        /// and the slot item exists. Costume codes and weapon level are applied afterwards, and the
        /// player list is re-sorted, so player positions move.
        /// </summary>
        public bool AddKnight(FriendKnightData pData)
        {
            if (m_knightList.size >= m_MaxCount)
            {
                return false;
            }

            if (Find(pData.knightId) != null)
            {
                return false;
            }

            m_knightList.Add(pData);

			// The knight level is narrowed to short here.
			KnightPlayer newKnight = new KnightPlayer(GameConstants.EOBJECT_TYPE.PLAYER, pData.knightId, pData.knightCode, string.Empty, (short)pData.knightLevel);

			if( pData.equipCode1 != 0 )
			{
                newKnight.myEquip.NewEquipItem(0, 11, pData.equipCode1);
				if( pData.equipUpgrade1 > 0 )
				{
                    HiEquipItemData item = newKnight.myEquip.GetItemSlot(11);
					if( item != null )
					{
						item.Data.SetUpgrade(pData.equipUpgrade1);
					}
				}
			}

			if( pData.equipCode2 != 0 )
			{
				newKnight.myEquip.NewEquipItem(0, 12, pData.equipCode2);
				if( pData.equipUpgrade2 > 0 )
				{
					HiEquipItemData item = newKnight.myEquip.GetItemSlot(12);
					if( item != null )
					{
						item.Data.SetUpgrade(pData.equipUpgrade2);
					}
				}
			}

			if( pData.equipCode3 != 0 )
			{
				newKnight.myEquip.NewEquipItem(0, 13, pData.equipCode3);
				if( pData.equipUpgrade3 > 0 )
				{
					HiEquipItemData item = newKnight.myEquip.GetItemSlot(13);
					if( item != null )
					{
						item.Data.SetUpgrade(pData.equipUpgrade3);
					}
				}
			}

			if( pData.equipCode4 != 0 )
			{
				newKnight.myEquip.NewEquipItem(0, 14, pData.equipCode4);
				if( pData.equipUpgrade4 > 0 )
				{
					HiEquipItemData item = newKnight.myEquip.GetItemSlot(14);
					if( item != null )
					{
						item.Data.SetUpgrade(pData.equipUpgrade4);
					}
				}
			}

			if( pData.equipCode5 != 0 )
			{
				newKnight.myEquip.NewEquipItem(0, 15, pData.equipCode5);
				if( pData.equipUpgrade5 > 0 )
				{
					HiEquipItemData item = newKnight.myEquip.GetItemSlot(15);
					if( item != null )
					{
						item.Data.SetUpgrade(pData.equipUpgrade5);
					}
				}
			}

            newKnight.SetEquipCode1(pData.costumeCode1);
            newKnight.SetEquipCode2(pData.costumeCode2);
            newKnight.SetEquipCode3(pData.costumeCode3);
            newKnight.ChangeWeaponLevel(pData.weaponLevel, 0);
            m_playerList.Add(newKnight);
            m_playerList.Sort((BetterList<KnightPlayer>.CompareFunc)Singleton<KnightManager>.Instance.SortKnightAttackFunc);

            return true;
        }

		/// <summary>
		/// Gathers the code of every equipment asset of the given type whose job is _job or 0 and
		/// whose sex is _sex; a negative _job or _sex accepts any value. One code is picked
		/// uniformly, because Range(0, Count) excludes Count. At least one asset must match.
		/// </summary>
		private int GetRandEquipCode(short _type, short _job, short _sex)
		{
			int equipCount = Singleton<AssetManager>.Instance.EquipList.GetCount();
			List<int> _ltCode = new List<int>();
			for( int i = 0; i < equipCount; ++i )
			{
				AssetEquipData asset = Singleton<AssetManager>.Instance.EquipList[i];
				if (asset._type == _type)
				{
					if (asset._jobType == _job || asset._jobType == 0 || _job < 0)
					{
						if (asset._sexType == _sex || _sex < 0)
						{
							_ltCode.Add(asset._code);
						}
					}
				}
			}

			int rand = UnityEngine.Random.Range(0, _ltCode.Count);
			return _ltCode[rand];
		}

        /// <summary>
        /// Empties both lists, then makes m_MaxCount attempts. Failed attempts are not retried, so
        /// the list can end up shorter than the cap.
        /// </summary>
        public void NewRandomAll(int _guildLevel)
        {
            ClearKnight();
            for (int i = 0; i < m_MaxCount; ++i)
            {
                NewRandomKnight(_guildLevel);
            }
        }

        /// <summary>
        /// Builds one random knight from the asset tables. The id is drawn from 1 to 9,999,999, and
        /// a draw equal to an existing id is refused by AddKnight.
        /// </summary>
        public bool NewRandomKnight(int _guildLevel)
        {
			long knightId = UnityEngine.Random.Range(1, 10000000);
			int knightRand = UnityEngine.Random.Range(0, Singleton<AssetManager>.Instance.KnightList.GetCount());
            int knightCode = Singleton<AssetManager>.Instance.KnightList[knightRand]._code;
			// The level is the guild level plus 0 to 9; for example, guild level 20 gives 20 to
			// 29.
			int knightLevel = _guildLevel + UnityEngine.Random.Range(0, 10);

			AssetKnightData knight = Singleton<AssetManager>.Instance.KnightList.FindCode(knightCode);
			if( knight == null )
			{
				return false;
			}

			// The weapon level is half the knight level plus an offset of -10 to 9, clamped to
			// 1..49. Example: level 25 gives 12 plus the offset, so 2 to 21; level 5 gives 2 plus
			// the offset, and low draws are raised to 1.
			int weaponLv = knightLevel / 2 + UnityEngine.Random.Range(-10, 10);
			if( weaponLv < 1 )
			{
				weaponLv = 1;
			}
			else if( weaponLv > 49 )
			{
				weaponLv = 49;
			}

			short jobType = knight._job;
            short sex = knight._sex;
			// Hair and body must fit the knight's job and sex. Accessory and pet pass -1, so any
			// job or sex qualifies.
			int rand_hair = GetRandEquipCode((short)GameConstants.EQUIP_TYPE.EQUIP_HAIR, jobType, sex);
			int rand_equip = GetRandEquipCode((short)GameConstants.EQUIP_TYPE.EQUIP_EQUIP, jobType, sex);
			int rand_acc = GetRandEquipCode((short)GameConstants.EQUIP_TYPE.EQUIP_ACCESSORY, -1, -1);
			int rand_pet = GetRandEquipCode((short)GameConstants.EQUIP_TYPE.EQUIP_PET, -1, -1);

            return NewKnight(knightId, knightCode, knightLevel, weaponLv, rand_hair, rand_equip, rand_acc, rand_pet);
        }

        /// <summary>
        /// Builds the data with the four codes in equipment slots 1 to 4 and no upgrades, leaving
        /// slot 5 and the costumes at 0. It then defers to AddKnight for the cap and duplicate
        /// checks; the early cap check only avoids building data that would be refused.
        /// </summary>
        public bool NewKnight(long _knightId, int _knightCode, int _knightLv, int _weaponLv, int _hairCode, int _bodyCode, int _accessoryCode, int _petCode)
        {
            if (m_knightList.size >= m_MaxCount)
            {
                return false;
            }

            FriendKnightData newKnight = new FriendKnightData();

            newKnight.knightId = _knightId;
            newKnight.knightCode = _knightCode;
            newKnight.knightLevel = _knightLv;
            newKnight.weaponLevel = _weaponLv;
			newKnight.equipCode1 = _hairCode;
			newKnight.equipCode2 = _bodyCode;
			newKnight.equipCode3 = _accessoryCode;
			newKnight.equipCode4 = _petCode;

            bool bRet = AddKnight(newKnight);

            return bRet;
        }

		/// <summary>
		/// The result reflects only the removal from the data list. The matching player is removed
		/// by id separately, and its absence does not change the result.
		/// </summary>
		public bool DelKnight(long _knightId)
		{
			bool bRet = false;

			FriendKnightData delData = null;
			KnightPlayer delPlayerData = null;

			delData = Find(_knightId);
			if( delData == null )
			{
				return false;
			}

			if( m_knightList.Remove(delData) == true )
			{
				bRet = true;
			}

			delPlayerData = FindPlayer(_knightId);
			if( delPlayerData != null )
			{
				m_playerList.Remove(delPlayerData);
			}

			return bRet;
		}

        /// <summary>
        /// Removes any knight with the same knightId, then adds the new one. The add can still fail
        /// if the list is full of other knights.
        /// </summary>
        public bool SetKnight(FriendKnightData pNewData)
        {
            FriendKnightData ExistKnight = Find(pNewData.knightId);
            if( ExistKnight != null )
            {
                DelKnight(pNewData.knightId);
            }

            return AddKnight(pNewData);
        }

		/// <summary>
		/// Frees position _index first, then any knight sharing the new id. Example: with a cap of
		/// 1 holding knight 5, SetKnight(0, knight 8) removes 5 and adds 8. With an index past the
		/// end nothing is removed, and a full list rejects the add.
		/// </summary>
		public bool SetKnight(int _index, FriendKnightData pNewData)
		{
			FriendKnightData delData = GetData(_index);
			if( delData != null )
			{
				DelKnight(delData.knightId);
			}
			return SetKnight(pNewData);
		}
	}
}
