/*
 * Models one knight on top of KnightData, resolving its asset rows by code and caching combat
 * stats that later calls read. Every constructor runs the base constructor and then InitKnight,
 * which looks up the knight and ability assets, creates the equipment and mission helpers, parses
 * the stored property string into 12 levels, catches up action energy and computes stats. The
 * cached maxHp, attack, attackUI and defence values are recomputed only through UpdateAll, so code
 * that changes level, grade, weapon level or equipment must call it. Many setters persist through
 * KnightManager.Save_KnightData with a save type number. Timers live in ltTimer: they are added
 * only when their apply time is after the current server tick, and UpdateTimeData prunes them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using EvvafenStd;
using GameAsset;
using CodeStage.AntiCheat.ObscuredTypes;

namespace TalvoLio
{
    /// <summary>
    /// The base constructor runs before each constructor body, so base fields such as code, level,
    /// name and propertyList are already set when InitKnight reads them.
    /// </summary>
    public class KnightPlayer : KnightData
    {
        //bool
        public ObscuredBool used;
        
        //int;
        public ObscuredInt pvpSlotIndex;

        /// <summary>
        /// Uses the base default constructor, so InitKnight resolves its assets with whatever code
        /// that constructor leaves.
        /// </summary>
        public KnightPlayer(int _playerType)
        {
            InitKnight( _playerType );
        }
        public KnightPlayer( int _playerType, KnightData _knigtData ):base( _knigtData )
        {
            InitKnight( _playerType );
        }
        public KnightPlayer( int _playerType, SaveKnightData _knigtData ):base( _knigtData )
        {
            InitKnight( _playerType );
        }
        public KnightPlayer(int _playerType, long _id, int _code ):base( _id, _code )
        {
            InitKnight( _playerType );
        }
        /// <summary>
        /// _name must not be null because its Length is read directly; an empty name keeps the
        /// existing value, and GetCharName then falls back to the localized job name.
        /// </summary>
        public KnightPlayer(int _playerType, long _id, int _code, string _name, short _level ):base( _id, _code, _level )
        {
            InitKnight( _playerType );
        
            if ( _name.Length > 0 ) {
                name = _name;
            }
        }
        /// <summary>
        /// InitKnight has already created myEquip and computed stats here, so the equipment and
        /// weapon changes below need the closing UpdateAll to refresh the cached values.
        /// </summary>
        public KnightPlayer(int _playerType, long _id, int _code, string _name, short _level, int _hairCode, int _bodyCode, int _weaponLevel  ):base( _id, _code, _level )
        {
            InitKnight( _playerType );
        
            if ( _name.Length > 0 ) {
                name = _name;
            }
        
            // A hair or body code of zero or less falls back to GetHairCode or GetBodyCode, which
            // use the equipped item if there is one and otherwise the job-level-0 default.
            myEquip.NewEquipItem( 0, (int)EQUIP_SLOT.HEAD, _hairCode > 0 ? _hairCode : GetHairCode(), false );
            myEquip.NewEquipItem( 0, (int)EQUIP_SLOT.BODY, _bodyCode > 0 ? _bodyCode : GetBodyCode(), false );

            // Save type 0 clamps the level to 0..49 without persisting anything.
            SetWeaponLevel( _weaponLevel, 0 );
            UpdateAll();
        }

        //asset type
        public AssetKnightData assetData  { get; private set; }
        public AssetAbilityData myAbility { get; private set; }

        /// <summary>
        /// 0, 1 and 2 map to Knight, Friend and Enemy in GetPlayerTypeName, and they pick the
        /// capture image prefix in GetCaptureImgName.
        /// </summary>
        public ObscuredInt playerType  { get; private set; }
        /// <summary>
        /// Set once in InitKnight from GetWeaponGrade; the weapon level methods in this class do
        /// not refresh it.
        /// </summary>
        public ObscuredInt weaponIndex { get; private set; }

        public HiEquipKnight myEquip            { get; private set; }
        public HiKnightMission myMission        { get; private set; }
        public List<KnightTimeData> ltTimer     { get; private set; }
        /// <summary>
        /// After SetPropertyList it always holds exactly 12 entries, one per property index.
        /// </summary>
        public List<ObscuredInt> ltPropertyLevel{ get; private set; }

        //status
        public ObscuredInt maxHp     { get; private set; }
        public ObscuredInt attack    { get; private set; }
        /// <summary>
        /// A display value, kept apart from attack: it is scaled by the attack rate, by night
        /// vision at night, and by 1.5.
        /// </summary>
        public ObscuredInt attackUI  { get; private set; }
        public ObscuredInt defence   { get; private set; }
        public ObscuredInt exSkillPow{ get; private set; }
        public ObscuredInt ultimateSkillPow{ get; private set; }
        public ObscuredInt ultimateSkillSpd{ get; private set; }

        
        //render
        public Transform body   { get; private set; }
        public Transform hair   { get; private set; }
        public Transform face   { get; private set; }
        public Transform glass  { get; private set; }
        public Transform wing   { get; private set; }
        public GameObject pet   { get; private set; }

        /// <summary>
        /// Unlike the other render references, these have public setters and InitKnight does not
        /// reset them.
        /// </summary>
        public Transform weapon_R { get; set; }
        public Transform weapon_L { get; set; }
        public ObscuredLong myPetItemId{ get; set; }

        /// <summary>
        /// Order matters here: assetData must be resolved first because every later step reads it;
        /// myEquip must exist before UpdateAll, since the stat methods read equipment; and
        /// ltPropertyLevel must be created before SetPropertyList fills it.
        /// </summary>
        private void InitKnight( int _playerType )
        {
            assetData  = AssetManager.Instance.KnightList.FindCode( code );
            myAbility  = AssetManager.Instance.AbilityList.FindCode( assetData._abilCode );

            playerType = _playerType;
            // Base-class grade derived from the current weapon state.
            weaponIndex= GetWeaponGrade();

            myEquip    = new HiEquipKnight( this );
            myMission  = new HiKnightMission( code );
            
            ltTimer           = new List<KnightTimeData>();
            ltPropertyLevel   = new List<ObscuredInt>();
            // Parses the base propertyList string, for example "3|5", into ltPropertyLevel.
            SetPropertyList( propertyList );

            //render objects.
            body = null;
            face = null;
            hair = null;
            glass= null;
            pet  = null;

            myPetItemId = 0;

            used = false;

            //for pvp mode
            pvpSlotIndex = 0;

            // Adds any energy regenerated since the stored charge time, without saving.
            UpdateActionEnergy( false );
            UpdateAll();
        }

        /// <summary>
        /// An equipGrade of 1 or lower leaves head and body unchanged. Higher grades are passed as
        /// job levels and clamped to 5 by the lookups, so a grade of 7 equips the level-5 items.
        /// </summary>
        public void SetDefaultKnight( int equipGrade, int weaponLevel )
        {
            if ( equipGrade > 1 ) {
                int hairCode = GetDefHairCode( equipGrade );
                myEquip.NewEquipItem( 0, (int)EQUIP_SLOT.HEAD, hairCode, false );

                int bodyCode = GetDefBodyCode( equipGrade );
                myEquip.NewEquipItem( 0, (int)EQUIP_SLOT.BODY, bodyCode, false );
            }

            // Clamped to 0..49 and not saved, because the save type is 0.
            SetWeaponLevel( weaponLevel, 0 );
            UpdateAll();
        }

        public void SetBody( Transform _trans ) { body = _trans; }
        public void SetHair( Transform _trans ) { hair = _trans; }
        public void SetFace( Transform _trans ) { face = _trans; }
        public void SetGlass(Transform _trans ) { glass= _trans; }
        public void SetPet ( GameObject _object ){ pet = _object; }
        public void SetWing( Transform _trans ) { wing = _trans; }

        /// <summary>
        /// The fallback name is the localized job name; it is returned but not stored in name.
        /// </summary>
        public string GetCharName() 
        { 
            if ( name.Length > 0 )
                return name;
            
            return NewKnightName();
        }

        /// <summary>
        /// The result is both the thumbnail file name and the PlayerPrefs key in SetThumbnail. An
        /// enemy of job 3 gives "enemy_3", while every friend shares the name "friend".
        /// </summary>
        public string GetCaptureImgName()
        {
            string strName = string.Empty;
            if ( playerType == 2 )
            {
                strName = "enemy_";
                strName += assetData._job.ToString();
            }
            else if ( playerType == 1 )
            {
                strName = "friend";
            }
            else
            {
                strName = "knight_";
                strName += assetData._job.ToString();
            }
            return strName;
        }

        /// <summary>
        /// Each of these grade getters returns 0 for an empty slot; the pet grade comes directly
        /// from its equip asset.
        /// </summary>
        public int GetHeadGrade() { if ( !myEquip.head.IsExist() ) return 0; return myEquip.head.GetGrade(); }
        public int GetBodyGrade() { if ( !myEquip.body.IsExist() ) return 0; return myEquip.body.GetGrade(); }
        public int GetAccessoryGrade() { if ( !myEquip.glass.IsExist() ) return 0; return myEquip.glass.GetGrade(); }
        public int GetPetGrade() { if ( !myEquip.pet.IsExist() ) return 0; return myEquip.pet.assetEquip._grade; }
        /// <summary>
        /// An unrecognized slot value returns 0.
        /// </summary>
        public int GetEquipGrade( int eqiupSlotType )
        {
            switch ( eqiupSlotType )
            {
                case (int)EQUIP_SLOT.WEAPON      : return GetWeaponGrade();
                case (int)EQUIP_SLOT.HEAD        : return GetHeadGrade();
                case (int)EQUIP_SLOT.BODY        : return GetBodyGrade();
                case (int)EQUIP_SLOT.GLASS       : return GetAccessoryGrade();
                case (int)EQUIP_SLOT.PET         : return GetPetGrade();
                default     : break;
            }

            return 0;
        }
        public int GetMyGrade()
        {
            return GetWeaponGrade();
        }

        /// <summary>
        /// jobLevel is clamped to 0..5 before the head lookup by slot, job and level, so 9 becomes
        /// 5. It returns 0 when no equip row matches.
        /// </summary>
        public int GetDefHairCode( int jobLevel )
        {
            int job = (int)assetData._job;
            if ( jobLevel < 0 ) jobLevel = 0;
            if ( jobLevel > 5 ) jobLevel = 5;

            var hairAssetData = AssetManager.Instance.EquipList.FindEquip( (short)EQUIP_SLOT.HEAD, job, jobLevel );
            if ( hairAssetData != null )
                return hairAssetData._code;

            return 0;
        }
        public int GetEquipHairCode()
        {
            if ( !myEquip.head.IsExist() ) return 0;
            return myEquip.head.GetCode();
        }
        /// <summary>
        /// Equipped head code first; a result of 0 means an empty slot and falls back to the
        /// job-level-0 default.
        /// </summary>
        public int GetHairCode()
        {
            int hairCode = GetEquipHairCode();
            if ( hairCode == 0 )
            {
                hairCode = GetDefHairCode( 0 );
            }

            return hairCode;
        }

        /// <summary>
        /// Body defaults are clamped to 0..5 like the hair defaults. Level 0, though, picks one of
        /// two fixed equip codes by sex (0 or any other value) rather than searching by job.
        /// </summary>
        public int GetDefBodyCode( int jobLevel )
        {
            int job = (int)assetData._job;
            if ( jobLevel < 0 ) jobLevel = 0;
            if ( jobLevel > 5 ) jobLevel = 5;

            int sex = (int)assetData._sex;
            AssetEquipData bodyData = null;
            if ( jobLevel == 0 )
            {
                //get equip data from assetdata
                if ( sex == 0 ) {
                    bodyData = AssetManager.Instance.EquipList.FindCode( 20007000 );
                } else {
                    bodyData = AssetManager.Instance.EquipList.FindCode( 20007001 );
                }
            }
            else
            {
                //get equip data from assetdata
                bodyData = AssetManager.Instance.EquipList.FindEquip( (short)EQUIP_SLOT.BODY, job, jobLevel );
            }

            if ( bodyData != null )
                return bodyData._code;

            return 0;
        }
        public int GetEquipBodyCode()
        {
            if ( !myEquip.body.IsExist() ) return 0;
            return myEquip.body.GetCode();
        }
        /// <summary>
        /// Equipped body code first, with the job-level-0 default when the slot is empty.
        /// </summary>
        public int GetBodyCode()
        {
            int bodyCode = GetEquipBodyCode();
            if ( bodyCode == 0 ) 
            {
                bodyCode = GetDefBodyCode( 0 );
            }

            return bodyCode;
        }

        public int GetEtcCode()
        {
            if ( !myEquip.glass.IsExist() ) return 0;
            return myEquip.glass.GetCode();
        }

        public int GetWingCode()
        {
            if ( !myEquip.wing.IsExist() ) return 0;
            return myEquip.wing.GetCode();
        }

        public string GetJobName() { return assetData._resName; }
        public short GetJobIndex() { return assetData._job; }

        /// <summary>
        /// The loop treats a lookup result equal to its key as a missing entry and stops at the
        /// first gap. If keys 1 to 3 exist and 4 does not, it returns three names even when 5
        /// exists. Any sex other than 0 or 1 yields an empty list.
        /// </summary>
        public void GetFaceNameList( out List<string> out_nameList )
        {
            out_nameList = new List<string>();
            if ( assetData._sex == 0 )
            {
                int idx = 1;
                while ( true )
                {
                    string nameKey = "male_name_" + idx.ToString() + "_1";
                    string strName = Localization.Get( nameKey );
                    if ( strName == nameKey )
                    {
                        break;
                    }

                    out_nameList.Add( strName );
                    idx++;
                }
            }
            else if ( assetData._sex == 1 )
            {
                int idx = 1;
                while ( true )
                {
                    string nameKey = "female_name_" + idx.ToString() + "_1";
                    string strName = Localization.Get( nameKey );
                    if ( strName == nameKey )
                    {
                        break;
                    }

                    out_nameList.Add( strName );
                    idx++;
                }
            }
        }

        /// <summary>
        /// Always the single localized name for the job index; nothing is randomized or stored.
        /// </summary>
        public string NewKnightName( )
        {
            string ret_name = string.Empty;
            
            string rootKey = "knight_name_" + assetData._job.ToString();
            string firstName = Localization.Get( rootKey );
            ret_name = firstName;

            return ret_name;
        }

        /// <summary>
        /// Ten levels per level grade: grade 3 allows level 30, and grade 0 allows 0, so
        /// CheckLevelUp and IsPossibleLevelup both fail at grade 0.
        /// </summary>
        public int GetMaxLevel()
        {
            int maxLevel = 0;

            maxLevel += (int)levelGrade * 10;

            return maxLevel;
        }

        /// <summary>
        /// Any player type outside 0..2 yields an empty string.
        /// </summary>
        public string GetPlayerTypeName()
        {
            switch( (int)playerType )
            {
            case 0: return "Knight";
            case 1: return "Friend";
            case 2: return "Enemy";
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns null both when the pet slot is missing and when it exists but holds no item.
        /// </summary>
        public HiEquipItemData GetMyPet()
        {
            HiEquipItemData petItemData = myEquip.GetItemSlot( (int)EQUIP_SLOT.PET );
            if ( petItemData == null )
                return null;

            if ( !petItemData.IsExist() )
                return null;

            return petItemData;
        }

        /// <summary>
        /// null clears the slot. Otherwise the item is first tagged with this knight's code and
        /// then placed in the pet slot.
        /// </summary>
        public void SetMyPet( HiEquipItemData pItemData )
        {
            if ( pItemData == null )
            {
                myEquip.SetEmptyItem( (int)EQUIP_SLOT.PET );
            }
            else
            {
                pItemData.Data.SetKnightCode( code );    
                myEquip.SetItemSlot( (int)EQUIP_SLOT.PET, pItemData );
            }
        }

        /// <summary>
        /// Assigns the value and then clamps it, so 55 becomes 49 and -3 becomes 0. It does not
        /// recompute stats; callers that need fresh stats call UpdateAll, as ChangeWeaponLevel
        /// does.
        /// </summary>
        public void SetWeaponLevel( int _level, int _saveType )
        {
            weaponLevel = _level;

            if ( weaponLevel < 0 ) weaponLevel = 0;
            else if ( weaponLevel > 49 ) weaponLevel = 49;

            if ( _saveType != 0 )
                EvvafenStd.Singleton<KnightManager>.Instance.Save_KnightData( _saveType, code );
        }

        /// <summary>
        /// Returns false when the level is unchanged. Otherwise it recomputes stats, and with a
        /// nonzero save type it saves twice: once with the given type inside SetWeaponLevel and
        /// again with type 9999.
        /// </summary>
        public bool ChangeWeaponLevel( int _newLevel, int _saveType )
        {
            if ( weaponLevel == _newLevel ) return false;

            SetWeaponLevel( _newLevel, _saveType );

            UpdateAll();

            if ( _saveType != 0 )
                EvvafenStd.Singleton<KnightManager>.Instance.Save_KnightData( 9999, code );
            
            return true;
        }

        /// <summary>
        /// 49 is the top weapon level, so a knight at 49 gets false. The change is applied without
        /// saving.
        /// </summary>
        public bool AddWeaponLevel()
        {
            int setLevel = (int)weaponLevel + 1;
            if ( setLevel > 49 ) return false;

            bool ret = ChangeWeaponLevel( setLevel, 0 );
            return ret;
        }

        /// <summary>
        /// Checks are short-circuited in this order, so the result is true as soon as any one
        /// upgrade is possible.
        /// </summary>
        public bool CheckUpgradeKnight()
        {
            if ( CheckLevelUp() )
                return true;

            if ( CheckLevelGradeUp() )
                return true;

            if ( CheckWeaponUpgrade() )
                return true;

            return false;
        }

        /// <summary>
        /// Needs level below GetMaxLevel and guild gold of at least BALANCE.CostLevelUp for the
        /// current level.
        /// </summary>
        public bool CheckLevelUp( )
        {
            int maxLevel = GetMaxLevel();
            if ( maxLevel <= level ) return false;

            if ( EvvafenStd.Singleton<GuildManager>.Instance.GetGold() < BALANCE.CostLevelUp( level ) ) return false;
            return true;
        }

        /// <summary>
        /// The grade cap is 12. The needed item code comes from the knight's attribute, and its
        /// charge item code is that value minus 100. Each main item counts as 5 charge units, so
        /// with a cost of 3, owning 2 main items and 6 charges gives 16 &gt;= 15 and passes.
        /// </summary>
        public bool CheckLevelGradeUp( )
        {
            if ( 12 <= (int)levelGrade ) return false;

            int needItemAttr = EvvafenStd.Singleton<KnightManager>.Instance.GetNeedItemCodeLevelGrade( assetData._attribute );
            int myEnergyGoCount = EvvafenStd.Singleton<GuildItemManager>.Instance.GetItemCodeCount( needItemAttr );

            int chargeCode = needItemAttr - 100;
            int myCharge = EvvafenStd.Singleton<GuildItemManager>.Instance.GetItemCodeCount( chargeCode );

            int itemCnt = BALANCE.CostMedicine( levelGrade );

            int totalMyItem = myEnergyGoCount * 5 + myCharge;
            if ( totalMyItem < itemCnt * 5 ) return false;

            return true;
        }

        /// <summary>
        /// Possible only below weapon level 49 and when all item requirements for the current level
        /// are met.
        /// </summary>
        public bool CheckWeaponUpgrade()
        {
            //check exist item
            if ( weaponLevel >= 49 ) return false;

            if ( IsExistWeaponUpgradeItem() == false ) return false;

            return true;
        }

        public void SetAction( eKnightActionType e_type )
        {
            actionType = (int)e_type;
        }

        /// <summary>
        /// Refreshes regeneration first, so the value reflects elapsed time; the refresh is not
        /// saved.
        /// </summary>
        public int GetActionEnergy()
        {
            UpdateActionEnergy(false);

            return actionEnergy;
        }

        /// <summary>
        /// The same value returns false without saving. Otherwise the new energy is normalized
        /// together with the charge time through UpdateHeartData and then saved with _saveType,
        /// even when it is 0.
        /// </summary>
        public bool SetActionEnergy( int _energy, int _saveType = 0 )
        {
            if ( _energy == actionEnergy ) return false;

            actionEnergy = (ObscuredInt)_energy;

            int iEnergy  = actionEnergy;
            long tickTime= actionChargeTime;
            
            GameUtil.UpdateHeartData( ref iEnergy, ref tickTime, 100, 60000L );

            actionEnergy     = (ObscuredInt)iEnergy;
            actionChargeTime = (ObscuredLong)tickTime;

            EvvafenStd.Singleton<KnightManager>.Instance.Save_KnightData( _saveType, code );

            return true;
        }

        /// <summary>
        /// A negative result is rejected, and anything above 100 is capped: 80 + 30 stores 100.
        /// </summary>
        public bool ChangeActionEnergy( int _energy, int _saveType )
        {
            int setEnergy = actionEnergy + _energy;
            if ( setEnergy < 0 ) return false;

            if ( setEnergy > 100 ) setEnergy = 100;

            return SetActionEnergy( setEnergy, _saveType );
        }

        /// <summary>
        /// Setting a new charge time can add regenerated energy at once, because UpdateHeartData
        /// runs on the new pair; it saves with type 1 only when bSave is true.
        /// </summary>
        public void SetActionChargeTime( long time, bool bSave )
        {
            actionChargeTime = time;

            int iEnergy  = actionEnergy;
            long tickTime= actionChargeTime;
            
            GameUtil.UpdateHeartData( ref iEnergy, ref tickTime, 100, 60000L );

            actionEnergy     = (ObscuredInt)iEnergy;
            actionChargeTime = (ObscuredLong)tickTime;

            if ( bSave )
                EvvafenStd.Singleton<KnightManager>.Instance.Save_KnightData( 1, code );
        }

        /// <summary>
        /// Returns true only when regeneration changed the energy value, and saves only in that
        /// case when _save is set.
        /// </summary>
        public bool UpdateActionEnergy( bool _save )
        {
            int prevValue = (int)actionEnergy;
            int iEnergy  = (int)actionEnergy;
            long tickTime= (long)actionChargeTime;
            
            GameUtil.UpdateHeartData( ref iEnergy, ref tickTime, 100, 60000L );

            actionEnergy     = (ObscuredInt)iEnergy;
            actionChargeTime = (ObscuredLong)tickTime;

            if ( prevValue != (int)actionEnergy )
            {
                if ( _save )
                    EvvafenStd.Singleton<KnightManager>.Instance.Save_KnightData( 1, code );

                return true;
            }

            return false;
        }

        public long GetActionChargeRemainTime()
        {
            long remainTime = GameUtil.GetHeartRemainTime( (int)actionEnergy, (long)actionChargeTime, 100L, 60000L );

            return remainTime;
        }

        /// <summary>
        /// Full energy (100 or more) shows the localized "Max". Otherwise the remaining time is
        /// divided by 1000 before formatting.
        /// </summary>
        public string GetActionChargeRemainTimeString()
        {
            if ( actionEnergy >= 100 ) {
                return Localization.Get( "Max" );
            }

            long remainTime = GetActionChargeRemainTime();
            return EvvafenStd.HiStdUtil.TimeFormatedString( remainTime / 1000L );
        }

        public KnightTimeData FindTimeData( long timeId )
        {
            // Returns the first timer with this id, or null.
            return ltTimer.Find( delegate(KnightTimeData item) { return item.id == timeId; });
        }
        
        public KnightTimeData FindTimeData( eKnightTimeType type, long param1 )
        {
            return ltTimer.Find( delegate(KnightTimeData item) 
                { return item.type == type && item.param1 == param1; }
            );
        }

        /// <summary>
        /// Takes its id from KnightManager's generator and saves all timers only when AddTimeData
        /// accepts the new entry.
        /// </summary>
        public bool NewTimeData( eKnightTimeType type, long applyTime, long param1, long param2 )
        {
            if ( type == eKnightTimeType.none ) return false;

            long index = EvvafenStd.Singleton<KnightManager>.Instance.GenerateTimerIndex();
            long knightId = id;

            KnightTimeData kd = new KnightTimeData( index, type, knightId, applyTime, param1, param2 );

            bool isApply =  AddTimeData( kd );
            if ( isApply ) {
                EvvafenStd.Singleton<KnightManager>.Instance.SaveTimeData();
            }

            return isApply;
        }

        /// <summary>
        /// Rejects a zero id, a zero knight id, the none type, and any apply time at or before the
        /// current server tick. Duplicate ids are appended, and lookups by id then return the first
        /// one.
        /// </summary>
        public bool AddTimeData( KnightTimeData pTime )
        {
            if ( pTime.id == 0 ) return false;
            if ( pTime.knightId == 0 ) return false;
            if ( pTime.type == eKnightTimeType.none ) return false;

            long tickTime = EvvafenStd.Singleton<UserManager>.Instance.GetServerTimeTick();
            if ( tickTime >= pTime.applyTime ) return false;

            ltTimer.Add( pTime );
            return true;
        }

        /// <summary>
        /// Removes only the first timer with the id, and saves only when one was found and bSave is
        /// true.
        /// </summary>
        private bool RemoveTimeData( long timeId, bool bSave )
        {
            KnightTimeData kd = FindTimeData( timeId );
            if ( kd != null )
            {
                ltTimer.Remove( kd );

                if ( bSave ) {
                    EvvafenStd.Singleton<KnightManager>.Instance.SaveTimeData();
                }

                return true;
            }

            return false;
        }

        public int GetSkillLevel( int _index )
        {
            int weaponLevel = GetWeaponLevel();

            return GetSkillLevel( _index, weaponLevel );
        }

        public int GetNextSkillLevel( int _index )
        {
            int weaponLevel = GetWeaponLevel();
            int nextWeaponLevel = weaponLevel + 1;

            return GetSkillLevel( _index, nextWeaponLevel );
        }

        /// <summary>
        /// Index 0 is (level+10)/10 capped at 5; index 1 is the same without a cap; index 2 is
        /// (level+7)/10 capped at 5. At weapon level 25 all three give 3. At level 2, index 2 gives
        /// 0. Unknown indices give 0, and negative results are raised to 0.
        /// </summary>
        public int GetSkillLevel( int _index, int _weaponLv )
        {
            int skillLv = 0;

            switch( _index )
            {
                case 0 : skillLv = ( _weaponLv + 10 ) / 10; skillLv = Mathf.Min( skillLv, 5); break;
                case 1 : skillLv = ( _weaponLv + 10 ) / 10; break;
                case 2 : skillLv = ( _weaponLv + 7 ) / 10; skillLv = Mathf.Min( skillLv, 5); break;
            }

            skillLv = Mathf.Max( skillLv, 0 );

            return skillLv;
        }

        /// <summary>
        /// True when one more weapon level changes the skill level; for index 0, going from 9 to 10
        /// moves 19/10=1 to 20/10=2.
        /// </summary>
        public bool IsNextSkillUpgrade( int _index )
        {
            int weaponLv = GetWeaponLevel();
            int currentLv = GetSkillLevel( _index, weaponLv );

            int nextWeaponLv = weaponLv + 1;
            int nextLevel = GetSkillLevel( _index, nextWeaponLv );

            if ( currentLv != nextLevel ) return true;

            return false;
        }

        /// <summary>
        /// The key combines the equip indices of head, body and glass. The base fields
        /// equipCode1..3 take precedence over myEquip, and "_" marks an empty slot. A capture is
        /// skipped only when checking files, the PNG exists and the stored key matches; with
        /// bFileCheck false it always recaptures.
        /// </summary>
        public void SetThumbnail( bool bFileCheck )
        {
            bool isChange = true;
            string head = "_";
            string body = "_";
            string glass= "_";
            
            string fileName = GetCaptureImgName();

            //get equip index
            if ( equipCode1 > 0 ) head = AssetManager.Instance.EquipList.FindCode( equipCode1 )._index.ToString();
            else if ( myEquip.head.GetID() > 0 ) head = myEquip.head.assetEquip._index.ToString();

            if ( equipCode2 > 0 ) body = AssetManager.Instance.EquipList.FindCode( equipCode2 )._index.ToString();
            else if ( myEquip.body.GetID() > 0 ) body = myEquip.body.assetEquip._index.ToString();
            
            if ( equipCode3 > 0 ) glass = AssetManager.Instance.EquipList.FindCode( equipCode3 )._index.ToString();
            else if ( myEquip.glass.GetID() > 0 ) glass = myEquip.glass.assetEquip._index.ToString();

            string changeKey = "thumbnail_" + head + "_" + body + "_" + glass;

            if ( bFileCheck )
            {
                if ( File.Exists( Application.persistentDataPath + "/knights/" + fileName + ".png" ) )
                {
                    if ( PlayerPrefs.GetString( fileName ) == changeKey )
                    {
                        isChange = false;
                    }
                }
            }

            if ( isChange )
            {
                //save new key
                PlayerPrefs.SetString( fileName, changeKey );
                //image capture
                GameObject.FindWithTag( "render" ).GetComponent<RenderKnightImage>().CaptureKnightImage( this, false );
            }
        }

        /// <summary>
        /// Only the status values are refreshed here.
        /// </summary>
        public void UpdateAll()
        {
            //calc status
            UpdateStatus();
        }

        public void UpdateStatus()
        {
            maxHp = CalculateMaxHp();
            attack= CalculateAttackPower();
            defence = CalculateDefence();

            attackUI = CalculateAttackPower_Rate();
        }

        /// <summary>
        /// Timers whose apply time is strictly before the server tick are removed. i steps back
        /// after each removal so the element shifted into slot i is not skipped, and every removal
        /// saves.
        /// </summary>
        public void UpdateTimeData( )
        {
            //remove time table from saved list
            long serverTick = EvvafenStd.Singleton<UserManager>.Instance.GetServerTimeTick();
            for ( int i=0; i<ltTimer.Count; ++i )
            {
                KnightTimeData timer = ltTimer[ i ];
                if ( timer.applyTime < serverTick )
                {
                    RemoveTimeData( timer.id, true );
                    --i;
                }
            }
        }

        public bool IsPossibleLevelup()
        {
            int curLv = level;
            if ( curLv >= GetMaxLevel() ) return false;

            return true;
        }

        /// <summary>
        /// Moves one level up, checked against the max level and not saved.
        /// </summary>
        public bool SetLevelUp()
        {
            short bakLevel = (short)( level + 1 );
            return SetLevel( bakLevel, true, false );
        }

        /// <summary>
        /// The parameter shadows the field, hence this.level. It rejects values of 0 or less,
        /// values above the max when maxCheck is set, and unchanged values. It then recomputes
        /// stats, optionally saves with type 9999, and always re-sorts the knight list.
        /// </summary>
        public bool SetLevel( short level, bool maxCheck, bool bSave ) 
        {
            if ( level <= 0 ) return false;
            if ( maxCheck && level > GetMaxLevel() ) return false;
            if ( (short)this.level == level ) return false;

            this.level = level;
            UpdateAll();

            if ( bSave )
                EvvafenStd.Singleton<KnightManager>.Instance.Save_KnightData( 9999, code );

            EvvafenStd.Singleton<KnightManager>.Instance.SortKnightList();
            return true;
        }

        /// <summary>
        /// Rejects grades above 12 or unchanged ones; accepted changes always save with _saveType.
        /// The max level grows by 10 per grade.
        /// </summary>
        public bool SetLevelGrade( int _levelGrade, int _saveType = 0 )
        {
            if ( _levelGrade > 12 ) return false;

            if ( levelGrade == _levelGrade ) return false;

            levelGrade = _levelGrade;
            UpdateAll();

            EvvafenStd.Singleton<KnightManager>.Instance.Save_KnightData( _saveType, code );
            return true;
        }

        /// <summary>
        /// The cost is level * 500 * (level/10 + 1): level 23 gives 23 * 1500 = 34500. It returns 0
        /// at the max level.
        /// </summary>
        public int GetLevelUpGold()
        {
            int curLevel = level;
            int curLvGrade = curLevel / 10 + 1;
            if ( curLevel >= GetMaxLevel() ) return 0;

            int ret = 0;
            ret = curLevel * ( 500 + ( curLvGrade - 1 ) * 500 );

            return ret;
        }

        /// <summary>
        /// Looks up the weapon table at the current level plus _plusLevel, and returns grade 1 when
        /// no row exists.
        /// </summary>
        public int GetWeaponEquipGrade( int _plusLevel )
        {
            int setWeaponLevel = (int)weaponLevel + _plusLevel;

            AssetKnightWeapon weaponAsset = AssetManager.Instance.KnightWeapon.Find( setWeaponLevel );
            if ( weaponAsset == null ) return 1;

            return weaponAsset._equipGrade;
        }

        /// <summary>
        /// Finds the weapon equip for this job at the weapon equip grade for the given offset; 0
        /// when none.
        /// </summary>
        public int GetWeaponEquipCode( int _plusLevel )
        {   
            int equipItemType = (int)EQUIP_SLOT.WEAPON;
            int equipJobType = (int)assetData._job;
            int setWeaponEquipLevelGrade = GetWeaponEquipGrade( _plusLevel );

            AssetEquipData equipData = AssetManager.Instance.EquipList.FindKnightEquip( equipItemType, equipJobType, setWeaponEquipLevelGrade );
            if ( equipData != null )
                return equipData._code;

            return 0;
        }

        /// <summary>
        /// Uses the table row for the current weapon level, and false when there is no row. Each of
        /// the four requirements applies only when its item code is positive.
        /// </summary>
        public bool IsExistWeaponUpgradeItem()
        {
            int curWeaponLevel = (int)weaponLevel;
            AssetKnightWeapon weaponAsset = AssetManager.Instance.KnightWeapon.Find( curWeaponLevel );
            if ( weaponAsset == null ) return false;

            if ( weaponAsset._needItemCode1 > 0 &&
                 EvvafenStd.Singleton<GuildItemManager>.Instance.GetItemCodeCount( weaponAsset._needItemCode1 ) < weaponAsset._needItemCount1 ) return false;

            if ( weaponAsset._needItemCode2 > 0 &&
                 EvvafenStd.Singleton<GuildItemManager>.Instance.GetItemCodeCount( weaponAsset._needItemCode2 ) < weaponAsset._needItemCount2 ) return false;

            if ( weaponAsset._needItemCode3 > 0 &&
                 EvvafenStd.Singleton<GuildItemManager>.Instance.GetItemCodeCount( weaponAsset._needItemCode3 ) < weaponAsset._needItemCount3 ) return false;

            if ( weaponAsset._needItemCode4 > 0 &&
                 EvvafenStd.Singleton<GuildItemManager>.Instance.GetItemCodeCount( weaponAsset._needItemCode4 ) < weaponAsset._needItemCount4 ) return false;

            return true;
        }

        /// <summary>
        /// Weapon level must reach _knightGrade. A limitLevel or jobIndex of 0 means no constraint.
        /// </summary>
        public bool IsDispatch( AssetGuildQuest pQuestAsset )
        {
            if ( pQuestAsset == null ) return false;

            if ( pQuestAsset._knightGrade > (int)weaponLevel ) return false;
            if ( pQuestAsset._limitLevel > 0 && (short)level < pQuestAsset._limitLevel ) return false;
            if ( pQuestAsset._jobIndex > 0 && pQuestAsset._jobIndex != assetData._job ) return false;

            return true;
        }

        /// <summary>
        /// True only at full action energy after regeneration is applied.
        /// </summary>
        public bool IsPossibleProduct()
        {
            if ( GetActionEnergy() >= 100 ) return true;

            return false;
        }

        public bool GetMissionReward()
        {
            return missionReward;
        }

        public void SetMissionReward( bool is_receive, bool is_save )
        {
            missionReward = is_receive;
            if ( is_save ) EvvafenStd.Singleton<KnightManager>.Instance.Save_KnightData( 9999, code );
        }

        /// <summary>
        /// Clears the mission reward flag at the first login of a day.
        /// </summary>
        public void OnTodayFirstLogin( bool is_save )
        {
            SetMissionReward( false, is_save );
        }

        /// <summary>
        /// Returns the position in the game team id list, or -1 when absent.
        /// </summary>
        public int IsGameTeam()
        {
            for ( int i=0; i<EvvafenStd.Singleton<KnightManager>.Instance.ltGameTeamId.Count; ++i )
            {
                long _id = EvvafenStd.Singleton<KnightManager>.Instance.ltGameTeamId[ i ];
                if ( id == _id ) return i;
            }

            return -1;
        }

        /// <summary>
        /// The knight's own ability comes first, then abilities from equipped items in slots below
        /// BOOK.
        /// </summary>
        public List<AssetAbilityData> GetAbilityAssetList()
        {
            List<AssetAbilityData> retList = new List<AssetAbilityData>();

            retList.Add( myAbility );

            for ( int i=0; i<(int)EQUIP_SLOT.BOOK; ++i )
            {
                if ( myEquip[ i ].IsEquiped() == false ) continue;

                for ( int j=0; j<myEquip[ i ].abilityList.Count; ++j )
                {
                    retList.Add( myEquip[ i ].abilityList[ j ] );
                }
            }

            return retList;
        }

        /// <summary>
        /// The knight's own ability wins when its type matches; otherwise the equipment lookup
        /// decides, possibly null.
        /// </summary>
        public AssetAbilityData GetAbilityAsset( int _abilType )
        {
            if ( myAbility._type == _abilType ) return myAbility;
            return myEquip.GetAbilityAsset( _abilType );
        }

        public bool IsExistAbility( int _abilType )
        {
            if ( myAbility._type == _abilType ) return true;
            if ( GetAbilityAsset( _abilType ) != null ) return true;

            return false;
        }

        public float GetAbilityValue( eAbilityType _abilityType )
        {
            return GetAbilityValue( _abilityType, true );
        }

        /// <summary>
        /// Sums the knight's own ability value, when its type matches, with the equipment total;
        /// _setAbil is passed through to the equipment.
        /// </summary>
        public float GetAbilityValue( eAbilityType _abilityType, bool _setAbil )
        {
            float retValue = 0;

            int abilType = (int)_abilityType;
            
            if ( myAbility._type == abilType ) {
                retValue = myAbility._value;
            }

            retValue += myEquip.GetAbilityValue( abilType, _setAbil );

            return retValue;
        }

        public int GetHappyPoint()
        {
            return happyPoint;
        }

        public void SetHappyPoint( int _point, bool _save )
        {
            happyPoint = _point;

            if ( _save )
                EvvafenStd.Singleton<KnightManager>.Instance.Save_KnightData( 1, code );
        }

        /// <summary>
        /// Rejects totals below 0; there is no upper bound.
        /// </summary>
        public bool ChangeHappyPoint( int _point, bool _save )
        {
            if ( happyPoint + _point < 0 ) return false;

            int setPoint = happyPoint + _point;
            SetHappyPoint( setPoint, _save );


            return true;
        }

        /// <summary>
        /// Splits on '|'. Convert.ToInt32 throws FormatException on a non-numeric piece. The result
        /// is padded or cut to 12 entries, so "3|5" gives 3, 5 and ten zeros.
        /// </summary>
        private void SetPropertyList( string _propertyString )
        {
            string[] listStr = new string[0];
            if ( !string.IsNullOrEmpty( _propertyString ) )
                listStr = _propertyString.Split('|');

            int[] propertyArray = new int[ listStr.Length ];
            for ( int i=0; i<listStr.Length; ++i )
            {
                propertyArray[ i ] = System.Convert.ToInt32( listStr[ i ] );
            }

            //set property list
            ltPropertyLevel.Clear();

            for ( int i=0; i<12; ++i )
            {
                int prd = 0;
                if ( propertyArray.Length > i )
                {
                    prd = propertyArray[ i ];
                }

                ltPropertyLevel.Add((ObscuredInt)prd);
            }
        }

        /// <summary>
        /// Joins with '|' without a trailing separator. It reads the last element directly, so it
        /// relies on the list never being empty.
        /// </summary>
        private string GetPropertyToString()
        {
            var sb = new System.Text.StringBuilder();
            for ( int i=0; i<ltPropertyLevel.Count-1; ++i )
            {
                sb.Append( (int)ltPropertyLevel[ i ] ).Append( "|" );
            }

            sb.Append( (int)ltPropertyLevel[ ltPropertyLevel.Count-1 ] );

            string propertyStr = sb.ToString();
            return propertyStr;
        }

        /// <summary>
        /// An out-of-range index reads as level 0.
        /// </summary>
        public int GetProperty( int _index )
        {
            if ( _index < 0 || _index >= ltPropertyLevel.Count ) return 0;

            return ltPropertyLevel[ _index ];
        }

        public bool SetProperty( int _index, int _level, bool _save )
        {
            if ( _index < 0 || _index >= ltPropertyLevel.Count ) return false;

            ltPropertyLevel[ _index ] = _level;

            // Rewrites the base string so that saving persists the new level.
            propertyList = GetPropertyToString();

            if ( _save ) EvvafenStd.Singleton<KnightManager>.Instance.Save_KnightData( 1, code );
            return true;
        }

        /// <summary>
        /// A zero delta or a negative resulting level returns false without any change.
        /// </summary>
        public bool ChangeProperty( int _index, int _level, bool _save )
        {
            if ( _level == 0 ) return false;

            int curLevel = GetProperty( _index );
            int setLevel = curLevel + _level;
            if ( setLevel < 0 ) return false;

            return SetProperty( _index, setLevel, _save );
        }

        /// <summary>
        /// Cost to raise the property from its current level, taken from the property table.
        /// </summary>
        public int GetPropertyNeedPoint( int _index )
        {
            int curLv = GetProperty( _index );
            int needPoint = AssetManager.Instance.KnightProperty.GetNeedPoint( _index, curLv );

            return needPoint;
        }

        public int GetPropertyValue( int _index )
        {
            int curLv = GetProperty( _index );
            int manualValue = AssetManager.Instance.KnightProperty.GetValue( _index, curLv );

            return manualValue;
        }

        /// <summary>
        /// Base HP plus 10 per level above 1: _maxhp 200 at level 5 gives 240.
        /// </summary>
        public int GetKnightMaxHp()
        {
            int resultHp = assetData._maxhp + ( level - 1 ) * 10;

            return resultHp;
        }

        public int CalculateMaxHp()
        {
            int hp = GetKnightMaxHp();
            hp += myEquip.GetEqiupItem_MaxHp();

            return hp;
        }

        /// <summary>
        /// attackPow * level * 0.1, plus the weapon row's attack point divided by the attack rate.
        /// attackPow 20 at level 10 gives 20; point 30 at rate 2 adds 15, for 35.
        /// </summary>
        public float GetKnightAttack()
        {
            float curAttack = assetData._attackPow * (short)level * 0.1f;

            float attackByFood = 0;
            AssetKnightWeapon weapon = AssetManager.Instance.KnightWeapon.Find( (int)weaponLevel );
            attackByFood = (float)weapon._attackPoint / assetData._attackRate;
            
            curAttack += attackByFood;
            return curAttack;
        }

        /// <summary>
        /// Equipment attack is divided by the rate and truncated before adding, and the total is
        /// then truncated: 25/2 adds 12 to 35, giving 47.
        /// </summary>
        public int CalculateAttackPower()
        {
            float atk = GetKnightAttack();
            atk += (int)(myEquip.GetEqiupItem_Attack() / assetData._attackRate);
            return (int)atk;
        }

        /// <summary>
        /// Base attack times the rate plus raw equipment attack; at night it scales by 1 +
        /// night_vision%, then by 1.5. With 35, rate 2 and equipment 25 that is 95; night vision 10
        /// gives 104, and the result is 156.
        /// </summary>
        public int CalculateAttackPower_Rate()
        {
            float atk = GetKnightAttack() * assetData._attackRate;
            atk += myEquip.GetEqiupItem_Attack();
            if ( GameManager.Instance.IsNightTime() )
            {
                float nightVision = GetAbilityValue( eAbilityType.night_vision );
                atk = (int)( atk * ( 1f + nightVision * 0.01f ) );
            }

            atk *= 1.5f;

            return (int)atk;
        }

        public int GetKnightDefence()
        {
            int def = assetData._defence;
            return def;
        }

        /// <summary>
        /// Asset defence plus the equipment defence total.
        /// </summary>
        public int CalculateDefence()
        {
            int def = GetKnightDefence();
            def += myEquip.GetEqiupItem_Defence();

            return def;
        }

        /// <summary>
        /// The upgrade applies (skill level of index 2 minus 1) times, so at skill level 0 one
        /// upgrade step is subtracted from the base.
        /// </summary>
        public float CalculateExSkillPow()
        {
            float skillPow = assetData._exSkillPow + assetData._exSkillUpgrade * ( GetSkillLevel(2) - 1 );
            
            return skillPow;
        }

        public int CalculateUltimateSkillPow()
        {
            int skillPow = (int)assetData._ultimateSkillPow;

            return skillPow;
        }
    }
}
