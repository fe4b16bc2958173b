/*
 * Stores the settings and state flags for one UI entry, keyed by its GUI set id. The public fields
 * are read and written directly, and IsOpen and IsActive only report the stored flags.
 */
using UnityEngine;
using EvvafenStd;



public class BaseTwinUIData
{
    public eGUISetID Id;

    public eTwinUI_Type uiType;

    public Transform transUI;
    public Transform transScript;

    public eGUILayer layer;

    public string onFuncName;
    public string offFuncName;

    public bool bOpenUI;

    public bool bEnableBlur;

    public bool bActiveUI;

    /// <summary>
    /// The entry starts closed and inactive, with Scale type, layer None, no transforms, empty
    /// callback names and blur on. Callers fill in the rest.
    /// </summary>
    public BaseTwinUIData(eGUISetID ui_id)
    {
        Id = ui_id;
        uiType = eTwinUI_Type.Scale;

        transUI = null;
        transScript = null;

        layer = eGUILayer.None;

        onFuncName = string.Empty;
        offFuncName = string.Empty;

        bOpenUI = false;

        bEnableBlur = true;

        bActiveUI = false;
    }

    public bool IsOpen()
    {
        return bOpenUI;
    }

    public bool IsActive()
    {
        return bActiveUI;
    }

}
