/*
 * Turns background pattern 2 on and off with the banner. Skip stores popupEventShop = 1 in
 * PlayerPrefs and then closes the banner UI.
 */
using UnityEngine;

public class UI_Banner : MonoBehaviour
{
    void OnStartUI()
    {
        UI_House script_UI_House = GameObject.FindWithTag("ui").GetComponent<UI_House>();
        script_UI_House.SetBg_pattern(true, 2);
    }

    void OnCloseUI()
    {
        UI_House script_UI_House = GameObject.FindWithTag("ui").GetComponent<UI_House>();
        script_UI_House.SetBg_pattern(false, 2);
    }

    public void Skip()
    {
        PlayerPrefs.SetInt("popupEventShop", 1);
		EvvafenStd.Singleton<UI_Control>.Instance.CloseUI(eGUISetID.Banner);
    }
}
