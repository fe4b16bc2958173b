/*
 * Holds one story row: ID, code, _index and _subIndex, a _cha number and an _imgName string, plus
 * the display values _emotion, _lookX, _txtPosX, _txtBG, _duration, _chaPosX, _fontSize and
 * _motion.
 */
using System;

namespace GameAsset
{
    public class AssetStory
    {
        /// <summary>
        /// _imgName starts as string.Empty and every other field at zero, so a default instance has
        /// no null string.
        /// </summary>
        public AssetStory()
        {
            /// Default Constructor
            ID = 0;
            _code = 0;
            _index = 0;
            _subIndex = 0;
            _cha = 0;
            _imgName = string.Empty;
            _emotion = 0;
            _lookX = 0;
            _txtPosX = 0;
            _txtBG = 0;
            _duration = 0;
            _chaPosX = 0;
            _fontSize = 0;
            _motion = 0;
        }

        /// <summary>
        /// _imgName is the only string parameter and comes sixth of fourteen; the other thirteen
        /// are Int32 and bound by position.
        /// </summary>
        public AssetStory( System.Int32 ID, System.Int32 _code, System.Int32 _index, System.Int32 _subIndex, System.Int32 _cha, System.String _imgName, System.Int32 _emotion, System.Int32 _lookX, System.Int32 _txtPosX, System.Int32 _txtBG, System.Int32 _duration, System.Int32 _chaPosX, System.Int32 _fontSize, System.Int32 _motion )
        {
            this.ID = ID;
            this._code = _code;
            this._index = _index;
            this._subIndex = _subIndex;
            this._cha = _cha;
            this._imgName = _imgName;
            this._emotion = _emotion;
            this._lookX = _lookX;
            this._txtPosX = _txtPosX;
            this._txtBG = _txtBG;
            this._duration = _duration;
            this._chaPosX = _chaPosX;
            this._fontSize = _fontSize;
            this._motion = _motion;
        }

        ~AssetStory()
        {
        }


        public System.Int32 ID;
        public System.Int32 _code;
        public System.Int32 _index;
        public System.Int32 _subIndex;
        public System.Int32 _cha;
        public System.String _imgName;
        public System.Int32 _emotion;
        public System.Int32 _lookX;
        public System.Int32 _txtPosX;
        public System.Int32 _txtBG;
        public System.Int32 _duration;
        public System.Int32 _chaPosX;
        public System.Int32 _fontSize;
        public System.Int32 _motion;
    }
}
