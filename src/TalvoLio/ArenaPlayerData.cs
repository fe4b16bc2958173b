/*
 * Holds one arena opponent: its user record, the raw knight records from the server, and a
 * KnightPlayer built from each record. AddKnight is the method in this class that fills both
 * lists, which keeps them in step. It rejects a knightId that is already present, equips the built
 * player from the record and re-sorts m_playerList with KnightManager's comparator. NewKnight and
 * NewRandomKnight build a FriendKnightData and pass it through AddKnight, and DelEnemy removes a
 * knight from both lists. Because of the sort, indexes into m_playerList follow that sort order
 * rather than insertion order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EvvafenStd;
using GameAsset;

namespace TalvoLio
{
    public class ArenaPlayerData
    {
        public ArenaUserData m_UserData { get; private set; }

        /// <summary>
        /// Raw server records in insertion order; Find and the duplicate check in AddKnight search
        /// this list by knightId.
        /// </summary>
        public BetterList<FriendKnightData> m_knightList { get; private set; }

        /// <summary>
        /// KnightPlayer objects built by AddKnight and re-sorted after each add, so their order can
        /// differ from m_knightList.
        /// </summary>
        public BetterList<KnightPlayer> m_playerList { get; private set; }

        public ArenaPlayerData(ArenaUserData _userData)
        {
            m_UserData = _userData;
            m_knightList = new BetterList<FriendKnightData>();
            m_playerList = new BetterList<KnightPlayer>();
        }

        public void Clear()
        {
            m_UserData = null;
            m_knightList.Clear();
            m_playerList.Clear();
        }

        public int GetKnightCount()
        {
            return m_knightList.size;
        }

        //! 정보.
        public ArenaUserData GetUserData()
        {
            return m_UserData;
        }

        //! 셋팅.
        public void SetUserData(ArenaUserData _userData)
        {
            m_UserData = _userData;
        }

        /// <summary>
        /// Linear search of m_knightList by knightId that returns the first match or null;
        /// AddKnight uses it to refuse duplicates.
        /// </summary>
        public FriendKnightData Find(long _knightId)
        {
            for ( int i=0; i<m_knightList.size; ++i )
            {
                if ( m_knightList[i].knightId == _knightId )
                {
                    return m_knightList[i];
                }
            }
            return null;
        }

        //! knightId로 KnightPlayer 객체를 찾아낸다.
        public KnightPlayer FindPlayer(long _knightId)
        {
            // Searches the built players by id and returns null when none matches.
            for (int i = 0; i < m_playerList.size; ++i)
            {
                if (m_playerList[i].id == _knightId)
                {
                    return m_playerList[i];
                }
            }
            return null;
        }

        //! 지정된 타입의 KnightPlayer 객체를 찾아낸다.
        public KnightPlayer FindPlayerJob(int _jobType)
        {
            // Returns the first player in sort order whose asset job equals _jobType, or null.
            for (int i = 0; i < m_playerList.size; ++i)
            {
                if (m_playerList[i].assetData._job == _jobType)
                {
                    return m_playerList[i];
                }
            }
            return null;
        }


        public KnightPlayer GetPvpPlayer(int _index)
        {
            // Out-of-range indexes return null instead of throwing, and valid ones index the
            // sorted list.
            if (_index < 0 || _index >= m_playerList.size)
                return null;
            return m_playerList[_index];
        }

        public List<KnightPlayer> GetPvpPlayerList()
        {
            // Returns a new List, so callers can change it without changing m_playerList; the
            // KnightPlayer objects in it are the same references.
            List<KnightPlayer> pvpList = new List<KnightPlayer>();
            for(int i=0; i<m_playerList.size; ++i)
            {
                KnightPlayer packKnight = GetPvpPlayer(i);
                pvpList.Add(packKnight);
            }
            return pvpList;
        }

        public bool AddKnight(FriendKnightData pData)
        {
            // A knightId already present leaves both lists unchanged and returns false.
            if (Find(pData.knightId) != null)
            {
                return false;
            }

            m_knightList.Add(pData);

            // Every player built here uses AttackPosType.Defence and an empty name string, and the
            // level is narrowed to short.
            KnightPlayer player = new KnightPlayer(AttackPosType.Defence, pData.knightId, pData.knightCode, String.Empty, (short)pData.knightLevel);

            // Record slots 1 to 5 map to Hair, Body, Hat, Weapon and Accessorry. A code of 0
            // leaves that slot empty, and an upgrade is applied only when it is above 0 and the
            // slot lookup finds the new item.
            if (pData.equipCode1 != 0)
            {
                player.myEquip.NewEquipItem(0, HiEquipItem.Type.Hair, pData.equipCode1);
                if (pData.equipUpgrade1 > 0)
                {
                    HiEquipItemData slot = player.myEquip.GetItemSlot(HiEquipItem.Type.Hair);
                    if (slot != null)
                        slot.Data.SetUpgrade(pData.equipUpgrade1);
                }
            }

            if (pData.equipCode2 != 0)
            {
                player.myEquip.NewEquipItem(0, HiEquipItem.Type.Body, pData.equipCode2);
                if (pData.equipUpgrade2 > 0)
                {
                    HiEquipItemData slot = player.myEquip.GetItemSlot(HiEquipItem.Type.Body);
                    if (slot != null)
                        slot.Data.SetUpgrade(pData.equipUpgrade2);
                }
            }

            if (pData.equipCode3 != 0)
            {
                player.myEquip.NewEquipItem(0, HiEquipItem.Type.Hat, pData.equipCode3);
                if (pData.equipUpgrade3 > 0)
                {
                    HiEquipItemData slot = player.myEquip.GetItemSlot(HiEquipItem.Type.Hat);
                    if (slot != null)
                        slot.Data.SetUpgrade(pData.equipUpgrade3);
                }
            }

            if (pData.equipCode4 != 0)
            {
                player.myEquip.NewEquipItem(0, HiEquipItem.Type.Weapon, pData.equipCode4);
                if (pData.equipUpgrade4 > 0)
                {
                    HiEquipItemData slot = player.myEquip.GetItemSlot(HiEquipItem.Type.Weapon);
                    if (slot != null)
                        slot.Data.SetUpgrade(pData.equipUpgrade4);
                }
            }

            if (pData.equipCode5 != 0)
            {
                player.myEquip.NewEquipItem(0, HiEquipItem.Type.Accessorry, pData.equipCode5);
                if (pData.equipUpgrade5 > 0)
                {
                    HiEquipItemData slot = player.myEquip.GetItemSlot(HiEquipItem.Type.Accessorry);
                    if (slot != null)
                        slot.Data.SetUpgrade(pData.equipUpgrade5);
                }
            }

            // Costume codes and weapon level are applied unconditionally, zeros included.
            player.SetEquipCode1(pData.costumeCode1);
            player.SetEquipCode2(pData.costumeCode2);
            player.SetEquipCode3(pData.costumeCode3);

            player.ChangeWeaponLevel(pData.weaponLevel, 0);

            m_playerList.Add(player);

            // The list is re-sorted after every add, so GetPvpPlayer indexes can shift as knights
            // arrive.
            m_playerList.Sort(EvvafenStd.Singleton<KnightManager>.Instance.SortKnightAttackFunc);

            return true;
        }

        /// <summary>
        /// Collects the code of every equipment asset of _type whose job matches, whose job is 0,
        /// or whose job is ignored by a negative _job, and whose sex matches or is ignored by a
        /// negative _sex. It then picks one code uniformly. Example: _job -1 and _sex -1 accept
        /// every asset of that type. With no match, Random.Range(0, 0) returns 0 and rndList[0] is
        /// out of range.
        /// </summary>
        int GetRndCode(short _type, short _job, short _sex)
        {
            int arrayCount = EvvafenStd.Singleton<AssetManager>.Instance.EquipList.GetCount();
            List<int> rndList = new List<int>();
            for (int i = 0; i < arrayCount; ++i)
            {
                AssetEquipData assetEquip = EvvafenStd.Singleton<AssetManager>.Instance.EquipList[i];
                if (assetEquip._type == _type)
                {
                    if (assetEquip._jobType == _job || assetEquip._jobType == 0 || _job < 0)
                    {
                        if (assetEquip._sexType == _sex || _sex < 0)
                        {
                            rndList.Add(assetEquip._code);
                        }
                    }
                }
            }

            int idx = UnityEngine.Random.Range(0, rndList.Count);

            return rndList[idx];
        }

        public bool NewRandomKnight(long _knightId, int _knightCode, int _knightLv)
        {
            AssetKnightData knightData = EvvafenStd.Singleton<AssetManager>.Instance.KnightList.FindCode(_knightCode);
            if (knightData == null)
            {
                return false;
            }

            // The integer Range excludes its upper bound, so the weapon level is 1 to 48.
            int iWeaponLev = UnityEngine.Random.Range(1, 49);
            short iJob = knightData._job;
            short iSex = knightData._sex;
            // Hair and body are filtered by the knight's job and sex, while the Hat and Weapon
            // draws pass -1 and accept any job and sex.
            int iHairCode = GetRndCode((short)HiEquipItem.Type.Hair, iJob, iSex);
            int iBodyCode = GetRndCode((short)HiEquipItem.Type.Body, iJob, iSex);
            int iAccCode = GetRndCode((short)HiEquipItem.Type.Hat, -1, -1);
            int iPetCode = GetRndCode((short)HiEquipItem.Type.Weapon, -1, -1);

            return NewKnight(_knightId, _knightCode, _knightLv, iWeaponLev, iHairCode, iBodyCode, iAccCode, iPetCode);
        }

        /// <summary>
        /// Fills only the first four equipment codes, which AddKnight applies to Hair, Body, Hat
        /// and Weapon in that order; the fifth code, all upgrades and the costumes keep whatever a
        /// new FriendKnightData holds.
        /// </summary>
        public bool NewKnight(long _knightId, int _knightCode, int _knightLv, int _weaponLv, int _hairCode, int _bodyCode, int _accessoryCode, int _petCode)
        {
            FriendKnightData pData = new FriendKnightData();
            pData.knightId = _knightId;
            pData.knightCode = _knightCode;
            pData.knightLevel = _knightLv;
            pData.weaponLevel = _weaponLv;
            pData.equipCode1 = _hairCode;
            pData.equipCode2 = _bodyCode;
            pData.equipCode3 = _accessoryCode;
            pData.equipCode4 = _petCode;

            return NewKnight(pData);
        }

        public bool NewKnight(FriendKnightData _knightData)
        {
            bool bResult = AddKnight(_knightData);
            return bResult;
        }

        /// <summary>
        /// Returns true only when the record was removed from m_knightList. The matching player is
        /// also removed if one is found, and a missing player does not change the result.
        /// </summary>
        public bool DelEnemy(long _knightId)
        {
            bool retVal = false;

            FriendKnightData removeObj = null;
            KnightPlayer removePlayer = null;
            removeObj = Find(_knightId);
            if (removeObj == null)
            {
                return false;
            }

            if (m_knightList.Remove(removeObj))
            {
                retVal = true;
            }

            removePlayer = FindPlayer(_knightId);
            if ( removePlayer != null )
            {
                m_playerList.Remove(removePlayer);
            }

            return retVal;
        }
    }
}
