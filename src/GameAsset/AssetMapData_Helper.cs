/*
 * Builds the default map table: RegistryDefaultData creates 25 map rows through RegistData, which
 * wraps every field in an AssetMapData and hands it to the inherited Add, keyed by ID, code and
 * index.
 */
using TalvoLio;

namespace GameAsset
{
    public class AssetMapData_Helper : AssetHelper<AssetMapData>
    {
        public AssetMapData_Helper() { }

        public bool RegistData(int ID, int _code, short _index, int _mapType, int _grade, short _ambient, short _sky, short _skyEf, int _fogColor, int _signPost, string _resName, int _monCode1, int _monCode2, int _bossCode, int _flycode)
        {
            AssetMapData data = new AssetMapData(ID, _code, _index, _mapType, _grade, _ambient, _sky, _skyEf, _fogColor, _signPost, _resName, _monCode1, _monCode2, _bossCode, _flycode);
            return Add(ID, _code, _index, data);
        }

        // 맵 25개 (defMapCode.Map0 ~ Map24 : 레벨 1~25, 등급 1), 맵 인벤토리 한 칸에 하나
        public override void RegistryDefaultData()
        {
            for (short i = 0; i < 25; i++)
            {
                // HiMapCode gets index i, 1 and i + 1, so i = 3 yields the level-4, grade-1 map.
                // Its code serves as both ID and code.
                int code = new HiMapCode(i, 1, i + 1)._code;
                // Monster, boss and resource-name values move up by i from their base constants.
                // The last argument cycles through 200000500 to 200000503 as i % 4 repeats.
                RegistData(code, code, i, defMapType.Explorer, 1, 0, 0, 0, 0, 0, "map_name" + i, defMonCode.Mon0 + i, defMonCode.Mon100 + i, defMonCode.Boss0 + i, 200000500 + i % 4);
            }
        }
    }
}
