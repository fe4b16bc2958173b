/*
 * Defines a fourteen-field material record and a helper that loads twenty-four default rows into
 * an AssetHelper<AssetGachaMeterial> table. RegistryDefaultData calls RegistData for each row, and
 * RegistData wraps the arguments in a new record and passes ID, _code and _index with it to the
 * inherited Add, returning its result. Every default row belongs to one _gachaCode, 680100000,
 * with _gachaIndex 1.
 */
namespace GameAsset
{
    /// <summary>
    /// All fields are public ints with no validation; _minCount and _maxCount are stored as given,
    /// with no check that the first does not exceed the second.
    /// </summary>
    public class AssetGachaMeterial
    {
        public int ID;
        public int _code;
        public int _gachaCode;
        public int _gachaIndex;
        public int _grade;
        public int _index;
        public int _rewardType;
        public int _itemCode;
        public int _minCount;
        public int _maxCount;
        public int _probability;
        public int _maxGrade;
        public int _goodsAmount;
        public int _goodsCount;
        public AssetGachaMeterial()
        {
            ID = 0;
            _code = 0;
            _gachaCode = 0;
            _gachaIndex = 0;
            _grade = 0;
            _index = 0;
            _rewardType = 0;
            _itemCode = 0;
            _minCount = 0;
            _maxCount = 0;
            _probability = 0;
            _maxGrade = 0;
            _goodsAmount = 0;
            _goodsCount = 0;
        }

        /// <summary>
        /// _index comes sixth here, after _grade, but RegistData forwards it to Add as the third
        /// key argument, so the position differs between the two calls.
        /// </summary>
        public AssetGachaMeterial(int ID, int _code, int _gachaCode, int _gachaIndex, int _grade, int _index, int _rewardType, int _itemCode, int _minCount, int _maxCount, int _probability, int _maxGrade, int _goodsAmount, int _goodsCount)
        {
            this.ID = ID;
            this._code = _code;
            this._gachaCode = _gachaCode;
            this._gachaIndex = _gachaIndex;
            this._grade = _grade;
            this._index = _index;
            this._rewardType = _rewardType;
            this._itemCode = _itemCode;
            this._minCount = _minCount;
            this._maxCount = _maxCount;
            this._probability = _probability;
            this._maxGrade = _maxGrade;
            this._goodsAmount = _goodsAmount;
            this._goodsCount = _goodsCount;
        }

        ~AssetGachaMeterial() {}
    }

    public class AssetGachaMeterial_Helper : AssetHelper<AssetGachaMeterial>
    {
        public AssetGachaMeterial_Helper() {}

        /// <summary>
        /// The key triple passed to Add is (ID, _code, _index), as in the other helpers; _gachaCode
        /// and _gachaIndex reach only the stored record.
        /// </summary>
        public bool RegistData(int ID, int _code, int _gachaCode, int _gachaIndex, int _grade, int _index, int _rewardType, int _itemCode, int _minCount, int _maxCount, int _probability, int _maxGrade, int _goodsAmount, int _goodsCount)
        {
            AssetGachaMeterial data = new AssetGachaMeterial(ID, _code, _gachaCode, _gachaIndex, _grade, _index, _rewardType, _itemCode, _minCount, _maxCount, _probability, _maxGrade, _goodsAmount, _goodsCount);
            return Add(ID, _code, _index, data);
        }

        /// <summary>
        /// Every row has ID equal to _code, _rewardType 20, _probability 250 and zero in _maxGrade,
        /// _goodsAmount and _goodsCount, while _index runs 0 to 23 in order. Since all twenty-four
        /// _probability values are equal, they add up to 6000.
        /// </summary>
        public override void RegistryDefaultData()
        {
            // The 680101xxx block holds sixteen rows in runs of four item codes per grade: grade 1
            // with counts 3 to 25, then grade 2 with 1 to 5, then grade 4.
            RegistData(680101001, 680101001, 680100000, 1, 1, 0, 20, 10001101, 3, 25, 250, 0, 0, 0);
            RegistData(680101002, 680101002, 680100000, 1, 1, 1, 20, 10001102, 3, 25, 250, 0, 0, 0);
            RegistData(680101003, 680101003, 680100000, 1, 1, 2, 20, 10001103, 3, 25, 250, 0, 0, 0);
            RegistData(680101004, 680101004, 680100000, 1, 1, 3, 20, 10001104, 3, 25, 250, 0, 0, 0);
            RegistData(680101005, 680101005, 680100000, 1, 2, 4, 20, 10001201, 1, 5, 250, 0, 0, 0);
            RegistData(680101006, 680101006, 680100000, 1, 2, 5, 20, 10001202, 1, 5, 250, 0, 0, 0);
            RegistData(680101007, 680101007, 680100000, 1, 2, 6, 20, 10001203, 1, 5, 250, 0, 0, 0);
            RegistData(680101008, 680101008, 680100000, 1, 2, 7, 20, 10001204, 1, 5, 250, 0, 0, 0);
            RegistData(680101009, 680101009, 680100000, 1, 4, 8, 20, 10001301, 1, 5, 250, 0, 0, 0);
            RegistData(680101010, 680101010, 680100000, 1, 4, 9, 20, 10001302, 1, 5, 250, 0, 0, 0);
            RegistData(680101011, 680101011, 680100000, 1, 4, 10, 20, 10001303, 1, 5, 250, 0, 0, 0);
            RegistData(680101012, 680101012, 680100000, 1, 4, 11, 20, 10001304, 1, 5, 250, 0, 0, 0);
            // Here _minCount and _maxCount are both 1, so the count range narrows to the single
            // value 1.
            RegistData(680101013, 680101013, 680100000, 1, 4, 12, 20, 10001401, 1, 1, 250, 0, 0, 0);
            RegistData(680101014, 680101014, 680100000, 1, 4, 13, 20, 10001402, 1, 1, 250, 0, 0, 0);
            RegistData(680101015, 680101015, 680100000, 1, 4, 14, 20, 10001403, 1, 1, 250, 0, 0, 0);
            RegistData(680101016, 680101016, 680100000, 1, 4, 15, 20, 10001404, 1, 1, 250, 0, 0, 0);
            // _grade does not rise with _index: this block uses grade 3 after rows of grade 4, and
            // the next block goes back to 2, so no code should rely on grades being sorted.
            RegistData(680102001, 680102001, 680100000, 1, 3, 16, 20, 10006101, 3, 10, 250, 0, 0, 0);
            RegistData(680102002, 680102002, 680100000, 1, 3, 17, 20, 10006102, 3, 10, 250, 0, 0, 0);
            RegistData(680102003, 680102003, 680100000, 1, 3, 18, 20, 10006103, 3, 10, 250, 0, 0, 0);
            RegistData(680102004, 680102004, 680100000, 1, 3, 19, 20, 10006104, 3, 10, 250, 0, 0, 0);
            RegistData(680103001, 680103001, 680100000, 1, 2, 20, 20, 10004101, 3, 10, 250, 0, 0, 0);
            RegistData(680103002, 680103002, 680100000, 1, 2, 21, 20, 10004102, 3, 10, 250, 0, 0, 0);
            RegistData(680103003, 680103003, 680100000, 1, 2, 22, 20, 10004103, 3, 10, 250, 0, 0, 0);
            RegistData(680103004, 680103004, 680100000, 1, 2, 23, 20, 10004104, 3, 10, 250, 0, 0, 0);
        }
    }
}
