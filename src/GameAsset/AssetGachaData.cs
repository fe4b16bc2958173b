/*
 * Defines an eleven-field record for gacha entries and a helper that loads fifty-two default
 * entries into an AssetHelper<AssetGachaData> table. RegistryDefaultData calls RegistData per row,
 * and RegistData builds the record and passes ID, _code and _index with it to the inherited Add,
 * returning Add's result. Unlike AssetFlag, ID and _code differ here: ID runs 1000 to 1051 while
 * _code runs 650001000 to 650001051, and AssetFlag's _rewardCode values match the latter.
 */
namespace GameAsset
{
    /// <summary>
    /// Ten int fields plus one string; _localizeKey is the only reference-typed field.
    /// </summary>
    public class AssetGachaData
    {
        public int ID;
        public int _code;
        public int _gachaType;
        public int _index;
        public string _localizeKey;
        public int _minGrade;
        public int _maxGrade;
        public int _equipType;
        public int _sexType;
        public int _jobType;
        public int _rarityType;
        /// <summary>
        /// _localizeKey starts as string.Empty rather than null, so a default instance can have its
        /// key used as a string without a null check; every int field is 0.
        /// </summary>
        public AssetGachaData()
        {
            ID = 0;
            _code = 0;
            _gachaType = 0;
            _index = 0;
            _localizeKey = string.Empty;
            _minGrade = 0;
            _maxGrade = 0;
            _equipType = 0;
            _sexType = 0;
            _jobType = 0;
            _rarityType = 0;
        }

        /// <summary>
        /// No check ties _minGrade to _maxGrade; the constructor stores a minimum above the maximum
        /// unchanged.
        /// </summary>
        public AssetGachaData(int ID, int _code, int _gachaType, int _index, string _localizeKey, int _minGrade, int _maxGrade, int _equipType, int _sexType, int _jobType, int _rarityType)
        {
            this.ID = ID;
            this._code = _code;
            this._gachaType = _gachaType;
            this._index = _index;
            this._localizeKey = _localizeKey;
            this._minGrade = _minGrade;
            this._maxGrade = _maxGrade;
            this._equipType = _equipType;
            this._sexType = _sexType;
            this._jobType = _jobType;
            this._rarityType = _rarityType;
        }

        ~AssetGachaData() {}
    }

    public class AssetGachaData_Helper : AssetHelper<AssetGachaData>
    {
        public AssetGachaData_Helper() {}

        /// <summary>
        /// The one string argument sits fifth, so passing it in an int position fails to compile,
        /// but the int arguments around it can still be swapped without any error.
        /// </summary>
        public bool RegistData(int ID, int _code, int _gachaType, int _index, string _localizeKey, int _minGrade, int _maxGrade, int _equipType, int _sexType, int _jobType, int _rarityType)
        {
            AssetGachaData data = new AssetGachaData(ID, _code, _gachaType, _index, _localizeKey, _minGrade, _maxGrade, _equipType, _sexType, _jobType, _rarityType);
            return Add(ID, _code, _index, data);
        }

        /// <summary>
        /// Every row has _gachaType 1 and _rarityType 0, _index equal to ID minus 1000, and a
        /// _localizeKey of gacha_ plus the ID. For example, ID 1023 gives _code 650001023, _index
        /// 23 and key gacha_1023. Keep all four in step when adding rows.
        /// </summary>
        public override void RegistryDefaultData()
        {
            // Rows come in runs of five with _minGrade equal to _maxGrade for grades 1 through 5,
            // one run per _equipType (0, then 11 to 14), and each row in these runs has -1 in both
            // _sexType and _jobType.
            RegistData(1000, 650001000, 1, 0, "gacha_1000", 1, 1, 0, -1, -1, 0);
            RegistData(1001, 650001001, 1, 1, "gacha_1001", 2, 2, 0, -1, -1, 0);
            RegistData(1002, 650001002, 1, 2, "gacha_1002", 3, 3, 0, -1, -1, 0);
            RegistData(1003, 650001003, 1, 3, "gacha_1003", 4, 4, 0, -1, -1, 0);
            RegistData(1004, 650001004, 1, 4, "gacha_1004", 5, 5, 0, -1, -1, 0);
            RegistData(1005, 650001005, 1, 5, "gacha_1005", 1, 1, 11, -1, -1, 0);
            RegistData(1006, 650001006, 1, 6, "gacha_1006", 2, 2, 11, -1, -1, 0);
            RegistData(1007, 650001007, 1, 7, "gacha_1007", 3, 3, 11, -1, -1, 0);
            RegistData(1008, 650001008, 1, 8, "gacha_1008", 4, 4, 11, -1, -1, 0);
            RegistData(1009, 650001009, 1, 9, "gacha_1009", 5, 5, 11, -1, -1, 0);
            RegistData(1010, 650001010, 1, 10, "gacha_1010", 1, 1, 12, -1, -1, 0);
            RegistData(1011, 650001011, 1, 11, "gacha_1011", 2, 2, 12, -1, -1, 0);
            RegistData(1012, 650001012, 1, 12, "gacha_1012", 3, 3, 12, -1, -1, 0);
            RegistData(1013, 650001013, 1, 13, "gacha_1013", 4, 4, 12, -1, -1, 0);
            RegistData(1014, 650001014, 1, 14, "gacha_1014", 5, 5, 12, -1, -1, 0);
            RegistData(1015, 650001015, 1, 15, "gacha_1015", 1, 1, 13, -1, -1, 0);
            RegistData(1016, 650001016, 1, 16, "gacha_1016", 2, 2, 13, -1, -1, 0);
            RegistData(1017, 650001017, 1, 17, "gacha_1017", 3, 3, 13, -1, -1, 0);
            RegistData(1018, 650001018, 1, 18, "gacha_1018", 4, 4, 13, -1, -1, 0);
            RegistData(1019, 650001019, 1, 19, "gacha_1019", 5, 5, 13, -1, -1, 0);
            RegistData(1020, 650001020, 1, 20, "gacha_1020", 1, 1, 14, -1, -1, 0);
            RegistData(1021, 650001021, 1, 21, "gacha_1021", 2, 2, 14, -1, -1, 0);
            RegistData(1022, 650001022, 1, 22, "gacha_1022", 3, 3, 14, -1, -1, 0);
            RegistData(1023, 650001023, 1, 23, "gacha_1023", 4, 4, 14, -1, -1, 0);
            RegistData(1024, 650001024, 1, 24, "gacha_1024", 5, 5, 14, -1, -1, 0);
            // These ten rows are the only ones with _sexType or _jobType other than -1: 1025 to
            // 1029 use 0 and 0, while 1030 to 1034 use _sexType 1 with _jobType 0.
            RegistData(1025, 650001025, 1, 25, "gacha_1025", 1, 1, 0, 0, 0, 0);
            RegistData(1026, 650001026, 1, 26, "gacha_1026", 2, 2, 0, 0, 0, 0);
            RegistData(1027, 650001027, 1, 27, "gacha_1027", 3, 3, 0, 0, 0, 0);
            RegistData(1028, 650001028, 1, 28, "gacha_1028", 4, 4, 0, 0, 0, 0);
            RegistData(1029, 650001029, 1, 29, "gacha_1029", 5, 5, 0, 0, 0, 0);
            RegistData(1030, 650001030, 1, 30, "gacha_1030", 1, 1, 0, 1, 0, 0);
            RegistData(1031, 650001031, 1, 31, "gacha_1031", 2, 2, 0, 1, 0, 0);
            RegistData(1032, 650001032, 1, 32, "gacha_1032", 3, 3, 0, 1, 0, 0);
            RegistData(1033, 650001033, 1, 33, "gacha_1033", 4, 4, 0, 1, 0, 0);
            RegistData(1034, 650001034, 1, 34, "gacha_1034", 5, 5, 0, 1, 0, 0);
            // From here some rows span grades instead of fixing one; for example, 1035 covers
            // grades 1 to 4 and 1036 covers 3 to 5.
            RegistData(1035, 650001035, 1, 35, "gacha_1035", 1, 4, 0, -1, -1, 0);
            RegistData(1036, 650001036, 1, 36, "gacha_1036", 3, 5, 0, -1, -1, 0);
            RegistData(1037, 650001037, 1, 37, "gacha_1037", 1, 3, 0, -1, -1, 0);
            // Row 1038 covers the whole 1 to 5 range for _equipType 15 before the single-grade run
            // 1039 to 1043 for the same type.
            RegistData(1038, 650001038, 1, 38, "gacha_1038", 1, 5, 15, -1, -1, 0);
            RegistData(1039, 650001039, 1, 39, "gacha_1039", 1, 1, 15, -1, -1, 0);
            RegistData(1040, 650001040, 1, 40, "gacha_1040", 2, 2, 15, -1, -1, 0);
            RegistData(1041, 650001041, 1, 41, "gacha_1041", 3, 3, 15, -1, -1, 0);
            RegistData(1042, 650001042, 1, 42, "gacha_1042", 4, 4, 15, -1, -1, 0);
            RegistData(1043, 650001043, 1, 43, "gacha_1043", 5, 5, 15, -1, -1, 0);
            RegistData(1044, 650001044, 1, 44, "gacha_1044", 1, 3, 15, -1, -1, 0);
            RegistData(1045, 650001045, 1, 45, "gacha_1045", 1, 4, 15, -1, -1, 0);
            RegistData(1046, 650001046, 1, 46, "gacha_1046", 3, 5, 15, -1, -1, 0);
            // The last five rows each span grades 4 to 5, one for each _equipType 11 to 14 and a
            // final one with _equipType 0.
            RegistData(1047, 650001047, 1, 47, "gacha_1047", 4, 5, 11, -1, -1, 0);
            RegistData(1048, 650001048, 1, 48, "gacha_1048", 4, 5, 12, -1, -1, 0);
            RegistData(1049, 650001049, 1, 49, "gacha_1049", 4, 5, 13, -1, -1, 0);
            RegistData(1050, 650001050, 1, 50, "gacha_1050", 4, 5, 14, -1, -1, 0);
            RegistData(1051, 650001051, 1, 51, "gacha_1051", 4, 5, 0, -1, -1, 0);
        }
    }
}
