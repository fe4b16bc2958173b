/*
 * Holds one server parameter row as a string key and a string value, alongside its numeric ID,
 * code and index.
 */
using System;

namespace GameAsset
{
    public class AssetServerParam
    {
        /// <summary>
        /// Both strings start as string.Empty, so a default instance has no null key or value.
        /// </summary>
        public AssetServerParam()
        {
            /// Default Constructor
            ID = 0;
            _code = 0;
            _index = 0;
            _Key = string.Empty;
            _Value = string.Empty;
        }

        public AssetServerParam( System.Int32 ID, System.Int32 _code, System.Int32 _index, System.String _Key, System.String _Value )
        {
            this.ID = ID;
            this._code = _code;
            this._index = _index;
            this._Key = _Key;
            this._Value = _Value;
        }

        ~AssetServerParam()
        {
        }


        public System.Int32 ID;
        public System.Int32 _code;
        public System.Int32 _index;
        public System.String _Key;
        public System.String _Value;
    }
}
