/*
 * Describes one map table row as a plain field record. It has a constructor that sets every field
 * to a default and a constructor that copies each argument into its matching field.
 */
using System;

namespace GameAsset
{
    public class AssetMapData
    {
        public int ID;
        public int _code;
        public short _index;
        public int _mapType;
        public int _grade;
        public short _ambient;
        public short _sky;
        public short _skyEf;
        public int _fogColor;
        public int _signPost;
        /// <summary>
        /// This is the only reference-type field. The default constructor sets it to string.Empty,
        /// but the full constructor stores the argument as given, so passing null leaves it null.
        /// </summary>
        public String _resName;
        public int _monCode1;
        public int _monCode2;
        public int _bossCode;
        public int _flycode;

        /// <summary>
        /// Zeroes the numeric fields and sets _resName to an empty string. The full constructor
        /// runs this first through this().
        /// </summary>
        public AssetMapData()
            : base()
        {
           	this.ID = 0;
           	this._code = 0;
           	this._index = 0;
           	this._mapType = 0;
           	this._grade = 0;
           	this._ambient = 0;
           	this._sky = 0;
           	this._skyEf = 0;
           	this._fogColor = 0;
           	this._signPost = 0;
           	this._resName = string.Empty;
           	this._monCode1 = 0;
           	this._monCode2 = 0;
           	this._bossCode = 0;
           	this._flycode = 0;
        }

        /// <summary>
        /// The arguments follow field order one to one. If fields or parameters are reordered, both
        /// must change together so each value lands in the right field.
        /// </summary>
        public AssetMapData(int ID, int _code, short _index, int _mapType, int _grade, short _ambient, short _sky, short _skyEf, int _fogColor, int _signPost, String _resName, int _monCode1, int _monCode2, int _bossCode, int _flycode)
            : this()
        {
           	this.ID = ID;
           	this._code = _code;
           	this._index = _index;
           	this._mapType = _mapType;
           	this._grade = _grade;
           	this._ambient = _ambient;
           	this._sky = _sky;
           	this._skyEf = _skyEf;
           	this._fogColor = _fogColor;
           	this._signPost = _signPost;
           	this._resName = _resName;
           	this._monCode1 = _monCode1;
           	this._monCode2 = _monCode2;
           	this._bossCode = _bossCode;
           	this._flycode = _flycode;
        }

        ~AssetMapData()
        {
        }
    }
}
