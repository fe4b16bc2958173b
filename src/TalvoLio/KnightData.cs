/*
 * Holds one knight's state in Anti-Cheat Toolkit obscured types, which keep values encoded in
 * memory rather than plain. That state covers identity, level and experience, action energy and
 * charge time, weapon level, a property string, raid and reward flags, an update time and three
 * equip codes. An instance gets its values in one of three ways: defaults through InitData, a copy
 * of another KnightData or a SaveKnightData, or key lookups on an ActionParam through SetData.
 * Face-index checks and weapon grade read the AssetManager singleton's tables, and
 * RefreshUpdateTime stamps the record with a tick from the UserManager singleton.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using EvvafenStd;

namespace TalvoLio
{
    public class KnightData
    {
        public ObscuredLong id { get; protected set; }
        public ObscuredInt  code { get; protected set; }
        public string       name { get; protected set; }
        public ObscuredInt  actionType { get; protected set; }
        public ObscuredShort level { get; protected set; }
        public ObscuredInt  exp { get; protected set; }
        /// <summary>
        /// Unlike the other members, actionEnergy and actionChargeTime are public fields, so any
        /// caller can write them directly without going through a setter.
        /// </summary>
        public ObscuredInt  actionEnergy;
        public ObscuredLong actionChargeTime;
        public ObscuredInt  levelGrade { get; protected set; }
        public ObscuredInt  weaponLevel { get; protected set; }
        public ObscuredInt  happyPoint { get; protected set; }
        public ObscuredString propertyList { get; protected set; }
        public ObscuredBool missionReward { get; protected set; }
        public ObscuredBool enterRaid { get; private set; }
        public ObscuredLong updateTime { get; private set; }
        public ObscuredInt equipCode1 { get; private set; }
        public ObscuredInt equipCode2 { get; private set; }
        public ObscuredInt equipCode3 { get; private set; }

        /// <summary>
        /// Builds a level-1 record with id 0 and the fixed code passed here; every other member
        /// takes InitData's defaults.
        /// </summary>
        public KnightData()
        {
            InitData(0, 30001001, 1);
        }

        /// <summary>
        /// Copies every member one by one, including those with private setters, so the new
        /// instance holds the same values as copyData.
        /// </summary>
        public KnightData(KnightData copyData)
        {
            id                  = copyData.id;
            code                = copyData.code;
            name                = copyData.name;
            actionType          = copyData.actionType;
            level               = copyData.level;
            exp                 = copyData.exp;
            actionEnergy        = copyData.actionEnergy;
            actionChargeTime    = copyData.actionChargeTime;
            levelGrade          = copyData.levelGrade;
            weaponLevel         = copyData.weaponLevel;
            happyPoint          = copyData.happyPoint;
            propertyList        = copyData.propertyList;
            missionReward       = copyData.missionReward;
            enterRaid           = copyData.enterRaid;
            updateTime          = copyData.updateTime;
            equipCode1          = copyData.equipCode1;
            equipCode2          = copyData.equipCode2;
            equipCode3          = copyData.equipCode3;
        }

        /// <summary>
        /// Reads the same eighteen members from SaveKnightData by name; a new member has to be
        /// added here, in the other copy constructor and in InitData to stay in step.
        /// </summary>
        public KnightData(SaveKnightData copyData)
        {
            id                  = copyData.id;
            code                = copyData.code;
            name                = copyData.name;
            actionType          = copyData.actionType;
            level               = copyData.level;
            exp                 = copyData.exp;
            actionEnergy        = copyData.actionEnergy;
            actionChargeTime    = copyData.actionChargeTime;
            levelGrade          = copyData.levelGrade;
            weaponLevel         = copyData.weaponLevel;
            happyPoint          = copyData.happyPoint;
            propertyList        = copyData.propertyList;
            missionReward       = copyData.missionReward;
            enterRaid           = copyData.enterRaid;
            updateTime          = copyData.updateTime;
            equipCode1          = copyData.equipCode1;
            equipCode2          = copyData.equipCode2;
            equipCode3          = copyData.equipCode3;
        }
    
        public KnightData(long _id, int _code)
        {
            InitData(_id, _code, 1);
        }

        public KnightData(long _id, int _code, short _level)
        {
            InitData(_id, _code, _level);
        }

        /// <summary>
        /// Skips InitData, so the members SetData does not assign (exp, actionType and happyPoint)
        /// keep their type defaults rather than InitData's values such as happyPoint 100.
        /// </summary>
        public KnightData(long _id, int _code, ActionParam _param)
        {
            id = _id;
            code = _code;
            SetData(_param);
        }

        /// <summary>
        /// Resets every member to a fresh state: energy and happyPoint 100, levelGrade 1, the other
        /// counters, codes and flags zero or false, and only id, code and level taken from the
        /// arguments.
        /// </summary>
        public void InitData(long id, int code, short level)
        {
            this.id = id;
            this.code = code;
            name = string.Empty;
            this.level = level;
            exp = 0;
            actionType = 0;
            actionEnergy = 100;
            actionChargeTime = 0;
            levelGrade = 1;
            weaponLevel = 0;
            happyPoint = 100;
            propertyList = string.Empty;
            // Builds twelve zero slots separated by "|": i = 0 gives "0", i = 1 gives "0|0", and
            // the loop ends with eleven separators and twelve zeros.
            for (int i = 0; i < 12; i++)
            {
                if (i > 0)
                    propertyList += "|";
                propertyList += "0";
            }
            missionReward   = false;
            enterRaid       = false;
            updateTime      = 0;
            equipCode1 = 0;
            equipCode2 = 0;
            equipCode3 = 0;
        }

        public long GetID()
        {
            return id;
        }

        public void SetID(long _id)
        {
            id = _id;
        }

        /// <summary>
        /// Scales exp by one percent per level in float arithmetic; exp 200 at level 5 gives 200 ×
        /// 0.05 = 10, and level 0 always gives 0.
        /// </summary>
        public float GetExp()
        {
            return exp * (level * 0.01f);
        }

        public string GetPropertyString()
        {
            return propertyList;
        }

        /// <summary>
        /// Each key must be present in _param and hold a value the cast accepts, or the cast fails
        /// partway and leaves earlier members already overwritten. id, code, exp, actionType and
        /// happyPoint are not touched, and ActionEnergy is read as a short before being stored in
        /// the int member.
        /// </summary>
        public void SetData(ActionParam _param)
        {
            name                = (string)_param["Name"];
            level               = (short)_param["Level"];
            actionEnergy        = (short)_param["ActionEnergy"];
            actionChargeTime    = (long)_param["ActionChargeTime"];
            levelGrade          = (int)_param["LevelGrade"];
            weaponLevel         = (int)_param["WeaponLevel"];
            propertyList        = (string)_param["PropertyList"];
            missionReward       = (bool)_param["MissionReward"];
            enterRaid           = (bool)_param["EnterRaid"];
            updateTime          = (long)_param["UpdateTime"];
            equipCode1 = (int)_param["equipCode1"];
            equipCode2 = (int)_param["equipCode2"];
            equipCode3 = (int)_param["equipCode3"];
        }

        /// <summary>
        /// Checks the face index against the asset entry for the knightCode argument, not this
        /// instance's code; a zero code or one that KnightList cannot find gives false.
        /// </summary>
        public bool IsValidFaceIndex(int knightCode, short faceindex)
        {
            if (knightCode == 0) 
                return false;

            GameAsset.AssetKnightData knightData 
                = EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.KnightList.FindCode(knightCode);
            if (knightData == null)
                return false;

            // Entries with _sex 0 accept 1–12 and entries with _sex 1 accept 101–112; any other
            // _sex value rejects every index, so 105 passes only for _sex 1.
            if (knightData._sex == 0)
            {
                if (1 <= faceindex &&
                    faceindex <= 12)
                    return true;
                else
                    return false;
            }
            else if (knightData._sex == 1)
            {
                if (101 <= faceindex &&
                    faceindex <= 112)
                    return true;
                else
                    return false;
            }

            return false;
        }

        /// <summary>
        /// Uses weaponLevel directly as the index into the KnightWeapon table; with 10 entries,
        /// weaponLevel 10 or -1 returns null instead of indexing out of range.
        /// </summary>
        protected GameAsset.AssetKnightWeapon FindWeaponAsset()
        {
            int index = weaponLevel;
            if (index < 0 || index >= EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.KnightWeapon.GetCount())
                return null;

            return EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.KnightWeapon[index];
        }

        public int GetWeaponLevel()
        {
            return weaponLevel;
        }

        /// <summary>
        /// Falls back to grade 1 when weaponLevel has no table entry, otherwise returns that
        /// entry's _equipGrade, so weaponLevel 0 yields the first entry's grade.
        /// </summary>
        public int GetWeaponGrade()
        {
            GameAsset.AssetKnightWeapon assetWeapon = FindWeaponAsset();
            if (assetWeapon == null)
                return 1;

            return assetWeapon._equipGrade;
        }

        public bool GetEnterRaid()
        {
            return enterRaid;
        }

        public void SetEnterRaid(bool _on)
        {
            enterRaid = _on;
        }

        public long GetUpdateTime()
        {
            return updateTime;
        }

        public void SetUpdateTime(long _time)
        {
            updateTime = _time;
        }

        public void RefreshUpdateTime()
        {
            // The stored value is whatever tick GetServerTimeTick returns, the same unit
            // SetUpdateTime expects callers to pass.
            long time = EvvafenStd.Singleton<UserManager>.Instance.GetServerTimeTick();
            updateTime = time;
        }

        /// <summary>
        /// Each equip setter wraps the plain int in an ObscuredInt through the explicit cast;
        /// nothing checks that the code exists in any asset table.
        /// </summary>
        public void SetEquipCode1(int _equipCode)
        {
            equipCode1 = (ObscuredInt)_equipCode;
        }

        public void SetEquipCode2(int _equipCode)
        {
            equipCode2 = (ObscuredInt)_equipCode;
        }

        public void SetEquipCode3(int _equipCode)
        {
            equipCode3 = (ObscuredInt)_equipCode;
        }
    }
}
