/*
 * Holds one stage definition row in twenty-four public fields: identifiers, map type and mode,
 * chapter and stage numbers, lock level and level, three map codes, a boss code, clear experience
 * and gold, reward code and grade, condition, sex and week types, three job types and _needHeart.
 * The default constructor zeroes every field, and the full constructor copies its arguments in the
 * declared order.
 */
using System;

namespace GameAsset
{
    public class AssetStageData
    {
        /// <summary>
        /// Every field starts at zero, so a default instance has all of its map, job and reward
        /// codes set to 0.
        /// </summary>
        public AssetStageData()
        {
            /// Default Constructor
            ID = 0;
            _code = 0;
            _index = 0;
            _mapType = 0;
            _mode = 0;
            _chapterNum = 0;
            _stageNum = 0;
            _lockLevel = 0;
            _level = 0;
            _mapCode1 = 0;
            _mapCode2 = 0;
            _mapCode3 = 0;
            _bossmonCode = 0;
            _clearExp = 0;
            _clearGold = 0;
            _rewardCode = 0;
            _rewardGrade = 0;
            _condType = 0;
            _sexType = 0;
            _weekType = 0;
            _jobType1 = 0;
            _jobType2 = 0;
            _jobType3 = 0;
            _needHeart = 0;
        }

        /// <summary>
        /// The twenty-four parameters are positional and mostly Int32, with a few Int16. Adjacent
        /// parameters of the same type, such as the three map codes or the three job types, can be
        /// swapped without a compile error.
        /// </summary>
        public AssetStageData( System.Int32 ID, System.Int32 _code, System.Int16 _index, System.Int32 _mapType, System.Int16 _mode, System.Int16 _chapterNum, System.Int16 _stageNum, System.Int32 _lockLevel, System.Int16 _level, System.Int32 _mapCode1, System.Int32 _mapCode2, System.Int32 _mapCode3, System.Int32 _bossmonCode, System.Int32 _clearExp, System.Int32 _clearGold, System.Int32 _rewardCode, System.Int32 _rewardGrade, System.Int32 _condType, System.Int32 _sexType, System.Int32 _weekType, System.Int32 _jobType1, System.Int32 _jobType2, System.Int32 _jobType3, System.Int32 _needHeart )
        {
            this.ID = ID;
            this._code = _code;
            this._index = _index;
            this._mapType = _mapType;
            this._mode = _mode;
            this._chapterNum = _chapterNum;
            this._stageNum = _stageNum;
            this._lockLevel = _lockLevel;
            this._level = _level;
            this._mapCode1 = _mapCode1;
            this._mapCode2 = _mapCode2;
            this._mapCode3 = _mapCode3;
            this._bossmonCode = _bossmonCode;
            this._clearExp = _clearExp;
            this._clearGold = _clearGold;
            this._rewardCode = _rewardCode;
            this._rewardGrade = _rewardGrade;
            this._condType = _condType;
            this._sexType = _sexType;
            this._weekType = _weekType;
            this._jobType1 = _jobType1;
            this._jobType2 = _jobType2;
            this._jobType3 = _jobType3;
            this._needHeart = _needHeart;
        }

        ~AssetStageData()
        {
        }


        public System.Int32 ID;
        public System.Int32 _code;
        /// <summary>
        /// _index, _mode, _chapterNum, _stageNum and _level are Int16 and hold at most 32767,
        /// unlike the Int32 fields around them.
        /// </summary>
        public System.Int16 _index;
        public System.Int32 _mapType;
        public System.Int16 _mode;
        public System.Int16 _chapterNum;
        public System.Int16 _stageNum;
        public System.Int32 _lockLevel;
        public System.Int16 _level;
        /// <summary>
        /// The three map codes sit in separate fields rather than a collection, so any code that
        /// reads all of them must name each one.
        /// </summary>
        public System.Int32 _mapCode1;
        public System.Int32 _mapCode2;
        public System.Int32 _mapCode3;
        public System.Int32 _bossmonCode;
        public System.Int32 _clearExp;
        public System.Int32 _clearGold;
        public System.Int32 _rewardCode;
        public System.Int32 _rewardGrade;
        public System.Int32 _condType;
        public System.Int32 _sexType;
        public System.Int32 _weekType;
        /// <summary>
        /// The three job types are likewise kept in separate fields.
        /// </summary>
        public System.Int32 _jobType1;
        public System.Int32 _jobType2;
        public System.Int32 _jobType3;
        public System.Int32 _needHeart;
    }
}
