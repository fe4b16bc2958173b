/*
 * Defines a seventeen-field reward record with ten numbered code slots; this file has no helper or
 * default rows for it, so instances come only from its two constructors.
 */
namespace GameAsset
{
    public class AssetGameReward
    {
        public int ID;
        public int _rewardCode;
        /// <summary>
        /// _index and _rewardType are short rather than int like the other fields, so each holds
        /// only -32768 to 32767.
        /// </summary>
        public short _index;
        public int _grade;
        public int _probability;
        public short _rewardType;
        public int _rewardValue;
        /// <summary>
        /// _code1 to _code10 are separate fields rather than an array, so code that reads them must
        /// name each slot; a slot left unset by the default constructor stays 0.
        /// </summary>
        public int _code1;
        public int _code2;
        public int _code3;
        public int _code4;
        public int _code5;
        public int _code6;
        public int _code7;
        public int _code8;
        public int _code9;
        public int _code10;

        public AssetGameReward()
        {
            ID = 0;
            _rewardCode = 0;
            _index = 0;
            _grade = 0;
            _probability = 0;
            _rewardType = 0;
            _rewardValue = 0;
            _code1 = 0;
            _code2 = 0;
            _code3 = 0;
            _code4 = 0;
            _code5 = 0;
            _code6 = 0;
            _code7 = 0;
            _code8 = 0;
            _code9 = 0;
            _code10 = 0;
        }

        /// <summary>
        /// Because two parameters are short, constant int arguments within short range convert
        /// implicitly, but an int variable needs an explicit (short) cast; an int local holding 5
        /// passed for _index will not compile without one.
        /// </summary>
        public AssetGameReward(int ID, int _rewardCode, short _index, int _grade, int _probability, short _rewardType, int _rewardValue, int _code1, int _code2, int _code3, int _code4, int _code5, int _code6, int _code7, int _code8, int _code9, int _code10)
        {
            this.ID = ID;
            this._rewardCode = _rewardCode;
            this._index = _index;
            this._grade = _grade;
            this._probability = _probability;
            this._rewardType = _rewardType;
            this._rewardValue = _rewardValue;
            this._code1 = _code1;
            this._code2 = _code2;
            this._code3 = _code3;
            this._code4 = _code4;
            this._code5 = _code5;
            this._code6 = _code6;
            this._code7 = _code7;
            this._code8 = _code8;
            this._code9 = _code9;
            this._code10 = _code10;
        }

        ~AssetGameReward() {}
    }
}
