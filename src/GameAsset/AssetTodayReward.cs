/*
 * Holds one daily reward row: a day count, a reward type and code, a reward value and a separate
 * _vipValue.
 */
using System;

namespace GameAsset
{
    public class AssetTodayReward
    {
        public AssetTodayReward()
        {
            /// Default Constructor
            ID = 0;
            _code = 0;
            _index = 0;
            _dayCount = 0;
            _rewardType = 0;
            _rewardCode = 0;
            _rewardValue = 0;
            _vipValue = 0;
        }

        /// <summary>
        /// _index and _rewardType are Int16 while the other six parameters are Int32, so Int32
        /// values for those two need an explicit cast.
        /// </summary>
        public AssetTodayReward( System.Int32 ID, System.Int32 _code, System.Int16 _index, System.Int32 _dayCount, System.Int16 _rewardType, System.Int32 _rewardCode, System.Int32 _rewardValue, System.Int32 _vipValue )
        {
            this.ID = ID;
            this._code = _code;
            this._index = _index;
            this._dayCount = _dayCount;
            this._rewardType = _rewardType;
            this._rewardCode = _rewardCode;
            this._rewardValue = _rewardValue;
            this._vipValue = _vipValue;
        }

        ~AssetTodayReward()
        {
        }


        public System.Int32 ID;
        public System.Int32 _code;
        public System.Int16 _index;
        public System.Int32 _dayCount;
        public System.Int16 _rewardType;
        public System.Int32 _rewardCode;
        public System.Int32 _rewardValue;
        /// <summary>
        /// _vipValue is stored beside _rewardValue; this class does not combine the two.
        /// </summary>
        public System.Int32 _vipValue;
    }
}
