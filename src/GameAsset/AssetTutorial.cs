/*
 * Holds one tutorial row: ID, code and index, conditions on stage number, guild level and
 * character count, an action, text and UI index, an _isStage value, a build id and a free-form
 * _etc string.
 */
using System;

namespace GameAsset
{
    public class AssetTutorial
    {
        /// <summary>
        /// _etc starts as string.Empty and every numeric field at zero.
        /// </summary>
        public AssetTutorial()
        {
            /// Default Constructor
            ID = 0;
            _code = 0;
            _index = 0;
            _con_stageNum = 0;
            _action = 0;
            _con_guildLv = 0;
            _text = 0;
            _uiIndex = 0;
            _isStage = 0;
            _con_chaCount = 0;
            _buildId = 0;
            _etc = string.Empty;
        }

        /// <summary>
        /// Eleven Int32 parameters come before the string _etc, and all of them bind by position.
        /// </summary>
        public AssetTutorial( System.Int32 ID, System.Int32 _code, System.Int32 _index, System.Int32 _con_stageNum, System.Int32 _action, System.Int32 _con_guildLv, System.Int32 _text, System.Int32 _uiIndex, System.Int32 _isStage, System.Int32 _con_chaCount, System.Int32 _buildId, System.String _etc )
        {
            this.ID = ID;
            this._code = _code;
            this._index = _index;
            this._con_stageNum = _con_stageNum;
            this._action = _action;
            this._con_guildLv = _con_guildLv;
            this._text = _text;
            this._uiIndex = _uiIndex;
            this._isStage = _isStage;
            this._con_chaCount = _con_chaCount;
            this._buildId = _buildId;
            this._etc = _etc;
        }

        ~AssetTutorial()
        {
        }


        public System.Int32 ID;
        public System.Int32 _code;
        public System.Int32 _index;
        public System.Int32 _con_stageNum;
        public System.Int32 _action;
        public System.Int32 _con_guildLv;
        public System.Int32 _text;
        public System.Int32 _uiIndex;
        /// <summary>
        /// _isStage is an Int32 rather than a bool, so it can hold any integer and not just 0 or 1.
        /// </summary>
        public System.Int32 _isStage;
        public System.Int32 _con_chaCount;
        public System.Int32 _buildId;
        public System.String _etc;
    }
}
