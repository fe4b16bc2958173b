/*
 * Registers two default server parameters as string key/value pairs, each wrapped in an
 * AssetServerParam and added under its ID, code and index.
 */
namespace GameAsset
{
    public class AssetServerParam_Helper : AssetHelper<AssetServerParam>
    {
        public AssetServerParam_Helper() { }

        public bool RegistData(int ID, int _code, int _index, string _Key, string _Value)
        {
            return Add(ID, _code, _index, new AssetServerParam(ID, _code, _index, _Key, _Value));
        }

        public override void RegistryDefaultData()
        {
            RegistData(690000001, 690000001, 1, "ClanProcessOn", "1");
            RegistData(690000002, 690000002, 2, "EventLoginRewardIndex", "0");
        }
    }
}
