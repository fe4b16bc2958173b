/*
 * Keeps a registry of UI windows keyed by eGUISetID and drives how they open and close. A window
 * is hidden when it is registered. StartUI closes the open windows on the same or a higher layer,
 * applies scene effects, shows the window and sends it its open message by name. The scene effects
 * are blur, the close button and sounds in the House scene, and disabling player control in the
 * Game scene. CloseUI reverses these steps, but it undoes the scene effects only once ltOpenUI,
 * which records the order windows were opened, is empty. ltWaitUI queues ids that StartWaitUI
 * later opens together.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class UI_Control : EvvafenStd.Singleton<UI_Control>
{
	/// <summary>
	/// All registered window records, searched by id through Find; RegistUI keeps this list from
	/// growing much past six entries by evicting closed windows.
	/// </summary>
	List<BaseTwinUIData> ltRegistUI;

    public List<eGUISetID> ltOpenUI { get; private set; } // 생성순서대로 저장.
    public List<eGUISetID> ltWaitUI { get; private set; } // ui열기를 기다리는 리스트.
	public bool bActiveBlur { get; private set; } // bUIBlur채우기.

    public UI_Control()
    {
        ltRegistUI = new List<BaseTwinUIData>();
        ltOpenUI = new List<eGUISetID>();
        ltWaitUI = new List<eGUISetID>();
    }

	public void ClearData()
	{
		ltRegistUI.Clear();

	    ltOpenUI.Clear();
	    ltWaitUI.Clear();
	}

#region RegistData

    /// <summary>
    /// Fills a record that starts closed, inactive and with blur enabled, then hides the window's
    /// GameObject. The window stays hidden even when the overload below refuses the record as a
    /// duplicate.
    /// </summary>
    public bool RegistUI(eGUISetID id, eTwinUI_Type uiType, eGUILayer layer, Transform transUI, Transform transScript, string onFuncName, string offFuncName)
    {
        BaseTwinUIData pData = new BaseTwinUIData(id);
        pData.Id = id;
        pData.uiType = uiType;
		pData.layer = layer;
        pData.transUI = transUI;
        pData.transScript = transScript;
        pData.onFuncName = onFuncName;
        pData.offFuncName = offFuncName;
        pData.bOpenUI = false;
		pData.bEnableBlur = true;
        pData.bActiveUI = false;

        transUI.gameObject.SetActive(false);

        bool bResult = RegistUI(pData);
        return bResult;
    }

    /// <summary>
    /// Refuses a second record for an id that is already registered, and refuses a record with no
    /// window transform.
    /// </summary>
    public bool RegistUI(BaseTwinUIData pNewUIData)
    {
        if (IsExist(pNewUIData.Id))
        {
            return false;
        }
        else if (pNewUIData.transUI == null)
        {
            return false;
        }

        ltRegistUI.Add(pNewUIData);
        // With more than six records, the first closed record after index 0 is destroyed and
        // dropped, except Popup_Detail. Index 0 is never evicted. Example: adding a seventh record
        // when records 1 and 3 are closed removes only record 1, which leaves six.
        if (ltRegistUI.Count > 6)
        {
            for (int i = 1; i < ltRegistUI.Count; ++i)
            {
                if (!ltRegistUI[i].IsOpen() && ltRegistUI[i].Id != eGUISetID.Popup_Detail)
                {
                    GameManager.Instance.DestroyObj(ltRegistUI[i].transUI.gameObject);
                    ltRegistUI.Remove(ltRegistUI[i]);
                    break;
                }
            }
        }
        return true;
    }
#endregion RegistData

    public bool IsOpenUI(eGUISetID targetId)
    {
        BaseTwinUIData pData = Find(targetId);
        if (pData == null)
            return false;

        return pData.IsOpen();
    }

	public bool SetBlur(eGUISetID targetId, bool bOn)
	{
		BaseTwinUIData pData = Find(targetId);
		if (pData == null)
			return false;

		pData.bEnableBlur = bOn;

		return true;
	}

	// 해당하는 UI를 연다.
    public bool StartUI(eGUISetID targetId)
    {
        BaseTwinUIData pUIData = Find(targetId);
        if (pUIData == null)
            return false;
        if (pUIData.transUI == null)
            return false;
        // When OnlyOpenUI returns a positive value that differs from the target's integer id,
        // Main1-layer windows are refused with a toast. Present, OptionInfo and Supporter are
        // exempt from this check.
        int num = GameManager.Instance.OnlyOpenUI();
        if (num > 0 && (int)targetId != num && targetId != eGUISetID.Present && targetId != eGUISetID.OptionInfo && pUIData.layer == eGUILayer.Main1 && targetId != eGUISetID.Supporter)
        {
            string text = Localization.Get("errorMsg_601");
            GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.TOAST, text, null, null, null, 0L);
            return false;
        }

        // Opening a window closes every other open window whose layer is equal to or above its
        // own; lower layers stay open. This is skipped when the target's layer value is zero.
        if (pUIData.layer > 0)
        {
            for (int i = 0; i < ltRegistUI.Count; ++i)
            {
                BaseTwinUIData pData = ltRegistUI[i];
                if (pData.Id == targetId)
                {
                    continue;
                }
                if (!pData.IsOpen())
                {
                    continue;
                }
                if (pData.layer < pUIData.layer)
                {
                    continue;
                }
                
				// CloseUI edits ltOpenUI, not ltRegistUI, so the index loop over the registry
				// stays valid.
				CloseUI(pData.Id);
            }
        }
        switch (EvvafenStd.Singleton<TalvoLio.SceneManager>.Instance.GetScene())
        {
        case TalvoLio.eSceneType.House:
            UI_House house = GameObject.FindWithTag("ui").GetComponent<UI_House>();

            // SetBlur can turn off bEnableBlur for a window, which skips the blur and black
            // background here.
            if (pUIData.bEnableBlur)
            {
				house.BlurOn(true);
				bActiveBlur = true;
				house.SetBg_black(true);
            }
            // This is checked before the target is added to ltOpenUI below, so the close button
            // and UnuseUIOff are applied only for the first window opened.
            if (ltOpenUI.Count == 0)
            {
                house.ShowCloseButton(true);
                house.UnuseUIOff(true);
            }

			house.PlaySound_open();
			break;
		case TalvoLio.eSceneType.Game:
			Cha_Control control = GameObject.FindWithTag("Player").GetComponent<Cha_Control>();
			if (control != null)
			{
				control.SetControlEnable(false);
			}
			break;
		}

		// UIPanel 에 사이즈에 맞게 수정기능 추가
		UIPanel panel = pUIData.transUI.GetComponent<UIPanel>();
		if (panel != null)
		{
			panel.transform.localScale = Vector3.one;
			panel.alpha = 1f;
		}

		// Re-opening a window that is already open skips the list bookkeeping, but the window is
		// still shown and the open message and scale tween are sent again.
		if (pUIData.bOpenUI == false)
		{
			pUIData.bOpenUI = true;

			// The Exists guard keeps ids unique in ltOpenUI, so CloseUI's single Remove is enough.
			if (ltOpenUI.Exists(item => item == pUIData.Id) == false)
			{
				ltOpenUI.Add(pUIData.Id);	
			}

			// A window that opens directly is taken off the wait queue, so StartWaitUI will not
			// open it a second time.
			if (IsExistWaitUI(targetId))
			{
				RemoveWaitUI(targetId);
			}
		}

		pUIData.transUI.gameObject.SetActive(true);

		// bActiveUI is set only for windows that have a script transform; windows without one stay
		// marked inactive while open.
		if (pUIData.transScript != null)
		{
			pUIData.bActiveUI = true;
		}

		if (pUIData.transScript != null && !string.IsNullOrEmpty(pUIData.onFuncName))
		{
			pUIData.transScript.SendMessage(pUIData.onFuncName, SendMessageOptions.DontRequireReceiver);
		}

		GameManager.Instance.ScaleTweenUI(pUIData.transUI);

        return true;
    }

	// 해당하는 UI를 종료시킨다. remove
	public bool CloseUI(eGUISetID targetId)
    {
		// Unknown ids and windows that are already closed return false before any state changes,
		// so a repeated close neither resends the close message nor replays the sound.
		BaseTwinUIData pData = Find(targetId);
		if (pData == null)
            return false;
        if (!pData.IsOpen())
            return false;

        pData.bOpenUI = false;
		pData.bActiveUI = false;

        ltOpenUI.Remove(targetId);
		if( pData.transScript != null && !string.IsNullOrEmpty( pData.offFuncName ) )
		{
			pData.transScript.SendMessage(pData.offFuncName, SendMessageOptions.DontRequireReceiver);
		}
		if(pData.transUI != null)
		{
			pData.transUI.gameObject.SetActive(false);
		}
		switch(EvvafenStd.Singleton<TalvoLio.SceneManager>.Instance.GetScene())
		{
		case TalvoLio.eSceneType.House:
			UI_House house = GameObject.FindWithTag("ui").GetComponent<UI_House>();

			// Blur, the black background and the close button are cleared only when the last open
			// window closes. Closing one of two windows leaves them on.
			if (ltOpenUI.Count <= 0)
			{
				house.BlurOn(false);
				house.ShowCloseButton(false);
				house.SetBg_black(false);
                house.UnuseUIOff(false);
				bActiveBlur = false;
			}

			house.PlaySound_close();
            break;

		case TalvoLio.eSceneType.Game:
			Cha_Control control = GameObject.FindWithTag("Player").GetComponent<Cha_Control>();
			if (control != null && ltOpenUI.Count <= 0)
			{
				// Control is re-enabled only when the last open window closes.
				control.SetControlEnable(true);
			}
			break;
		}

        return true;
    }

	// 해당 레이어의 UI를 종료시킨다.
    public void CloseLayerUI(eGUILayer eLayer)
    {
        // CloseUI never removes registry entries, so iterating by index while closing is sound.
        for (int i = 0; i < ltRegistUI.Count; ++i)
        {
            BaseTwinUIData pData = ltRegistUI[i];
            if (pData.layer != eLayer)
            {
                continue;
            }
            if (!pData.IsOpen())
            {
                continue;
            }
            CloseUI(pData.Id);
        }
    }

	public void CloseAllUI()
    {
        for (int i = 0; i < ltRegistUI.Count; ++i)
        {
            BaseTwinUIData pData = ltRegistUI[i];
            if (!pData.IsOpen())
            {
                continue;
            }
            CloseUI(pData.Id);
        }
    }


	// 마지막으로 열린 UI를 닫는다.
	public bool CloseLastUI()
	{
		// While Shop is open, its own Back handling is used instead of closing the top window. The
		// last entry of ltOpenUI is the most recently opened window.
		if(ltOpenUI.Count <= 0)
		{
			return false;
		}

        if (IsOpenUI(eGUISetID.Shop))
        {
            UI_Shop shop = GetScriptObj(eGUISetID.Shop).GetComponent<UI_Shop>();
            shop.Back();
            return true;
        }

		int nTargetidx = ltOpenUI.Count-1;
		eGUISetID closeUIId = ltOpenUI[nTargetidx];
		CloseUI(closeUIId);
        return true;
    }
	/// <summary>
	/// Closes the most recent window with no Shop check, and does nothing when no window is open.
	/// </summary>
	public void CloseLastUI_shop()
	{
		if(ltOpenUI.Count <= 0)
		{
			return;
		}
		int nTargetidx = ltOpenUI.Count-1;
		eGUISetID closeUIId = ltOpenUI[nTargetidx];
		CloseUI(closeUIId);
	}

	// UI를 닫고 리스트에서 뺀다.
    public bool RemoveUI(eGUISetID targetId)
    {
        BaseTwinUIData pData = Find(targetId);
        if (pData == null)
            return false;

        if (pData.IsOpen())
        {
            CloseUI(pData.Id);
        }

        bool bResult = ltRegistUI.Remove(pData);
        return bResult;
    }


	/// <summary>
	/// Unlike ClearData, this closes open windows, running their close messages and scene effects.
	/// It leaves ltWaitUI untouched.
	/// </summary>
	public void RemoveAll()
	{
		for( int i = 0; i < ltRegistUI.Count; i ++ )
		{
			BaseTwinUIData pData = ltRegistUI[i];
			if( pData.IsOpen() )
			{
				CloseUI(pData.Id);	
			}
		}
		ltRegistUI.Clear();

		ltOpenUI.Clear();
	}
    public bool IsExist(eGUISetID id)
    {
        return Find(id) != null;
    }

    public BaseTwinUIData Find(eGUISetID id)
    {
        BaseTwinUIData resultData = ltRegistUI.Find(item => item.Id == id);
        return resultData;
    }

    public int GetOpenUICount()
    {
        return ltOpenUI.Count;
    }

    public Transform GetUIObj(eGUISetID id)
    {
        BaseTwinUIData pData = Find(id);
        if (pData == null)
            return null;
        return pData.transUI;
    }

    public Transform GetScriptObj(eGUISetID id)
    {
        BaseTwinUIData pData = Find(id);
        if (pData == null)
            return null;
        return pData.transScript;
    }

    /// <summary>
    /// Closed windows always read as inactive, whatever bActiveUI holds.
    /// </summary>
    public bool GetActiveUI(eGUISetID id)
    {
        BaseTwinUIData pData = Find(id);
        if (pData == null)
            return false;
        if (!pData.IsOpen())
            return false;

        return pData.bActiveUI;
    }

    /// <summary>
    /// Only shows or hides an open window. Its open state, ltOpenUI, messages and scene effects are
    /// left unchanged.
    /// </summary>
    public bool SetActiveUI(eGUISetID id, bool bActive)
    {
        BaseTwinUIData pData = Find(id);
        if (pData == null)
            return false;

        if (!pData.IsOpen())
            return false;

        if (pData.transUI == null)
            return false;

        pData.bActiveUI = bActive;

        pData.transUI.gameObject.SetActive(bActive);

        return true;
    }

    /// <summary>
    /// Closed and window-less records are skipped through SetActiveUI's own checks.
    /// </summary>
    public void SetActiveAllUI(bool bActive)
    {
        for (int i = 0; i < ltRegistUI.Count; ++i)
        {
            BaseTwinUIData pData = ltRegistUI[i];

            SetActiveUI(pData.Id, bActive);
        } 
    }

    public bool IsExistWaitUI(eGUISetID id)
    {
        return ltWaitUI.Exists(gui_id => gui_id == id); 
    }

    /// <summary>
    /// Returns false if the id is already queued, so each id is queued at most once.
    /// </summary>
    public bool AddWaitUI(eGUISetID id)
    {
        if (IsExistWaitUI(id) == false)
        {
            ltWaitUI.Add(id);
            return true;
        }

        return false;
    }

    public bool StartWaitUI()
    {
        if (ltWaitUI.Count <= 0)
        {
            return false;
        }

        // Works on a copy because StartUI calls RemoveWaitUI, which would shift the indices of
        // ltWaitUI during the loop.
        List<eGUISetID> ltStartUI = new List<eGUISetID>(ltWaitUI);
        for (int i = 0; i < ltStartUI.Count; ++i)
        {
            eGUISetID id = ltStartUI[i];
            if (IsOpenUI(id))
            {
                continue;
            }

            StartUI(id);
        }

        // The whole queue is cleared, including ids that StartUI refused, so refused windows are
        // not retried.
        ltWaitUI.Clear();

        return true;
    }

    private bool RemoveWaitUI(eGUISetID id)
    {
        return ltWaitUI.Remove(id);
    }

	public void RefreshChattingChannel()
	{
		// Does nothing if Chatting is not registered, since GetScriptObj then returns null.
		// PrintMoveFailChannel below checks for this too.
		Transform window = GetScriptObj(eGUISetID.Chatting);
		if (window == null)
			return;
		UI_ConsoleWindow chat = window.GetComponent<UI_ConsoleWindow>();
		chat.RefreshChannelUI();
	}
	

	public void PrintMoveFailChannel()
	{
        // Returns quietly when no Chatting window is registered.
        var window = GetScriptObj(eGUISetID.Chatting);
		if (window != null)
		{
            window.GetComponent<UI_ConsoleWindow>().MoveFailChannel();
		}
    }
}
