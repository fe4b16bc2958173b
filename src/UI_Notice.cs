using UnityEngine;

public class UI_Notice : MonoBehaviour {

	void Start ()
    {
        GameManager.Instance.SetNoticeDelete();
	}

    public void Delete()
    {
        GameManager.Instance.SetNoticeDelete();
        EvvafenStd.Singleton<UI_Control>.Instance.CloseUI(eGUISetID.Notice);
    }

	void OnClick () {
		
		UILabel noticeLabel =  base.transform.Find("txt_context").GetComponent<UILabel>();
		
		if(noticeLabel != null)
		{					
			//Here you check if the actuall hit was a link or not
			string hitURL = noticeLabel.GetUrlAtPosition(UICamera.lastHit.point);
			
			//If there is a url, we open that link!
			if (!string.IsNullOrEmpty(hitURL))
			{							
				Application.OpenURL(hitURL);	
			}
			
		}
	}
}
