using TalvoLio;

namespace GameAsset
{
    public class AssetAbilityData
    {
        public int ID;
        public int _code;
        public int _index;
        public int _type;
        public int _value;
        public float _lvupValue;
        public int _point;
        public string _name;

        public AssetAbilityData()
        {
            _name = string.Empty;
        }

        public AssetAbilityData(int ID, int _code, int _index, int _type, int _value, float _lvupValue, int _point, string _name)
        {
            this.ID = ID;
            this._code = _code;
            this._index = _index;
            this._type = _type;
            this._value = _value;
            this._lvupValue = _lvupValue;
            this._point = _point;
            this._name = _name;
        }
    }

    public class AssetAbilityData_Helper : AssetHelper<AssetAbilityData>
    {
        public AssetAbilityData_Helper() { }

        public bool RegistData(int ID, int _code, int _index, eAbilityType _type, int _value, float _lvupValue, int _point)
        {
            AssetAbilityData data = new AssetAbilityData(ID, _code, _index, (int)_type, _value, _lvupValue, _point, _type.ToString());
            return Add(ID, _code, _index, data);
        }

        // 코드 : 9 + 능력치타입(5) + 레벨(2)
        public override void RegistryDefaultData()
        {
            RegistData(93000101, 93000101, 1, eAbilityType.creatShield, 1, 0, 100);
            RegistData(93000201, 93000201, 2, eAbilityType.freeze, 1, 0, 100);
            RegistData(93000301, 93000301, 3, eAbilityType.stream, 1, 0, 100);
            RegistData(93000401, 93000401, 4, eAbilityType.evade_ego, 1, 0, 100);
            RegistData(93000501, 93000501, 5, eAbilityType.lockOn, 2, 0, 100);
            RegistData(93000601, 93000601, 6, eAbilityType.hit_lightning, 1, 0, 100);
            RegistData(93000901, 93000901, 9, eAbilityType.dash, 1, 0, 100);
            RegistData(93001001, 93001001, 10, eAbilityType.dead_rage, 30, 0, 100);
            RegistData(93001101, 93001101, 11, eAbilityType.party_heal, 10, 0, 100);
            RegistData(93001201, 93001201, 12, eAbilityType.fire_pillar, 1, 0, 100);
            RegistData(93001301, 93001301, 13, eAbilityType.pet_master, 1, 0, 100);
            RegistData(91001305, 91001305, 14, eAbilityType.magnetic, 5, 0, 100);
        }
    }
}
