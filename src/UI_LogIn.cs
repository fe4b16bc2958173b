/*
 * Drives the login scene from launch to account login. On the first run (isContinue 0), Start
 * picks the UI language and, for Korean, shows two terms panels whose toggles must both be on;
 * otherwise, or once both are on, ServerCheck fixes the server and market name and starts
 * VersionCheck. VersionCheck compares the bundled GameSetup version with the server's Version.html
 * and then blocks service, asks for an update, or goes to CheckPush. After a one-time push
 * question, StartLogIn restores saved credentials and either auto-authenticates or shows the start
 * menu. The public methods are button and network callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TalvoLio;
using PrinoNia;
using LitJson;
using UnityEngine;

public class UI_LogIn : MonoBehaviour
{
	/// <summary>
	/// Number of server buttons built in the picker; each index i is cast to the Server enum for
	/// its label and icon.
	/// </summary>
	private const int MAXNATION = 6;

	public UIInput id;
	public UIInput pw;
	/// <summary>
	/// Read from PlayerPrefs in Start; 0 selects the first-run terms path, and VersionCheck stores
	/// 1.
	/// </summary>
	private int isContinue = 0;
	public Transform bg_nickname;
	public Transform bt_delete;
	public Transform set_terms;
	public Transform mark_useGrade;
	public Transform storeEvent;
	public Transform coreEvent;
	public Transform ef_twirl;
	public Transform set_server;
	public GameObject bt_server;
	public UILabel copyright;
	public Transform ci;
	public GameObject txt_versionCheck;
	public Transform loginbox;
	public GameObject bt_channel;
	public Transform set_channel;
	public Transform bt_language;
	public Transform set_language;

	/// <summary>
	/// Agreement state of the two terms toggles; CheckAllTerm moves on only when both are true.
	/// </summary>
	private bool[] terms = new bool[2];
	/// <summary>
	/// StartLogIn fills the first two slots with loginbox children, the start page and the sign-up
	/// page, which SetMenu switches between.
	/// </summary>
	private Transform[] menus = new Transform[3];
	private int menuIndex = 0;
	private string packageName = string.Empty;
	/// <summary>
	/// -1 means no server is chosen; SetServerConfirm will not proceed while it is -1.
	/// </summary>
	private int serverIndex = -1;
	public UIInput nickname;
	/// <summary>
	/// Once VersionCheck sets timeStart, Update adds elapsed seconds to duration.
	/// </summary>
	private bool timeStart = false;
	private float duration = 0;
	private string downLoadUrl = string.Empty;
	private static Dictionary<string, int> opponentCostume = null;
	private static Dictionary<string, int> charm = null;

	/// <summary>
	/// Keeps the use-grade mark visible for three seconds, then fades its UIPanel out through
	/// GameManager.
	/// </summary>
	private IEnumerator DisableMark()
	{
		yield return new WaitForSeconds (3.0f);
		GameManager.Instance.PanelFadeOut (this.mark_useGrade.GetComponent<UIPanel> ());
	}
	
	void Awake()
	{
		// The mark is optional and fades only if it starts active in the hierarchy.
		if (mark_useGrade != null)
		{
			if (mark_useGrade.gameObject.activeInHierarchy)
			{
				StartCoroutine (DisableMark());
			}
		}
	}
	
	void Start()
	{
		// Resets the stored previous game mode to NONE each time this scene starts.
		PlayerPrefs.SetInt("prevGameMode", (int)eGameModeType.NONE );
		
		Instantiate(storeEvent);
		Instantiate(coreEvent);
		
		this.isContinue = PlayerPrefs.GetInt("isContinue");
		// The terms path runs only while the stored isContinue is still 0.
		if(isContinue == 0)
		{
			TextAsset txtA = null;
			TextAsset txtB = null;
			
			InitLanguage();
			
			// Only Korean has terms texts; for any other language txtA and txtB stay null and the
			// flow goes straight to ServerCheck.
			switch(Localization.language)
			{
			case "Korean":
				txtA = Resources.Load("Script/terms1") as TextAsset;
				txtB = Resources.Load("Script/terms2") as TextAsset;
				break;
			}
			
			if(txtA != null && txtB != null && set_terms != null)
			{
				set_terms.gameObject.SetActive(true);
				
				EventDelegate.Add(set_terms.Find("section1/toggle").GetComponent<UIToggle>().onChange, CheckTerm1);
				EventDelegate.Add(set_terms.Find("section2/toggle").GetComponent<UIToggle>().onChange, CheckTerm2);
				
				// Splitting on both CRLF and LF gives one entry per line whatever line ending the
				// asset uses; blank lines stay as empty entries.
				string[] tempT = txtA.text.Split(new string[] {"\r\n", "\n"}, StringSplitOptions.None);
				string[] tempC = txtB.text.Split(new string[] {"\r\n", "\n"}, StringSplitOptions.None);
				
				UITextList listT = set_terms.Find("section1/textList").GetComponent<UITextList>();
				UITextList listC = set_terms.Find("section2/textList").GetComponent<UITextList>();
				
				// AddTxtList adds one line per frame, so the two lists fill side by side over
				// several frames.
				StartCoroutine(AddTxtList(listT, tempT));
				StartCoroutine(AddTxtList(listC, tempC));
			}
			else
			{
				this.ServerCheck(false);
			}
			
			PlayerPrefs.SetInt("review", 0);
		}
		else
		{
			this.ServerCheck(false);
		}
		
		string iconName = GameManager.Instance.RefreshLanguageIcon();
		bt_language.Find("icon_language").GetComponent<UISprite>().spriteName = iconName;
		
		if (Localization.language == "Korean")
		{
			ci.renderer.material.mainTextureOffset = Vector2.zero;
			ci.GetComponent<TweenScale>().to = new Vector3(180.0f, 90.0f, 1.0f);
		}
		
		this.copyright.text = "Copyright ⓒ EVVAFEN. All rights reserved.";
	}

	private void InitLanguage()
	{
		// Maps the device language to a localization name; Indonesian and every unlisted language
		// fall back to English.
		switch (Application.systemLanguage)
		{
		case SystemLanguage.Korean:
			Localization.language = "Korean";
			break;
		case SystemLanguage.Japanese:
			Localization.language = "Japanese";
			break;
		case SystemLanguage.English:
			Localization.language = "English";
			break;
		case SystemLanguage.Indonesian:
			Localization.language = "English";
			break;
		default:
			Localization.language = "English";
			break;
		}
	}

	private IEnumerator AddTxtList(UITextList _list, string[] _txt)
	{
		for(int i=0; i<_txt.Length; i++) {
			_list.Add(_txt[i]);
			yield return null;
		}
	}

	/** 약관 동의 체크 **/
	public void CheckTerm1()
	{
		// UIToggle.current is the toggle raising onChange, so its value is that toggle's new
		// state.
		this.terms[0] = UIToggle.current.value;
		this.CheckAllTerm();
	}

	public void CheckTerm2()
	{
		this.terms[1] = UIToggle.current.value;
		this.CheckAllTerm();
	}

	private void CheckAllTerm()
	{
		// Returns while any term is unchecked; only the call that finds both true removes the
		// panel and continues.
		for(int i=0; i<2; i++) {
			if(!this.terms[i]) {
				return;
			}
		}
		
		if(this.set_terms != null)
		{
			UnityEngine.Object.Destroy(this.set_terms.gameObject);
		}
		
		this.ServerCheck(false);
	}

	private IEnumerator Quit()
	{
		yield return new WaitForSeconds (1.5f);
		this.QuitNow();
	}

	/// <summary>
	/// Joins the dot-separated parts into one integer, e.g. "1.2.10" becomes 1210; the result is
	/// only logged, and a non-numeric part makes Convert.ToInt32 throw.
	/// </summary>
	private int VersionInt(string _str)
	{
		string[] verArr = _str.Split('.');
		string temp = string.Empty;
		for(int i=0; i<verArr.Length; i++) {
			temp += verArr[i];
		}
		
		return Convert.ToInt32(temp);
	}

	/// <summary>
	/// Compares part by part as numbers, padding the shorter version with zeros: "1.2" vs "1.2.0"
	/// gives 0, and "1.10" vs "1.9" gives 1 because 10 &gt; 9.
	/// </summary>
	private int CompareVersion(string _a, string _b)
	{
		string[] a = _a.Split('.');
		string[] b = _b.Split('.');
		for(int i=0; i<Math.Max(a.Length, b.Length); i++) {
			int x = i < a.Length ? Convert.ToInt32(a[i]) : 0;
			int y = i < b.Length ? Convert.ToInt32(b[i]) : 0;
			if(x != y) return x.CompareTo(y);
		}
		return 0;
	}

	private IEnumerator VersionCheck()
	{
		TNetPacket<NetLogin>.Instance.ReqLoginChannelList(0);

		// From here on, later launches skip the terms path in Start.
		PlayerPrefs.SetInt("isContinue", 1);
		string versionCheckUrl = TNetPacket<NetLogin>.Instance.GetAccountServerUrl();
		Debug.Log(versionCheckUrl);
		// The time-based query string makes the request URL differ between calls, so a cached
		// Version.html is not reused.
		WWW www = new WWW(versionCheckUrl + "/Version.html?t=" + DateTime.Now.ToString("ddHHmmss"));
		
		// The local version and package name come from the bundled GameSetup JSON; OpenDownLoadUrl
		// later uses the package name for the store link.
		string jsonString = GameManager.Instance.GetResourceText("Script/GameSetup");
		JsonData jsonData = JsonMapper.ToObject(jsonString);
		
		string myVersion = jsonData["Version"].ToString();
		packageName = jsonData["PackageName"].ToString();
		
		GameManager.Instance.SetPackageName(packageName);
		
		HiNetSetup.SetVersion( myVersion );
		
		txt_versionCheck.GetComponent<UILabel>().text = Localization.Get("version check") + " " + myVersion;
		txt_versionCheck.SetActive(true);
		timeStart = true;
		yield return www;
		// On a network error the confirm popup calls ServerCheckForce, which reruns ServerCheck
		// with _forceOn true.
		if (!string.IsNullOrEmpty(www.error)) {
			GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.CONFIRM, Localization.Get("errorMsg_905"), ServerCheckForce);
		}
		else if (www.isDone) {
			txt_versionCheck.SetActive(false);
			JsonData jsonData_server = JsonMapper.ToObject(www.text);
			string minVersion = string.Empty;
			minVersion = jsonData_server["MinVersion"].ToString();
			string service = jsonData_server["Service"].ToString();
			string notice = jsonData_server["Notice"].ToString();
			string banner = jsonData_server["Banner_on"].ToString();
			GameManager.Instance.SetBannerOn(banner == "true");

			int minVersion_int = VersionInt(minVersion);
			int myVersion_int = VersionInt(myVersion);
			// An optional Login_IP from the server replaces the account server URL for later
			// requests.
			if (jsonData_server.IsExistKey("Login_IP"))
			{
				string loginServerIP = jsonData_server["Login_IP"].ToString();
				if (!string.IsNullOrEmpty(loginServerIP))
				{
					TNetPacket<NetLogin>.Instance.SetAccountServerUrl(loginServerIP);
				}
			}
			
			Debug.Log(minVersion_int);
			Debug.Log(myVersion_int);
			
			// Service "0" shows the server's notice and quits on confirm; otherwise a version at
			// or above MinVersion goes to CheckPush, and an older one offers the store page.
			if (service == "0") {
				GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.CONFIRM, notice, QuitNow, null, null, 0);
			} else if(CompareVersion(myVersion, minVersion) >= 0)
			{
				CheckPush();
			}
			else
			{
				GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.CONFIRM, Localization.Get("confirm_download_newVersion") + "\nnew : " + minVersion, OpenDownLoadUrl);
			}
		}

	}

	/// <summary>
	/// Opens the Android market page for the GameSetup package name, then quits the application.
	/// </summary>
	private void OpenDownLoadUrl()
	{
		string urlStr = string.Empty;
		int ServiceType = UserManager.Instance.GetServiceType();

		urlStr = "market://details?id=" + packageName;

		if (urlStr != string.Empty)
		{
			Application.OpenURL(urlStr);
		}
		QuitNow();
	}


	public void QuitNow()
	{
		Application.Quit();
	}

	private void CheckPush()
	{
		// The question is asked only while no pushOn key exists; either answer stores 1 or 0 and
		// reruns ServerCheck, so the next VersionCheck pass reaches StartLogIn.
		if (!PlayerPrefs.HasKey("pushOn"))
		{
			GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.YESNO, Localization.Get("AcceptPushAlarm"), AceptPush, DenyPush);
		}
		else
		{
			StartLogIn();
		}
	}

	private void AceptPush()
	{
		PlayerPrefs.SetInt("pushOn", 1);
		this.ServerCheck(false);
	}

	private void DenyPush()
	{
		PlayerPrefs.SetInt("pushOn", 0);
		this.ServerCheck(false);
	}

	public void ServerCheckForce()
	{
		ServerCheck(true);
	}

	/// <summary>
	/// Hides every loginbox child and sets the server and market name. It then either starts
	/// VersionCheck or builds and shows the server picker and returns, leaving SetServerConfirm to
	/// start VersionCheck.
	/// </summary>
	private void ServerCheck(bool _forceOn)
	{
		for(int i=0; i<loginbox.childCount; i++)
		{
			loginbox.GetChild(i).gameObject.SetActive(false);
		}

		this.serverIndex = PlayerPrefs.GetInt("Server", -1);
		string gameType = string.Empty;
		this.serverIndex = 3;
		GameManager.Instance.SetServer(this.serverIndex);
		PlayerPrefs.SetInt("Server", this.serverIndex);

		loginbox.Find("set_start/bt_server").gameObject.SetActive(false);
		
		gameType = "PLI";

		string osType = string.Empty;
		osType = "_aos_";

		// The market name is the game type followed by the OS tag, here "PLI_aos_".
		TNetPacket<NetLogin>.Instance.SetMarketName(gameType + osType);

		if (this.serverIndex == -1 || _forceOn) {
			if (gameType == "KOR") {
				if (this.serverIndex == -1) {
					// Guesses the server from the country code; unlisted countries leave
					// serverIndex at -1.
					string country = GameManager.Instance.GetCountryCode();
					switch (country) {
					case "kr":
						this.serverIndex = (int)Server.Korea;
						break;
					case "sg":
						this.serverIndex = (int)Server.Singapore;
						break;
					case "ph":
						this.serverIndex = (int)Server.Philippines;
						break;
					case "jp":
						this.serverIndex = (int)Server.Japan;
						break;
					case "id":
						this.serverIndex = (int)Server.Indonesia;
						break;
					}
				}
				
				this.set_server.gameObject.SetActive(true);
				
				GameObject grid_server = this.set_server.GetChild(0).gameObject;
				// Buttons are built only while the grid is empty; reopening the picker reuses them
				// and only refreshes the highlight.
				if (this.set_server.GetChild(0).childCount == 0) {
					for (int i = 0; i < MAXNATION; i++) {
						Transform cop = NGUITools.AddChild(grid_server, bt_server).transform;
						
						cop.localPosition = GameManager.Instance.SetIconArrayPosXY(MAXNATION, 2, i, 316, 96);
						EventDelegate.Add(cop.GetComponent<UIButton>().onClick, SetServer);
						// ButtonHelper.index carries i so SetServer can tell which server was
						// clicked.
						cop.GetComponent<ButtonHelper>().index = i;
						cop.GetChild(1).GetComponent<UILabel>().text = Localization.Get("sv_" + ((Server)i).ToString());
						string spr = string.Empty;
						switch ((Server)i) {
						case Server.Global:
							spr = "icon_glb";
							break;
						case Server.Korea:
							spr = "icon_kr";
							break;
						case Server.Japan:
							spr = "icon_jp";
							break;
						case Server.Singapore:
							spr = "icon_sg";
							break;
						case Server.Philippines:
							cop.collider.enabled = true;
							spr = "icon_ph";
							break;
						case Server.Indonesia:
							spr = "icon_in";
							break;
						}
					
						cop.GetChild(1).GetChild(0).GetComponent<UISprite>().spriteName = spr;
					}
				}
				
				// Child 0 of each button is its selection effect; only the button at serverIndex
				// has it on.
				for (int i = 0; i < MAXNATION; i++) {
					Transform ef = set_server.GetChild(0).GetChild(i).GetChild(0);
					if (i == serverIndex)
						ef.gameObject.SetActive(true);
					else
						ef.gameObject.SetActive(false);
				}
				return;
			}
		}

		GameManager.Instance.SetServer(this.serverIndex);
		StartCoroutine(VersionCheck());
	}

	public void SetServer()
	{
		// Records the clicked button's index and moves the highlight; nothing is saved until
		// SetServerConfirm.
		this.serverIndex = UIButton.current.GetComponent<ButtonHelper>().index;
		
		for (int i = 0; i < MAXNATION; i++) {
			Transform ef = set_server.GetChild(0).GetChild(i).GetChild(0);
			if (i == serverIndex)
				ef.gameObject.SetActive(true);
			else
				ef.gameObject.SetActive(false);
		}
	}
	
	public void SetServerConfirm()
	{
		if (serverIndex == -1)
			return;
		GameManager.Instance.SetServer(this.serverIndex);
		PlayerPrefs.SetInt("Server", this.serverIndex);
		set_server.gameObject.SetActive(false);
		StartCoroutine(VersionCheck());
	}

	private void StartLogIn()
	{
		SceneManager.Instance.StartScene(eSceneType.Login);
		
		string accountId = PlayerPrefs.GetString("save_AccountId");
		string accountPw = PlayerPrefs.GetString("save_AccountPw");
		
		this.id.value = accountId;
		this.pw.value = accountPw;
		
		// A stored UserManager password is decoded with DESAlgorithmNew and replaces the saved
		// one; a decode exception is swallowed, leaving the saved value.
		if (!string.IsNullOrEmpty(UserManager.Instance.Password)) {
			try {
				this.pw.value = new DESAlgorithmNew().DecodePwd(UserManager.Instance.Password, "<DESKEY>");
			} catch (System.Exception e){}
		}
		
		if (UserManager.Instance.IsDevelopType()) {
			loginbox.Find("txt_dev").gameObject.SetActive(true);
		} else {
			loginbox.Find("txt_dev").gameObject.SetActive(false);
		}
		
		for (int i = 0; i < 2; i++) {
			menus[i] = loginbox.GetChild(i);
		}
		
		// The following values are only written to the console as clock and device diagnostics.
		System.DateTime StartTime = System.DateTime.Now;
		System.TimeSpan epochTimeSpan = new System.TimeSpan(StartTime.Ticks);
		System.TimeSpan serverTimeSpan = System.TimeSpan.FromTicks(StartTime.Ticks);
		double serverTimeBalance = 1401353803914;
		System.DateTime unixEpoch = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
		System.DateTime dbTime = unixEpoch.AddSeconds(System.Math.Round((double)(serverTimeBalance / 1000))).ToLocalTime();
		
		System.TimeSpan _1970Timespan = StartTime.Subtract(new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc));
		
		Debug.Log("---- Time check Now:" + StartTime + ", timespan:" + epochTimeSpan + ", TotalSeconds:" + (int)epochTimeSpan.TotalSeconds);
		Debug.Log("---- startTime Ticks:" + StartTime.Ticks + ", String:" + StartTime.ToString() + ", timespan tick:" + serverTimeSpan + ", TotalSeconds:" + (int)serverTimeSpan.TotalSeconds);
		
		Debug.Log("--- unix time timespan:" + _1970Timespan + ", TotalSeconds:" + (int)_1970Timespan.TotalSeconds);
		Debug.Log("--- server time 2014-05-29 17:56:43 dbTime:" + dbTime + ", String:" + dbTime.ToString());
		Debug.Log("- SystemInfo operating system:" + SystemInfo.operatingSystem);
		Debug.Log("- SystemInfo deviceName:" + SystemInfo.deviceName);

		// When no GameCenterManager exists, the social build step is skipped.
		GameCenterManager go = GameCenterManager.GetObject();
		if (go != null) {
			go.Build(); // Google, Game initialize
		}
		
		SceneManager.Instance.StartScene(eSceneType.Login);
		GameManager.Instance.SetEnableQuickLogin( false );
		// With a stored auth token the account is authenticated without input; otherwise the start
		// menu is shown.
		if (UserManager.Instance.HasLoginAuthToken()) {
			//LogIn
			Debug.Log("zzzz Auto LogIn On!");
			TNetPacket<NetLogin>.Instance.AccountQuickAuth();
		} else {
			Debug.Log("zzzz Auto LogIn Off!");
			StartPage();
		}
	}

	/// <summary>
	/// Stores the URL and, for more than one channel, shows the picker. Buttons are built only when
	/// the grid is empty, so a later call reuses the old ones, and buttons beyond channelList's
	/// length keep the prefab's label.
	/// </summary>
	public void ShowChannelUI(List<PK_ChannelList> channelList, string _url, int _count, string _info)
	{
		this.downLoadUrl = _url;

		if(_count == 1) return;

		set_channel.gameObject.SetActive(true);
		
		Transform grid = set_channel.GetChild(0);
		
		if (grid.childCount == 0) {
			for(int i=0; i<_count; i++)
			{
				Transform cop = NGUITools.AddChild(grid.gameObject, bt_channel).transform;
				cop.localPosition = GameManager.Instance.SetIconArrayPosY(_count, i, 90);
				cop.GetChild(0).gameObject.SetActive(false);
				cop.GetComponent<ButtonHelper>().index = i;
				if(channelList.Count > i)
				{
					cop.Find("name").GetComponent<UILabel>().text = channelList[i].Param1;
				}
			}
		}
	}

	public void ChangeLanguage()
	{
		// Both Chinese entries have their colliders disabled, so they cannot be tapped.
		set_language.Find("chinese1").collider.enabled = false;
		set_language.Find("chinese2").collider.enabled = false;
		set_language.gameObject.SetActive(true);
	}
	
	public void ChangeLanguageConfirm()
	{
		set_language.gameObject.SetActive(false);
	}
	
	public void SelectLanguage()
	{
		int selectedIndex = UIButton.current.transform.GetComponent<ButtonHelper>().index;
		GameManager.Instance.SetLanguage(selectedIndex);
		string iconName = GameManager.Instance.RefreshLanguageIcon();
		bt_language.Find("icon_language").GetComponent<UISprite>().spriteName = iconName;
		ChangeLanguageConfirm();
	}
	
	/// <summary>
	/// Shows only the menu at _index; any other value, such as the -1 used while a login request
	/// runs, hides both.
	/// </summary>
	private void SetMenu(int _index)
	{
		menuIndex = _index;
		for (int i = 0; i < 2; i++) {
			if (i == menuIndex)
				menus[i].gameObject.SetActive(true);
			else
				menus[i].gameObject.SetActive(false);
		}
		
		if (menuIndex == 0) {
			menus[menuIndex].Find("bt_gamecenter").gameObject.SetActive(false);
			menus[menuIndex].Find("bt_google").gameObject.SetActive(true);
		}
	}

	public void LogInClick()
	{
		// The id must be 6–40 characters and the password 4–32; a failure shows a toast with the
		// limits filled into the localized message and stops.
		if ((this.id.value.Length < 6) || (40 < this.id.value.Length)) {
			string msg = string.Format(Localization.Get("errorMsg_901"), 6, 40);
			GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.TOAST, msg);
			return;
		}
		
		if ((this.pw.value.Length < 4) || (32 < this.pw.value.Length)) {
			string msg = string.Format(Localization.Get("errorMsg_902"), 4, 32);
			GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.TOAST, msg);
			return;
		}
		
		Debug.Log(this.id.value);

		// Only the id is remembered; any previously saved password is removed.
		PlayerPrefs.SetString("save_AccountId", this.id.value);
		PlayerPrefs.DeleteKey("save_AccountPw");
		
		UserManager.Instance.SetAccountName(this.id.value, false);
		UserManager.Instance.SetPassword(this.pw.value, false);
		
		// Both menus stay hidden until StartPage shows the start page again, for example through
		// LogInCB.
		this.SetMenu(-1);
		
		NetManager.Instance.EvvafenLogin(eAccountType.Normal);
	}

	private void RegistCancel()
	{
		this.SignUpPage();
	}

	public void LogInCB()
	{
		this.StartPage();
	}

	public void SignUpCB(bool isSuccess)
	{
		if (isSuccess) {
			// A successful sign-up logs in at once with the values still in the inputs.
			this.LogInClick();
		}
	}
	
	public void StartPage()
	{
		this.SetMenu(0);
	}

	public void SignUpPage()
	{
		this.SetMenu(1);
	}

	public void GuestBtnClick()
	{
		Debug.Log("Guest Login Click");
		this.SetMenu(-1);
		NetManager.Instance.GuestLogin();
	}

	public void OfflineBtnClick()
	{
		Debug.Log("OffLine Button Click");
		NetManager.Instance.OfflineLogin();
	}

	public void OnLoginCompleted()
	{
		
	}

	private void ConnectToServerSignUp()
	{
		Debug.Log("ConnectToServerSignUp !!!");
		
		UserManager.Instance.SetAccountType((int)eAccountType.GooglePlay, false);
		NetManager.Instance.SocialSignUp();
	}

	private void ConnectToServerLoginWithGuest()
	{
		Debug.Log("ConnectToServerLoginWithGuest !!!");
	}

	public void SocialSignIn()
	{
		GameCenterManager go = GameCenterManager.GetObject();
		if (go != null) {
			go.SocialSignIn (true);
		}
	}

	public void ActionSocialSignIn(bool success, string id)
	{
		// On success the social id serves as both account name and password under the GameCenter
		// account type before SocialSignUp runs.
		if (success) {
			UserManager.Instance.SetAccountType((int)eAccountType.GameCenter, false);
			UserManager.Instance.SetAccountName(id, false);
			UserManager.Instance.SetPassword(id, false);
			Debug.Log("callbackGooglePlay true, AccountID " + UserManager.Instance.AccountName);
			NetManager.Instance.SocialSignUp();
		}
		else {
			Debug.Log("callbackGooglePlay false");
			SocialLogInFail();
		}			
	}

	public void NickNamePageOn()
	{
		this.bg_nickname.GetComponent<GUISetTweenScale>().TweenStart(true);
	}

	public void NickNamePageOff()
	{
		this.bg_nickname.GetComponent<GUISetTweenScale>().TweenStart(false);
		
		this.StartPage();
	}

	public void SetNickName() {
		// Nicknames must be 2–12 characters. Online, a create-user request goes to the server with
		// its reply handled by NetGuild.Recv_CreateUser; offline, a new game starts locally.
		if((this.nickname.value.Length < 2) || 
			(12 < this.nickname.value.Length)) {
			GameManager.Instance.SimpleError("errorCode_20001");
			return;
		}

		if(NetManager.Instance.IsNetworkPlay()) {
			ActionParam request = new ActionParam();
			request["ServerID"] = GameSetting.Instance.GameSvID;
			request["NickName"] = this.nickname.value;
			GameAction.Send(eCommand.ReqCreateUser, request, true, NetGuild.Recv_CreateUser);
		}
		else {
			GameManager.Instance.NewStart(this.nickname.value);
		}
	}

	public void DeleteAll()
	{
		PlayerPrefs.SetInt("review", 0);
		this.NickNamePageOn();
	}

	public void SocialLogInFail()
	{
		GameManager.Instance.SimpleError("errorCode_20013");
		this.StartPage();
	}

	private void Update()
	{
		if(this.timeStart) this.duration += Time.deltaTime;
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape is ignored while a network call or network toggle is active.
			if(GameManager.Instance.GetNetWorking() || GameManager.Instance.GetNetWorkToggle()) return;
			
			// Escape closes the top layer in this order: popup (also switching to the sign-up page
			// once menus exist), language picker, channel picker, sign-up page, nickname page.
			// With none open, it quits the application.
			if(GameManager.Instance.IsPopupOn())
			{
				if(this.menus[1] != null) this.SignUpPage();
				GameManager.Instance.ClosePopup();
			}
			else if(this.set_language.gameObject.activeInHierarchy)
			{
				this.set_language.gameObject.SetActive(false);
			}
			else if(this.set_channel.gameObject.activeInHierarchy)
			{
				this.set_channel.gameObject.SetActive(false);
			}
			else if(this.menus[1] != null && this.menus[1].gameObject.activeInHierarchy)
			{
				this.StartPage();
			}
			else if(this.bg_nickname.gameObject.activeInHierarchy)
			{
				this.NickNamePageOff();
			}
			else
			{
				GameManager.Instance.ApplicationQuit();
				return;
			}
		}
	}

}
