/*
 * Acts as the game's single persistent controller, kept alive across scene loads and reached
 * through the lazy Instance property. Scene changes go through MoveScene, which shows a loading
 * animation with a random tip and then loads an intermediate scene. LoadSceneFinish clears the
 * loadSceneOn flag, and that flag also blocks popups, the quit dialog and input unlocking.
 * Tutorial progress is a bit flag stored in the guild parameters: CheckTutorial picks the current
 * entry and CompleteTutorialIndex sets its bit and then picks again. Input on the NGUI camera
 * stays enabled only while both the client lock and the network lock are off. Shared popups are
 * built lazily, once per eCommonPopupType, under one base object.
 */
using System;
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using EvvafenStd;
using TalvoLio;
using PrinoNia;
using GameAsset;
using LitJson;
using UTNotifications;
using CodeStage.AntiCheat.Detectors;
using UnityEngine.Events;


public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Cached singleton, set by the Instance getter and cleared in OnApplicationQuit.
	/// </summary>
	private static GameManager s_instance = null;
	
	private GameObject set_quit;
	private Transform mark_select;
	private Transform mark_loading;
	private bool netWorkIng;
	private bool netWorkIngToggle;
	public BetterList<string> ConsoleTextList {get;set;}
	public BetterList<string> ConsoleTextClanChatList {get;set;}
	public bool bCaptureCharacter {get;set;}
	
	private UICamera guiCam;
	private UI_ConsoleWindow script_chat;
	
	private int curServer;
	
	public struct pushData
	{
		public int _id;
		public DateTime _targetTime;
		public string _txt;
	};
	/// <summary>
	/// Twenty fixed slots indexed by push id. Slots that SetPush never filled keep a default
	/// DateTime, which lies far in the past, so SendAllPush_Step never schedules them.
	/// </summary>
	private pushData[] pushs = new GameManager.pushData[20];
	
	private string _providerName = string.Empty;
	private string _registrationId = string.Empty;
	private bool IsPushInfoUpdate;
	
	// 배너 광고 출력 여부 
	private bool bannerOn;
	
	// 일일공지
	private int noticeNo;
	private string notice_title = string.Empty;
	private string notice_context = string.Empty;
	
	// 튜토리얼
	private int curTutorial = -1;
	/// <summary>
	/// Becomes null whenever CheckTutorial finds no pending tutorial, so every reader checks it
	/// before use.
	/// </summary>
	private AssetTutorial curTutorialAsset = new AssetTutorial();
	
	// 화면 크기
	public int screenWidth = 800;
	/// <summary>
	/// Reference layout of 800 by 1280. Awake widens one of the two values to match the device
	/// aspect ratio.
	/// </summary>
	public int screenHeight = 1280;

	// 조작 막음
	private bool networkInputLock;
	/// <summary>
	/// Input is re-enabled only when this and networkInputLock are both false.
	/// </summary>
	private bool clientInputLock;
	
	// 로딩
	private bool loadSceneOn;
	/// <summary>
	/// Also picks the tip key in SetTip, so it must be set before SetTip runs.
	/// </summary>
	public string nextSceneName = "House";
	private string txt_tip = string.Empty;
	
	// 패키지명
	private string packageName = string.Empty;
	
	// 결제 상품 정보
	private List<CashInfo> cashInfo = new List<CashInfo>();
	/// <summary>
	/// Reset to 0 by ClearCashInfo, so the market data must be marked complete again after each
	/// refill.
	/// </summary>
	private int marketDataComplete;
	
	// 두번째 로그인 부터 바로 시작
	private bool enableQuickLogin;
	
	// 중복 결제 처리
	private short payCallCount;
	
	// iap 결제 레트리 카운트
	private int iapCount;

	// popup
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0.0f, 0.0f, 0.0f, 1.0f), new Keyframe(0.8f, 1.05f, 1.0f, 1.0f), new Keyframe(1.0f, 1.0f, 0.0f, 0.0f));
	
	public enum eCommonPopupType 
	{
		TOAST,
		CONFIRM, 
		YESNO,
		TOAST_SHORT, 
		MAX,
	}
	/// <summary>
	/// Indexed by (int)eCommonPopupType, so its four slots match the four types before MAX.
	/// </summary>
	private GameObject[] comPopupObj = new GameObject[4];
	
	private GameObject popBase;
	private GameObject popBase_black;

	/// <summary>
	/// The type most recently shown through CommonPopupEnable; ClosePopup closes this one.
	/// </summary>
	private eCommonPopupType cur_type;
	
	public static GameManager Instance
	{
		get
		{
			// When no GameManager exists in the scene, a new root is built with the "loadingObj"
			// prefab as its first child. LoadScene and LoadSceneFinish rely on that child being at
			// index 0.
			if(null == s_instance)
			{
				s_instance = FindObjectOfType(typeof(GameManager)) as GameManager;
				if(null == s_instance)
				{
					Debug.Log("Fail to get GameManager Instance");
					GameObject root = new GameObject();
					root.name = "GameManager";
					s_instance = root.AddComponent(typeof(GameManager)) as GameManager;
					
					Transform load = Instantiate ((Resources.Load ("loadingObj") as GameObject).transform) as Transform;
					load.gameObject.SetActive(false);
					load.parent = root.transform;
				}
			}
			return s_instance;
		}
	}

	void Awake()
	{
		ConsoleTextList = new BetterList<string>();
		ConsoleTextClanChatList = new BetterList<string>();
		
		// Keeps this object, and with it the chat history, push slots and loading object, alive
		// across scene loads.
		DontDestroyOnLoad(this);
		bCaptureCharacter = false;
		
		//화면 비율 체크
		float curRatio = (float)Screen.width/(float)Screen.height;
		float baseRatio = 0.625f;
		// 0.625 is the 800/1280 reference ratio. A 1200x1600 screen (0.75) gives screenWidth
		// 1280*0.75 = 960. A 1080x1920 screen (0.5625) gives screenHeight 800/0.5625 = 1422.
		if(curRatio > baseRatio)
		{
			screenWidth = (int)(screenHeight * curRatio);
		}
		else
		{
			screenHeight = (int)(screenWidth / curRatio);
		}

		// The handlers are subscribed before Initialize, so a registration id that arrives during
		// initialisation is still caught.
		UTNotifications.Manager.Instance.OnSendRegistrationId += Instance.RegistrationIdHandler;
		UTNotifications.Manager.Instance.OnNotificationsReceived += Instance.OnNotificationsReceived;
		UTNotifications.Manager.Instance.Initialize(true, 0, false);
	}

	public void SetChannelID(string _channelid)
	{
		TNetPacket<NetLogin>.Instance.SetChinaChannelName(_channelid); 
		
		Debug.Log("[GameManager] China Market Channel_id : " + _channelid);
	}
	
	/// <summary>
	/// curServer holds whatever index SetServer stored; nothing here checks it against the Server
	/// enum.
	/// </summary>
	public Server GetServer()
	{
		return (Server)curServer;
	}
	public void SetServer(int _index)
	{
		curServer = _index;
	}
		
	public void LoginFinish()
	{
		// Runs only after login. It adds the analytics and startup components and starts fetching
		// the daily notice.
		gameObject.AddComponent<GoogleAnalyticsV3>();
		gameObject.AddComponent<StartUp>();
	
		FacebookMng.Init();
		
		StartCoroutine(Notice());
	}

	public void SetPush(int _index, DateTime _targetTime, string _info)
	{
		// Indexes past the 20 slots are silently ignored.
		if(_index >= pushs.Length){ return; }
		pushs[_index]._id = _index;
		pushs[_index]._targetTime = _targetTime;
		pushs[_index]._txt = _info;
	}
	public void SendAllPush()
	{
		// A missing "pushOn" pref reads as 0, so pushes stay off until the pref is set to a
		// nonzero value.
		if(PlayerPrefs.GetInt("pushOn") == 0){ return; }
		
		StartCoroutine( SendAllPush_Step() );
	}
	
	IEnumerator SendAllPush_Step()
	{
		for(int i=0; i<pushs.Length; i++)
		{
			if(pushs[i]._txt == string.Empty){ continue; }
			
			// Delays are measured from server time, not device time. A slot due within ten
			// seconds, or already past, is skipped.
			TimeSpan span = pushs[i]._targetTime - Singleton<UserManager>.Instance.GetServerTime();
			long totalSecond = (long)span.TotalSeconds;
			
			if(totalSecond > 10)
			{
				// Each slot uses its index as the notification id. The loop yields one frame after
				// each schedule, so at most one notification is scheduled per frame.
				UTNotifications.Manager.Instance.ScheduleNotification((int)totalSecond, Localization.Get("ROGUELIFE"), pushs[i]._txt, pushs[i]._id, null, null);
				yield return null;
			}
		}
	}
	
	
	public void RegistrationIdHandler(string providerName, string registrationId)
	{
		_providerName = providerName;
		_registrationId = registrationId;
		// SendPushInfo sends nothing until this flag has been set by a registration callback.
		IsPushInfoUpdate = true;
		
		Debug.Log("[GameManager] RegistrationIdHandler :" + registrationId);
	}
	
	public void OnNotificationsReceived(IList<ReceivedNotification> receivedNotifications)
	{
		if(PlayerPrefs.GetInt("pushOn") == 0){ return; }
		
		int checkCount = 0;
		foreach (ReceivedNotification notification in receivedNotifications) {
			
			// Only notifications with id 10000 are re-posted locally, with ids offset by their
			// order. Two matches get ids 10001 and 10002.
			if( notification.id == 10000 )
			{
				checkCount++;
				UTNotifications.Manager.Instance.PostLocalNotification(notification.title, notification.text, notification.id + checkCount, null, null);
			}
		}
	}
	
	public void SendPushInfo()
	{
		if(IsPushInfoUpdate == false)
		{
			Debug.Log("[GameManager] SendPushInfo IsPushInfoUpdate == 0:" + _registrationId);
			return;
		}
		if(PlayerPrefs.GetInt("pushOn") == 0)
		{
			Debug.Log("[GameManager] SendPushInfo pushOn == 0:" + _registrationId);
			return;
		}
	
		// Sent only when a registration id has arrived and pushes are enabled; otherwise it just
		// logs and returns.
		NetUser.Send_PushId(_providerName, _registrationId);
		Debug.Log("[GameManager] SendPushInfo :" + _registrationId);
	}
	
	public void SendRemovePushInfo()
	{
		NetUser.Send_RemovePushId();
	}
	
	//
	public string RefreshLanguageIcon()
	{
		string iconName = "icon_kr";
		// Any language not listed keeps the default "icon_kr".
		switch(Localization.language)
		{
		case "English":
			iconName = "icon_us";
			break;
		case "Japanese":
			iconName = "icon_jp";
			break;
		case "Korean":
			iconName = "icon_kr";
			break;
		case "Tagalog":
			iconName = "icon_ph";
			break;
		case "Chinese1":
			iconName = "icon_cn";
			break;
		case "Chinese2":
			iconName = "icon_cn";
			break;
		}
		return iconName;
	}
	
	public void FacebookReward()
	{
	}

	public void SetBannerOn(bool _on)
	{
		bannerOn = _on;
	}
	public bool GetBannerOn()
	{
		return bannerOn;
	}

	//
	public void SetLanguage(int _index)
	{
		// Indexes 5 and 6 both select "Chinese1", and indexes 7 and 8 select "Korean". Any other
		// index leaves the current language unchanged.
		switch(_index)
		{
		case 1: Localization.language = "Korean"; break;
		case 2: Localization.language = "English"; break;
		case 3: Localization.language = "Japanese"; break;
		case 4: Localization.language = "Tagalog"; break;
		case 5: Localization.language = "Chinese1"; break; //간체
		case 6: Localization.language = "Chinese1"; break; //번체
		
		case 7: Localization.language = "Korean"; break; //인도네시아
		case 8: Localization.language = "Korean"; break; //베트남
		}
	}
	
	public void DataCheck()
	{
		// Control continues in DataCheck_Success or DataCheck_Fail once the server answers.
		Singleton<ServerAsset>.Instance.Send_ReqLoadAssetData( DataCheck_Success,DataCheck_Fail);
	}
	
	public void DataCheck_Success()
	{
		// Must run before GetStoryIndex, which reads the asset that CheckTutorial picks. When no
		// tutorial is pending the index is -1, so only story index 0 leads to "Intro".
		Instance.CheckTutorial();
		
		if(GetStoryIndex() == 0)
		{
			MoveScene("Intro");
		}
		else
		{
			MoveScene("House");
		}
	}
	
	public void DataCheck_Fail()
	{
	}
	
	
	/// <summary>
	/// Waits 1.5 seconds and then quits the application.
	/// </summary>
	IEnumerator Quit()
	{
		yield return new WaitForSeconds(1.5f);
		Application.Quit();
	}
	
	// 공지
	IEnumerator Notice()
	{
		// The time stamp in the query string makes each request URL different. The reply is
		// expected to be JSON with "Index", "Title" and "Context" fields.
		WWW www = new WWW(TNetPacket<NetLogin>.Instance.GetAccountServerUrl() + "/Notice.txt?t=" + DateTime.Now.ToString("ddHHmmss"));
		yield return www;
		
		// On any download error the previous notice values stay as they are.
		if(string.IsNullOrEmpty(www.error) == false)
		{
			Debug.Log("No Notice");
			yield break;
		}
		if(www.isDone)
		{
			JsonData jsonData_server = JsonMapper.ToObject(www.text);
			
			string index = jsonData_server["Index"].ToString();
			noticeNo = Convert.ToInt32(index);
			notice_title = jsonData_server["Title"].ToString();
			notice_context = jsonData_server["Context"].ToString();
		}
	}
	
	public bool GetNotice()
	{
		// A missing pref reads as 0, so a notice with Index 0 is never reported as new.
		// SetNoticeDelete stores the current number, which hides the notice until the server Index
		// changes.
		return (noticeNo != PlayerPrefs.GetInt("noticeNo"));
	}
	public void SetNoticeDelete()
	{
		PlayerPrefs.SetInt("noticeNo", noticeNo);
	}
	
	public string GetNoticeTitle()
	{
		return notice_title;
	}
	
	public string GetNoticeContext()
	{
		return notice_context;
	}
	
	
	private UI_ConsoleWindow GetChattingScript()
	{
		// The console window is looked up once and then cached. Until it exists, messages are only
		// kept in the lists.
		if(script_chat == null)
		{
			Transform uiRoot = Singleton<UI_Control>.Instance.GetScriptObj(eGUISetID.Chatting);
			if(uiRoot != null)
			{
				script_chat = uiRoot.GetComponent<UI_ConsoleWindow>();
			}
		}
		return script_chat;
	}
	
	public void AddChatString(string msg)
	{
		if(ConsoleTextList == null){ return; }
		// Keeps the most recent 50 lines: the 51st message removes the oldest before it is added.
		if(ConsoleTextList.size >= 50)
		{
			ConsoleTextList.RemoveAt(0);
		}
		ConsoleTextList.Add(msg);
		
		if(GetChattingScript() != null)
		{		
			script_chat.AddChat(msg);
		}
	}
	
	public void AddClanChatString(string msg)
	{
		if(ConsoleTextClanChatList == null){ return; }
		if(ConsoleTextClanChatList.size >= 50)
		{
			ConsoleTextClanChatList.RemoveAt(0);
		}
		ConsoleTextClanChatList.Add(msg);
		
		if(GetChattingScript() != null)
		{		
			script_chat.AddClanChat(msg);
		}
	}
	
	public void ClearClanChatString()
	{
		ConsoleTextClanChatList.Clear();
	}

	//curTutorial < 0 이면 진행중인 튜토리얼이 없음
	public int CheckTutorial()
	{
		// Resets both fields first, so a scan that matches nothing leaves curTutorial at -1 and
		// the asset null.
		curTutorial = -1;
		curTutorialAsset = null;
		
		int flag = Singleton<GuildManager>.Instance.GetParam(11);
		int maxCount = Singleton<AssetManager>.Instance.Tutorial.GetCount();
		int guildLevel = Singleton<GuildManager>.Instance.GetLevel();
		int chaCount = Singleton<KnightManager>.Instance.GetCount();
		int stageLevel = 0;
		AssetStageData curStage = Singleton<ScoreManager>.Instance.GetHighStageAsset();
		if(curStage != null)
		{
			stageLevel = curStage._level;
		}

		// Scans the tutorials in table order and picks the first one whose bit is clear and whose
		// nonzero conditions all match exactly. With flag 0b101, entries 0 and 2 are skipped as
		// already done.
		for(int i=0; i<maxCount; i++)
		{
			if( (flag & (1 << i)) > 0){ continue; }
			AssetTutorial v_data = Singleton<AssetManager>.Instance.Tutorial[i];
			// A condition value of 0 means "no requirement". Nonzero values must be equal to the
			// current value, not just reached.
			if(v_data._con_guildLv > 0 && guildLevel != v_data._con_guildLv){ continue; }
			if(v_data._con_stageNum > 0 && stageLevel != v_data._con_stageNum){ continue; }
			if(v_data._con_chaCount > 0 && chaCount != v_data._con_chaCount){ continue; }
			
			curTutorialAsset = v_data;
			curTutorial = i;
			break;
		}
		
		// An entry with _action 0 is a story step. It keeps its asset, so GetStoryIndex still
		// works, but it reports no active tutorial index. FinishStory completes it.
		if(curTutorialAsset != null && curTutorialAsset._action == 0)
		{
			curTutorial = -1;
		}
		
		return curTutorial;
	}
	
	public void FinishStory()
	{
		if(curTutorialAsset != null && curTutorialAsset._action == 0)
		{
			CompleteTutorialIndex();
		}
	}
	
	// 현재의 튜토리얼 인덱스
	public int GetTutorialIndex()
	{
		if(curTutorial < 0 || curTutorialAsset == null)
		{
			return -1;
		}
		// The tutorial is active only in its own kind of scene: _isStage 1 means the in-game scene
		// and 0 means any other scene.
		int isStage = curTutorialAsset._isStage;
		int isInGameScene = (Singleton<SceneManager>.Instance.IsGame()) ? 1 : 0;
		if(isStage == isInGameScene)
		{
			if(curTutorial >= 0)
			{
				if(curTutorialAsset._text >= 0)
				{
					// As a side effect, the tutorial text is shown through a message to the object
					// tagged "ui". A negative _text shows nothing.
					GameObject.FindWithTag("ui").SendMessage("ShowMsgTutoOn", Localization.Get("tutorial_" + curTutorialAsset._text), SendMessageOptions.DontRequireReceiver);
				}
			}
			return curTutorial;
		}
		return -1;
	}
	
	// 스토리
	public int GetStoryIndex()
	{
		// Returns the asset's _index even when curTutorial was set to -1 for a story step.
		if(curTutorialAsset != null)
		{
			return curTutorialAsset._index;
		}
		return -1;
	}
	// 
	public int GetAllowBuildID()
	{
		if(curTutorialAsset != null)
		{
			return curTutorialAsset._buildId;
		}
		return -1;
	}
	
	public void CompleteTutorialIndex()
	{
		// Only an entry chosen by CheckTutorial can be completed. A second call with nothing
		// pending does nothing.
		if(curTutorialAsset == null){ return; }
		
		string exScene = string.Empty;
		if(curTutorialAsset != null)
		{
			// The _etc value is read before CheckTutorial replaces the asset, because the add-on
			// scene belongs to the step being completed.
			exScene = curTutorialAsset._etc;
		}

		UI_House exScript = null;
		
		int oldData = curTutorial;
		
		int flag = Singleton<GuildManager>.Instance.GetParam(11);
		// Sets the bit at the asset's _index and stores it back under guild parameter 11. The
		// rescan below then moves on to the next pending entry.
		flag = flag | (1 << curTutorialAsset._index);
		Singleton<GuildManager>.Instance.SetParam(11, flag, 1);
		
		//
		CheckTutorial();

		// The house UI is refreshed only when the current scene is the house. Its marker is
		// cleared, and if no tutorial is active afterwards the tutorial message is hidden and the
		// next-work hint is shown.
		if(Singleton<SceneManager>.Instance.IsHouse())
		{
			exScript = GameObject.FindWithTag("ui").GetComponent<UI_House>();
			
			if(string.IsNullOrEmpty(exScene) == false)
			{
				StartCoroutine( exScript.TutorialAddOn(exScene) );
			}
			
			exScript.Mark_Tutorial(false, null, Vector3.zero);
			
			if(GetTutorialIndex() < 0)
			{
				exScript.ShowMsgTutoOff();
				exScript.ShowNextWork(true);
			}
		}
	}
	
	// 현재 튜토리얼에서 열 수 있는 UI 인덱스 반환
	public int OnlyOpenUI()
	{
		// Called for its side effect of showing the tutorial text. The result is ignored, so
		// _uiIndex is returned even when the tutorial belongs to a different scene type.
		GetTutorialIndex();
		if(curTutorialAsset != null){
		    return curTutorialAsset._uiIndex;
		}
		else{
		    return 0;
		}
	}
	

	//
	public bool IsNightTime()
	{
		int minute = Singleton<UserManager>.Instance.GetServerTime().Minute;
		return IsNightTime(minute);
	}
	public bool IsNightTime(int _minute)
	{
		// Uses only the minute of server time: minutes 46 to 59 of every hour count as night.
		if(_minute > 45){return true;}
		return false;
	}

	void OnObscuredCheatingDetected()
    {
        Debug.LogError("OnObscuredCheatingDetected!!!!");
		// Quits the application as soon as the detector reports tampering. The other detector
		// handlers below only log.
		Application.Quit();
    }
	void OnInjectionDetected()
    {
        Debug.LogError("OnInjectionDetected!!!!");
    }
	void OnSpeedHackDetected()
    {
        Debug.LogError("OnSpeedHackDetected!!!!");
    }
	void OnWallHackDetected()
    {
        Debug.LogError("OnWallHackDetected!!!!");
    }

	
	// Use this for initialization
	void Start()
	{
		ObscuredCheatingDetector.StartDetection(OnObscuredCheatingDetected);
		SpeedHackDetector.StartDetection(OnSpeedHackDetected);
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// Keeps the screen awake and caps the frame rate at 60.
		Application.targetFrameRate = 60;
		
		StartCoroutine( ConnectPing_Loop() );
	}

	public void ScaleTweenUI(Transform _ui)
	{
		StartCoroutine( ScaleTweenUI_Loop(_ui) );
	}
	
	IEnumerator ScaleTweenUI_Loop(Transform _ui)
	{
		// Two 0.05-second phases: the scale eases toward 1.05 and then back toward 1. It stops
		// early if the object is deactivated, and otherwise snaps to exactly 1 at the end.
		_ui.localScale = Vector3.one;
		float delay = 0.05f;
		Vector3 targetScale = Vector3.one*1.05f;
		while(delay > 0)
		{
			delay -= Time.deltaTime;
			if(_ui.gameObject.activeInHierarchy == false){ yield break; }
			_ui.localScale = Vector3.Lerp(_ui.localScale, targetScale, Time.deltaTime*3.0f);
			yield return null;
		}
		
		delay = 0.05f;
		while(delay > 0)
		{
			delay -= Time.deltaTime;
			if(_ui.gameObject.activeInHierarchy == false){ yield break; }
			_ui.localScale = Vector3.Lerp(_ui.localScale, Vector3.one, Time.deltaTime*3.0f);
			yield return null;
		}
		_ui.localScale = Vector3.one;
	}
	
	private IEnumerator ConnectPing_Loop()
	{
		while(true)
		{
			// Sends a ping every 30 seconds with false. OnApplicationFocus sends one with true
			// when the app regains focus.
			yield return new WaitForSeconds(30.0f);
			Singleton<NetManager>.Instance.Update_ConnectPing(false);
		}
	}
	
	public void SetUIcamLayer(int _layer)
	{
		if(guiCam == null)
		{
			// The NGUI camera is assumed to be the first child of the object tagged "pack_ui". It
			// is found once and cached, and the two input methods below find and cache it the same
			// way.
			guiCam = GameObject.FindWithTag("pack_ui").transform.GetChild(0).GetComponent<UICamera>();
		}
		
		// Popups raise the depth to 20. CommonPopupEnable drops it back to 0 when the last popup
		// closes.
		guiCam.camera.depth = _layer;
	}
	
	//
	public void DisableInput(bool _disable)
	{
		if(guiCam == null)
		{
			guiCam = GameObject.FindWithTag("pack_ui").transform.GetChild(0).GetComponent<UICamera>();
		}
		
		clientInputLock = _disable;
		bool res = true;
		if(clientInputLock){ res = false; }
		if(networkInputLock){ res = false; }
		// The result depends on both locks. For example, a network lock still held keeps touch
		// disabled after DisableInput(false).
		guiCam.useMouse = res;
		guiCam.useTouch = res;
	}
	//
	public void SetNetworkInputLock(bool _disable)
	{
		if(guiCam == null)
		{
			guiCam = GameObject.FindWithTag("pack_ui").transform.GetChild(0).GetComponent<UICamera>();
		}
		
		networkInputLock = _disable;
		bool res = true;
		if(clientInputLock){ res = false; }
		if(networkInputLock){ res = false; }
		guiCam.useMouse = res;
		guiCam.useTouch = res;
	}
	//
	public void SetNetWorking(bool _on)
	{
		netWorkIng = _on;
		// The loading mark and the lock stay on until both flags are false. After
		// SetNetWorking(true), SetNetworkToggle(true) and SetNetWorking(false), the lock remains
		// until SetNetworkToggle(false) is called.
		if(netWorkIngToggle && _on == false){ return; }
		
		SetNetworkInputLock(_on);
		LoadingMarkOn( _on );
	}
	public void SetNetworkToggle(bool _on)
	{
		netWorkIngToggle = _on;
		if(netWorkIng && _on == false){ return; }
		
		SetNetworkInputLock(_on);
		LoadingMarkOn( _on );
	}
	public bool GetNetWorking()
	{
		return netWorkIng;
	}
	public bool GetNetWorkToggle()
	{
		return netWorkIngToggle;
	}

	//add Tip
	public string GetTip()
	{
		return txt_tip;
	}
	private void SetTip()
	{
		// Random.Range with int bounds excludes the upper bound, so the keys run from
		// "tip_<scene>_0" to "tip_<scene>_9". A scene with no such key falls back to the house
		// tips.
		txt_tip = "tip_" + nextSceneName + "_" + UnityEngine.Random.Range(0, 10);
		
		if(Localization.Exists(txt_tip) == false)
		{
			txt_tip = "tip_House_" + UnityEngine.Random.Range(0, 10);
		}
	}
	
	public void MoveScene(string _name)
	{
		float duration = 0.0f;
		
		// The scene manager is told the new scene type before loading starts, even when a load is
		// already running.
		eSceneType scType = Singleton<SceneManager>.Instance.GetSceneType(_name);
		Singleton<SceneManager>.Instance.StartScene(scType);
		
		StartCoroutine( LoadScene(_name) );
	}
	
	private IEnumerator LoadScene(string _name)
	{
		// Repeated requests are ignored until LoadSceneFinish clears loadSceneOn. While the flag
		// is set, popups, the quit dialog and PanelFadeOut's input unlock are also held back.
		if(loadSceneOn == false)
		{
			Singleton<UI_Control>.Instance.CloseAllUI();
			DisableInput(true);
			nextSceneName = _name;
			SetTip();
			loadSceneOn = true;

			GameObject uiRoot = GameObject.FindWithTag("pack_ui");
			Transform set_loading = ResourcesLoadGUI(uiRoot, "UI/set_loading");
			// The loading image is picked from "character1" to "character3", because the int upper
			// bound is excluded.
			set_loading.GetChild(1).GetComponent<UITexture>().material.mainTexture = Resources.Load("tutorialImg/character" + UnityEngine.Random.Range(1, 4)) as Texture;
			
			GameObject loadObj = transform.GetChild(0).gameObject;
			set_loading.localScale = Vector3.zero;
			loadObj.SetActive(true);
			Animation loadAni = loadObj.animation;
			
			if(IsNightTime())
			{
				set_loading.Find("time").GetComponent<UISprite>().spriteName = "icon_midnight";
			}
			else
			{
				set_loading.Find("time").GetComponent<UISprite>().spriteName = "icon_noon";
			}
			
			loadAni["loadingObj_start"].speed = 0.6f;
			loadAni.Play("loadingObj_start");
			// The loading panel grows from zero to full scale while the start animation plays,
			// then snaps to scale 1 in case the animation ended first.
			while(loadAni.IsPlaying("loadingObj_start"))
			{
				set_loading.localScale = Vector3.MoveTowards(set_loading.localScale, Vector3.one, Time.deltaTime*15.0f);
				yield return null;
			}
			set_loading.localScale = Vector3.one;
			
			// Loads the "dummy" scene and re-enables input. The loading object stays visible until
			// LoadSceneFinish plays the finish animation.
			Application.LoadLevel("dummy");
			DisableInput(false);
		}
	}
	
	public void LoadSceneFinish()
	{
		loadSceneOn = false;
		
		Animation loadAni = transform.GetChild(0).animation;
		loadAni.Stop();
		
		loadAni["loadingObj_finish"].speed = 0.4f;
		loadAni.Play("loadingObj_finish");
		
		// Unloads the previous scene's assets while the finish animation plays. The loading object
		// is hidden only after that animation ends.
		Resources.UnloadUnusedAssets();
		
		StartCoroutine(LoadSceneFinishObj(loadAni));
	}
	
	IEnumerator LoadSceneFinishObj(Animation loadAni)
	{
		while(loadAni.IsPlaying("loadingObj_finish"))
		{
			yield return null;
		}
		
		GameObject loadObj = transform.GetChild(0).gameObject;
		loadObj.SetActive(false);
	}

	public void InitSave(string charNickName)
	{
		Singleton<UserManager>.Instance.SetNickName(charNickName, true);
		
		// Three zeros stored under "map".
		int[] playStageAll = new int[3];

		PlayerPrefs.SetInt("autoTutorial", 0);
		PlayerPrefs.SetInt("crossHair", 1);
 		Crypto.SetPrefsInt("curChapter", 1);
  		Crypto.SetPrefsInt("curStage", 1);
		
		List<int> mapList = new List<int>();
		// Every map code in the asset table is stored, in table order, as the initial "mapItem"
		// list.
		for(short i=0; i<Singleton<AssetManager>.Instance.MapList.GetCount(); i++)
		{
			mapList.Add(Singleton<AssetManager>.Instance.MapList[i]._code);
		}
		
		PlayerPrefsX.SetIntArray("mapItem", mapList.ToArray());
		PlayerPrefsX.SetIntArray("map", playStageAll);
		
		Crypto.SetPrefsFloat("volume_bgm",	 0.5f);
		Crypto.SetPrefsFloat("volume_sfx",	 0.5f);
		Crypto.SetPrefsFloat("volume_voice", 0.5f);
		Crypto.SetPrefsFloat("controlSensitivity", 0.5f);
		Crypto.SetPrefsInt("show_damage", 0);
		Crypto.SetPrefsInt("GuildLvUp", 0);

		Singleton<SceneManager>.Instance.InitDefaultData(true);
	}
	
	public void NewStart(string _nickname)
	{
		InitSave(_nickname);
		
		bCaptureCharacter = true;
		//
		if(Singleton<NetManager>.Instance.IsNetworkPlay())
		{
			NetGuild.Send_UserTask(10000);
		}
		else
		{
			MoveScene("House");
		}
	}

	
	public IEnumerator LoadPortraitTex(string _imgName, Transform _target)
	{
	    // Portraits are read from "<persistentDataPath>/knights/<name>.png" through a file URL. A
	    // missing file or a load error leaves the target texture unchanged.
	    if (System.IO.File.Exists(Application.persistentDataPath + "/knights/" + _imgName + ".png")) {
	        WWW www = new WWW("file://" + Application.persistentDataPath + "/knights/" + _imgName + ".png");
	        yield return www;
	        
	        if (System.String.IsNullOrEmpty(www.error)) {
	            Texture aaa = www.texture;
	            aaa.wrapMode = TextureWrapMode.Clamp;
	            _target.GetComponent<UITexture>().mainTexture = aaa;
	        }
	    }
	    else {
	        Debug.LogWarning("--SetImageAsycKnight file is empty!!!!");
	    }
	}

	public IEnumerator LoadPortraitTex_multi(string _imgName, Transform[] _target)
	{
	    if (System.IO.File.Exists(Application.persistentDataPath + "/knights/" + _imgName + ".png")) {
	        WWW www = new WWW("file://" + Application.persistentDataPath + "/knights/" + _imgName + ".png");
	        yield return www;
	        
	        if (System.String.IsNullOrEmpty(www.error)) {
	            Texture aaa = www.texture;
	            // One loaded texture is shared by all the targets.
	            aaa.wrapMode = TextureWrapMode.Clamp;
				for(int i=0; i<_target.Length; i++)
				{
					_target[i].GetComponent<UITexture>().mainTexture = aaa;
				}
	        }
	    }
	    else {
	        Debug.LogWarning("--SetImageAsycKnight file is empty!!!!");
	    }
	}
	
	public void SetPortrait(KnightPlayer _knightPlayer, Transform _textureObj, Transform _bgTrans, Transform _levelTrans, Transform _jobTrans = null)
	{
		// With no knight the slot is reset to a blank look. In this branch the texture, background
		// and level transforms must not be null.
		if(_knightPlayer == null)
		{
			_textureObj.GetComponent<UITexture>().mainTexture = null;
			_bgTrans.GetComponent<UISprite>().color = new Color(0.31f, 0.24f, 0.17f);
			_levelTrans.GetComponent<UILabel>().text = string.Empty;
			return;
		}
		
		if(_levelTrans != null)
		{
			_levelTrans.GetComponent<UILabel>().text = _knightPlayer.level.ToString();
		}
		
		if(_bgTrans != null)
		{
			int grade = _knightPlayer.GetMyGrade();
			// Multiplying a Color scales alpha too, so alpha is restored to 1. Grade 3 (0.2, 0.4,
			// 0.8) becomes (0.12, 0.24, 0.48, 1).
			Color bgColor = Instance.SetGradeColor(grade) * 0.6f;
			bgColor.a = 1.0f;
			_bgTrans.GetComponent<UISprite>().color = bgColor;
		}
		
		if(_jobTrans != null)
		{
			_jobTrans.GetComponent<UISprite>().spriteName = "jobicon" + _knightPlayer.GetJobIndex();
		}
		
		if(_textureObj != null)
		{
			StartCoroutine( LoadPortraitTex(_knightPlayer.GetCaptureImgName(), _textureObj) );
		}
	}
	
	public void SetEnergyGauge(int _energy, Transform _gauge)
	{
		// Energy is on a 0 to 100 scale, so 75 sets the bar to 0.75.
		float value = (float)_energy   / 100.0f;

		UIProgressBar bar = _gauge.GetComponent<UIProgressBar>();
		bar.value = value;
		SetEnergyColor(_energy, bar);
	}
		
	public void SetEnergyColor(int _energy, UIProgressBar _gauge)
	{
		// 80 and above is cyan, below 40 is orange-red, and 40 to 79 is amber.
		if(_energy >= 80){
			_gauge.foregroundWidget.color = Color.cyan;
		}
		else if(_energy < 40){
			_gauge.foregroundWidget.color = new Color(1.0f, 0.2f, 0.0f);
		}
		else{
			_gauge.foregroundWidget.color = new Color(1.0f, 0.76f, 0.0f);
		}
	}
	
	// 로딩마크
	public void LoadingMarkOn(bool _on)
	{
		if(mark_loading == null)
		{
			GameObject uiRoot = GameObject.FindWithTag("pack_ui");
			// Created once from a prefab with no parent and cached. If the prefab is missing, the
			// method does nothing.
			mark_loading = ResourcesLoadGameObject("UI/mark_loading");
		}
		if(mark_loading != null)
		{
			mark_loading.gameObject.SetActive(_on);
		}
	}
	
	// 선택표시
	public void SelectMark_RoundBox(UISprite _icon)
	{
		if(mark_select == null)
		{
			GameObject uiRoot = GameObject.FindWithTag("pack_ui");
			mark_select = ResourcesLoadGUI(uiRoot, "UI/ui_selectMark");
		}
		
		UISprite mark_sprite = mark_select.GetComponent<UISprite>();
		
		if(_icon != null)
		{
			mark_select.gameObject.SetActive(true);
			// The mark moves under the icon's parent, copies the icon's sprite, position and size,
			// and draws one depth above it, so it covers exactly that icon.
			mark_select.parent = _icon.transform.parent;
			mark_select.localScale = Vector3.one;
			mark_select.localPosition = _icon.transform.localPosition;
			mark_sprite.spriteName = _icon.spriteName;
			mark_sprite.depth = _icon.depth+1;
			mark_sprite.SetDimensions(_icon.width, _icon.height);
			mark_sprite.enabled = true;
		}
		else
		{
			mark_sprite.enabled = false;
			mark_select.gameObject.SetActive(false);
		}
	}
	
	public Transform ResourcesLoadGameObject(string _name)
	{
		GameObject _obj = Resources.Load(_name) as GameObject;
		if(_obj == null){ return null; }
		
		// Instantiated without a parent. The prefab's local position is copied so it matches the
		// prefab layout.
		Transform _objChild = Instantiate(_obj.transform, Vector3.zero, Quaternion.identity) as Transform;
		
		_objChild.localPosition = _obj.transform.localPosition;
		return _objChild;
	}

	
	public Transform ResourcesLoadGUI(GameObject _uiRoot, string _name)
	{										
		GameObject _obj = Resources.Load(_name) as GameObject;
		if(_obj == null){ return null; }
						
		// NGUITools.AddChild puts the copy under the UI root. The prefab's local position is then
		// restored.
		Transform _objChild = NGUITools.AddChild(_uiRoot, _obj).transform;
		
		_objChild.localPosition = _obj.transform.localPosition;
		return _objChild;
	}
	
	//
	public int GetDiffDay(DateTime inRewardDate, DateTime inNowDate)
	{
		DateTime rewardDate = new DateTime(inRewardDate.Year, inRewardDate.Month, inRewardDate.Day);
		DateTime nowDate = new DateTime(inNowDate.Year, inNowDate.Month, inNowDate.Day);
		// Time of day is dropped before subtracting, so the result counts calendar days. A reward
		// at 23:00 on the 5th and now at 01:00 on the 3rd give 2, and a reward date in the past
		// gives a negative value.
		TimeSpan span = rewardDate.Subtract(nowDate);
		return span.Days;
	}
	
	//
	public IEnumerator TxtAnimation(Transform _txtSet, ParticleEmitter _particle, int _startSize)
	{
		int max = _txtSet.childCount;
		_txtSet.gameObject.SetActive(true);
		
		bool[] move = new bool[max];
		float[] delay = new float[max];
		
		float delayOg = 0.5f;
		int i = 0;
		while(i < max)
		{
			Transform txt = _txtSet.GetChild(i);
			txt.localScale = Vector3.one*_startSize;
			txt.gameObject.SetActive(false);
			
			// The delays are staggered over 0.4 seconds after a 0.5-second start. With 4 children
			// they are 0.6, 0.7, 0.8 and 0.9 seconds.
			delayOg += (0.4f/max);
			delay[i] = delayOg;
			
			i++;
		}
		
		int finishCount = max;
		while(finishCount > 0)
		{
			for(i=0; i<max; ++i)
			{
				if(move[i]){ continue; }
				
				Transform txt = _txtSet.GetChild(i);
				if(txt.gameObject.activeInHierarchy == false)
				{
					// A hidden child counts down its delay and appears on the frame after the
					// delay goes negative.
					if(delay[i] < 0)
					{
						txt.gameObject.SetActive(true);
					}
					else
					{
						delay[i] -= Time.deltaTime;
						continue;
					}
				}
				
				// Each child shrinks from _startSize at (10 + child count) units per second. Once
				// the scale is at or below 1 it snaps to 1, is marked done and fires the particle
				// at its position. The coroutine ends when every child is done.
				if(txt.localScale.x > 1f)
				{
					// 빠르게 작아지게
					txt.localScale -= (Vector3.one*Time.deltaTime*(10+max));
				}
				else
				{
					txt.localScale = Vector3.one;
					move[i] = true;
					finishCount--;
					
					if(_particle != null)
					{
						_particle.transform.localPosition = txt.localPosition;
						_particle.Emit();
					}
				}
			}

			yield return null;
		}
	}
	
	//
	public void SetPackageName(string _name)
	{
		packageName = _name;
	}
	public string GetPackageName()
	{
		return packageName;
	}

	//
	public Vector3 SetIconArrayPosXY(int _total, int _maxX, int _index, float _spanX, float _spanY)
	{
		// Icons are centred row by row, and a partial last row is centred on its own. With total
		// 5, _maxX 3 and span 100, indexes 0 to 2 get x = -100, 0, 100 and y = 50, while indexes 3
		// and 4 get x = -50, 50 and y = -50.
		int maxLine = _total / _maxX;
		int curMax = 0;
		if(_index < (maxLine*_maxX))
		{
			curMax = Mathf.Min(_maxX, _total);
		}
		else
		{
			curMax = Mathf.Min(_maxX, _total % _maxX);
		}
		
		int maxY = (_total-1) / _maxX;
		
		Vector3 posXY = new Vector3((curMax-1) * _spanX / -2.0f + (_index % _maxX)*_spanX, maxY * _spanY / 2.0f - (_index / _maxX)*_spanY, 0.0f);
		return posXY;
	}
	public Vector3 SetIconArrayPosX(int _total, int _index, float _span)
	{
		// Centres _total items on x = 0. With 4 items and span 10 they sit at -15, -5, 5 and 15.
		return Vector3.right * ((_total-1) * _span / -2.0f + _index*_span);
	}
	public Vector3 SetIconArrayPosY(int _total, int _index, int _span)
	{
		// Integer math; index 0 is at the top. With 3 items and span 10 the y values are 10, 0 and
		// -10.
		return Vector3.up * -((_total-1) * _span / -2 + _index*_span);
	}
	
	public void PanelFadeOut(UIPanel _panel)
	{
		// Input stays locked while the panel fades.
		DisableInput(true);
		StartCoroutine( PanelFadeOut_Loop(_panel) );
	}
	
	/// <summary>
	/// Turning an object off and back on one frame later makes its OnEnable logic run again.
	/// </summary>
	public IEnumerator InitActiveGameObject(GameObject _go)
	{
		_go.SetActive(false);
		yield return null;
		_go.SetActive(true);
	}
	
	public IEnumerator ActiveGameObjectDuration(GameObject _go, float _duration)
	{
		_go.SetActive(true);
		yield return new WaitForSeconds(_duration);
		_go.SetActive(false);
	}
	
	public IEnumerator DamageScreenEffect(GameObject _go, float _duration)
	{
		// An effect that is already showing is not restarted. The length is measured in real time,
		// but the fade uses Time.deltaTime at 3 alpha units per second.
		if(_go.activeInHierarchy){ yield break; }
		
		_go.SetActive(true);
		
		Material material = _go.renderer.material;
		Color newColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		material.SetColor("_TintColor", newColor);
		
		float startTime = Time.realtimeSinceStartup;
		while( (Time.realtimeSinceStartup - startTime) < _duration)
		{
			newColor.a = Mathf.MoveTowards(newColor.a, 0.0f, Time.deltaTime*3.0f);
			material.SetColor("_TintColor", newColor);
			yield return null;
		}
		_go.SetActive(false);
	}
	
	private IEnumerator PanelFadeOut_Loop(UIPanel _panel)
	{
		// Waits one frame, then fades alpha at 5 per second, which takes about 0.2 seconds from 1.
		// A panel that goes inactive stops the fade and snaps to 0.
		yield return null;
		if(_panel == null){ yield break; }
		while(_panel.alpha != 0)
		{
			if(_panel == null){ yield break; }
			if(_panel.gameObject.activeInHierarchy == false){ break; }
			_panel.alpha -= Time.deltaTime*5.0f;
			yield return null;
		}
		_panel.alpha = 0;
		
		// A scene load in progress keeps the input lock, because LoadScene manages input itself.
		if(!loadSceneOn)
		{
			DisableInput(false);
		}
		_panel.gameObject.SetActive(false);
	}
	
	public void DestroyObj(GameObject _obj)
	{
		Destroy(_obj);
		
		// Unity destroys objects at the end of the frame, so unused assets are unloaded one frame
		// later, after the object is gone.
		StartCoroutine( UnloadUnuse() );
	}
	
	
	public IEnumerator UnloadUnuse()
	{
		yield return null;
		Resources.UnloadUnusedAssets();
	}
	
	public IEnumerator PointAnimation(UILabel _label, float _delay, float _duration, float _curValue, float _targetValue)
	{
		_label.text = ((int)_curValue).ToString();
		
		// The count speed is chosen so the count takes about _duration seconds. Going from 100 to
		// 250 over 1.5 seconds runs at 100 per second, and gaps under 1 use a speed of 1 per
		// second.
		float gap = Mathf.Abs(_targetValue - _curValue);
		float addPoint = 1.0f;
		if(gap < 1.0f)
		{
			addPoint = 1.0f;
		}
		else
		{
			addPoint = (gap) / _duration;
		}
		
		yield return new WaitForSeconds(_delay);
		// The label is enlarged to 1.5 while counting and reset when the target is reached.
		_label.transform.localScale = Vector3.one*1.5f;
		
		while(_curValue != _targetValue)
		{
			_curValue = Mathf.MoveTowards(_curValue, _targetValue, addPoint*Time.deltaTime);
			_label.text = ((int)_curValue).ToString();
			yield return null;
		}
		
		_label.transform.localScale = Vector3.one;
		_label.text = ((int)_targetValue).ToString();
	}
	
	public IEnumerator GaugeAnimationRatio(UIProgressBar _gauge, float _delay, float _speed, float _targetRatio, int _overCount, UILabel _label)
	{
		float curValue = 0.0f;
		float targetValue = 0.0f;

		_gauge.value = curValue;
		yield return new WaitForSeconds(_delay);
		
		_label.text = "0";
		
		// Fills the whole bar _overCount times and then fills up to _targetRatio. With _overCount
		// 2 and a target of 0.4, the passes fill to 1, 1 and 0.4, and the label shows 0, 1 and 2
		// after each pass.
		for (int i = 0; i < _overCount + 1; i++)
		{
			curValue = 0.0f;
			
			if (i == _overCount)
				targetValue = _targetRatio;

			else
				targetValue = 1f;

			while (curValue < targetValue)
			{
				curValue += _speed * Time.deltaTime;
				_gauge.value = curValue;
				yield return null;
			}
			
			// 오버되면 라벨에 숫자 표시및 이펙트 표시
			_label.text = i.ToString();
			if(_label.animation != null)
			{
				_label.animation.Stop();
				_label.animation.Play();
			}
		}
		
		_gauge.value = _targetRatio;
	}
	
	public IEnumerator GaugeAnimation(UIProgressBar _gauge, float _delay, float _duration, float _curValue, float _targetValue, int _overCount, System.Action _action)
	{
		_gauge.value = _curValue;
		// Treats each over-count as one extra full bar. From 0.5 to a target of 0.3 with one
		// over-count, the distance is 0.8, so over 2 seconds the speed is 0.4 per second.
		float addPoint = (_targetValue + _overCount - _curValue) / _duration;
		yield return new WaitForSeconds(_delay);

		while (_curValue < _targetValue + _overCount)
		{
			_curValue += addPoint * Time.deltaTime;

			// When the bar passes 1, the value and _overCount both drop by one, so the loop
			// condition keeps the same remaining distance. _action runs once per full bar.
			if (_curValue > 1){
				_curValue--;
				_overCount--;
				if(_action != null)
				{
					_action();
				}
			}

			_gauge.value = _curValue;
			yield return null;
		}
		
		_gauge.value = _targetValue;
	}

	//
	public void SetMarketDataComplete(int _value)
	{
		marketDataComplete = _value;
	}
	public int IsMarketDataComplete()
	{
		return marketDataComplete;
	}
	
	//
	public CashInfo GetCashInfo(int _index)
	{
		return cashInfo[_index];
	}
	public int GetCashInfoCount()
	{
		return cashInfo.Count;
	}
	public void AddCashInfo(CashInfo _item)
	{
		cashInfo.Add(_item);
	}
	public void ClearCashInfo()
	{
		SetMarketDataComplete(0);
		cashInfo.Clear();
	}
	
	//
	public bool GetEnableQuickLogin()
	{
		return enableQuickLogin;
	}
	public void SetEnableQuickLogin(bool _enable)
	{
		enableQuickLogin = _enable;
	}
	
	public void ZplayIapBillingReward(string inResult)
	{
		StartCoroutine( ZplayIapBillingReward_Delay(inResult) );
	}
	
	private IEnumerator ZplayIapBillingReward_Delay(string inResult)
	{
		int finishCount = 10;
		GameManager.Instance.SetNetworkToggle(true);
		// Each call waits one second with the network mark on and then sends a verification
		// request. Retries stop after 10 calls, until SetPayCallCount resets the counter.
		if(payCallCount < finishCount)
		{
			yield return new WaitForSeconds(1.0f);
			GameManager.Instance.SetNetworkToggle(false);
			payCallCount++;
			NetUser.ReqBillingZpayVerify(2, inResult);
		}
		else
		{
			GameManager.Instance.SetNetworkToggle(false);
		}
	}
	
	public void SetPayCallCount(short _count)
	{
		payCallCount = _count;
	}
	
	public void LogOut()
	{
		// The saved login token is cleared as well as the in-memory user data, so the next start
		// does not reuse the session.
		Singleton<UserManager>.Instance.SetLoginAuthToken(string.Empty, true);
		Singleton<UserManager>.Instance.Clear();

		TNetPacket<NetChat>.Instance.GuildLogout();
		TNetPacket<NetChat>.Instance.Disconnect();
		
		ClearClanChatString();
		
		Singleton<ClanManager>.Instance.Clear();
		
		Net.Instance.CloseSocket();
		
		// Logout always ends on the login scene. LogOutDontMoveScene does the same teardown and
		// stays on the current scene.
		MoveScene("Login");
	}
	
	public void LogOutDontMoveScene()
	{
		Singleton<UserManager>.Instance.SetLoginAuthToken(string.Empty, true);
		Singleton<UserManager>.Instance.Clear();

		TNetPacket<NetChat>.Instance.GuildLogout();
		TNetPacket<NetChat>.Instance.Disconnect();
		
		ClearClanChatString();
		
		Singleton<ClanManager>.Instance.Clear();
		
		Net.Instance.CloseSocket();
	}
	
	//
	public void ApplicationQuit()
	{
		// Ignored while a scene is loading or when the UI root is missing. Otherwise each call
		// shows or hides the quit dialog, which is created on first use.
		if(loadSceneOn){ return; }
		
		GameObject uiRoot = GameObject.FindWithTag("pack_ui");
		if(uiRoot == null)
		{
			return;
		}
		
		if(set_quit == null)
		{
			set_quit = NGUITools.AddChild(uiRoot, Resources.Load("UI/set_quit") as GameObject);
			set_quit.SetActive(true);
		}
		else if(set_quit.activeInHierarchy == false)
		{
			set_quit.SetActive(true);
		}
		else
		{
			set_quit.SetActive(false);
		}
	}
	
	//
	void OnApplicationFocus(bool _on)
	{
		if(_on)
		{
			// The ping is sent with true on regaining focus, and the chat connection is checked
			// for the current clan id.
			Singleton<NetManager>.Instance.Update_ConnectPing(true);
			// 재접속 
			TNetPacket<NetChat>.Instance.CheckConnectProc(Singleton<ClanManager>.Instance.GetID());
		}
	}
	
	//
	void OnApplicationQuit()
	{
		if(ConsoleTextList != null)
		{
			ConsoleTextList.Clear();
			ConsoleTextList = null;
		}
		if(ConsoleTextClanChatList != null)
		{
			ConsoleTextClanChatList.Clear();
			ConsoleTextClanChatList = null;
		}
		
		
		string leaderboardId = string.Empty;
		Server serverType = (Server)GetServer();
		// The leaderboard id depends on the selected server. A PvP score is reported only when it
		// is above zero and a leaderboard object is available.
		if(serverType == Server.Philippines)
		{
			leaderboardId = "YOUR_LEADERBOARD_ID_PH";
		}
		else
		{
			leaderboardId = "YOUR_LEADERBOARD_ID";
		}
		
		int pvpPoint = Singleton<GuildManager>.Instance.GetData().GetPvpPoint();
		if(pvpPoint > 0 && leaderboardId != string.Empty)
		{
			GameCenterManager gameCenter = GameCenterManager.GetObject();
			if(gameCenter != null)
			{
				gameCenter.ReportScore(leaderboardId, pvpPoint);
			}
		}
		
		// Clears the static reference so a later Instance lookup does not return this destroyed
		// object.
		s_instance = null;
	}
	
	//add
	public Color SetGradeColor(int _grade)
	{
		// Grades outside 1 to 5 stay white.
		Color resColor = Color.white;
		switch(_grade)
		{
		case 1: resColor = new Color(0.6f, 0.4f, 0.3f); break;
		case 2: resColor = new Color(0.3f, 0.7f, 0.2f); break;
		case 3: resColor = new Color(0.2f, 0.4f, 0.8f); break;
		case 4: resColor = new Color(0.8f, 0.2f, 0.2f); break;
		case 5: resColor = new Color(0.65f, 0.2f, 0.65f); break;
		}
		return resColor;
	}
	
	public Color SetGradeColorEquip(int _grade)
	{
		Color resColor = Color.white;
		switch(_grade)
		{
		// Grade 1 gets a fully transparent tint, and grades outside 1 to 5 stay white.
		case 1: resColor = Color.clear; break;
		case 2: resColor = Color.green; break;
		case 3: resColor = Color.cyan; break;
		case 4: resColor = Color.magenta; break;
		case 5: resColor = Color.yellow; break;
		}
		return resColor;
	}
	
	public Color SetGradeColorBg(int _grade)
	{
		Color resColor = Color.white;
		switch(_grade)
		{
		// Every grade other than 2 to 5 uses the light default colour.
		default: resColor = new Color(0.9f, 0.85f, 0.8f); break;
		case 2: resColor = new Color(0.5f, 0.9f, 0.3f); break;
		case 3: resColor = new Color(0.4f, 0.8f, 1.0f); break;
		case 4: resColor = new Color(0.8f, 0.4f, 1.0f); break;
		case 5: resColor = new Color(1.0f, 0.8f, 0.0f); break;
		}
		return resColor;
	}
	
	public string ToHexString(int nor )
	{
		byte[] value = BitConverter.GetBytes(nor);
		string str = string.Empty;
		// Only the first byte from BitConverter is formatted. That is the lowest byte on
		// little-endian hardware, so 300 gives "2C" there.
		for(int i=0; i<1; ++i)
		{
			str += value[i].ToString("X2");
		}
		return str;
	}
	
	/*
	 * 리소스 로드하여 텍스트 반환
	 */
	public string GetResourceText(string _path)
	{
		TextAsset txtAsset = Resources.Load(_path) as TextAsset;
		// A missing or empty asset gives string.Empty.
		if(txtAsset != null && txtAsset.text.Length > 0) return txtAsset.text;
		return string.Empty;
	}
	
	//
	public void NickNameClick(string _key)
	{
		// The first character of the key is dropped and the rest is the nickname. Nothing happens
		// if that leaves an empty name.
		string nickName = _key.Substring(1);
		if(string.IsNullOrEmpty(nickName)){ return; }
		
		if(GetChattingScript() != null)
		{
			script_chat.ClickNickName(nickName);
		}
	}
	
	public void Search_CB(eNetReceiveType type, GameAction gameAction)
	{
		ActionResult responseParam = gameAction.GetResponseData();
		int returnResult = (int)responseParam["resultCode"];
		
		// Any nonzero result code is ignored without a message.
		if(returnResult != 0)
		{
			return;
		}

		string info = string.Empty;
		
		info += "NickName : " + responseParam["NickName"] + "\n";
		info += "GuildLevel : " + responseParam["GuildLevel"] + "\n";
		info += "PvpPoint : " + responseParam["PvpPoint"] + "\n";
				
		CommonPopup(eCommonPopupType.CONFIRM, info, null, null, null, 0);
	}
	
	//
	public void ShowItemDetail(string _name)
	{
		bool isInHouse = Singleton<SceneManager>.Instance.IsHouse();
		// Works only in the house scene, because the detail popup is opened through UI_House.
		if(!isInHouse) { return; }
		
		UI_House houseScript = GameObject.FindWithTag("ui").GetComponent<UI_House>();
		houseScript.UIOn_PopDetail();
		
		UI_PopupDetail popDetail = Singleton<UI_Control>.Instance.GetUIObj(eGUISetID.Popup_Detail).GetComponent<UI_PopupDetail>();
		
		popDetail.SetPos(new Vector3(0.0f, -80.0f, 0.0f));
		popDetail.SetSize(430, 360);
		popDetail.SetShopBtn(true);
		
		// The name is parsed as the item's numeric code. Only nonzero ability codes are listed,
		// each shown as its base value times the rarity factor, rounded to one decimal.
		int itemCode = Convert.ToInt32(_name);
		AssetEquipData item = Singleton<AssetManager>.Instance.EquipList.FindCode(itemCode);
		if(item == null) return;
		
		string itemName = Localization.Get("equipName_" + item._resName) + "[sup] " + Localization.Get("item_Rarity" + item._rarity) + "[/sup]";
		
		popDetail.SetIconImg(true, item._resName, item._grade, 0, item._rarity);
		
		int paramCount = 0;
		
		List<AssetAbilityData> paramValue = new List<AssetAbilityData>();
		if(item._abilCode1 != 0)        paramValue.Add(Singleton<AssetManager>.Instance.AbilityList.FindCode(item._abilCode1));
		if(item._abilCode2 != 0)        paramValue.Add(Singleton<AssetManager>.Instance.AbilityList.FindCode(item._abilCode2));
		if(item._abilCode3 != 0)        paramValue.Add(Singleton<AssetManager>.Instance.AbilityList.FindCode(item._abilCode3));
		if(item._abilCode4 != 0)        paramValue.Add(Singleton<AssetManager>.Instance.AbilityList.FindCode(item._abilCode4));
		
		for(int i=0; i<paramValue.Count; i++)
		{
			float addParam = paramValue[i]._value * BALANCE.RarityValue(item._rarity);
			string paramValueText = string.Format(Localization.Get(paramValue[i]._name), "[c][0066ff]" + Math.Round(addParam, 1) + "[-][/c]");
			popDetail.SetAbilityText(paramCount, true, paramValueText);
			paramCount++;
		}
		
		int lockSex = item._sexType;
		int lockJob = item._jobType;
		string useJobType = string.Empty;
		
		// A job restriction takes precedence over a sex restriction. A sex type of -1 adds no
		// note.
		if(lockJob > 0)
		{
			useJobType = "(" + string.Format(Localization.Get("errorMsg_011"), Localization.Get("knight_name_" + lockJob)) + ")";
		}
		else if(lockSex != -1)
		{
			useJobType = "(" + string.Format(Localization.Get("errorMsg_011"), Localization.Get("Sex" + lockSex)) + ")";
		}
		
		popDetail.SetTitle(true, itemName);
		popDetail.SetInfo(true, "\n[c][0000ff]" + useJobType + "[-][/c]", new Vector3(0.0f, 94.0f, 0.0f));
	}

	//
	public string GetCountryCode()
	{
		try
		{
			string lang = "kr";
			AndroidJavaObject ApplicationContext = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getSystemService", "phone");
			lang = ApplicationContext.Call<string>("getNetworkCountryIso");
			
			// Falls back to the SIM country when the network country is empty. Any exception is
			// logged and gives string.Empty.
			if(string.IsNullOrEmpty(lang))
			{
				lang = ApplicationContext.Call<string>("getSimCountryIso");
			}
			Debug.Log("current lang network = " + lang);
			return lang;
		}
		catch(Exception e)
		{
			Debug.Log("[GameManager] GetCountryCode() Exception:" + e);
		}
		return string.Empty;
	}
	


		// ===============================
		// == Common Popup =========================================================================
		// ===============================
		GameObject CreateCommonPopup(eCommonPopupType type)
		{
			// No popup can be built while a scene is loading, and CommonPopup then shows nothing.
			if(loadSceneOn == true)
			{
				return null;
			}
			
			if(popBase == null) 
			{
				GameObject uiRoot = GameObject.FindWithTag("pack_ui");
				GameObject originObject = Resources.Load("UI/set_popup_base") as GameObject;
				popBase = NGUITools.AddChild(uiRoot, originObject);
				// The dimming background is taken as the first child of the base's first child, so
				// the prefab must keep that layout.
				popBase_black = popBase.transform.GetChild(0).GetChild(0).gameObject;
			}
			
			int index = (int)type;
			if(comPopupObj == null){ return null; }
			if(comPopupObj[index] == null)
			{
				// The prefab name comes from the lower-cased enum name, so TOAST_SHORT loads
				// "UI/set_popup_toast_short". An existing instance is hidden first so it can be
				// set up again.
				GameObject originObject = Resources.Load("UI/set_popup_" + type.ToString().ToLower()) as GameObject;
				comPopupObj[index] = NGUITools.AddChild(popBase, originObject);
			}
			else
			{
				comPopupObj[index].SetActive(false);
			}
			return comPopupObj[index];
		}
	
		public bool IsPopupOn()
		{
			if(popBase == null){ return false; }
			// True while the shared popup base is active, whichever popup type it holds.
			return popBase.activeInHierarchy;
		}
		
		void CommonPopupEnable(bool _on, eCommonPopupType type)
		{
			if(loadSceneOn == true)
			{
				return;
			}
			if(comPopupObj == null){ return; }
			
			int index = (int)type;
			
			if(_on)
			{
				if(popBase != null)
				{
					popBase.SetActive(true);
				}
				cur_type = type;
				
				for(int u=0; u<comPopupObj.Length; u++)
				{
					if(comPopupObj[u] == null) continue;

					if(u != index)
					{
						comPopupObj[u].SetActive(false);
					}
				}
			}
			else
			{
				// On close, the base is hidden and the camera depth reset to 0 only when no other
				// popup type is still active.
				bool allOff = false;
				for(int u=0; u<comPopupObj.Length; u++)
				{
					if(comPopupObj[u] == null) continue;
					
					if(comPopupObj[u].activeInHierarchy)
					{
						if(u != index)
						{
							allOff = true;
						}
					}
				}
				if(!allOff)
				{
					SetUIcamLayer(0);
					if(popBase != null)
					{
						popBase.SetActive(false);
					}
				}
			}
			
			if(comPopupObj[index] != null)
			{
				comPopupObj[index].SetActive(_on);
			}
		}
		
		public void CommonPopupDisable(eCommonPopupType _type)
		{
			CommonPopupEnable(false, _type);
		}
		
		public void ClosePopup()
		{
			CommonPopupDisable(cur_type);
		}
		
		// 
		public void ShortMedal()
		{
			string errorString = Localization.Get("errorMsg_003");
			Instance.CommonPopup(eCommonPopupType.TOAST, errorString, null, null, null, 0);
		}
		
		public void ShortRedCube()
		{
			string errorString = Localization.Get("errorCode_11009");
			Instance.CommonPopup(eCommonPopupType.TOAST, errorString, null, null, null, 0);
		}
		
		public void ShortGold()
		{
			Instance.CommonPopup(eCommonPopupType.YESNO, Localization.Get("errorMsg_001"), 
				GameObject.FindWithTag("ui").GetComponent<UI_House>().UIOn_Shop_Gold,	null, null, 0);
		}
		public void ShortCash()
		{
			// The house UI is looked up while the arguments are built, so these two helpers need a
			// UI_House on the object tagged "ui".
			Instance.CommonPopup(eCommonPopupType.YESNO, Localization.Get("errorMsg_002"), 
				GameObject.FindWithTag("ui").GetComponent<UI_House>().UIOn_Shop_Cash, null, null, 0);
		}
		
		public void SimpleError_PosY(string _msg, int _posY)
		{
			CommonPopup(eCommonPopupType.TOAST, _msg, null, null, null, 0);
			SetPopupPosY(_posY);
		}
		
		// 단순출력 팝업
		public void SimpleError(string _msg)
		{
			string errorString = Localization.Get(_msg);
			Instance.CommonPopup(eCommonPopupType.TOAST, errorString, null, null, null, 0);
		}
		public void SimpleError_Direct(string _msg)
		{
			Instance.CommonPopup(eCommonPopupType.TOAST, _msg, null, null, null, 0);
		}
		
		public Transform GetPopUpYesButton()
		{
			// Null until a YESNO popup has been created at least once.
			GameObject temp = comPopupObj[(int)eCommonPopupType.YESNO];
			if(temp == null)
				return null;
			UIPopupYesNo script = temp.GetComponent<UIPopupYesNo>();
			if(script == null)
				return null;
			return script.GetYesObj();
		}
		
		public void SetPopupPosY(int _posY)
		{
			// Must be called after CommonPopup, because CommonPopup resets the base position to
			// zero.
			popBase.transform.localPosition = Vector3.up*_posY;
		}
		
		public void CommonPopup(eCommonPopupType type, string context, System.Action yesCallback = null, System.Action noCallback = null, ActionParam _etcData = null, long playerId = 0)
		{
			GameObject temp = CreateCommonPopup(type);
			if(temp == null)
				return;
	
			// Every popup starts from the base's zero position; SimpleError_PosY moves it
			// afterwards.
			popBase.transform.localPosition = Vector3.zero;
			switch (type)
			{
			case eCommonPopupType.CONFIRM:
				UIPopupConfirmScript cfs = temp.GetComponent<UIPopupConfirmScript>();
				cfs.SetContextText(context);
				cfs.SetCallbackYesObj(yesCallback);

				popBase_black.SetActive(true);
				SetUIcamLayer(20);
				break;
			case eCommonPopupType.YESNO:
				UIPopupYesNo yns = temp.GetComponent<UIPopupYesNo>();
				yns.SetInfoText(context);
				if(_etcData != null)
				{
					// Extra data must supply an int under "int" and a string under "string".
					// Without it the context line is hidden.
					yns.SetContextText((int)_etcData["int"], (string)_etcData["string"]);
				}
				else
				{
					yns.HideContext();
				}
				yns.SetCallbackYesObj(yesCallback);
				yns.SetCallbackNoObj(noCallback);

				popBase_black.SetActive(true);
				SetUIcamLayer(20);
				break;
			case eCommonPopupType.TOAST:
				UIPopupToast tst = temp.GetComponent<UIPopupToast>();
				tst.SetContextText(context);
				tst.SetCallbackYesObj(yesCallback);

				popBase_black.SetActive(true);
				SetUIcamLayer(20);
				break;
			case eCommonPopupType.TOAST_SHORT:
				// The short toast sits 240 units up at double scale and does not dim the screen or
				// raise the camera depth like the other types.
				temp.transform.localPosition = Vector3.up*240.0f;
				temp.transform.localScale = Vector3.one*2.0f;
				
				UIPopupToast_Short tst2 = temp.GetComponent<UIPopupToast_Short>();
				tst2.SetContextText(context);

				popBase_black.SetActive(false);
				break;
			}
			// Activation happens last, after the popup has been filled in, so the previous type is
			// hidden and cur_type is updated for ClosePopup.
			CommonPopupEnable(true, type);
		}
		
}
