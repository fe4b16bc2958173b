/*
 * Holds the settings for one popup: its GUI id, title, info, error and ability strings, a main
 * icon, flags for five action buttons, and a target transform. Each setter assigns exactly one
 * field, and all fields are public, so callers can also write them directly.
 */
using UnityEngine;

namespace TalvoLio
{
    public class BasePopupData
    {
        /// <summary>
        /// The defaults are None, empty strings, null references and every button flag off, so an
        /// untouched instance describes a blank popup.
        /// </summary>
        public eGUISetID _gui_id = eGUISetID.None;
        public string _title = string.Empty;
        public string _info = string.Empty;
        public string _error = string.Empty;
        /// <summary>
        /// No setter exists for this field; it changes only by direct assignment.
        /// </summary>
        public string _ability = string.Empty;
        public UISprite _mainIcon = null;
        public bool _onEquipBtn = false;
        public bool _onSellBtn = false;
        public bool _onUnEquipBtn = false;
        public bool _onCombineBtn = false;
        public bool _onUpgradeBtn = false;
        public Transform _transform = null;

        public void SetGuiID(eGUISetID gid)
        {
            _gui_id = gid;
        }

        public void SetTitle(string strTitle)
        {
            _title = strTitle;
        }

        public void SetInfo(string strInfo)
        {
            _info = strInfo;
        }

        public void SetError(string strError)
        {
            _error = strError;
        }

        public void SetMainIcon(UISprite sprMainIcon)
        {
            _mainIcon = sprMainIcon;
        }

        public void SetEquipBtn(bool on)
        {
            _onEquipBtn = on;
        }

        public void SetSellBtn(bool on)
        {
            _onSellBtn = on;
        }

        public void SetUnEquipBtn(bool on)
        {
            _onUnEquipBtn = on;
        }

        public void SetCombineBtn(bool on)
        {
            _onCombineBtn = on;
        }

        public void SetUpgradeBtn(bool on)
        {
            _onUpgradeBtn = on;
        }

        public void SetTransform(Transform pkTarget)
        {
            _transform = pkTarget;
        }
    }
}
