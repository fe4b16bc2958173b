/*
 * Builds a 6-column grid of 30 flag buttons, 90 units apart, and records which one was clicked.
 * ChangeFlag hands that index to the Clan panel and closes this one. No unlock state is checked,
 * so any flag can be chosen.
 */
using UnityEngine;
using EvvafenStd;

public class UI_flagListClan : MonoBehaviour
{
	Transform flags;
	public GameObject bt_item;
    int selectIndex = -1;

    //테이블 만들기
    int maxColumns = 6;	
	int spacing = 90;	

	void Awake()
	{        
        flags = transform.GetChild(0); //Scroll View
        
        GameObject onParent = flags.gameObject;
        float centerX = spacing * maxColumns * 0.5f;
        // Five rows give centerY = 5*90*0.5 = 225.
        float centerY = ((30 / maxColumns)) * spacing * 0.5f;

        for (int i = 0; i < 30; i++)
        {
            Transform t = NGUITools.AddChild(onParent, bt_item).transform;            
            t.localPosition = new Vector3(-centerX + ((i % maxColumns) + 0.5f) * spacing, centerY - ((i / maxColumns) + 0.5f) * spacing, 0);
            t.GetComponent<ButtonHelper>().index = i;            

            EventDelegate.Add(t.GetComponent<UIButton>().onClick, SendMessageClick);
            UISprite img = t.GetChild(0).GetComponent<UISprite>();
            img.spriteName = "guild_flag" + i;
        }

	}

	void OnStartUI()
	{
	}
	
	void OnCloseUI()
	{		
	}
	
	void SendMessageClick()
	{  
		Transform t = UIButton.current.transform;        
		selectIndex = t.GetComponent<ButtonHelper>().index;        
		GameManager.Instance.SelectMark_RoundBox(t.GetChild(1).GetComponent<UISprite>());
        t.GetChild(2).gameObject.SetActive(false);
	}
		

    //For Script
	public void ChangeFlag()
	{
        // If no button was clicked, selectIndex is still -1 when passed to SetFlag.
        Transform clanTransform = UI_Control.Instance.GetScriptObj(eGUISetID.Clan);
        clanTransform.GetComponent<UI_Clan>().SetFlag(selectIndex);

        UI_Control.Instance.CloseUI(eGUISetID.FlagClan);
    }
}
