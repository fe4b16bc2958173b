/*
 * Defines a package record that holds only ID, code and index. Its helper registers six default
 * packages through the inherited Add.
 */
namespace GameAsset
{
    public class AssetPackageItem
    {
        public int ID;
        public int _code;
        public int _index;

        public AssetPackageItem() { }

        public AssetPackageItem(int ID, int _code, int _index)
        {
            this.ID = ID;
            this._code = _code;
            this._index = _index;
        }
    }

    public class AssetPackageItem_Helper : AssetHelper<AssetPackageItem>
    {
        public AssetPackageItem_Helper() { }

        public bool RegistData(int ID, int _code, int _index)
        {
            return Add(ID, _code, _index, new AssetPackageItem(ID, _code, _index));
        }

        // 빌링아이템 _itemIndex 의 패키지
        public override void RegistryDefaultData()
        {
            // For i = 1 to 6, ID and code are both 64000000 + i, so the packages run from 64000001
            // to 64000006, each with index i.
            for (int i = 1; i <= 6; i++)
            {
                RegistData(64000000 + i, 64000000 + i, i);
            }
        }
    }
}
