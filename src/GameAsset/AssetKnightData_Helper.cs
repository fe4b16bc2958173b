/*
 * Registers and looks up knight definitions on top of AssetHelper, in the same pattern as the item
 * table. RegistData builds an AssetKnightData from twenty-six columns and passes it to Add with
 * its ID, code and index. RegistryDefaultData loads twelve built-in knights. FindIndex, FindJob
 * and FindResName each scan assetDataList for a row whose _index or _job equals the argument. The
 * first two return null when nothing matches, and FindResName returns an empty string.
 */
namespace GameAsset
{
    public class AssetKnightData_Helper : AssetHelper<AssetKnightData>
    {
        public AssetKnightData_Helper()
        {
        }

        /// <summary>
        /// Argument order follows the AssetKnightData constructor, and the result is whatever the
        /// base Add reports.
        /// </summary>
        public bool RegistData(int ID, int _code, short _index, string _resName, short _job, short _sex, int _bulletKind, int _swingIndex, string _weaponName_R, string _weaponName_L, float _fireCenter, float _firePos_Z, short _maxhp, short _attackPow, short _defence, float _exSkillPow, float _ultimateSkillPow, float _attackRate, float _exSkillUpgrade, int _abilCode, int _buyCashCost, int _buyGoldCost, int _unLockType, int _unLockValue, int _attribute, int _status)
        {
            var item = new AssetKnightData(ID, _code, _index, _resName, _job, _sex, _bulletKind, _swingIndex, _weaponName_R, _weaponName_L, _fireCenter, _firePos_Z, _maxhp, _attackPow, _defence, _exSkillPow, _ultimateSkillPow, _attackRate, _exSkillUpgrade, _abilCode, _buyCashCost, _buyGoldCost, _unLockType, _unLockValue, _attribute, _status);

            return Add(ID, _code, _index, item);
        }

        /// <summary>
        /// In every default row ID, _index and _job are equal, and the code is 30001000 plus the
        /// ID. ID 5, for instance, is code 30001005, job 5, "Gunner". Knights without a left-hand
        /// weapon pass string.Empty rather than null.
        /// </summary>
        public override void RegistryDefaultData()
        {
            RegistData(1, 30001001, 1, "Knight", 1, 0, 0, 1, "sword", "shield", 1, 3, 1100, 48, 8, 2, 2f, 1.248f, 1f, 93000101, 0, 0, 0, 0, 1, 0);
            RegistData(2, 30001002, 2, "Berserker", 2, 0, 1, 0, "axe", "axe", 0, 3, 1000, 67, 7, 2, 25, 0.9f, 1f, 93001001, 0, 100, 0, 0, 2, 0);
            RegistData(3, 30001003, 3, "LanceKnight", 3, 0, 7, 0, "spear", string.Empty, 0, 5, 1100, 44, 8, 2.5f, 3, 1.371f, 1f, 93000601, 100, 70000, 2, 16, 1, 0);
            RegistData(4, 30001004, 4, "Wizard", 4, 0, 4, 0, "book", string.Empty, 1, 5, 900, 45, 5, 3, 0.5f, 1.344f, 1f, 93001201, 100, 70000, 1, 35, 4, 0);
            RegistData(5, 30001005, 5, "Gunner", 5, 0, 3, 0, "rifle", string.Empty, 0, 4, 800, 58, 5, 3, 10, 1.2f, 0.5f, 93000501, 100, 70000, -1, 30, 3, 0);
            RegistData(6, 30001006, 6, "Samurai", 6, 0, 0, 2, "blade", "blade", 1, 3, 1100, 39, 8, 3.5f, 8, 1.536f, 0, 93000901, 150, 100000, 2, 24, 1, 0);
            RegistData(7, 30001007, 7, "Sorceress", 7, 1, 8, 0, "staff", string.Empty, 1, 4, 900, 58, 5, 2, 8, 1.029f, 0, 93000201, 0, 100, 0, 0, 4, 0);
            RegistData(8, 30001008, 8, "Archer", 8, 0, 2, 0, "bow", string.Empty, 1, 4, 800, 50, 6, 2, 1, 1.2f, 0, 93001301, 100, 70000, 4, 25, 3, 0);
            RegistData(9, 30001009, 9, "Pirates", 9, 0, 3, 0, "handgun", "handgun", 0, 6, 800, 50, 7, 3, 6, 1.2f, 0, 93000301, 150, 100000, 4, 70, 3, 0);
            RegistData(10, 30001010, 10, "Ninja", 10, 1, 5, 3, "knife", string.Empty, 1, 2, 1000, 42, 6, 1, 1, 1.44f, 0, 93000401, 100, 70000, 3, 150, 2, 0);
            RegistData(11, 30001011, 11, "Rogue", 11, 1, 1, 0, "dagger", "dagger", 0, 3, 1000, 67, 5, 1, 8, 0.9f, 0.5f, 91001305, 150, 100000, 3, 550, 2, 5);
            RegistData(12, 30001012, 12, "Bard", 12, 1, 7, 0, "instrument", string.Empty, 1, 3, 900, 47, 5, 0.2f, 8, 1.28f, 0.2f, 93001101, 150, 100000, 1, 65, 4, 0);
        }

        /// <summary>
        /// Overrides the base lookup to match the record's _index field and returns null on no
        /// match. FindIndex(12) returns the "Bard" row.
        /// </summary>
        public override AssetKnightData FindIndex(int assetIndex)
        {
            var result = assetDataList.Find(item =>
            {
                if (item._assetData._index != assetIndex)
                    return false;

                return true;
            });

            if (result == null)
                return null;

            return result._assetData;
        }

        /// <summary>
        /// Matches _job instead of _index. With the default rows both searches return the same
        /// record, but a row registered with differing index and job values would not.
        /// </summary>
        public AssetKnightData FindJob(short jobIndex)
        {
            var result = assetDataList.Find(item =>
            {
                if (item._assetData._job != jobIndex)
                    return false;

                return true;
            });

            if (result == null)
                return null;

            return result._assetData;
        }

        /// <summary>
        /// Uses the same job match as FindJob but yields only the resource name. It returns
        /// string.Empty instead of null when no knight has that job. FindResName(5) gives "Gunner".
        /// </summary>
        public string FindResName(short jobIndex)
        {
            var result = assetDataList.Find(item =>
            {
                if (item._assetData._job != jobIndex)
                    return false;

                return true;
            });

            if (result == null)
                return string.Empty;

            return result._assetData._resName;
        }
    }
}
