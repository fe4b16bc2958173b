/*
 * Holds one shop reward row that points to a shop through _shopCode and carries the reward's
 * number, type, code and count.
 */
using System;

namespace GameAsset
{
    public class AssetShopReward
    {
        public AssetShopReward()
        {
            /// Default Constructor
            ID = 0;
            _code = 0;
            _shopCode = 0;
            _index = 0;
            _rewardNum = 0;
            _rewardType = 0;
            _rewardCode = 0;
            _rewardcount = 0;
        }

        /// <summary>
        /// _rewardNum and _rewardType are Int16, so an Int32 value needs an explicit cast before it
        /// can be passed here.
        /// </summary>
        public AssetShopReward( System.Int32 ID, System.Int32 _code, System.Int32 _shopCode, System.Int32 _index, System.Int16 _rewardNum, System.Int16 _rewardType, System.Int32 _rewardCode, System.Int32 _rewardcount )
        {
            this.ID = ID;
            this._code = _code;
            this._shopCode = _shopCode;
            this._index = _index;
            this._rewardNum = _rewardNum;
            this._rewardType = _rewardType;
            this._rewardCode = _rewardCode;
            this._rewardcount = _rewardcount;
        }

        ~AssetShopReward()
        {
        }


        public System.Int32 ID;
        public System.Int32 _code;
        /// <summary>
        /// _shopCode is a separate value from this row's own _code and ID.
        /// </summary>
        public System.Int32 _shopCode;
        public System.Int32 _index;
        public System.Int16 _rewardNum;
        public System.Int16 _rewardType;
        public System.Int32 _rewardCode;
        public System.Int32 _rewardcount;
    }
}
