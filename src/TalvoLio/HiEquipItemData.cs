/*
 * Holds one equipment item as a server record, pairs it with its looked-up equipment and ability
 * table rows, and groups five such items into the equipment set of one knight. BaseEquipItem
 * stores the raw fields. HiEquipItemData copies a record and calls SetLocalData, which resolves
 * assetEquip and up to four abilities from AssetManager; stat queries then sum those abilities.
 * HiEquipKnight keeps one item per slot, falling back to shared per-slot placeholder items with id
 * 0. Its equip and unequip methods change the item's knightCode and the slot, then call
 * ChangeEquipSlot to refresh status and visuals, and optionally save through InvenManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using EvvafenStd;
using GameAsset;


namespace TalvoLio
{
    /// <summary>
    /// 
    /// 서버에서 받는 아이템 데이터
    /// 
    /// </summary>
    public class BaseEquipItem
    {
        /// <summary>
        /// Default record: every number zero except param1, which starts at 1, and newMark starts
        /// true.
        /// </summary>
        public BaseEquipItem()
        {
            SetData(0, 0, 0, 0, 0, 1, 0, true);
        }

        /// <summary>
        /// Copies each field one by one, so later changes to pEquipData do not reach this record.
        /// </summary>
        public BaseEquipItem(BaseEquipItem pEquipData)
        {
            id = pEquipData.id;
            code = pEquipData.code;
            slotType = pEquipData.slotType;
            knightCode = pEquipData.knightCode;
            upgrade = pEquipData.upgrade;
            param1 = pEquipData.param1;
            updateTime = pEquipData.updateTime;
            newMark = pEquipData.newMark;
        }

        public BaseEquipItem(SaveEquipItem pEquipData)
        {
            id = pEquipData.id;
            code = pEquipData.code;
            slotType = pEquipData.slotType;
            knightCode = pEquipData.knightCode;
            upgrade = pEquipData.upgrade;
            param1 = pEquipData.param1;
            updateTime = pEquipData.updateTime;
            newMark = pEquipData.newMark;
        }

        /// <summary>
        /// Builds a fresh record stamped with the current server time tick, with upgrade 0 and
        /// param1 1.
        /// </summary>
        public BaseEquipItem(long id, int code, int slotType, int knightCode, bool newMark)
        {
            long tick = UserManager.Instance.GetServerTimeTick();

            SetData(id, code, slotType, knightCode, 0, 1, tick, newMark);
        }

        /// <summary>
        /// Each field has a private setter, so outside code can change it only through SetData or
        /// the single-field setters below.
        /// </summary>
        public ObscuredLong id { get; private set; }
        public ObscuredInt code { get; private set; }
        public ObscuredInt slotType { get; private set; }
        public ObscuredInt knightCode { get; private set; }
        public ObscuredInt upgrade { get; private set; }
        public ObscuredInt param1 { get; private set; }
        public ObscuredLong updateTime { get; private set; }
        public Boolean newMark { get; private set; }

        /// <summary>
        /// Overwrites all eight fields in one call; HiEquipItemData.SetItem uses it to load a whole
        /// server record.
        /// </summary>
        public void SetData(long id, int code, int slotType, int knightCode, int upgrade, int param1, long updateTime, Boolean newMark)
        {
            this.id = id;
            this.code = code;
            this.slotType = slotType;
            this.knightCode = knightCode;
            this.upgrade = upgrade;
            this.param1 = param1;
            this.updateTime = updateTime;
            this.newMark = newMark;
        }

        public void SetCode(int code)
        {
            this.code = code;
        }

        public void SetSlotType(int slotType)
        {
            this.slotType = slotType;
        }

        public void SetKnightCode(int knightCode)
        {
            this.knightCode = knightCode;
        }

        public void SetUpgrade(int _upgrade)
        {
            this.upgrade = _upgrade;
        }

        public void SetUpdateTime(long time)
        {
            this.updateTime = time;
        }

        public void SetParam1(int _param1)
        {
            this.param1 = _param1;
        }

        public void SetNewMark(bool _mark)
        {
            this.newMark = _mark;
        }

        /// <summary>
        /// Resets every field to zero and newMark to true; unlike the default constructor, param1
        /// ends at 0 here.
        /// </summary>
        public void ClearData()
        {
            id = 0;
            code = 0;
            slotType = 0;
            knightCode = 0;
            upgrade = 0;
            param1 = 0;
            updateTime = 0;
            newMark = true;
        }

        public override string ToString()
        {
            // One-line dump of all fields, used for logging.
            string strToString = "id:" + id + ",code:" + code + ",slotType:" + slotType + ",knightCode:" + knightCode + ",upgrade:" + upgrade
                + ",param1:" + param1 + ",updateTime:" + updateTime +",mark:"+ newMark;

            return strToString;
        }
    }
    //-------------------------------------------------------------------
    //-------------------------------------------------------------------
    //-------------------------------------------------------------------
    //-------------------------------------------------------------------

    /// <summary>
    /// BaseEquipItem 의 활용 상황 및 요구에 따라 데이터 유형이 달라져 이를 조정하는 클래스
    /// </summary>
    public class HiEquipItemData
    {
        /// <summary>
        /// An empty item: the record has code 0, no equipment row is resolved and the ability list
        /// is empty.
        /// </summary>
        public HiEquipItemData()
        {
            Data = new BaseEquipItem();

            assetEquip = null;
            abilityList = new List<GameAsset.AssetAbilityData>();
        }

        /// <summary>
        /// Copies the record through the BaseEquipItem copy constructor, then resolves the table
        /// rows for its code.
        /// </summary>
        public HiEquipItemData(BaseEquipItem pEquipData)
        {
            Data = new BaseEquipItem(pEquipData);

            SetLocalData();
        }

        public HiEquipItemData(long id, int code, int slotType, int knightCode, Boolean newMark)
        {
            Data = new BaseEquipItem(id, code, slotType, knightCode, newMark);

            SetLocalData();
        }

        /// <summary>
        /// The raw record; assetEquip and abilityList are derived from Data.code and must be
        /// rebuilt by SetLocalData whenever the code changes.
        /// </summary>
        public BaseEquipItem Data { get; private set; }
        public GameAsset.AssetEquipData assetEquip { get; private set; }
        public List<GameAsset.AssetAbilityData> abilityList { get; private set; } // 어빌리티

        public void ClearData()
        {
            Data.ClearData();

            assetEquip = null;
            abilityList = new List<GameAsset.AssetAbilityData>();
        }

        /// <summary>
        /// Appends the ability row for the code; on an unknown code it logs an error and skips it,
        /// so the list can hold fewer entries than the row names.
        /// </summary>
        bool AddAblilityList(int _abilCode)
        {
            GameAsset.AssetAbilityData assetAbility = AssetManager.Instance.AbilityList.FindCode(_abilCode);
            if (assetAbility == null)
            {
                Debug.LogError("[ErrorLog] Find not AssetAblilityData! abilCode:" + _abilCode);
                return false;
            }

            abilityList.Add(assetAbility);

            return true;
        }

        /// <summary>
        /// Rebuilds abilityList from scratch on each call, so repeated calls never duplicate
        /// entries.
        /// </summary>
        public void SetLocalData()
        {
            abilityList = new List<GameAsset.AssetAbilityData>();

            // Code 0 marks an empty item: the list stays empty and assetEquip keeps whatever value
            // it had, which is null for a new item.
            if (Data.code == 0)
                return;

            // On a failed lookup assetEquip becomes null and the ability list stays empty, so the
            // getters that read assetEquip directly need a code that resolved.
            assetEquip = AssetManager.Instance.EquipList.FindCode(Data.code);
            if (assetEquip == null)
            {
                Debug.LogError("[ErrorLog] Find not AssetEquipData! equipCode:" + Data.code);
                return;
            }

            // Ability code 0 means an unused column; the four columns are added in order and the
            // same ability may appear more than once.
            if (assetEquip._abilCode1 != 0) AddAblilityList(assetEquip._abilCode1);
            if (assetEquip._abilCode2 != 0) AddAblilityList(assetEquip._abilCode2);
            if (assetEquip._abilCode3 != 0) AddAblilityList(assetEquip._abilCode3);
            if (assetEquip._abilCode4 != 0) AddAblilityList(assetEquip._abilCode4);
        }

        public long GetID()
        {
            return Data.id;
        }

        /// <summary>
        /// Returns the code from the resolved table row rather than from Data, so it needs
        /// assetEquip to be set.
        /// </summary>
        public int GetCode()  // data코드 
        {
            return assetEquip._code;
        }

        public int GetSlotType()
        {
            return Data.slotType;
        }

        /// <summary>
        /// The equipment type from the table row; HiEquipKnight uses it as the slot type the item
        /// goes into.
        /// </summary>
        public int GetEquipSlotType()
        {
            return assetEquip._type;
        }

        public int GetParam1()
        {
            return Data.param1;
        }

        /// <summary>
        /// Empty items (id 0) report rarity 0 without touching assetEquip.
        /// </summary>
        public int GetRarity()
        {
            if (IsExist() == false)
                return 0;

            return assetEquip._rarity;
        }

        //-----------------------------------------------------------------------
        public bool IsExist()
        {
            // An item exists when its id is nonzero; the temporary id -1 used by
            // HiEquipKnight.NewEquipItem also counts as existing.
            return (Data.id == 0) ? false : true;
        }

        public bool IsEquiped()
        {
            // Equipped means an existing item whose knightCode names a knight; SetInventory clears
            // knightCode to make this false.
            return ((Data.id != 0) && (Data.knightCode != 0));
        }

        /// <summary>
        /// Needs assetEquip to be set. A restriction applies only when both sides give a value: sex
        /// type -1 and job type 0 or less mean any.
        /// </summary>
        public bool IsPossibleEquip(int _sexType, int _jobType)
        {
            // Example: a row with sex type 1 rejects a caller with 2, but accepts a caller passing
            // -1.
            if (assetEquip._sexType != -1 && _sexType != -1 
                && assetEquip._sexType != _sexType)
                return false;

            if(assetEquip._jobType > 0 && _jobType > 0
                && assetEquip._jobType != _jobType)
                return false;

            return true;
        }

        /// <summary>
        /// Returns the first ability of the given type in list order, or null when none matches.
        /// </summary>
        public AssetAbilityData GetAbilityAsset(int _abilType)
        {
            for (int i = 0; i < abilityList.Count; i++)
            {
                AssetAbilityData assetAbility = abilityList[i];

                if (assetAbility._type == _abilType)
                    return assetAbility;
            }

            return null;
        }

        public bool IsExistAbility(int _abilType)
        {
            if (GetAbilityAsset(_abilType) != null)
                return true;

            return false;
        }

        /// <summary>
        /// Adds up every ability of the given type, so an item listing one type twice counts it
        /// twice.
        /// </summary>
        public float GetAbilityValue(int _abilType)
        {
            float value = 0.0f;
            for (int i = 0; i < abilityList.Count; i++)
            {
                AssetAbilityData assetAbility = abilityList[i];

                // Each match adds base value times the rarity multiplier from BALANCE.RarityValue,
                // plus upgrade times the per-level value. With value 10, multiplier 1.5, upgrade 3
                // and level value 2 that is 15 + 6 = 21.
                if (assetAbility._type == _abilType)
                    value += (assetAbility._value * BALANCE.RarityValue(assetEquip._rarity))
                        + (Data.upgrade * assetAbility._lvupValue); // 업그레이드 값 추가
            }

            return value;
        }

        /// <summary>
        /// Asks InvenManager whether the record's current slot type may be equipped; SetEquip
        /// depends on it.
        /// </summary>
        public bool IsEquipType()
        {
            return InvenManager.Instance.IsEquipType(this.Data.slotType);
        }

        //-----------------------------------------------------------------------
        public void UpdateTime()
        {
            long tick = UserManager.Instance.GetServerTimeTick();
            Data.SetUpdateTime(tick);
        }

        //-----------------------------------------------------------------------
        public bool SetCode(int equipType, int code)
        {
            AssetEquipData assetEquip = AssetManager.Instance.EquipList.FindCode(code);
            if (assetEquip == null)
                return false;

            this.assetEquip = assetEquip;
            // Data.code must be set before SetLocalData, which reads it to rebuild the ability
            // list; the change is then stamped with the server time.
            Data.SetCode(code);
            this.SetLocalData();
            this.UpdateTime();

            return true;
        }

        /// <summary>
        /// Only moves the item into a slot and ties it to a knight; HiEquipKnight.SetEquipItem also
        /// puts it into the slot and refreshes visuals.
        /// </summary>
        public bool SetEquip(int slotType, int knightCode)
        {
            if (this.IsEquipType() == false)
                return false;

            Data.SetSlotType(slotType);
            Data.SetKnightCode(knightCode);
            this.UpdateTime();

            return true;
        }

        /// <summary>
        /// Clears the knight link so IsEquiped turns false; the slot type is kept.
        /// </summary>
        public bool SetInventory()
        {
            Data.SetKnightCode(0);
            this.UpdateTime();

            return true;
        }

        /// <summary>
        /// Validates the incoming code against the table before copying, so a failed lookup leaves
        /// the current record and rows unchanged.
        /// </summary>
        public bool SetItem(BaseEquipItem pEquipData)
        {
            AssetEquipData assetEquip = AssetManager.Instance.EquipList.FindCode(pEquipData.code);
            if (assetEquip == null)
                return false;

            Data.SetData(pEquipData.id, pEquipData.code, pEquipData.slotType, pEquipData.knightCode, pEquipData.upgrade,pEquipData.param1,
                pEquipData.updateTime, pEquipData.newMark);

            this.SetLocalData();

            return true;
        }

        /// <summary>
        /// Same as the record overload, taking the fields one by one; the Int16 values widen into
        /// the int fields.
        /// </summary>
        public bool SetItem(long id, int code, int slotType, int knightCode, Int16 upgrade, Int16 param1, long updateTime, bool _newMark)
        {
            AssetEquipData assetEquip = AssetManager.Instance.EquipList.FindCode(code);
            if (assetEquip == null)
                return false;

            Data.SetData(id, code, slotType, knightCode, upgrade, param1, updateTime, _newMark);
            this.SetLocalData();

            return true;
        }

        public override string ToString()
        {
            string strToString = "id:" + Data.id + ",code:" + Data.code + ",slotType:" + Data.slotType + ",knightCode:" + Data.knightCode + ",upgrade:" + Data.upgrade
                + ",param1:" + Data.param1 + ",updateTime:" + Data.updateTime+",mark:"+Data.newMark;

            return strToString;
        }

        /// <summary>
        /// Empty items give an empty name; otherwise InvenManager maps the item code to a sprite
        /// name.
        /// </summary>
        public string GetSpriteName()
        {
            if (IsExist() == false)
                return string.Empty;

            return InvenManager.Instance.GetSpriteName(this.Data.code);

        }

        /// <summary>
        /// Returns grade 0 for an empty item, otherwise the grade from the table row.
        /// </summary>
        public int GetGrade()
        {
            if (IsExist() == false)
                return 0;

            return assetEquip._grade;
        }

        /// <summary>
        /// With no resolved row these return -1 and 0, the values IsPossibleEquip treats as no
        /// restriction.
        /// </summary>
        public int GetSexType()
        {
            if (assetEquip != null)
                return assetEquip._sexType;

            return -1;
        }

        public int GetJobType()
        {
            if (assetEquip != null)
                return assetEquip._jobType;

            return 0;
        }

        /// <summary>
        /// The getters from here on read assetEquip directly, so they need an item whose code
        /// resolved.
        /// </summary>
        public int GetDissolveMagicStone()
        {
            return assetEquip._magicStone;
        }

        public int GetSellGold()
        {
            return assetEquip._sellGold;
        }

        public string GetItemTitleString()
        {
            string nameString = string.Empty;

            // Localization keys are built as a fixed prefix plus the row's resource name, for
            // example equipName_ followed by that name.
            nameString = "equipName_" + assetEquip._resName;
            
            return Localization.Get(nameString);

        }

        public string GetItemInfoString()
        {
            string stringKey = string.Empty;

            stringKey = "equipInfo_" + assetEquip._resName;

            return Localization.Get(stringKey);

        }

    }

    /// <summary>
    /// The equipment set of one knight, with five slots: head, body, glass, pet and wing.
    /// </summary>
    public class HiEquipKnight
    {
        /// <summary>
        /// Placeholder items for each slot, shared and reused; they have id 0 and code 0, so they
        /// never count as existing or equipped.
        /// </summary>
        HiEquipItemData emptyHead;
        HiEquipItemData emptyBody;
        HiEquipItemData emptyGlass;
        HiEquipItemData emptyPet;
        HiEquipItemData emptyWing;

        KnightPlayer myKnightPlayer;

        public HiEquipKnight(KnightPlayer pPlayer)
        {
            // The placeholders keep their slot type but carry no equipment row, since code 0 stops
            // SetLocalData before the lookup.
            emptyHead = new HiEquipItemData(0, 0, (int)InvenManager.SLOT_TYPE.Head, 0, false);
            emptyBody = new HiEquipItemData(0, 0, (int)InvenManager.SLOT_TYPE.Body, 0, false);
            emptyGlass = new HiEquipItemData(0, 0, (int)InvenManager.SLOT_TYPE.Glass, 0, false);
            emptyPet = new HiEquipItemData(0, 0, (int)InvenManager.SLOT_TYPE.Pet, 0, false);
            emptyWing = new HiEquipItemData(0, 0, (int)InvenManager.SLOT_TYPE.Wing, 0, false);

            head = emptyHead;
            body = emptyBody;
            glass = emptyGlass;
            pet = emptyPet;
            // Every slot starts on its placeholder, so the slot getters return an item, not null,
            // until something assigns null.
            wing = emptyWing;
            myKnightPlayer = pPlayer;
        }

        public HiEquipItemData head { get; protected set; }
        public HiEquipItemData body { get; protected set; }
        public HiEquipItemData glass { get; protected set; }
        public HiEquipItemData pet { get; protected set; }
        public HiEquipItemData wing { get; protected set; }


        /// <summary>
        /// Resets every slot to its placeholder; the items that were in the slots keep their own
        /// knightCode values.
        /// </summary>
        public void ClearData()
        {          
            head = emptyHead;
            body = emptyBody;
            glass = emptyGlass;
            pet = emptyPet;
            wing = emptyWing;
        }

        public void ClearEquipData(int _equipSlotType)
        {
            SetEmptyItem(_equipSlotType); 
        }

        /// <summary>
        /// Indexed by ARRAY_SLOT_TYPE positions, which differ from the SLOT_TYPE values used by
        /// GetItemSlot and the Set methods. Unknown indexes read as null and writes to them are
        /// ignored.
        /// </summary>
        public virtual HiEquipItemData this[int index]
        {
            get
            {
                switch (index)
                {
                    case (int)InvenManager.ARRAY_SLOT_TYPE.Head:
                        return head;
                    case (int)InvenManager.ARRAY_SLOT_TYPE.Body:
                        return body;
                    case (int)InvenManager.ARRAY_SLOT_TYPE.Glass:
                        return glass;
                    case (int)InvenManager.ARRAY_SLOT_TYPE.Pet:
                        return pet;
                    case (int)InvenManager.ARRAY_SLOT_TYPE.Wing:
                        return wing;

                    default:
                        return null;
                }
            }

            set
            {
                switch (index)
                {
                    case (int)InvenManager.ARRAY_SLOT_TYPE.Head:
                        head = value;
                        break;
                    case (int)InvenManager.ARRAY_SLOT_TYPE.Body:
                        body = value;
                        break;
                    case (int)InvenManager.ARRAY_SLOT_TYPE.Glass:
                        glass = value;
                        break;
                    case (int)InvenManager.ARRAY_SLOT_TYPE.Pet:
                        pet = value;
                        break;
                    case (int)InvenManager.ARRAY_SLOT_TYPE.Wing:
                        wing = value;
                        break;

                }

            }
        }

        /// <summary>
        /// Maps a SLOT_TYPE value to its slot; any other value gives null, which callers check for
        /// to reject unknown slot types.
        /// </summary>
        public HiEquipItemData GetItemSlot(int slotType)
        {
            switch (slotType)
            {
                case (int)InvenManager.SLOT_TYPE.Head:
                    return head;
                case (int)InvenManager.SLOT_TYPE.Body:
                    return body;
                case (int)InvenManager.SLOT_TYPE.Glass:
                    return glass;
                case (int)InvenManager.SLOT_TYPE.Pet:
                    return pet;
                case (int)InvenManager.SLOT_TYPE.Wing:
                    return wing;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Walks the array positions 0 to Max - 1 through the indexer. Searching for id 0 finds the
        /// first placeholder slot.
        /// </summary>
        public HiEquipItemData GetItem(long equipId)
        {
            for (short i = 0; i < (short)InvenManager.ARRAY_SLOT_TYPE.Max; i++)
            {
                if (this[i].GetID() == equipId)
                    return this[i];
            }

            return null;
        }

        /// <summary>
        /// Returns false for an unknown slot type and changes nothing.
        /// </summary>
        public bool SetEmptyItem(int _slotType)
        {
            switch ((InvenManager.SLOT_TYPE)_slotType)
            {
                case InvenManager.SLOT_TYPE.Head:
                    head = emptyHead;
                    break;

                case InvenManager.SLOT_TYPE.Body:
                    body = emptyBody;
                    break;

                case InvenManager.SLOT_TYPE.Glass:
                    glass = emptyGlass;
                    break;

                case InvenManager.SLOT_TYPE.Pet:
                    pet = emptyPet;
                    break;

                case InvenManager.SLOT_TYPE.Wing:
                    wing = emptyWing;
                    break;

                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Puts the given item into the slot without changing the item's own record; SetEquipItem
        /// calls SetEquip on it first.
        /// </summary>
        public bool SetItemSlot(int _slotType,HiEquipItemData _pItemData)
        {
            switch ((InvenManager.SLOT_TYPE)_slotType)
            {
                case InvenManager.SLOT_TYPE.Head:
                    head = _pItemData;
                    break;

                case InvenManager.SLOT_TYPE.Body:
                    body = _pItemData;
                    break;

                case InvenManager.SLOT_TYPE.Glass:
                    glass = _pItemData;
                    break;

                case InvenManager.SLOT_TYPE.Pet:
                    pet = _pItemData;
                    break;

                case InvenManager.SLOT_TYPE.Wing:
                    wing = _pItemData;
                    break;

                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Searches the slots in array order and returns the first match; placeholders have empty
        /// ability lists and add nothing.
        /// </summary>
        public AssetAbilityData GetAbilityAsset(int _abilType)
        {
            for (int i = 0; i < (int)InvenManager.ARRAY_SLOT_TYPE.Max; i++)
            {
                HiEquipItemData pItemData = this[i];

                AssetAbilityData abilAsset = pItemData.GetAbilityAsset(_abilType);
                if (abilAsset != null)
                    return abilAsset; 
            }

            return null;
        }

        public bool IsExistAbility(int _abilType)
        {
            if (GetAbilityAsset(_abilType) != null)
                return true;

            return false;
        }

        /// <summary>
        /// Sums the matching ability values of all five slots, then may add the set bonus.
        /// </summary>
        public float GetAbilityValue(int _abilType, bool _setAbil)
        {
            float value = 0.0f;

            for (int i = 0; i < (int)InvenManager.ARRAY_SLOT_TYPE.Max; i++)
            {
                HiEquipItemData pItemData = this[i];

                value += pItemData.GetAbilityValue(_abilType);               
            }

            // The set bonus needs both head and body to exist with the same table _index. IsExist
            // is checked first, so placeholders with no row are never read. The bonus row is
            // looked up by the head's _setType, and its raw _value is added only when its type is
            // the one asked for, with no rarity or upgrade scaling.
            if (_setAbil)
            {
                //set : 머리, 몸통 두개 세트
                if (head.IsExist() && body.IsExist() && head.assetEquip._index == body.assetEquip._index)
                {
                    AssetAbilityData setAsset = AssetManager.Instance.AbilityList.FindCode(head.assetEquip._setType);
                    if (setAsset != null)
                    {
                        if (_abilType == setAsset._type)
                            value += setAsset._value;
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Calls ToString on every slot, so it needs all five slots to hold an item.
        /// </summary>
        public override string ToString()
        {
            string strToString = "head:" + head.ToString() + ", body:" + body.ToString() + ", glass:" + glass.ToString()
                + ", pet:" + pet.ToString() + ", wing:" + wing.ToString();

            return strToString;
        }


        //장착.해제 및 캡쳐 처리
        public bool SetEquipItem(HiEquipItemData _equipData, bool _costumeUpdate, bool _save)
        {
            // Rejects an item already tied to a different knight; items with knightCode 0 or this
            // knight's code pass.
            if (_equipData.Data.knightCode != 0 && _equipData.Data.knightCode != myKnightPlayer.code)
                return false;

            // The slot comes from the item's table row, so the item must have a resolved
            // assetEquip.
            int slotType = _equipData.GetEquipSlotType();
            HiEquipItemData pExistData = GetItemSlot(slotType);
            if (pExistData == null)
                return false;

            // Equipping the item already in the slot does nothing and reports false.
            if (pExistData.GetID() == _equipData.GetID())
                return false;


            // A real item already in the slot is unequipped first, without visual refresh but with
            // the same save flag; if that fails, nothing changes.
            if (pExistData.IsEquiped())
            {
                if (SetEquipCancel(slotType, false, _save) == false)
                    return false;
            }
                
            // The item's record is updated before it is placed, so the slot never holds an item
            // whose knightCode still points elsewhere.
            _equipData.SetEquip(slotType, myKnightPlayer.code);
            SetItemSlot(slotType, _equipData);

            // A thumbnail capture happens only when the costume is redrawn.
            bool bCapture = _costumeUpdate;
            ChangeEquipSlot(slotType, _costumeUpdate, bCapture);

            // Saves the change through InvenManager with the item's equipment type and id.
            if (_save)  ///< 업데이트 저장
                InvenManager.Instance.SaveData(1, _equipData.assetEquip._type, _equipData.GetID());

            return true;
        }
        /// <summary>
        /// Returns false when the slot type is unknown or the slot holds no equipped item, so
        /// placeholders are never unequipped.
        /// </summary>
        public bool SetEquipCancel(int _slotType, bool _costumeUpdate, bool _save)
        {
            HiEquipItemData pExistData = GetItemSlot(_slotType);
            if (pExistData == null)
                return false;

            if (pExistData.IsEquiped() == false)
                return false;

            // The id and type are recorded up front for the save call at the end.
            long id = pExistData.GetID();
            int equipType = pExistData.assetEquip._type;

            // The item goes back to the inventory and the slot gets its placeholder;
            // ChangeEquipSlot then sees an empty slot and removes the visuals.
            pExistData.SetInventory();
            SetEmptyItem(_slotType);

            bool bCapture = _costumeUpdate;
            ChangeEquipSlot(_slotType, _costumeUpdate, bCapture);

            if (_save)  ///< 업데이트 저장
                InvenManager.Instance.SaveData(1, equipType, id);
            return true;
        }


        /// <summary>
        /// Returns false for an unknown slot type before doing anything.
        /// </summary>
        public bool NewEquipItem(long newItemId, int _equipSlotType, int _assetCode, bool _costumeUpdate = false)  // equipType = SlotType
        {
            HiEquipItemData pExistData = GetItemSlot(_equipSlotType);
            if (pExistData == null)
                return false;

            // For an elite knight found in KnightManager, InvenManager creates the item for this
            // knight, and on success only the visuals are refreshed here. Any other knight gets a
            // temporary item with id -1, equipped without saving.
            bool result = false;

            //현재 캐릭터가 정예 캐릭인 경우
            if (myKnightPlayer.playerType == (int)KnightManager.TYPE.Elite && KnightManager.Instance.IsExistId(myKnightPlayer.id))
            {
                result = InvenManager.Instance.NewInvenItem(newItemId, _assetCode, myKnightPlayer.code);
                if (result)
                {
                    this.ChangeEquipSlot(_equipSlotType, _costumeUpdate, _costumeUpdate);
                }
            }
            else
            {
                // Id -1 is nonzero, so the temporary item counts as existing and, with this
                // knight's code, as equipped.
                HiEquipItemData itemData = new HiEquipItemData(-1, _assetCode, _equipSlotType, myKnightPlayer.code, false);
                result = SetEquipItem(itemData, _costumeUpdate, false);
            }

            return result;
        }

        public void ChangeEquipSlot(int slotType, bool bRenderCostume, bool bCapture)
        {
            HiEquipItemData itemData = GetItemSlot(slotType);
            bool bExistEquip = itemData.IsEquiped();
            // Status is recalculated before any rendering, so stats follow the new slot contents
            // even when nothing is redrawn.
            myKnightPlayer.UpdateStatus();

            switch (slotType)
            {
                case (int)InvenManager.SLOT_TYPE.Head:
                    {   
                        // Head and body redraw from the knight's current hair and body codes
                        // rather than the item's code; head capture also updates the main knight
                        // name for the intro.
                        int equipCode = myKnightPlayer.GetHairCode();
                        if (bRenderCostume)
                        {
                            CharacterManager.Instance.SetCharacter((int)EvvafenDefine.restIndex.hair, equipCode, myKnightPlayer.id);
                            if (bCapture)
                            {
                                KnightManager.Instance.SetMainKnightEquipName_Intro(myKnightPlayer);
                                myKnightPlayer.SetThumbnail(true);
                            }
                        }
                    }
                    break;

                case (int)InvenManager.SLOT_TYPE.Body:
                    {   
                        int equipCode = myKnightPlayer.GetBodyCode();
                        if (bRenderCostume)
                        {
                            // Finds the house player object by its "Player" tag and asks it to
                            // change the focused knight's body.
                            GameObject.FindWithTag("Player").GetComponent<Cha_Control_House>().ChangeBodyFocusKnight(myKnightPlayer, equipCode);
                            if (bCapture)
                                myKnightPlayer.SetThumbnail(true);
                        }
                    }
                        break;

                case (int)InvenManager.SLOT_TYPE.Glass:
                    {
                        // Glass and wing draw the item's code when equipped and code 0 when empty;
                        // wing changes never trigger a thumbnail capture.
                        int equipCode = 0;
                        if (bExistEquip)
                            equipCode = itemData.GetCode();

                        if (bRenderCostume)
                        {
                            CharacterManager.Instance.SetCharacter((int)EvvafenDefine.CostumeIndex.glass, equipCode, myKnightPlayer.id);
                            if (bCapture)
                                myKnightPlayer.SetThumbnail(true);
                        }
                    }
                        break;

                case (int)InvenManager.SLOT_TYPE.Wing:
                    {
                        int equipCode = 0;
                        if (bExistEquip)  
                            equipCode = itemData.GetCode();

                        if (bRenderCostume)
                            CharacterManager.Instance.SetCharacter((int)EvvafenDefine.restIndex.wing, equipCode, myKnightPlayer.id);
                    }
                        break;

                case (int)InvenManager.SLOT_TYPE.Pet:
                    // Pet changes happen whether or not the costume is redrawn. On equip, any
                    // current pet is removed and the new one loads onto the knight's body; the pet
                    // item id is recorded only if a pet was made.
                    if (bExistEquip)
                    { 
                        Pet_Control pet_control = null;
                        GameObject ObjPet = GameObject.FindWithTag("pet");
                        if (ObjPet != null)
                        {
                            pet_control = ObjPet.GetComponent<Pet_Control>();

                            if(myKnightPlayer.pet != null)
                                pet_control.RemovePet(myKnightPlayer.pet);

                            if (myKnightPlayer.body != null)
                            {
                                myKnightPlayer.SetPet(pet_control.LoadPet_House(itemData.assetEquip, myKnightPlayer.body));
                                if (myKnightPlayer.pet != null)
                                    myKnightPlayer.myPetItemId = itemData.GetID();
                            }
                        }
                    }
                    else                       
                    {
                        // On unequip the pet is removed only when a pet item id is recorded and
                        // the tagged pet object has a Pet_Control; the id is then reset to 0.
                        if (myKnightPlayer.myPetItemId != 0)
                        {
                            Pet_Control pet_control = null;
                            GameObject ObjPet = GameObject.FindWithTag("pet");
                            if (ObjPet != null)
                                pet_control = ObjPet.GetComponent<Pet_Control>();

                            if (pet_control != null)
                            {
                                pet_control.RemovePet(myKnightPlayer.pet);
                                myKnightPlayer.myPetItemId = 0;
                            }

                        }
                    }
                    break;
            }

        }

        public string GetSpriteName(int slotType)
        {
            // Unknown slot types give an empty name; empty slots show the slot's base icon from
            // InvenManager.
            HiEquipItemData equipData = GetItemSlot(slotType);
            if (equipData == null)
                return string.Empty;

            //이미지 리소스 이름 반환
            if (equipData.IsExist() == false)
                return InvenManager.Instance.GetBaseIconName(slotType);

            return equipData.GetSpriteName();
        }

        /// <summary>
        /// These stat totals include the head and body set bonus and truncate toward zero when cast
        /// to int; for example 12.9 becomes 12.
        /// </summary>
        public int GetEqiupItem_MaxHp()
        {
            float value = 0;

            value = GetAbilityValue((int)EvvafenDefine.PlayerStatus.MaxHP, true);

            value *= 1.0f;

            return ((int)value);
        }

        public int GetEqiupItem_Attack()
        {
            float value = 0;

            value = GetAbilityValue((int)EvvafenDefine.PlayerStatus.Attack, true);

            value *= 1.0f;

            return ((int)value);
        }

        public int GetEqiupItem_Defence()
        {
            float value = 0;

            value = GetAbilityValue((int)EvvafenDefine.PlayerStatus.Defence, true);

            value *= 1.0f;

            return ((int)value);
        }
    }

    //------------------------------------
}
