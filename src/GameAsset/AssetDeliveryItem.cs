/*
 * A plain data record for a delivery item with fifteen public fields. The parameterless
 * constructor sets each field to zero or, for _sprName, an empty string. The full constructor
 * copies matching arguments in declaration order.
 */
using UnityEngine;
using System.Xml.Serialization;

namespace GameAsset
{
    /// <summary>
    /// The fields are public and unchecked, so this class only carries values and applies no rules
    /// to them.
    /// </summary>
    public class AssetDeliveryItem
    {
        public int ID;
        public int _code;
        public short _index;
        public short _type;
        public short _grade;
        public short _lifeType;
        public string _sprName;
        public int _coin;
        public int _cash;
        public short _max;
        public short _point;
        public int _limitExp;
        public int _rewardType;
        public int _rewardCode;
        public int _rewardCount;

        /// <summary>
        /// _sprName starts as an empty string rather than null, so a record built here never has a
        /// null sprite name.
        /// </summary>
        public AssetDeliveryItem()
        {
            ID = 0;
            _code = 0;
            _index = 0;
            _type = 0;
            _grade = 0;
            _lifeType = 0;
            _sprName = string.Empty;
            _coin = 0;
            _cash = 0;
            _max = 0;
            _point = 0;
            _limitExp = 0;
            _rewardType = 0;
            _rewardCode = 0;
            _rewardCount = 0;
        }

        /// <summary>
        /// Each argument goes into the field of the same name, in declaration order. _sprName is
        /// stored as passed, so a null argument stays null.
        /// </summary>
        public AssetDeliveryItem(int ID, int _code, short _index, short _type, short _grade, short _lifeType, string _sprName, int _coin, int _cash, short _max, short _point, int _limitExp, int _rewardType, int _rewardCode, int _rewardCount)
        {
            this.ID = ID;
            this._code = _code;
            this._index = _index;
            this._type = _type;
            this._grade = _grade;
            this._lifeType = _lifeType;
            this._sprName = _sprName;
            this._coin = _coin;
            this._cash = _cash;
            this._max = _max;
            this._point = _point;
            this._limitExp = _limitExp;
            this._rewardType = _rewardType;
            this._rewardCode = _rewardCode;
            this._rewardCount = _rewardCount;
        }

        ~AssetDeliveryItem()
        {
        }
    }
}
