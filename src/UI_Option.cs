/*
 * Options panel. On Awake it loads saved volumes, control sensitivity and toggle states into its
 * widgets, and it shows either the house or the stage button set depending on the current scene.
 * Slider and toggle handlers read NGUI's current widget, apply the value to a live audio, player,
 * UI or bullet object, and save it to prefs. Other buttons open sub-popups (account, language,
 * coupon, sign-up, contact) that CloseSubUI hides together, handle account linking and logout, and
 * leave for another scene. Opening the panel inside a game scene sets Time.timeScale to 0, and
 * closing it restores 1.
 */
using UnityEngine;
using EvvafenStd;
using TalvoLio;
using PrinoNia;

public class UI_Option : MonoBehaviour {

	/// <summary>
	/// Cached own transform; every Find in this class is relative to it.
	/// </summary>
	private Transform myTransform;
	
	// Use this for initialization
	void Awake ()
	{
		myTransform = base.transform;
				
		// Prefs
		float bgmVol = Crypto.GetPrefsFloat("volume_bgm", 0.5f);
		float sfxVol = Crypto.GetPrefsFloat("volume_sfx", 0.5f);
		float voiceVol = Crypto.GetPrefsFloat("volume_voice", 0.5f);
		float conSens = Crypto.GetPrefsFloat("controlSensitivity", 0.5f);
		int showDmg = Crypto.GetPrefsInt("show_damage", 0);
		
		myTransform.Find("bgm/Slider").GetComponent<UISlider>().value = bgmVol;
		myTransform.Find("sfx/Slider").GetComponent<UISlider>().value = sfxVol;
		myTransform.Find("voice/Slider").GetComponent<UISlider>().value = voiceVol;
		myTransform.Find("control/Slider").GetComponent<UISlider>().value = conSens;
		myTransform.Find("set_stage/damage/Toggle").GetComponent<UIToggle>().value = showDmg > 0 ? true : false;
								
		// crossHair and pushOn are kept in plain PlayerPrefs, not the Crypto ones. GetInt returns
		// 0 when unset, so both start off.
		int crossHair = PlayerPrefs.GetInt("crossHair");
		Transform toHouseBt = myTransform.Find("set_house");
		Transform toGameBt = myTransform.Find("set_stage");
		
		// The house gets the push toggle, coupon button and a moved user-info button. A game scene
		// gets the stage set with its crosshair toggle. A scene that is neither leaves both sets
		// as they were.
		if(SceneManager.Instance.IsHouse())
		{
			toHouseBt.gameObject.SetActive(true);
			toGameBt.gameObject.SetActive(false);

			toHouseBt.Find("pushAlarm").gameObject.SetActive(true);
			int pushOn = PlayerPrefs.GetInt("pushOn");
			toHouseBt.Find("pushAlarm/Toggle").GetComponent<UIToggle>().value = pushOn > 0 ? true : false;
			toHouseBt.Find("bt_coupon").gameObject.SetActive(true);
			toHouseBt.Find("bt_userInfo").localPosition = new Vector3(-125f, 120f, 0f);
		}
		else if(SceneManager.Instance.IsGame())
		{
			toGameBt.gameObject.SetActive(true);
			toHouseBt.gameObject.SetActive(false);
			myTransform.Find("set_stage/crossHair/Toggle").GetComponent<UIToggle>().value = crossHair > 0 ? true : false;
		}
		
		// RefreshLanguageIcon returns the sprite name for the current language.
		string lang = GameManager.Instance.RefreshLanguageIcon();
		myTransform.Find("language/icon_language").GetComponent<UISprite>().spriteName = lang;
	}

    /// <summary>
    /// Opening and closing go through UI_Control rather than toggling the object directly.
    /// </summary>
    public void StartUI()
    {
        //감마UI큐에 넣기
        UI_Control.Instance.StartUI(eGUISetID.OptionInfo);
    }

    public void CloseUI()
    {
        //감마UI큐에 빼기 
        UI_Control.Instance.CloseUI(eGUISetID.OptionInfo);
    }

	/// <summary>
	/// Pauses gameplay while the panel is open in a game scene, and hides any sub-popup left open
	/// from before.
	/// </summary>
	void OnStartOptionUI()
    {
        if (SceneManager.Instance.IsGame())
        {
            Time.timeScale = 0f;			
        }
	
		CloseSubUI();
	}
	
	/// <summary>
	/// Must run whenever the panel closes in a game scene, or play stays frozen at timeScale 0.
	/// </summary>
	void OnCloseOptionUI()
	{
		if(SceneManager.Instance.IsGame())
		{
			Time.timeScale = 1f;
		}
	}
	
	public void SetVolumeBGM()
	{
		// UIProgressBar.current is the slider that fired. The value is saved under the same key in
		// both Crypto prefs and plain PlayerPrefs, and Awake reads the Crypto copy.
		float value = UIProgressBar.current.value;
		// Expects a scene object named BGM that carries an AudioSource.
		GameObject.Find("BGM").GetComponent<AudioSource>().volume = UIProgressBar.current.value;
		Crypto.SetPrefsFloat("volume_bgm", value);
		PlayerPrefs.SetFloat("volume_bgm", value);
	}
	
	public void SetVolumeSFX()
	{
		float value = UIProgressBar.current.value;		
		// The sound-tagged object's Sound_manager applies the effect volume.
		GameObject.FindWithTag("sound").GetComponent<Sound_manager>().SetVolume(UIProgressBar.current.value);
		Crypto.SetPrefsFloat("volume_sfx", value);
		PlayerPrefs.SetFloat("volume_sfx", value);
	}
	
	public void SetVolumeVoice()
	{
		float value = UIProgressBar.current.value;		
		GameObject.FindWithTag("sound").GetComponent<Sound_manager>().SetVoiceVolume(UIProgressBar.current.value);
		Crypto.SetPrefsFloat("volume_voice", value);
		PlayerPrefs.SetFloat("volume_voice", value);
	}
	
	public void ControlSensitivity()
	{
		// Sensitivity is stored only in Crypto prefs.
		float value = UIProgressBar.current.value;
		Crypto.SetPrefsFloat("controlSensitivity", value);
		// DontRequireReceiver lets the message pass silently if the Player has no such method.
		GameObject.FindWithTag("Player").SendMessage("SetControlSensitivity", value, SendMessageOptions.DontRequireReceiver);
	}
	
	public void DamageOn()
	{
		bool on = UIToggle.current.value;
		int setOn = on ? 1 : 0;
		Crypto.SetPrefsInt("show_damage", setOn);		
		
		// The ui-tagged object is told whether to show damage numbers, and the choice is saved as
		// 1 or 0.
		GameObject.FindWithTag("ui").SendMessage("ShowDamageTxt", on, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Clears isContinue and signs out of the social service when a GameCenterManager exists. It
	/// then disconnects chat and clears clan chat text before GameManager.LogOut runs.
	/// </summary>
	public void LogOut()
	{
		PlayerPrefs.SetInt("isContinue", 0);
        GameCenterManager gamecenterObject = GameCenterManager.GetObject();
        if (gamecenterObject != null)
            gamecenterObject.SocialSignOut();

        TNetPacket<NetChat>.Instance.Disconnect();
		GameManager.Instance.ClearClanChatString();
		GameManager.Instance.LogOut();
	}

    public void AccountLink_Google()
    {
        Debug.Log("google link   !!!!!!!!!!!");
        // The link method is recorded on UserManager before the social sign-in starts.
        UserManager.Instance.m_AccountLink = (int)LoginMethod.EVVAFEN;
        GameCenterManager gamecenterObject = GameCenterManager.GetObject();
        if (gamecenterObject != null)
            gamecenterObject.SocialSignIn(true);
    }

    public void AccountLink_FaceBook()
    {
        Debug.Log("facebook   !!!!!!!!!!!");
        // Sends the player back to the Login scene.
        GameManager.Instance.MoveScene("Login");
    }

    public void AccountLink_Evvafen()
    {
        // Swaps the account popup for the sign-up form.
        myTransform.Find("set_popup_account").gameObject.SetActive(false);
        myTransform.Find("set_signUp").gameObject.SetActive(true);
    }

    public void AccountLink_Evvafen_Confirm()
    {
        Transform signUp = myTransform.Find("set_signUp");
        string userID = signUp.Find("set_input_id/bg_input").GetComponent<UIInput>().value;
        string passWD = signUp.Find("set_input_pw/bg_input").GetComponent<UIInput>().value;

        // Both id and password must be non-empty, or nothing happens. They are stored on
        // UserManager before the registration request is sent.
        if (!string.IsNullOrEmpty(userID) && !string.IsNullOrEmpty(passWD))
        {
            UserManager.Instance.SetAccountName(userID);
            UserManager.Instance.SetPassword(passWD);
            UserManager.Instance.m_AccountLink = (int)LoginMethod.EVVAFEN;
            TNetPacket<NetLogin>.Instance.AccountRegistAuth((int)LoginMethod.EVVAFEN, (int)LoginState.ACCOUNT_EMAIL, userID, passWD);
        }
    }

	/// <summary>
	/// Fills the account popup: the user number, the version from the GameSetup resource, terms
	/// buttons chosen by server, and either the link buttons or a current-account label chosen by
	/// AccountType.
	/// </summary>
	public void ShowAccountUI()
	{		
		Transform box = myTransform.Find("set_popup_account");
		Transform link = box.Find("set_link");
		Transform current = box.Find("set_logOut");
		
		string userNum = string.Empty;

		userNum = UserManager.Instance.UserId.ToString();

		box.Find("bt_contactCS2").gameObject.SetActive(false);
		box.Find("bt_LogOut").gameObject.SetActive(true);				
		box.Find("user Info/bt_userNum/num").GetComponent<UILabel>().text = userNum;

		// The Version field of the Script/GameSetup JSON text becomes the version label.
		string json = GameManager.Instance.GetResourceText("Script/GameSetup");			
		LitJson.JsonData data = LitJson.JsonMapper.ToObject(json);
		
		string vernum = data["Version"].ToString();			
		
		box.Find("user Info/num_version").GetComponent<UILabel>().text = vernum;
		
		switch(GameManager.Instance.GetServer())
        {            
            // China hides the terms buttons and leaves bt_zplay as the only link option; Korea
            // shows both terms buttons; every other server hides them.
            case Server.China:
				box.Find("bt_terms1").gameObject.SetActive(false);
				box.Find("bt_terms2").gameObject.SetActive(false);
				Transform bt_zplay = link.Find("bt_zplay");
				bt_zplay.gameObject.SetActive(true);				
				link.Find("bt_evvafen").gameObject.SetActive(false);
				link.Find("bt_gamecenter").gameObject.SetActive(false);
				link.Find("bt_google").gameObject.SetActive(false);
                break;
            case Server.Korea:
				box.Find("bt_terms1").gameObject.SetActive(true);
				box.Find("bt_terms2").gameObject.SetActive(true);					
                break;
            default:
				box.Find("bt_terms1").gameObject.SetActive(false);
				box.Find("bt_terms2").gameObject.SetActive(false);
                break;
		}
		// The popup is shown before the account-type switch, so a GUEST account returns with the
		// link and current sections left as they were.
		myTransform.Find("bt_back").gameObject.SetActive(true);
		box.gameObject.SetActive(true);

		switch (UserManager.Instance.AccountType)
        {
			case (int)LoginMethod.ZWAN:
				string acc = ZSDKManager.ZPlaySDK_IsVisitorOrUser();

                Debug.Log("ZPLAY User Type : " + acc);

				// A "visitor" result offers linking; any other result shows the user number as the
				// current account.
				if(acc == "visitor")
				{
					link.gameObject.SetActive(true);
					current.gameObject.SetActive(false);
				} else {
					link.gameObject.SetActive(false);
					current.gameObject.SetActive(true);
					
					current.Find("txt_currentInfo").GetComponent<UILabel>().text = userNum;
				}
				
				link.Find("bt_gamecenter").gameObject.SetActive(false);
				link.Find("bt_google").gameObject.SetActive(false);
				break;
			case (int)LoginMethod.GOOGLE:
				link.gameObject.SetActive(false);
				current.gameObject.SetActive(true);
				current.Find("txt_currentInfo").GetComponent<UILabel>().text = "Google";				
				break;
			case (int)LoginMethod.GAME_CENTER:
				link.gameObject.SetActive(false);
				current.gameObject.SetActive(true);
				current.Find("txt_currentInfo").GetComponent<UILabel>().text = "GameCenter";				
				break;
			case (int)LoginMethod.FACEBOOK:
				link.gameObject.SetActive(false);
				current.gameObject.SetActive(true);
				current.Find("txt_currentInfo").GetComponent<UILabel>().text = string.Format(Localization.Get("Current Account"), "Facebook");				
				break;
			case (int)LoginMethod.EVVAFEN:
				link.gameObject.SetActive(false);
				current.gameObject.SetActive(true);
				current.Find("txt_currentInfo").GetComponent<UILabel>().text = string.Format(Localization.Get("Current Account"), UserManager.Instance.AccountName);				
				break;
			// A SERVER account is offered linking, with only the bt_google button among the
			// platform buttons.
			case (int)LoginMethod.SERVER:
				link.gameObject.SetActive(true);				
				link.Find("bt_gamecenter").gameObject.SetActive(false);
				link.Find("bt_google").gameObject.SetActive(true);				
				current.gameObject.SetActive(false);
				break;
			case (int)LoginMethod.GUEST:				
				return;				
		}
	}

	public void ShowLanguageUI()
	{
		// 언어 팝업
		myTransform.Find ("bt_back").gameObject.SetActive(true);

		Transform box = myTransform.Find("set_popup_language");

		// The two chinese entries stay visible, but with their colliders disabled they cannot be
		// clicked.
		box.Find("chinese1").collider.enabled = false;
		box.Find("chinese2").collider.enabled = false;
		box.gameObject.SetActive(true);
	}

	public void ShowCouponUI()
	{
		Transform box = myTransform.Find("set_popup_coupon");

		// The coupon box is emptied each time the popup opens.
		box.Find("inputBox").GetComponent<UIInput>().value = string.Empty;
		myTransform.Find ("bt_back").gameObject.SetActive(true);
		box.gameObject.SetActive(true);
	}
	
	public void SendCouponKey()
	{
		Transform box = myTransform.Find("set_popup_coupon");

		var couponKey = box.Find("inputBox").GetComponent<UIInput>().value;

		// The box text is sent as entered, with no empty check.
		NetUser.ReqCouponUse(couponKey);
	}
	
	/// <summary>
	/// Hides the back button and all five sub-popups. Several callers run this first so that only
	/// one popup shows at a time.
	/// </summary>
	public void CloseSubUI()
	{
		myTransform.Find ("bt_back").gameObject.SetActive(false);
		myTransform.Find("set_popup_language").gameObject.SetActive(false);
		myTransform.Find("set_popup_account").gameObject.SetActive(false);
		myTransform.Find("set_popup_coupon").gameObject.SetActive(false);		
		myTransform.Find("set_signUp").gameObject.SetActive(false);
        myTransform.Find("set_popup_contact").gameObject.SetActive(false);
    }
	
	public void SupportChina()
	{
		ZSDKManager.ZPlaySDK_Conversion();
		CloseSubUI();
	}

	public void SupportChina2()
	{
		ZSDKManager.ZPlaySDK_UserCenterWDJ();
		CloseSubUI();
	}

	/// <summary>
	/// Korea, Singapore and the Philippines open a support page; China opens the in-game feedback
	/// popup instead; any other server does nothing, because url stays empty.
	/// </summary>
	public void SupportMail ()
	{
		string url = string.Empty;
		switch (GameManager.Instance.GetServer()) {
		case Server.Korea:
			url = "http://www.studio.example/#!contact/c24vq";
			break;
		case Server.China:
			UserFeedBack ();
			return;
		case Server.Singapore:		
		case Server.Philippines:
			url = "http://helpdesk.publisher.example";
			break;              
		}
		if (url != string.Empty)
			Application.OpenURL (url);
	}
	
	void UserFeedBack()
	{
		// Hides any other popup before showing the contact form with its txt_url child.
		CloseSubUI();
		myTransform.Find("bt_back").gameObject.SetActive(true);
		myTransform.Find("set_popup_contact").gameObject.SetActive(true);
		Transform obj = myTransform.Find("set_popup_contact");
		
		obj.Find("txt_url").gameObject.SetActive(true);
	}
	
	public void UserFeedBackFinish()
	{
		// The feedback text comes from the contact popup's first child. If that text is empty, the
		// popup stays open.
		string text = myTransform.Find("set_popup_contact").GetChild(0).GetComponent<UIInput>().value;
		if(!string.IsNullOrEmpty(text))
		{
			ZSDKManager.UserFeedBack(Localization.Get("ROGUELIFE "), text);
			CloseSubUI();
		}
	}

	public void SelectLanguage ()
	{
		// The button's ButtonHelper index is the language id passed to SetLanguage.
		int lang = UIButton.current.transform.GetComponent<ButtonHelper>().index;
        GameManager.Instance.SetLanguage(lang);

		string nextLang = GameManager.Instance.RefreshLanguageIcon();
		
		myTransform.Find("language/icon_language").GetComponent<UISprite>().spriteName = nextLang;
		
		CloseSubUI();
		
		// In the house, the player's name card and the building names are refreshed so they use
		// the new language.
		if(SceneManager.Instance.IsHouse())
		{
			GameObject.FindWithTag("Player").GetComponent<Cha_Control_House>().RefreshNameCard();
			
			GameObject.FindWithTag("ui").GetComponent<UI_House>().RefreshBuildIconName();
		}
	}
	
	public void ToHouse()
    {
		// A stage still in progress is recorded as failed before leaving.
		if (StageManager.Instance.GetPlayData().isStartGame)
        {
			StageManager.Instance.SetStageResult(false);			
		}
        UIOff();

        // Non-DEFENSE modes go through the Reward scene; DEFENSE goes straight to the House.
        if (StageManager.Instance.m_gameMode != (int)GameMode.DEFENSE)
        {
            GameManager.Instance.MoveScene("Reward");
        }
        else
        {
            GameManager.Instance.MoveScene("House");
        }
    }

	public void ToIntro()
	{				
		UIOff();
		GameManager.Instance.MoveScene("LogIn");
	}

	public void Quit()
	{					
		UIOff();		
		GameManager.Instance.ApplicationQuit();
	}
	
	/// <summary>
	/// Closes the panel only when UI_Control reports it open, so a second call does nothing.
	/// </summary>
	public void UIOff()
	{
		//UI가 켜져있으면 꺼주기
		if(UI_Control.Instance.IsOpenUI(eGUISetID.OptionInfo))
        {
            CloseUI();
        }
	}
	
	/// <summary>
	/// Turning the toggle off always cancels local notifications. The server is told only when the
	/// saved value changes. For example, with before 1 and toggled off, notifications are cancelled
	/// and SendRemovePushInfo runs; with before 0 and toggled off, only the cancel runs.
	/// </summary>
	public void PushToggle()
	{
		bool on = UIToggle.current.value;
		int setOn = on ? 1 : 0;                
                
        int before = PlayerPrefs.GetInt("pushOn");
		PlayerPrefs.SetInt("pushOn", setOn);
		if(!on)
		{
			Debug.Log("pushOff");
            UTNotifications.Manager.Instance.CancelAllNotifications();
            if (before != setOn)
            {
                GameManager.Instance.SendRemovePushInfo();
            }
            
		} else {
            if (before != setOn)
            {
			    GameManager.Instance.SendPushInfo();
            }
		}
	}
	
    /// <summary>
    /// Saved in plain PlayerPrefs, which Awake reads, and sent to the bulletManager-tagged object
    /// as BulletShadowOn.
    /// </summary>
    public void CrossHairToggle()
    {
		bool on = UIToggle.current.value;
		int setOn = on ? 1 : 0;
		
		PlayerPrefs.SetInt("crossHair", setOn);
		GameObject.FindWithTag("bulletManager").SendMessage("BulletShadowOn", on, SendMessageOptions.DontRequireReceiver);
    }
    
    
	public void Term1()
	{
		// The terms page path is appended to the account server URL returned by NetLogin.
		string url = TNetPacket<NetLogin>.Instance.GetAccountServerUrl () + "/Html/evvafen/terms/terms.html";
		Application.OpenURL (url);
	}
	
	public void Term2()
	{
		string url = TNetPacket<NetLogin>.Instance.GetAccountServerUrl () + "/Html/evvafen/terms/terms.html";
		Application.OpenURL (url);
	}
}
