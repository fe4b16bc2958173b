/*
 * Holds one equipment record as public fields covering identity, class limits, prices, four
 * ability codes, a resource name and flags. It has no behaviour beyond two constructors. One
 * constructor zeroes every field. The other copies all twenty-one arguments straight into the
 * matching fields.
 */
using System;

namespace GameAsset
{
    public class AssetEquipData
    {
        public int      ID;
        public int      _code;
        public int      _index;
        public short    _subindex;
        public short    _type;
        public short    _grade;
        /// <summary>
        /// Int32 is the same type as int, so these fields differ from their neighbours only in
        /// spelling.
        /// </summary>
        public Int32    _setType;
        public short    _sexType;
        public int      _jobType;
        public int      _jobLevel;
        public Int32    _magicStone;
        public int      _sellGold;
        public Int32    _buyCash;
        public Int32    _abilCode1;
        public Int32    _abilCode2;
        public Int32    _abilCode3;
        public Int32    _abilCode4;
        public string   _resName;
        public Int32    _startItem;
        public Int32    _rarity;
        public Int32    _eventType;

        /// <summary>
        /// Every numeric field starts at zero and _resName starts as an empty string, not null, so
        /// string calls on it do not need a null check.
        /// </summary>
        public AssetEquipData() {
            ID=0;
            _code = 0;      _index = 0; _subindex = 0;  _type = 0;  _grade = 0;     _setType = 0;
            _sexType = 0;       _jobType = 0;       _jobLevel = 0;  _magicStone = 0;
            _sellGold = 0;      _buyCash = 0;
            _abilCode1 = 0;     _abilCode2 = 0;      _abilCode3 = 0;     _abilCode4 = 0;
            _resName = string.Empty;
            _startItem = 0;
            _rarity = 0;
            _eventType = 0;
        }
        /// <summary>
        /// Parameter names match the field names, which is why each assignment needs this.
        /// Arguments are positional and many are adjacent ints or shorts, so an out-of-order call
        /// compiles but fills the wrong fields.
        /// </summary>
        public AssetEquipData( int ID, int _code, int _index, short _subindex, short _type, short _grade, Int32 _setType, short _sexType, int _jobType, int _jobLevel, Int32 _magicStone, 
                        int _sellGold, Int32 _buyCash, 
                        Int32 _abilCode1, Int32 _abilCode2, Int32 _abilCode3, Int32 _abilCode4, string _resName, Int32 _startItem, Int32 _rarity, Int32 _eventType )
        {
            this.ID = ID;
            this._code = _code;     this._index = _index;   this._subindex = _subindex;  this._type = _type;    this._grade = _grade;   this._setType = _setType;
            this._sexType = _sexType;       this._jobType = _jobType;       this._jobLevel = _jobLevel;     this._magicStone = _magicStone;
            this._sellGold = _sellGold;     this._buyCash = _buyCash;
            this._abilCode1 = _abilCode1;       this._abilCode2 = _abilCode2;       this._abilCode3 = _abilCode3;       this._abilCode4 = _abilCode4;
            this._resName = _resName;
            this._startItem = _startItem;
            this._rarity = _rarity;
            this._eventType = _eventType;
        }

        ~AssetEquipData() { }
    }
}//end namespace..
