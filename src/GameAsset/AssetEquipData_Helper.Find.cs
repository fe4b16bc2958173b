/*
 * Looks up equipment records in the helper's asset list by asset code, by localized display name,
 * or by matching type, index, job and grade fields. Each list search runs a predicate over
 * assetDataList and returns the data of the first matching entry, or null when nothing matches.
 * FindName and FindByName both build the localization key as "equipName_" plus _resName, so
 * changing the prefix in one breaks the other.
 */
namespace GameAsset
{
    public partial class AssetEquipData_Helper : AssetHelper<AssetEquipData>
    {
        public string FindName(int assetCode)
        {
            AssetEquipData data = FindCode(assetCode);
            if (data == null)
                return string.Empty;

            // Returns the key itself, not the localized text, so callers must pass it to
            // Localization.Get. An unknown code gives an empty string rather than null.
            string key = "equipName_" + data._resName;
            return key;
        }

        public AssetEquipData FindByName(string _name)
        {
            AssetHelper<AssetEquipData>.AssetContext context = assetDataList.Find(
                delegate(AssetHelper<AssetEquipData>.AssetContext item)
                {
                    string key = "equipName_" + item._assetData._resName;
                    // Each entry is localized and compared until one matches, so the cost grows
                    // with the list size. The match uses exact, case-sensitive string equality. If
                    // two entries localize to the same text, the earlier one wins.
                    return Localization.Get(key) == _name;
                }
            );

            if (context == null)
                return null;

            AssetEquipData findData = context._assetData;
            return findData;
        }

        public AssetEquipData FindEquip(short type, int index)
        {
            AssetHelper<AssetEquipData>.AssetContext context = assetDataList.Find(
                delegate(AssetHelper<AssetEquipData>.AssetContext item)
                {
                    // Both type and index must match. If there are duplicates, the first entry in
                    // list order is returned.
                    if (item._assetData._type == type &&
                            item._assetData._index == index)
                        return true;

                    return false;
                }
            );

            if (context == null)
                return null;

            AssetEquipData findData = context._assetData;
            return findData;
        }

        public AssetEquipData FindEquip(short type, int jobType, int jobLevel)
        {
            AssetHelper<AssetEquipData>.AssetContext context = assetDataList.Find(
                delegate(AssetHelper<AssetEquipData>.AssetContext item)
                {
                    if (item._assetData._type == type &&
                            item._assetData._jobType == jobType &&
                            item._assetData._jobLevel == jobLevel)
                        return true;

                    return false;
                }
            );

            if (context == null)
                return null;

            AssetEquipData findData = context._assetData;
            return findData;
        }

        public AssetEquipData FindKnightEquip(int type, int jobType, int grade)
        {
            AssetHelper<AssetEquipData>.AssetContext context = assetDataList.Find(
                delegate(AssetHelper<AssetEquipData>.AssetContext item)
                {
                    // A stored _jobType of zero or less acts as a wildcard. For example, with
                    // jobType 3, an entry whose _jobType is 0 or 3 matches, but one with 2 does
                    // not.
                    if (item._assetData._type == type &&
                            (item._assetData._jobType <= 0 || item._assetData._jobType == jobType) &&
                            item._assetData._grade == grade)
                        return true;

                    return false;
                }
            );

            if (context == null)
                return null;

            AssetEquipData findData = context._assetData;
            return findData;
        }
    }
}
