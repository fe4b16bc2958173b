/*
 * Controls the house scene's main character and turns touch or mouse input into camera, character
 * and object actions. Each frame, Update moves the controlled body (mainCha) toward targetPos
 * through MoveOn, then reads the pointer to pan the camera, rotate a knight in the info view,
 * scroll the knight list, or pick event objects, building action points, plus buttons and knight
 * bodies. A pick sets targetObj, targetPos, targetAni and activeObjDistance through ActiveObj,
 * ValidActionStart or the treasure branch. MoveOn calls ActiveObjImpact once the character is
 * close enough, and the follow-up reward requests go through RewardManager callbacks that end in
 * DisactiveObj. The shared fields mainCha, mainAnim, script_mainAI and mainKnightPlayer are
 * swapped together by SelectMainKnight, LoadKnight, ChaInfoOn and RideOn, and most methods assume
 * they are set. changeCha marks a pending switch that MoveOn resolves on arrival with a reward, a
 * speech or a random motion.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using EvvafenStd;
using TalvoLio;
using PrinoNia;
using LitJson;
using GameAsset;
using CodeStage.AntiCheat.ObscuredTypes;

using PacketModel;

public class Cha_Control_House : MonoBehaviour {

    /// <summary>
    /// Threshold on the scaled horizontal drag that turns a press into a drag. With width 800 and
    /// sensitivity 45, a drag of dx pixels scales to dx/800*45, so more than about 9 pixels counts.
    /// </summary>
    const float min_drag = 0.5f;

    /// <summary>
    /// Follows mainCha, or speechCha, or the point at gotoX, in Update. It is passed to every
    /// body's Cha_Animator_Receiver.Init, and its first child is used as a look target after an
    /// item pickup.
    /// </summary>
    Transform myTransform;
    /// <summary>
    /// While true, Update still moves the character but returns before any input handling.
    /// </summary>
    bool disableControl = false;
	[NonSerialized] Animator mainAnim;
	KnightPlayer mainKnightPlayer;
    Transform mainCha;
    Transform speechCha;

    public Transform eventDummy;

    Transform mainCam;
    /// <summary>
    /// Position that MoveOn advances each frame; Update writes it back to mainCha. Code that moves
    /// mainCha directly must also update this field, or the next frame overwrites the move.
    /// </summary>
    Vector3 mainChaPos = Vector3.zero;

    /// <summary>
    /// Stop points along x that MoveOn will not carry the character past in one move. Any target on
    /// the other side of one of these values is clamped to that value, so a longer walk happens in
    /// stages.
    /// </summary>
    float[] edgePos = new float[] { -42.2f, -11.3f, 7.5f, 36, 45, 57f, 86.5f };

    //-----------------------------------------------------------

    public Transform d_look_og;    //for patrol
    public Camera cam_UI;          //for input     
    public ParticleEmitter pt_pick;


    public Transform shadow;

    Transform dino;
    bool rideOn;
    public Transform cart;
    public Transform pt_gather;
    public Transform pt_shine;
    public Transform ef_upgrade;  

    // Values related with input.  
		int MIN_ARRAYX = -330;
		/// <summary>
		/// Placeholder size, replaced from GameManager in Awake; the input code divides drag
		/// distances by these values.
		/// </summary>
		int screenWidth = 800;
		int screenHeight = 1280;
		/// <summary>
		/// Scale applied to normalised drag distances; SetControlSensitivity keeps it between 30
		/// and 60.
		/// </summary>
		int controlSensitivity = 40;
		[NonSerialized] Vector2 mousePos_s;
		Vector3 targetPos;
		Camera_Main_House script_cam;
		UI_House script_ui;
		Sound_manager script_sound;
		[NonSerialized] Cha_AI_House script_mainAI;

	/// <summary>
	/// Remembers whether a press was already seen. The first pressed frame sets up the gesture,
	/// later pressed frames drag, and the first released frame handles the tap.
	/// </summary>
	bool keyDown;
	/// <summary>
	/// X position the character walks to when no object is targeted; Update copies it from the
	/// camera's dx. WorkSoundPlay also measures volume falloff from it.
	/// </summary>
	float gotoX;

	float moveSpeed;
	/// <summary>
	/// Set by ActiveObjImpact once the character has reached its object and started the object
	/// animation. While set, MoveOn only turns toward targetRot, and a tap does not start another
	/// pick. DisactiveObj clears it.
	/// </summary>
	bool objImpact;

	[NonSerialized] bool dragOn;    	
	bool clickUI;
	Transform targetObj;
	/// <summary>
	/// Child index of the picked event dummy, or -1 when none. ActiveObjImpact starts the treasure
	/// flow only when it is 0 or more.
	/// </summary>
	int eventActionIndex = -1;
	string targetAni;
	RaycastHit casthit;    
	/// <summary>
	/// Distance from the target at which MoveOn fires ActiveObjImpact. Treasure picks set it to 0,
	/// so the character must fully arrive first.
	/// </summary>
	float activeObjDistance;

	/// <summary>
	/// Yaw of the selected body when a rotation drag starts; the drag adds its angle to this value.
	/// </summary>
	float dx_og;
	bool chaInfoOn = false;

    bool changeCha = false;

    public RuntimeAnimatorController animator_knight;
    public Transform pt_fake;
    
	int hash_moveSpeed;
	/// <summary>
	/// Ground-plane (x and z) distance from mainChaPos to targetPos, computed each frame in Update.
	/// </summary>
	float distance = 10f;
    bool nightTime = false;

    Transform friendBody;
    bool storyOn = false;    
    public CinematicShow cinematic;

    public GameObject ef_whiteOut;

    public Transform pt_mining;
    public Transform pt_logging;
    public Transform pt_fishing;
    public Transform pt_sleep;
    public AudioClip work_mining;
    public AudioClip work_wood;
    public AudioClip work_fishing;
    public AudioClip work_farming;
    public AudioClip work_sleep;
    public AudioClip work_metal;
    public AudioClip work_potion;
    public AudioClip work_bake;


    Quaternion targetRot;

    /// <summary>
    /// Last whole-number speed sent to the ride pet, so RunControl is called only when the integer
    /// part of moveSpeed changes.
    /// </summary>
    int moveSpeedInt;
    Vector3 tempPos;
    
    #region Living    

		/// <summary>
		/// Set by ValidActionStart and consumed by ActiveObjImpact, which starts the work animation
		/// and tools on arrival.
		/// </summary>
		bool actionStart;        
        int buildID = 0;
		public Transform actionPoint;

    #endregion

    public LayerMask pickLayer;    
    public Transform viewDummy;

    /// <summary>
    /// Seconds the current press has been held; it is reset on release. A press held past 0.2
    /// seconds without dragging switches to look-at mode.
    /// </summary>
    [NonSerialized] float delay_key = 0f;
    [NonSerialized] bool lookAtMode = false;
    /// <summary>
    /// Cached weight, so SetLookWeight forwards a value only when it changes.
    /// </summary>
    int lookWeight = 1;

    /// <summary>
    /// Multiplier from remaining distance to walk speed. The code uses 1.5 for normal walking, 2.5
    /// for work, 4 for a newly selected knight, 10 for a knight selected during a story and 15 in
    /// the info view.
    /// </summary>
    float speedFactor = 1.5f;


    //--- lookAt   
	float delay_rndLook = 0f;
	Vector3 rndLookPos;

	bool rotationMode;
	Vector2 pos2D;

	/// <summary>
	/// True when the press started in the bottom strip of the screen, so dragging scrolls
	/// scroll_knights instead of the camera.
	/// </summary>
	bool knightDragMode = false;
	public Transform scroll_knights;
	/// <summary>
	/// List position at the start of the drag, rebased whenever the list hits a bound.
	/// </summary>
	Vector3 knightListPos_s;	
	Vector3 knightListPos_old;
	/// <summary>
	/// Leftmost allowed list x; SetDragSpanX updates it from the list width.
	/// </summary>
	int minListX;

	/// <summary>
	/// Text loaded by PublicSpeech. MoveOn speaks it once and then empties it, and RndMotionTarget
	/// skips voice lines while it is non-empty.
	/// </summary>
	string publicSpeech = string.Empty;
	int publicMotion = -1;

	public Texture dayLightToonTex;		//Light Power가 높아 밝게 비치는 Toon 판정용 Texture
	public Texture nightToonTex;		//Tine Color가 적용되는 Toon 판정용 Texture

	Pet_Control script_petControl;
    public Transform toCastle;

    /// <summary>
    /// Fixed x stops for GetRandomWalkPos, filled in Awake.
    /// </summary>
    List<float> rndWalkPosX = new List<float>();
    int rndWalkPosIndex = -1;

    #region Event functions

    void Awake() {

        // Registers the house scene and caches the camera, UI, sound and pet components found by
        // tag; later methods use them without null checks.
        EvvafenStd.Singleton<TalvoLio.SceneManager>.Instance.StartScene(eSceneType.House);
        myTransform = transform;
        mainCam = Camera.main.transform;

		// Hashed once, so MoveOn can set the Move_speed parameter every frame without a string
		// lookup.
		hash_moveSpeed = Animator.StringToHash("Move_speed");
		script_cam = mainCam.GetComponent<Camera_Main_House>();
		script_ui = GameObject.FindWithTag("ui").GetComponent<UI_House>();
		script_sound = GameObject.FindWithTag("sound").GetComponent<Sound_manager>();
        script_petControl = GameObject.FindWithTag("pet").GetComponent<Pet_Control>();

        rndWalkPosX.Add(96f);
        rndWalkPosX.Add(57f);
        rndWalkPosX.Add(41f);
        rndWalkPosX.Add(22f);
        rndWalkPosX.Add(10f);
        rndWalkPosX.Add(-13f);
        rndWalkPosX.Add(-25f);

        GameManager.Instance.CheckTutorial();

        StartCoroutine(PublicSpeech());

		screenWidth = GameManager.Instance.screenWidth;
        screenHeight = GameManager.Instance.screenHeight;
        
        // Right bound of the knight list: half the screen width less 70, negated. For a width of
        // 800 this gives (400 - 70) * -1 = -330, which matches the field's default.
        MIN_ARRAYX = ( screenWidth/2 - 70 ) * -1;
        minListX = MIN_ARRAYX;
    }

	IEnumerator PublicSpeech() {

        // Appends a day, hour, minute and second stamp, so each request in the same session has a
        // different URL.
        WWW www = new WWW(PrinoNia.NetLogin.Instance.GetAccountServerUrl() + "/Speech.html?t=" + System.DateTime.Now.ToString("ddHHmmss"));
        yield return www;

        // On a request error the coroutine ends quietly, and publicSpeech stays empty.
        if (string.IsNullOrEmpty(www.error) == false)
        {
            yield break;
        }

		if (www.isDone) {
			JsonData jdata = JsonMapper.ToObject(www.text);

            // Falls back to the English key when no language is set.
            string curLanguage = Localization.language;
            if (string.IsNullOrEmpty(curLanguage))
            {
                curLanguage = "English";
            }

            // The Motion key is read only when a text for the current language exists, and an
            // empty Motion value leaves publicMotion at -1, which is a random motion later.
            if (jdata.IsExistKey(curLanguage))
            {
                publicSpeech = jdata[curLanguage].ToString();
                string motionIndex = jdata["Motion"].ToString();
                if (string.IsNullOrEmpty(motionIndex) == false)
                {
                    publicMotion = Convert.ToInt32(motionIndex);
                }
            }
        }        
    }

    /// <summary>
    /// Applies night mode, creates the guild event objects and loads all knight bodies before the
    /// friend knight and the name card. It then restores the saved sensitivity.
    /// </summary>
    void Start() {

        if (GameManager.Instance.IsNightTime()) {
            nightTime = true;
            GameObject.FindWithTag("houseObjPoint").GetComponent<HouseManager>().SetNight();
            script_ui.SetNight();
        }
        //-- 길드 이벤트 오브젝트 생성
        GuildManager.Instance.OnCreateHouseEventObject();

        LoadAllKnights();

		// 친구기사키우기
		int iFriendCount = GuildManager.Instance.GetParam(10);
		// A friend knight is shown only when guild parameter 10 is positive and FriendManager has
		// a selected friend.
		if( iFriendCount > 0 ) {
			KnightPlayer friendKnight = FriendManager.Instance.GetSelectFriendPlayer();
			if (friendKnight != null)
			{
				LoadFriendKnights( friendKnight );
			}			
		}

            RefreshNameCard();

		// Local variable that shadows the field. The stored preference runs from 0 to 1 with a
		// default of 0.5, which SetControlSensitivity maps to 45.
		float controlSensitivity = Crypto.GetPrefsFloat("controlSensitivity", 0.5f);
		SetControlSensitivity(controlSensitivity);
    }

    public void LoadFriendKnights(KnightPlayer friendKnight)
	{
		// Builds the friend's body with type -1 and body code 0. It gives the body the friend AI
		// and the shared knight animator, then attaches a floating icon whose button runs
		// GotoFriend.
		if (friendKnight == null) return;

		CharacterManager.Instance.SetCharacterFromDetail(-1, 0, friendKnight);
		friendBody = friendKnight.body;
		
		Cha_AI_House_Friend script_ai = friendBody.gameObject.AddComponent<Cha_AI_House_Friend>();        
		script_ai.SetKnightPlayer( friendKnight, nightTime );
		
		friendBody.GetComponent<Cha_Animator_Receiver>().Init( myTransform, friendKnight.GetJobIndex() );
		friendBody.GetComponent<Animator>().runtimeAnimatorController = animator_knight;        
		
		Transform tempIcon = script_ui.IconFollow_friend();
		script_ui.ShowFriendQuestIcon();
		tempIcon.GetComponent<UIFollowTarget>().target = friendBody;
		EventDelegate.Add(tempIcon.GetChild(0).GetComponent<UIButton>().onClick, GotoFriend);
	}

	public void GotoFriend() {
		
		// Blocked with an error while any tutorial step is active, and ignored when the friend is
		// already the target.
		if (GameManager.Instance.GetTutorialIndex() > 0) {
			GameManager.Instance.SimpleError("errorMsg_601");
			return;
		} else {
			if (targetObj == friendBody) {
				return;
			}
		}

        if(friendBody != null) {
            StartCoroutine(MeetFriendOn());
        }	
	}

	IEnumerator MeetFriendOn() {		

		// The target is set before the wait, so Update stops copying the camera x into targetPos
		// while mainCha may still be null.
		targetObj = friendBody;
		friendBody.GetComponent<Cha_AI_House_Friend>().MeetFriend(true);
        
        script_cam.SetPosX_Direct(friendBody.position.x, false);
        // Waits because mainCha can be null, for example in battle-ready mode or after
        // ReleaseMainCha.
        while (mainCha == null) {
            yield return null;
        }

        targetObj = friendBody;
        gotoX = friendBody.position.x;

        // Stands on the side the character comes from. When mainCha is left of the friend, posX is
        // -3 and the stop point is the friend's x minus 3, with z pushed 2 toward the camera side.
        int posX = 3;
        if(mainCha.position.x < friendBody.position.x ) {
            posX = -3;
        }

        targetPos = friendBody.position + new Vector3(posX, 0, 2);
        targetPos.y = 0f;
        targetRot = Quaternion.LookRotation(friendBody.position-targetPos);

        // Stored for ActiveObjImpact, although this path does not set activeObjDistance itself.
        targetAni = "idle3";
        
        script_mainAI.SetLookObj(CharacterManager.Instance.GetTransformHair(friendBody));
        // Waits until the character is within 5 units of the stop point in x, then focuses the
        // camera and opens the friend UI.
        while (Mathf.Abs(mainCha.position.x-targetPos.x) > 5f) {
            yield return null;
        }

        script_cam.SetPosX_Focus(friendBody.position.x);
        script_ui.UIOn_StageFriend();
	}

	public bool SetStory() {		
		storyOn = cinematic.CheckStory();
		return storyOn;
	}

	public bool GetStory() {
		return storyOn;
	}
		
	public void StorySpeech(Int16 _jobIndex, string _txt, eEmotionKind _emotion) {

        // Looks up the speaker by job index. A speaker that is in a raid or has no body is
        // replaced by the first knight in the list with a body, and the call gives up if none has
        // one.
        KnightPlayer knightPlayer = KnightManager.Instance.FindJob(_jobIndex);
		if (knightPlayer == null) {
            return;
		}
        if (knightPlayer.enterRaid || knightPlayer.body == null) {
            var ltSize = KnightManager.Instance.GetCount();
            for(int i = 0; i < ltSize; i++) {
                KnightPlayer temp = KnightManager.Instance.ltKnightPlayer[i];
                if(temp.body != null) {
                    knightPlayer = temp;
                    break;
                }
            }
        }
        if (knightPlayer == null || knightPlayer.body == null) {
            return;
        }

        // Outside battle-ready mode the speaker becomes the controlled character, so the camera
        // and look logic follow it.
        if (script_ui.IsBattleReady() == false) {
			SelectMainKnight(knightPlayer, false);
		}

		// Holds random glancing for 2 to 3 seconds while the line plays.
		delay_rndLook = UnityEngine.Random.Range(2f, 3f);
		rndLookPos= Vector3.zero;		

		string txt = Localization.Get(_txt);
        StartCoroutine(SpeechOn(knightPlayer.body.GetComponent<Cha_AI_House>(), txt, string.Empty, true, _emotion));
	}

    public void FinishStory() {
		
		// Releases any fixed camera target and the main character's look target before clearing
		// the story flag.
		script_cam.FixCam(null, 0f, 0f, 0f, false);
        if(script_mainAI != null) {
            script_mainAI.SetLookObj(null);
        }
	
		storyOn = false;	
		ResetLookPos();
	}

    public void WhiteOut(float _speedRatio) {
        // Sets the fade speed on the first child's alpha tween before enabling the effect, so the
        // new ratio is used from the first frame.
        var ttAlpha = ef_whiteOut.transform.GetChild(0).GetComponent<GUISetTweenAlpha>();
        ttAlpha.speedRatio = _speedRatio;

        ef_whiteOut.SetActive(true);
    }

    #endregion

    /// <summary>
    /// Returns a new instance of the patrol look dummy; the caller owns it and must destroy it.
    /// </summary>
    public Transform CreatLookDummy() {
        var d_look = (Transform)Instantiate(d_look_og);
        return d_look;
    }

    /// <summary>
    /// Maps a slider value from 0 to 1 onto 30 to 60, truncated to an int. For example, 0.25 gives
    /// 30 + 7.5 = 37.5, which becomes 37.
    /// </summary>
    public void SetControlSensitivity(float _value) {
        controlSensitivity = (int)(30f + (_value * 30f));
    }

	public void SetVolume(float _vol)
	{		
		script_cam.SetVolume(_vol);
	}
		
	public void SetVoiceVolume(float _value)
	{
	}

	public void SetStopControl(bool _on) {
		
		Debug.Log(_on);
		disableControl = _on;
	}

    //- Battle Ready Set 시 현재 선택한 케릭터로 바꿔주기 위해
    public void ChangeBodyFocusKnight(KnightPlayer _knightPlayer, int _bodyCode) {

        // Rebuilds the knight's body with type 2 and the given body code at the old body's
        // position. When the knight is the main one outside battle-ready mode, its AI stays off,
        // and the spawn effect is shown only if it is also the selected knight.
        var pos = _knightPlayer.body.position;
        bool showFX = false;
		bool isAiON = true;

		// 메인 선수는 그대로 유지 
		if (_knightPlayer == mainKnightPlayer && !script_ui.IsBattleReady()) {
			if (_knightPlayer == KnightManager.Instance.selectPlayer) {
				showFX = true;
			}
			isAiON = false;
		}

		LoadKnight(2, _knightPlayer, showFX, isAiON, pos, _bodyCode);

        Transform body = _knightPlayer.body;
        Cha_AI_House script_ai = body.GetComponent<Cha_AI_House>();

        // The selected knight's new body becomes the controlled character and looks at the extra
        // UI camera. A main knight that is not selected only has its first-run AI behaviour turned
        // off.
        if (KnightManager.Instance.selectPlayer == _knightPlayer) {
            mainCha = body;        
            mainAnim = body.GetComponent<Animator>();
            script_mainAI = script_ai;
            script_ai.SetLookObj(script_ui.cam_extra);
        } else {
			if (!isAiON) {
				script_ai.SetAIFirstTime(false);
			}
        }
        script_ai.SetLookWeight( 1 );
        // The pet is told to follow the new body, which replaces the old one.
        if(_knightPlayer.pet != null) {
            _knightPlayer.pet.GetComponent<PetMove_House>().SetCha(_knightPlayer.body);
        }
        StartCoroutine(GameManager.Instance.UnloadUnuse());
    }

	/// <summary>
	/// Picks a random stop from rndWalkPosX without repeating the previous pick. If the last index
	/// was 3 and the roll is 3 again, the index moves to (3 + 1) % 7 = 4, which gives x = 10.
	/// </summary>
	public float GetRandomWalkPos() {

        int value = UnityEngine.Random.Range(0, rndWalkPosX.Count);

        if(rndWalkPosIndex == value) {
            rndWalkPosIndex = (value+1)%rndWalkPosX.Count;
        }else {
            rndWalkPosIndex = value;
        }

        float posX = rndWalkPosX[rndWalkPosIndex];
		return posX;
	}

	#region Animation Events

    void WorkSoundPlay(AudioClip _clip, Vector3 _pos) {

        // Volume drops by 0.12 per unit of x distance from gotoX. At 4 units, (14 - 4) * 0.12 =
        // 1.2 clamps to 1; at 10 units it is 0.48; at 14 units or more it is 0 and no sound plays.
        float posX = Mathf.Abs(_pos.x - gotoX);
        float volRatio = ((14 - posX) * 0.12f);
        volRatio = Mathf.Clamp(volRatio, 0f, 1f);
        
        if(volRatio > 0f) {
            script_sound.TempSoundVolume(_clip, volRatio);           
        } 
    }

    public void Work_mining(Transform _cha) {
        // Places the debris burst 4 units in front of the worker and 2 units up, turned with the
        // worker.
        pt_mining.position = _cha.position + _cha.forward * 4f + Vector3.up*2f;
        pt_mining.rotation = _cha.rotation;
        pt_mining.particleEmitter.Emit();

        WorkSoundPlay(work_mining, _cha.position);
    }
    public void Work_logging(Transform _cha) {
        pt_logging.position = _cha.position + _cha.forward * 4f + Vector3.up*2f;
        pt_logging.particleEmitter.Emit();

        WorkSoundPlay(work_wood, _cha.position);
    }

    public void Work_fishing(Transform _cha) {        
        WorkSoundPlay(work_fishing, _cha.position);
    }

    public void Work_farming(Transform _cha) {        
        WorkSoundPlay(work_farming, _cha.position);
    }

    public void Work_craft(Transform _cha) {
        // Crafting reuses the mining emitter and plays the metal clip instead.
        pt_mining.position = _cha.position + _cha.forward * 4f + Vector3.up*2f;
        pt_mining.rotation = _cha.rotation;
        pt_mining.particleEmitter.Emit();

        WorkSoundPlay(work_metal, _cha.position);
    }

    public void Work_potion(Transform _cha) {
        WorkSoundPlay(work_potion, _cha.position);
    }

    public void Work_bake(Transform _cha) {
        WorkSoundPlay(work_bake, _cha.position);
    }
    public void Sleep(Transform _cha) {
        // The sleep emitter fires at its current position; unlike mining and logging, it is not
        // moved to the character.
        pt_sleep.particleEmitter.Emit();

        WorkSoundPlay(work_sleep, _cha.position);
    }

    void SpeechOneTime(int _index, AudioClip _audio, eEmotionKind _emotion) {
        // Does nothing without a main knight, because GetExclamationVoice reads its job index.
        if (mainKnightPlayer == null) {
            return;
        }

        string txt = string.Empty;

        // Index 100 draws a gossip line from 1 to 16, since the upper bound of the int Range is
        // exclusive. A line under 6 characters gets the "wonder" voice instead of the passed clip.
        if(_index == 100) {
            txt = Localization.Get("speech_gossip" + UnityEngine.Random.Range(1, 17));

            if(txt.Length < 6 ) {
                _audio = GetExclamationVoice("wonder");
            }
        } else {
            // Any other index uses the matching speech_action key, so RndMotionTarget's motion
            // index also picks the line.
            txt = Localization.Get("speech_action" + _index);
        }

        // A clip routes the line through Feeling, which plays that clip at full duration; without
        // one, SpeechOn uses the character's own voice, capped at 2 seconds.
        if (_audio != null) {
            StartCoroutine(Feeling(script_mainAI, txt, 0f, false, _emotion, _audio));
        } else {
            StartCoroutine(SpeechOn(script_mainAI, txt, string.Empty, false, _emotion));
        }
        
    }

    public void MainKnightEmotion(eEmotionKind _emotion) {
        if (script_mainAI != null) {
            script_mainAI.EmotionAction(_emotion, 5f);
        }
    }

    /// <summary>
    /// Runs after the delay. Speech time is 0.1 second per character with no cap, and the emotion
    /// lasts 0.5 second longer; 20 characters give 2 seconds of speech and 2.5 seconds of emotion.
    /// </summary>
    public IEnumerator Feeling(Cha_AI_House _target, string _txt, float _delay, bool _force, eEmotionKind _emotion, AudioClip _audio) {
        yield return new WaitForSeconds(_delay);

        int duration = _txt.Length;
	    float soundLength = duration * 0.1f;

        if (_target != null) {
            speechCha = _target.transform;
            _target.EmotionAction(_emotion, soundLength + 0.5f);
            // The mouth animation and the clip start only when the UI accepts the bubble, so a
            // refused bubble stays silent.
            if(script_ui.DisplaySpeechOn(_txt, soundLength, _force))
            {
                _target.SpeechOn(soundLength);
                script_sound.TempSound(_audio, false, true);
            }
        }	        		
	}

    public IEnumerator SpeechOn(Cha_AI_House _target, string _txt, string _value, bool _force, eEmotionKind _emotion = eEmotionKind.noface) {

        // Waits until a pending character switch has been resolved, so the bubble attaches to the
        // final speaker.
        while(changeCha) {
            yield return null;
        }

        // Text without a {0} placeholder drops the value, so callers can pass null here.
        if (_txt.Contains("{0}") == false) {
            _value = string.Empty;
        }

        // Speech time is 0.1 second per character, capped at 2 seconds, and the voice plays for
        // 80% of it. 12 characters give 1.2 and 0.96 seconds; 40 characters give 2 and 1.6
        // seconds.
        int duration = _txt.Length;
	    float soundLength = duration * 0.1f;

        soundLength = Mathf.Min(soundLength, 2f);
        
        if (_target != null) {
            speechCha = _target.transform;
            // noface leaves the current expression unchanged.
            if(_emotion != eEmotionKind.noface) {
                _target.EmotionAction(_emotion, soundLength);
            }        
            if(script_ui.DisplaySpeechOn(string.Format(_txt, _value), soundLength, _force)) {              
                float soundLengthShort = soundLength * 0.8f;
                _target.SpeechOn(soundLength);
                StartCoroutine(script_sound.SpeechOn(soundLengthShort, _target.GetVoice()));
            }
        }		
	}

	public void SpeechOff() {
        StartCoroutine(script_ui.DisplaySpeechOff(0f));
	}
		
	void SetLookWeight(int _weight) {
        // Without a controlled character, the cached weight is not updated either.
        if(script_mainAI == null) {
            return;
        }

        if (lookWeight != _weight) {
			lookWeight = _weight;        
			script_mainAI.SetLookWeight( lookWeight );
		}
	}


	#endregion

	#region Functions
	void MoveOn(float _distance, Vector3 _targetPos) {

        // While heading to an object, reaching activeObjDistance sets speed to 20 and fires
        // ActiveObjImpact once. After the impact, each frame only turns the body toward targetRot.
        if(targetObj != null) {
            if(objImpact == false){
			    if (_distance <= activeObjDistance) {
				    moveSpeed = 20f;
				    ActiveObjImpact();
			    }
            }else {             
                mainCha.rotation = Quaternion.Lerp(mainCha.rotation, targetRot, Time.deltaTime*8f);
            }
		}
						
		// After an impact no steering happens, but mainChaPos still closes the remaining gap at
		// the speed of 20 set above.
		if (objImpact) {
		} else if (_distance > 0f) {
            //CheckEdge;            
            for(int i = 0, iLen = edgePos.Length; i < iLen; ++i) {
                // A negative product means the target and the current position lie on opposite
                // sides of this stop point. From x = 0 to x = 40, the first stop that matches in
                // list order is 7.5, so the walk stops there. The clamped target also has z reset
                // to 0.
                if((_targetPos.x-edgePos[i])*(mainChaPos.x-edgePos[i])< 0) {
                    _targetPos = Vector3.right*edgePos[i];
                    break;
                }
            }            

			// Speed is proportional to the remaining distance, with a floor of 6. At 10 units with
			// factor 1.5, the speed is 15; at 2 units it is 3, which the floor raises to 6.
			moveSpeed = _distance * speedFactor;
            moveSpeed = Mathf.Max(moveSpeed, 6f);
			// Head tracking is off while far away and comes back within 4 units of the target.
			if (_distance > 4f) {	// 50% 도달시(최소 Idle 시간 충족용으로) 방향전환 하도록. 
				SetLookWeight( 0 );
			} else {
				SetLookWeight( 1 );
			}
            
			// Turns smoothly toward the walk direction; a zero vector is skipped because
			// LookRotation cannot use it.
			Vector3 rot_dir = _targetPos - mainChaPos;
			if (rot_dir != Vector3.zero) {
				mainCha.rotation = Quaternion.Lerp(mainCha.rotation, Quaternion.LookRotation(rot_dir), Time.deltaTime*5f);
			}            
		} else {

			// On arrival, a pending switch is resolved once, in this order: in a story, the queued
			// motion; an unclaimed mission reward; the downloaded public speech; a 1-in-4 gossip
			// line; otherwise the queued or a random motion.
			moveSpeed = 0f;
            if (changeCha)
            {                
                changeCha = false;
                dragOn = false;
                speedFactor = 1.5f;

                // In a story, nothing plays when no motion was queued.
                if (storyOn) {
                    if(rndMotion >= 0) {
                        RndMotion(rndMotion);
                    }
                } else if (mainKnightPlayer.GetMissionReward() == false) {
                    StartCoroutine(GetKnightReward());
                } else if (string.IsNullOrEmpty(publicSpeech) == false)
                {
                    StartCoroutine(SpeechOn(script_mainAI, publicSpeech, string.Empty, false, eEmotionKind.noface));
                    RndMotion(publicMotion);
                    publicSpeech = string.Empty;
                    publicMotion = -1;
                }
                else if (UnityEngine.Random.Range(0, 4) == 2)
                {
					SpeechOneTime (100, null, eEmotionKind.noface);
				}
                else {
					RndMotion(rndMotion);
				}
			}
			// Idle characters turn back to face forward, except while riding or while being
			// rotated in the info view.
			if (rideOn == false && rotationMode == false) {
				mainCha.rotation = Quaternion.Lerp(mainCha.rotation, Quaternion.identity, Time.deltaTime*10f);
			}
		}	
		mainChaPos = Vector3.MoveTowards(mainChaPos, _targetPos, Time.deltaTime*moveSpeed);
		// The ride pet gets the distance only when the integer speed changes, not every frame.
		if (rideOn) {
			if ((int)moveSpeed != moveSpeedInt) {
				moveSpeedInt = (int)moveSpeed;
				dino.GetComponent<RidePet_House>().RunControl(_distance);
			}
		} else {
			// The animator gets distance divided by 10, so 5 units left gives Move_speed 0.5.
			float temp = _distance / 10f;
			mainAnim.SetFloat(hash_moveSpeed, temp);
		}		
	}

    IEnumerator GetKnightReward() {
        // The gift animation and line start at once; the claim request is sent only after a 0.5
        // second grace period.
        mainAnim.Play("emo_gift");

        StartCoroutine(SpeechOn(script_mainAI, Localization.Get("speech_gift" + UnityEngine.Random.Range(1, 13)), string.Empty, false, eEmotionKind.noface));
        
        float delay = 0.5f;
        while (delay > 0f) {
            // 터치하면 취소
            if(dragOn) {
                mainAnim.CrossFade("idle1", 0.1f);
                changeCha = true;
                yield break;
            }
            if(script_ui.IsUiOff()) {
                mainAnim.CrossFade("idle1", 0.1f);
                yield break;
            }
            delay -= Time.deltaTime;
            yield return null;
        }

		// Skips the request if the reward was claimed in the meantime.
		if ((bool) mainKnightPlayer.missionReward == false) {
				RewardManager.Instance.SetCallbackAction(GetKnightReward_CB);
				CUserRewardPacket _rewardPacket = new CUserRewardPacket();
				_rewardPacket.reqType = 44;
				_rewardPacket.isSave = true;
				_rewardPacket.showUI = true;
				_rewardPacket.paramStr = mainKnightPlayer.code.ToString();
				int levelGrade = (int)mainKnightPlayer.levelGrade;
				List<int> rewardIdList = new List<int>();
				// Collects the indices of every ChapterReward row for this knight's level grade
				// with clear type 3, then picks one at random.
				for (int i = 0; i < AssetManager.Instance.ChapterReward.GetCount(); i++) {
					AssetChapterReward assetData = AssetManager.Instance.ChapterReward[i];
					if (assetData._chapterNum == levelGrade && assetData._clearType == 3) {
						rewardIdList.Add(i);
					}
				}
                
                // With no matching rows, the request is still sent, but with no reward entry.
                if (rewardIdList.Count > 0) {
                    int resultRewardId = rewardIdList[0];
                    int randValue = UnityEngine.Random.Range(0, rewardIdList.Count);
                    resultRewardId = rewardIdList[randValue];

                    AssetChapterReward rewardAsset = AssetManager.Instance.ChapterReward[resultRewardId];
					_rewardPacket.AddReward((int)rewardAsset._rewardType, rewardAsset._rewardCode, rewardAsset._rewardValue, 0L, string.Empty);
				}
				RewardManager.Instance.Create(_rewardPacket, GetKnightReward_CB, null);
        }
    }

	public void GetKnightReward_CB() {
    }

    public void FootStep(int _chaIndex) {
        // Only the controlled knight's steps make sound, matched by job index.
        if(_chaIndex == mainKnightPlayer.GetJobIndex()) {
            script_sound.FootStep();
        }
    }

    public void OpenMainChaDetail() {
        OpenChaDetail(mainKnightPlayer);
    }

    public void OpenPlayerUI() {
        // Chooses, among the three team slots, the knight with the lowest attackUI value, falling
        // back to the main knight. Values 3, 1 and 2 select the second slot.
        int minSortingOrder = 99999;
        KnightPlayer _knightPlayer = mainKnightPlayer;

		for (int i = 0; i < 3; i++) {

			KnightPlayer tempPlayer = KnightManager.Instance.GetGameTeamPlayer(i);

			if(tempPlayer == null) {
				continue;
			}

			if(tempPlayer.attackUI < minSortingOrder) {
				minSortingOrder = tempPlayer.attackUI;
				_knightPlayer = tempPlayer;
			}
		}
			OpenChaDetail(_knightPlayer);
    }

	public void OpenPlayerUI_WeaponUpgrade()
	{
		OpenPlayerUI();
		script_ui.UIOn_WeaponUpgrade();
	}

	public void OpenChaDetail(KnightPlayer _knightPlayer) {        	
			
        // The info screen reads selectPlayer, so it must be set before StartUI.
        KnightManager.Instance.selectPlayer = _knightPlayer;
		UI_Control.Instance.StartUI(eGUISetID.KnightInfo);  // 큰 디테일 창 
    }

	public void ChaInfoOn(bool _on, bool _reOpen) {

        // Does nothing when no knight is selected; note that chaInfoOn is not changed in that
        // case.
        var knightPlayer = KnightManager.Instance.selectPlayer;
        if (knightPlayer == null) {
            return;
        }
		chaInfoOn = _on;

		if (_on) {
            // Opening takes control of the selected knight for the info view, with speedFactor 15.
            mainCha = knightPlayer.body;
            mainAnim = mainCha.GetComponent<Animator>();
            script_mainAI = mainCha.GetComponent<Cha_AI_House>();
            speedFactor = 15f;

            // Saves where the knight goes back to: its battle-ready spot, the walk x, or its
            // current spot when reopening.
            if (_reOpen == false) {
                if(script_ui.IsBattleReady()) {
                    tempPos = script_mainAI.battleReadyPos;
                } else {
                    tempPos = Vector3.right*gotoX;
                }    
            } else {
                tempPos = mainCha.position;
            }
			// Lifts the body to y = 50 and sets targetPos to the same point, so the ground-plane
			// distance is 0 and MoveOn keeps it in place.
			mainCha.position = Vector3.up*50;
			mainChaPos = mainCha.position;
            script_mainAI.SetLookObj(script_ui.cam_extra);
            script_mainAI.SetColliderRadius(2f);            

            targetPos = Vector3.up * 50;
            if (knightPlayer.pet != null) {
                knightPlayer.pet.transform.position = mainCha.position + Vector3.right*5;
            }
			script_cam.SetPosY_Direct(0f);

            // The extra camera mirrors the main one, shifted to x = 0 and 50 units up, so it
            // frames the lifted knight.
            if (_reOpen == false) {
                var posCam = mainCam.position;
                posCam.x = 0;
                posCam.y += 50;
			    script_ui.SetExtraCam(true, posCam, mainCam.rotation, (int)Camera.main.fieldOfView, false);
			    StartCoroutine(script_cam.SetExtraCamPos(script_ui.cam_extra));
            }
			changeCha = false;
		}
		else {
			// Closing restores walking speed and the collider, and drops the camera look target
			// only if it is still the extra camera.
			script_cam.SetPosY_Direct(0f);
			speedFactor = 1.5f;
            if (_reOpen == false) {
			    script_ui.SetExtraCam(false, Vector3.zero, Quaternion.identity, 80, false);
            }

			script_mainAI.RefreshMoveSpeed();
			script_mainAI.ResetColliderRadius();

			if(script_mainAI.GetLookObj() == script_ui.cam_extra) {
				script_mainAI.SetLookObj(null);
			}            
            // In battle-ready mode the knight is put back on its saved spot, and control is
            // released, so Update follows the speaker or gotoX instead.
            if (script_ui.IsBattleReady()) {
				script_mainAI.SetDirectPosition(tempPos);
                mainCha.rotation = Quaternion.identity;
                mainCha = null;
		        mainAnim = null;
                script_mainAI = null;
            }else {
			    // Otherwise it returns to the saved x plus any x offset it picked up in the view,
			    // and then walks toward gotoX.
			    mainChaPos = tempPos + (mainCha.position.x*Vector3.right);
			    mainCha.position = mainChaPos;
			    targetPos = Vector3.right * gotoX;
            }
		}

        // For action type 12 with head tracking on, a switch is marked so the arrival logic in
        // MoveOn runs again.
        if(knightPlayer.actionType == 12 && lookWeight == 1) {
			changeCha = true;
		}
	}

	public bool IsChangingCha() {
		return changeCha;
	}

	//-- 점점 접근하는 액션물체 코스트 체크
	public void ActiveObjImpact() {
		
        // Called from MoveOn when the character comes within activeObjDistance of targetObj; it
        // runs once per approach, because MoveOn checks objImpact first.
        SetLookWeight(0);
        RefreshNameCard( );

        // A pending work action hands pBuildData to KnightWorkControl and plays the skill sound;
        // build ID 7 also shows the sleep face. The flag is cleared so a later arrival does not
        // restart the work.
        if (actionStart) {
            #region work
            // -거점에서 일할 일이 있을 때, 곡괭이 등 작업 도구 잡게 하기

            GetComponent<KnightWorkControl>().WorkImpact( pBuildData );

            script_sound.SkillStart();

            if (buildID == 7) {
                script_mainAI.EmotionAction(eEmotionKind.sleep, 5f);
            }

            actionStart = false;

            #endregion

        } else {
            // GetTreasure runs up to its first yield during StartCoroutine, so targetAni is
            // already "clean" when the check below runs.
            if (eventActionIndex >= 0) {
                StartCoroutine(GetTreasure());
            }
		}

		// An animation name makes the arrival final: movement stops, move mode turns off and the
		// object animation plays.
		if (targetAni != string.Empty) {
			objImpact = true;
			MoveModeOn( false );

			mainAnim.CrossFade(targetAni, 0.1f);
		}
	}

	IEnumerator TouchBody(bool _head, float _delay) {

        // Resets looking before the reaction, so the head does not stay on an old target.
        script_mainAI.SetLookWeightDirect();
        ResetLookPos();

		if (_head) {
			mainAnim.Play ("hit_head");
            mainKnightPlayer.face.GetComponent<Emotion>().EmotionOn(eEmotionKind.exciting, 1f);
		} else {
			mainAnim.Play ("hit_body");
            mainKnightPlayer.face.GetComponent<Emotion>().EmotionOn(eEmotionKind.exciting, 1f);
		}

		yield return new WaitForSeconds(_delay);
	}	

    public void SetLookPos(int _value) {

        // A non-zero value places the look dummy at (value, 15, 30), so 10 puts it at (10, 15,
        // 30). Zero clears the target and centres the glance.
        delay_rndLook = UnityEngine.Random.Range(2f, 3f);

        if (script_mainAI != null) {
			if (_value != 0) {
                viewDummy.position = new Vector3(_value, 15, 30);
				script_mainAI.SetLookObj(viewDummy);
				script_mainAI.LookSide(Vector3.right*_value, 0);
			} else {
                script_mainAI.SetLookObj(null);
				script_mainAI.LookSide(Vector3.zero, 0);
			}
		}
	}

    public void ResetLookPos() {
        delay_rndLook = UnityEngine.Random.Range(2f, 3f);
        rndLookPos = Vector3.zero;
        if (script_mainAI != null) {            
            script_mainAI.SetLookObj(null);
            script_mainAI.LookSide(Vector3.zero, 0);
        }
    }
							
	/// <summary>
	/// Returns the camera position plus a glance offset, and advances its countdown by the frame
	/// time on each call.
	/// </summary>
	public Vector3 RandomLookPos() {

		// A pending switch keeps the glance centred.
		if (changeCha) {
			rndLookPos= Vector3.zero;
		} else if (delay_rndLook < 0) {
			// When the countdown ends, there is a 70% chance (0 to 6 out of 10) of a new offset.
			// The offset is a unit-sphere point flattened to z = 0 and stretched to x in [-12, 12]
			// and y in [-3, 3], held for 0.5 to 2 seconds; otherwise the glance centres for 1 to 5
			// seconds.
			if (UnityEngine.Random.Range(0, 10) < 7) {
				rndLookPos = UnityEngine.Random.onUnitSphere;
				rndLookPos.z = 0;
				rndLookPos.y *= 3;
				rndLookPos.x *= 12;

                delay_rndLook = UnityEngine.Random.Range(0.5f, 2f);

                if (script_mainAI != null) {
				    script_mainAI.LookSide(rndLookPos, delay_rndLook);
                }
			} else {
				rndLookPos = Vector3.zero;
				delay_rndLook = UnityEngine.Random.Range(1f, 5f);
			}
		} else {
			delay_rndLook -= Time.deltaTime;
		}
		return rndLookPos + mainCam.position;
	}

	IEnumerator SetLookWeightDuration(float _duration) {
		// Head tracking stays off for the motion's duration, or until a switch or drag ends it
		// early. It comes back only if the character is not engaged with an object.
		SetLookWeight( 0 );

		while (_duration > 0) {
			yield return null;

			_duration -= Time.deltaTime;

			if (changeCha || dragOn) {
				break;
			}
		}

		if (objImpact == false) {
			SetLookWeight( 1 );
		}
	}

	AudioClip GetExclamationVoice(string _kind) {
        // Loads the clip "soundEf/<kind>_<job index>"; for example "laugh" with job 3 gives
        // "soundEf/laugh_3". Resources.Load gives null when no such asset exists.
        return Resources.Load("soundEf/" + _kind + "_" + mainKnightPlayer.GetJobIndex()) as AudioClip;					
	}

    /// <summary>
    /// Motion index queued for the next arrival; -1 means random. RndMotionTarget resets it after
    /// each play.
    /// </summary>
    int rndMotion = -1;

    public void RndMotionReady(int _motion) {
        // Marks a switch so that MoveOn plays the queued motion once the character arrives.
        changeCha = true;
        rndMotion = _motion;
    }

	void RndMotion(int _index) {

        // Does nothing while no character is controlled.
        if (mainCha == null) {
            return;
        }
        RndMotionTarget(_index, mainAnim, null);
    }

    public void RndMotionTarget(int _index, Animator _anim, Emotion _emotionScript) {

        // A negative index draws from 0 to 31; case 32 is reached only when passed explicitly. An
        // index with no case leaves the motion name empty.
        if (_index < 0) {
            _index = UnityEngine.Random.Range(0, 32);
        }

        string motionName = string.Empty;
        float duration = 1f;
        string voiceKind = string.Empty;
        eEmotionKind emotion = eEmotionKind.noface;

        // Cases that do not set a duration keep the default of 1 second; cases without a voice or
        // emotion keep the empty voice and noface.
        switch (_index) {
            case 0:
                motionName = "emo_bazinga";
                voiceKind = "elated";
                break;
            case 1:
                duration = 2f;
                motionName = "emo_shame";
                emotion = eEmotionKind.tired;
                break;
            case 2:
                duration = 0.4f;
                motionName = "emo_fright";
                voiceKind = "surprise";
                emotion = eEmotionKind.surprise;
                break;
            case 3:
                duration = 1.5f;
                motionName = "emo_clapping";
                emotion = eEmotionKind.smile;
                break;
            case 4:
                duration = 1.8f;
                motionName = "emo_frustration";
                emotion = eEmotionKind.tired;
                break;
            case 5:
                duration = 2f;
                motionName = "emo_look2";
                emotion = eEmotionKind.sneer;
                break;
            case 6:
                duration = 1.4f;
                motionName = "emo_gloom";
                emotion = eEmotionKind.tired;
                break;
            case 7:
                duration = 2f;
                motionName = "emo_stretch";
                emotion = eEmotionKind.tired;
                break;
            case 8:
                duration = 1.4f;
                motionName = "emo_look";
                break;
            case 9:
                duration = 1.8f;
                motionName = "emo_hahaha";
                voiceKind = "laugh";
                emotion = eEmotionKind.smile;
                break;
            case 10:
                motionName = "emo_nod";
                break;
            case 11:
                duration = 2.2f;
                motionName = "emo_disappointing";
                emotion = eEmotionKind.tired;
                break;
            case 12:
                duration = 1.8f;
                motionName = "emo_angry";
                emotion = eEmotionKind.exciting;
                break;
            case 13:
                duration = 1.4f;
                motionName = "emo_lol";
                voiceKind = "laugh";
                emotion = eEmotionKind.smile;
                break;
            case 14:
                duration = 1f;
                motionName = "emo_nose";
                voiceKind = "sulk";
                emotion = eEmotionKind.sneer;
                break;
            case 15:
                duration = 1.4f;
                motionName = "emo_greeting";
                break;
            case 16:
                motionName = "emo_shake";
                emotion = eEmotionKind.tired;
                break;
            case 17:
                duration = 1f;
                motionName = "emo_nose";
                emotion = eEmotionKind.sneer;
                break;
            case 18:
                duration = 1f;
                motionName = "emo_V";
                emotion = eEmotionKind.smile;
                break;
            case 19:
                duration = 1f;
                motionName = "emo_salute";
                emotion = eEmotionKind.exciting;
                voiceKind = "Shouts";
                break;
            case 20:
                duration = 1f;
                motionName = "emo_sorry";
                emotion = eEmotionKind.sneer;
                break;
            case 21:
                duration = 1f;
                motionName = "emo_steady";
                emotion = eEmotionKind.exciting;
                break;
            case 22:
                duration = 1f;
                motionName = "emo_thumb";
                voiceKind = "admiration";
                emotion = eEmotionKind.smile;
                break;
            case 23:
                duration = 1f;
                motionName = "emo_pain";
                voiceKind = "pain2";
                emotion = eEmotionKind.tired;
                break;
            case 24:
                duration = 1f;
                motionName = "emo_Oops";
                voiceKind = "pain2";
                emotion = eEmotionKind.sneer;
                break;
            case 25:
                duration = 1f;
                motionName = "emo_pain";
                emotion = eEmotionKind.sneer;
                break;
            case 26:
                duration = 1f;
                motionName = "emo_lose";
                emotion = eEmotionKind.sneer;
                break;
            case 27:
                duration = 1f;
                motionName = "emo_hard";
                emotion = eEmotionKind.tired;
                break;
            case 28:
                duration = 1f;
                motionName = "emo_manner";
                emotion = eEmotionKind.smile;
                break;
            case 29:
                duration = 1f;
                motionName = "emo_what";
                emotion = eEmotionKind.sneer;
                break;
            case 30:
                duration = 1f;
                motionName = "emo_Cheerup";
                emotion = eEmotionKind.smile;
                break;
            case 31:
                duration = 1f;
                motionName = "emo_encouragement";
                emotion = eEmotionKind.sneer;
                break;
            case 32:
                duration = 1f;
                motionName = "emo_think";
                emotion = eEmotionKind.think;
                break;
        }

        // For the controlled character, head tracking pauses for the motion. A voiced line plays
        // unless a story or a public speech is pending; other characters only get the face, so
        // _emotionScript must be non-null for them.
        if (_anim == mainAnim) {
            StartCoroutine(SetLookWeightDuration(duration));

            if(storyOn == false && publicSpeech == string.Empty) {
                var voice = GetExclamationVoice(voiceKind);
                SpeechOneTime(_index, voice, emotion);
            }            
        } else {            
            _emotionScript.EmotionOn(emotion, duration);
        }

		_anim.CrossFade (motionName, 0.1f, 0);


        // The queued motion is used up, so the next arrival goes back to a random choice.
        rndMotion = -1;
    }

    /// <summary>
    /// 장착 슬롯 상자 길이에 따른 슬라이드 영역 세팅 
    /// </summary>
    public int SetDragSpanX(int _value) {

        // A list wider than the screen may scroll left until its far end shows. With width 800,
        // MIN_ARRAYX -330 and a list 1200 wide, the left bound is -1200 + 800 - 330 - 28 = -758.
        // The return value is always the right bound.
        if ( _value > screenWidth ) {
            minListX = ( -_value + screenWidth + MIN_ARRAYX ) - 28;            
        } else {
            minListX = MIN_ARRAYX;
        }
        return MIN_ARRAYX;
    }

    void Update() {

        // The controller follows the body and then advances it. Without a body, it follows the
        // current speaker, or else sits at gotoX.
        if (mainCha != null) {
            myTransform.position = mainCha.position;

            //-- 메인 캐릭터 회전 처리
            var temp2 = mainChaPos-targetPos;
            // Distance uses x and z only, so a height difference, such as in the lifted info view,
            // does not count as distance to walk.
            pos2D.x = temp2.x;
            pos2D.y = temp2.z;
            distance = pos2D.magnitude;

            MoveOn(distance, targetPos);
            mainCha.position = mainChaPos;
        }else if(speechCha != null) {
            myTransform.position = speechCha.position;
        }else {
            myTransform.position = Vector3.right*gotoX;
        }

		//-- 메인 컨트롤
		if (disableControl) {
			// Movement above still runs while control is disabled; only input handling stops.
			return;
		}

		if (Input.anyKey) {
			if (keyDown == false) {

				// First frame of a press: the tap and drag state is reset, then the code decides
				// what the gesture will control.
				keyDown = true;
				clickUI = false;
				dragOn = false;
				
                if (chaInfoOn) {
					
                    // In the info view, a press that hits something within 30 units of the extra
                    // camera starts rotating the selected knight from its current yaw.
                    Ray curRay = script_ui.cam_extra.camera.ScreenPointToRay(Input.mousePosition);

					if (Physics.Raycast(curRay, out casthit, 30f)) {
						rotationMode = true;                        
						dx_og = KnightManager.Instance.selectPlayer.body.eulerAngles.y;						
					} else {
						rotationMode = false;
					}
				} else {
					rotationMode = false;
				}

                Ray ray = cam_UI.ScreenPointToRay(Input.mousePosition);
				mousePos_s = Input.mousePosition;
				if(Input.GetKeyDown (KeyCode.Escape)){

                    // Back or Escape closes a popup first, then the last UI; when nothing is left
                    // to close, it quits. clickUI is set so that the release does not also tap the
                    // scene.
                    if(GameManager.Instance.IsPopupOn()) {
                        GameManager.Instance.ClosePopup();


                    } else {
                        var tmp = UI_Control.Instance.CloseLastUI();
                        if (tmp == false) {
                            GameManager.Instance.ApplicationQuit();
                        }
                    }

                    //역대 실수
                    //뒤에 UI가 열려 있는 상태로 닫기버튼 클릭으로 방 내용물이 클릭 반응 할 수 있으니
                    //방 밖에서도 clickUI=true; 해주는것 실수하지 말기!
					clickUI = true;
				} else if (Physics.Raycast(ray, out casthit, 50f) || rotationMode) {
					// A hit on the UI camera, or a rotation press, claims the gesture for the UI.
					clickUI = true;

					// Mouse y counts from the bottom, so a press below 12% of the height (153.6
					// pixels at 1280) drags the knight list.
					if (mousePos_s.y < 0.12f * screenHeight) {
						knightDragMode = true;						
						knightListPos_s = scroll_knights.localPosition;
					} else {
						knightDragMode = false;
					}
				} else {

                    // A press on the open scene first closes the last UI; if something closed, the
                    // press counts as a UI click and the release will not pick in the scene.
                    var tmp = UI_Control.Instance.CloseLastUI();
                    if (tmp) {
						clickUI = true;
					}
                    else if( script_ui.IsShowGameMode() ) {
                        script_ui.ShowGameModeMain();
                    }

                    script_ui.ResetSideMenu();
				}
			}else {

				Vector2 mousePos_c = Input.mousePosition;

				delay_key+=Time.deltaTime;

				if (clickUI == false) {
					if (lookAtMode == false) {
						// Horizontal pan is the drag divided by the width and scaled by
						// sensitivity. A 100-pixel drag to the right at width 800 and sensitivity
						// 45 gives -100 / 800 * 45 = -5.625.
						float temp1 = (mousePos_s.x - mousePos_c.x)/screenWidth;

						temp1 *= controlSensitivity;

                        script_cam.SetPosX(temp1);

                        if (dragOn == false) {
							// Holding 0.2 seconds before moving enough turns on look-at mode;
							// passing min_drag instead marks a drag, which blocks the tap on
							// release.
							if (delay_key > 0.2f) {
                                LookAtModeOn(true);
							}

							if ( Mathf.Abs(temp1) > min_drag) {
                                speedFactor = 1.5f;
                                dragOn = true;

							}
						}
					} else {
						// In look-at mode, a vertical drag pans the camera in y, and the look
						// dummy follows the pointer 9 units along its ray.
						float temp1 = (mousePos_s.y - mousePos_c.y)/screenHeight;

                        temp1 *= controlSensitivity;

                        script_cam.SetPosY(temp1);

						Vector3 viewPos = Camera.main.ScreenPointToRay(Input.mousePosition).GetPoint(9f);						
						viewDummy.position = viewPos;
					}
				}else {
					if (knightDragMode) {
						float dx = mousePos_s.x - mousePos_c.x;
						// The list moves 1.5 times the finger distance. When it hits either bound
						// it is clamped, and the start points are rebased, so reversing moves it
						// at once.
						scroll_knights.localPosition = knightListPos_s - (Vector3.right * dx * 1.5f);
						
						if(scroll_knights.localPosition.x > MIN_ARRAYX) {
							scroll_knights.localPosition = Vector3.right*MIN_ARRAYX;
							knightListPos_s = scroll_knights.localPosition;
							mousePos_s = mousePos_c;
						}else if(scroll_knights.localPosition.x < minListX) {
							scroll_knights.localPosition = Vector3.right*minListX;
							knightListPos_s = scroll_knights.localPosition;
							mousePos_s = mousePos_c;
						}                        
					} else if (rotationMode) {
						float temp1 = (mousePos_s.x - mousePos_c.x)/screenWidth;

						temp1 *= controlSensitivity;
						// The rotation angle is 10 times the scaled drag. An 80-pixel drag at
						// width 800 and sensitivity 45 turns the knight by 80 / 800 * 45 * 10 = 45
						// degrees.
						KnightManager.Instance.selectPlayer.body.rotation = Quaternion.Euler(0, temp1*10 + dx_og, 0);						
					}
				}
			}
		} else {
            if (keyDown) {                                
				keyDown = false;
				delay_key = 0f;

                if (clickUI == false) {

                    // Release: the camera snaps to the walk target's x before the tap is handled.
                    script_cam.SetPosX_Direct(targetPos.x, false);

					// Ending look-at mode uses up the release, so no pick happens.
					if (lookAtMode) {
						LookAtModeOn(false);
						return;
					}
					else if (objImpact == false && dragOn == false && rideOn == false) {
						Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
						// A tap is checked against pickLayer only when the character is not
						// engaged, dragging or riding; the hit object's layer decides the action.
						if (Physics.Raycast(ray, out casthit, 50f, pickLayer.value)) {
							Transform hitTarget = casthit.transform;
							if (hitTarget.gameObject.layer == 11) {
								KnightPlayer activeKnightPlayer = null;

								// Event objects on layer 11 need 5 action energy. A main knight
								// with less hands over to the first knight that has enough and is
								// not in a raid; with none, an error line plays.
								if (mainKnightPlayer.GetActionEnergy() < 5) {
									
									var ltSize = KnightManager.Instance.GetCount();

									for (int i = 0; i < ltSize; i++) {
										KnightPlayer temp = KnightManager.Instance.ltKnightPlayer[i];
										if (temp.GetActionEnergy() >= 5 && temp.GetEnterRaid() == false) {
											activeKnightPlayer = temp;
											SelectMainKnight(temp, false);
											break;
										}
									}
								} else {
									activeKnightPlayer = mainKnightPlayer;
								}                                
                                if (activeKnightPlayer == null) {
                                    StartCoroutine(SpeechOn(script_mainAI, Localization.Get("speech_error_shortEnergy"), null, false, eEmotionKind.noface));
                                    return;
                                }

								// Only children of eventDummy count. The stop point is 1.6 units
								// short of the object on the approach side: from x = 0 toward an
								// object at x = 10 it is x = 8.4. activeObjDistance is 0, so the
								// impact waits for full arrival.
								for (int i = 0; i < eventDummy.childCount; i++) {
									if (eventDummy.GetChild(i) == hitTarget) {
										targetObj = hitTarget;
										eventActionIndex = i;
                                        targetPos = targetObj.position;
                                        targetPos.y = 0f;                                        
										Vector3 tempVec = targetPos - mainCha.position;
										tempVec.y = 0f;										
										targetPos = Vector3.Normalize(tempVec)*-1.6f + targetPos;
										targetRot = Quaternion.LookRotation(tempVec);
                                        script_mainAI.SetLookObj(targetObj);
										script_cam.FixCam(targetObj, 0f, 1f, 0f, false);
										activeObjDistance = 0f;
										CinemaOn( true );
										break;
									}
								}
							//-- 액션 처리 체크
							}else if (hitTarget.gameObject.layer == 9) {
                                // Building action points on layer 9 pass their collision type as
                                // the build ID.
                                int objID = hitTarget.GetComponent<Obj_Inhouse>().objCollisionType;                                
                                ButtonCharacterAction(objID, false);
							}
                            else if(hitTarget.gameObject.layer == 20) {                                
                                // Layer 20 objects forward their button index to the UI and shrink
                                // to show the press.
                                script_ui.OnClick_PlusButton(hitTarget.GetComponent<ButtonHelper>().index);
                                hitTarget.localScale = new Vector3(0.9f, 0.9f, 2.0f);
                                
                            }
							else if (hitTarget.gameObject.layer == 19) {
								// Knight bodies on layer 19: tapping the main knight, or any
								// knight in battle-ready mode, opens its details; any other knight
								// becomes the controlled one.
								int ltSize = KnightManager.Instance.GetCount();

								for (int i = 0; i < ltSize; i++) {
									KnightPlayer temp1 = KnightManager.Instance.ltKnightPlayer[i];
									Transform temp2 = KnightManager.Instance.ltKnightPlayer[i].body;

									if (hitTarget == temp2) {
										if (i == KnightManager.Instance.GetMainKnightIndex() || script_ui.IsBattleReady()) {
											OpenChaDetail(temp1);
										} else {
											SelectMainKnight(temp1, false);
										}
										break;
									}
								}
							}
						}
					} else {
						return;
					}
				}
            }
        }

		// In free walking, the target follows the camera x, but only once the two differ by more
		// than 0.5; the update also flattens the target onto y = 0 and z = 0.
		if (targetObj == null && chaInfoOn == false) {
			gotoX = script_cam.dx;
			if (Mathf.Abs(targetPos.x-gotoX) > 0.5f) {	
				targetPos.x = gotoX;
				targetPos.y = 0;
				targetPos.z = 0;
			}
        }
    }

	IEnumerator ResetLookObj(float _delay) {
		yield return new WaitForSeconds(_delay);

        script_mainAI.SetLookObj(null);
    }

    IEnumerator GetTreasure() {

        // Offline, the roll from 0 to 9999 is compared with the drop rates of item type 12,
        // indices 5 down to 1, and the first rate above the roll wins. With a roll of 300 and
        // rates 100 then 500, index 4 wins. Online, the default code is sent.
        int rndValue = UnityEngine.Random.Range(0, 10000);
        int itemCode = 10003101;                                
        if (NetManager.Instance.IsNetworkPlay() == false) {
            for (int i = 5; i > 0; i--) {
                var tAssetItem = AssetManager.Instance.ItemList.FindTypeAndIndex(12, i);
                if (tAssetItem != null) {
                    if (rndValue < tAssetItem._dropRate) {
                        itemCode = tAssetItem._code;
                        break;
                    }
                }
            }
			if (itemCode == 0) {
				itemCode = AssetManager.Instance.ItemList.FindTypeAndIndex(13, 1)._code;
			}
		}

		// Set before the first yield, so ActiveObjImpact plays this animation in the same call.
		targetAni = "clean";

		yield return new WaitForSeconds(0.5f);

		// After half a second the object is hidden and marked as used. The reward request is sent
		// only if 5 energy was actually spent.
		targetObj.gameObject.SetActive(false);
        GuildManager.Instance.SetHouseEventObj(eventActionIndex, false, true);
		if (mainKnightPlayer.ChangeActionEnergy(-5, 0)) {
			RewardManager.Instance.SetCallbackAction(GetTreasure_CB);
			CUserRewardPacket _rewardPacket = new CUserRewardPacket();
			_rewardPacket.reqType = 1;
			_rewardPacket.isSave = true;
			_rewardPacket.showUI = true;
			_rewardPacket.paramStr = mainKnightPlayer.code.ToString();
			_rewardPacket.resultStr1 = mainKnightPlayer.actionEnergy.ToString();
			_rewardPacket.resultStr2 = mainKnightPlayer.actionChargeTime.ToString();
			// Requests one unit of the chosen item, and sends the knight's remaining energy and
			// charge time with it.
			_rewardPacket.AddReward(20, itemCode, 1, 0L, string.Empty);
			RewardManager.Instance.Create(_rewardPacket, GetTreasure_CB, null);
		}
    }

	public void GetTreasure_CB() {
		// Refreshes the slot and card, bursts particles at the taken object, then releases the
		// target after 0.5 seconds through GetTreasureFinish.
		RefreshCharacterSlot_Index(mainKnightPlayer);
		RefreshNameCard( );
		pt_fake.position = targetObj.position;
        pt_fake.particleEmitter.Emit();

		StartCoroutine(GetTreasureFinish());
	}

	IEnumerator GetTreasureFinish() {

		yield return new WaitForSeconds(0.5f);
		
		eventActionIndex = -1;
		DisactiveObj();
	}

	//-- 튜트리얼에서 다음 씬 갈 때 
	public void NextScene() {        
	}

	public void LoadAllKnights() {
		// The main knight is cached before the loop, so LoadKnight and later methods have a
		// mainKnightPlayer.
		mainKnightPlayer = KnightManager.Instance.GetMainKnight();
        var ltSize = KnightManager.Instance.GetCount();

		bool bActivityOn = false;
		if( GuildManager.Instance.GetData().GetExploreTime() > 0 ) {
			bActivityOn = true;
		}

        for (int i = 0; i < ltSize; i++) {
            KnightPlayer knightPlayer = KnightManager.Instance.ltKnightPlayer[i];
			// Knights in a raid are left out only while an explore timer is running; otherwise
			// they are loaded and their raid flag is cleared.
			if( knightPlayer.GetEnterRaid() && bActivityOn ) {
				// 탐험중인 캐릭터는 거점에 표시하지 않는다.
            } else {
				LoadKnight(-1, knightPlayer, false, true, Vector3.zero, 0);
				LoadPet( knightPlayer );
			}
        }
    }

	public void LoadPet(KnightPlayer _knightPlayer)
	{
		HiEquipItemData petData = _knightPlayer.GetMyPet();
		// A knight without a pet item is left unchanged; the item ID is stored only when a pet
		// object was actually created.
		if (petData != null) {
			_knightPlayer.SetPet( script_petControl.LoadPet_House(petData.assetEquip, _knightPlayer.body) );
			if (_knightPlayer.pet != null)
			{
				_knightPlayer.myPetItemId = petData.GetID();
			}
		}
	}

	public void LoadKnight(int _type, KnightPlayer _knightPlayer, bool _isMain, bool _aiOn, Vector3 _pos, int _bodyCode) {

		// Creates the body, then clears the raid flag and places the body at _pos facing forward
		// before its components are set up.
		CharacterManager.Instance.SetCharacterFromDetail(_type, _bodyCode, _knightPlayer);        

		Transform body = _knightPlayer.body;
		_knightPlayer.SetEnterRaid(false);

		body.position = _pos;
		body.rotation = Quaternion.identity;

		body.GetComponent<Cha_Animator_Receiver>().Init(myTransform, _knightPlayer.GetJobIndex());

        Animator animator = body.GetComponent<Animator>();
        animator.runtimeAnimatorController = animator_knight;
        

		// The body's collider becomes a trigger, so it can be hit by raycasts without pushing
		// other characters.
		body.collider.isTrigger = true;

        CharacterManager.Instance.SetWeapon(_knightPlayer, null );      //weaponTrail  

        // A new house AI is added on each call and is given the night state.
        Cha_AI_House script_ai = body.gameObject.AddComponent<Cha_AI_House>();
        script_ai.SetKnightPlayer(_knightPlayer, nightTime);

        int gameTeamNumber = _knightPlayer.IsGameTeam();

		// 배틀 레디일 때는 무조건 캐릭터가 달라짐 
		if (script_ui.IsBattleReady()) {
			// 출정 셋 정보와 본체의 정보가 고유 ID 로 비교해야 하는 문제
			// 캐릭터 정보 매니져로 기사별 바디를 가져와야함 
			if (gameTeamNumber >= 0) {
				// In battle-ready mode, only team members (slot 0 or more) are placed in their
				// slots, and no knight becomes the controlled one.
				script_ai.BattleReady(gameTeamNumber, true, false);
			}
		} else {
			// 메인 캐릭터가 다음에 생성 될 경우 
	        if (_isMain) {
				// Outside battle-ready mode, _isMain makes this body the controlled character with
				// first-run AI off.
				mainKnightPlayer = _knightPlayer;
		        KnightManager.Instance.selectPlayer = mainKnightPlayer;
		        mainCha = body;
		        mainAnim = animator;
		        script_mainAI = script_ai;
				script_mainAI.SetAIFirstTime(false);
	        }
		}

        script_ai.SetAIOn(_aiOn);
    }

    public void ArrivalTown(Transform _target) {

        // The carried knight is the carrier's first child; it is detached before the carrier is
        // hidden, so it stays in the scene.
        if(_target.childCount > 0) {
            var temp = _target.GetChild(0);
            temp.parent = null;
        }

        toCastle.gameObject.SetActive(false);

        // Without a story, the cinematic cover ends and the selected knight is selected again.
        // With a story, the camera area is expanded.
        if (SetStory() == false) {
			//연출중 올블락 버그			
			CinemaOn(false);	// 전투끝나고 거점에서 소유자가 변경되는 경우에도 튜토리얼 중일때만 종료되도록 변경(0625)			          		        

			SelectMainKnight(KnightManager.Instance.selectPlayer, false);
        }else {
            script_cam.ExpandArea();
        }
    }

    public void SummonKnightShow(Transform _knight) {

        toCastle.gameObject.SetActive(true);

        Transform tempBody = _knight;
        // The knight rides along as a child of toCastle, whose animation runs at 1.2 times speed;
        // ArrivalTown detaches it later.
        tempBody.parent = toCastle;
        tempBody.localPosition = Vector3.zero;
        tempBody.localRotation = Quaternion.identity;
        toCastle.animation["toTown"].speed = 1.2f;
        toCastle.animation.Play("toTown");

        tempBody.GetComponent<Cha_AI_House>().SetSuggestMove();
        script_cam.FixCam(tempBody, 0f, 0.5f, 0f, false);
    }

	public void RefreshCharacterSlot_Index(KnightPlayer _knightPlayer) {
        script_ui.RefreshCharacterSlot( (long)_knightPlayer.id );
    }

    int GetIndexButtonAction(string btnName) {
        // Strips the button prefix and parses the rest: "bt_action_3" gives 3. Text that is not
        // numeric gives 0.
        btnName = btnName.Replace("bt_action_", string.Empty);

        int index = 0;

	    try {
	        index = Convert.ToInt32(btnName);
	    }catch (System.Exception e) {
	        Console.WriteLine("Input string is not a sequence of digits." + e.ToString());
            return 0;
	    }

        return index;
    }

    public void MeetFriendOff()
    {
        friendBody.GetComponent<Cha_AI_House_Friend>().MeetFriend(false);
        DisactiveObj();
        script_cam.ResetCam();
    }

	public void ButtonCharacterAction(int _ID, bool _main) {		

		// ID 100 means the type-1 building with the most points. When there is none, an error line
		// plays and nothing starts.
		if (_ID == 100) {
			_ID = BuildManager.Instance.GetIndexBiggestPoint(1);

			if (_ID < 0) {
				StartCoroutine(SpeechOn(mainCha.GetComponent<Cha_AI_House>(), Localization.Get("speech_error_buildCount"), null, false, eEmotionKind.noface));
                ResetLookPos();
                return;
			}
		}
		
		// Stored for later steps such as ActiveObjImpact and the completion speech.
		buildID = _ID;
		AssetManager assetMgr = AssetManager.Instance;
		AssetBuildData tAsset = assetMgr.BuildList.FindID(buildID);
		int buildType = tAsset._buildType;

		int iBuildLevel = BuildManager.Instance.GetBuildLevel(tAsset._index);
		// An unbuilt building shows its name, its info text if one exists, and the guild level
		// needed. That level is read from GuildReward rows 1 to 19 by matching build code, and
		// defaults to 1.
		if (iBuildLevel < 1) {
						
			int iRequireLevel = 1;
			for (int i = 1; i < 20; ++i) {
				AssetGuildReward agr = AssetManager.Instance.GuildReward[i];
				if (agr._buildCode == tAsset._code) {
					iRequireLevel = agr._level;
					break;
				}
			}

			string sMsg = string.Empty;
			if( Localization.Exists( "build_info" + tAsset.ID ) ) {
				sMsg = Localization.Get("build_info" + tAsset.ID);
			} else {
				sMsg = "";
			}
			string commMsg = Localization.Get("build_name" + tAsset.ID) + "\n\n" + sMsg
							+ "[c][3333ff]"+string.Format( Localization.Get("errorMsg_023"), iRequireLevel ) + "[-][/c]";
			GameManager.Instance.CommonPopup( GameManager.eCommonPopupType.CONFIRM , commMsg, null, null, null, 0);

			return;
		}

		// Build types 1, 3 and 6 start a work action; 11, 12 and 13 open their panels; any other
		// type does nothing.
		switch(buildType) {
			case 1:
			case 3:
			case 6:
				ValidActionStart(_main);
				break;
            case 11:
                script_ui.UIOn_Dispatch();
                break;
            case 12:
                script_ui.UIOn_ShopMaterial();                
                break;
            case 13:
                script_ui.UIOn_Roulette();
                break;
			case 14:
                return;
        }
	}

	#region Cart

	public void RideOn(bool _on, Transform _target) { //작업끝나면 거점에 돌아옴
		// Calls that repeat the current state are ignored, so dismounting twice does not play the
		// landing again.
		if (rideOn == _on) {
			return;
		}
		rideOn = _on;
		if (rideOn) {
			mainCha = mainKnightPlayer.body;
			mainAnim = mainCha.GetComponent<Animator>();
			// Mounting parents the knight to the mount, plays the jump and slides the knight onto
			// the seat; control moves to the mount once it arrives.
			mainCha.parent = _target;
			mainAnim.Play( "ride_jump" );
			script_cam.SetPosX_Direct(_target.position.x, false);
			StartCoroutine(TargetLocalPos(mainCha, Vector3.zero));			
		} else {
			mainAnim.Play("idle1");
			// Dismounting unparents the knight and puts it back on the ground at y = 0 before the
			// mount plays its return.
			mainCha = mainKnightPlayer.body;
            mainCha.parent = null;
			Vector3 temp = mainCha.position;
			temp.y = 0f;
            mainCha.position = temp;
			dino.GetComponent<RidePet_House>().ReturnJump();
			script_ui.UIOn_Ride( false );
			script_ui.UnuseUIOff( false );
		}
	}

	IEnumerator TargetLocalPos( Transform _target, Vector3 _targetLocalPos ) {
		// Moves at 20 units per second until the local position matches exactly; MoveTowards lands
		// on the target, so the loop ends.
		while (_target.localPosition != _targetLocalPos) {
			yield return null;
			_target.localPosition = Vector3.MoveTowards (_target.localPosition, _targetLocalPos, Time.deltaTime * 20f);
		}
		// Control passes to the mount, starting from the mount's position, so MoveOn drives the
		// mount.
		mainChaPos = dino.position;
		mainCha.localRotation = Quaternion.identity;
		mainCha = dino;
		script_ui.UIOn_Ride( true );
	}

	public void SoundAnyUpgrade() {
		script_sound.SkillImpact();
	}

	public void CartStart() {
		CinemaOn(true);
		// Turning the cart off and on again restarts its components and animation from the
		// beginning.
		cart.gameObject.SetActive(false);
		cart.gameObject.SetActive(true);
		cart.Find("dino01/dinof").renderer.material.color = new Color(0.6f, 0.5f, 1f, 1f);
		Camera.main.GetComponent<Camera_Main_House>().FixCam(cart.GetChild(0).GetChild(0), 3f, 0f, 0f, false);
		script_sound.TempSoundLoad("ui_cart", false);
	}

	public void CartArrival() {
		script_ui.BattleReady(true, false);
		script_cam.FixCam(null, 0f, 0f, 0f, false);
		script_cam.SetPosX_Direct(-80f, false);
		CinemaOn(false);
	}

	public void CinemaOn(bool _on) {
		cinematic.SetCoverOn(_on);
	}

    HiBuildData pBuildData = new HiBuildData();
    #endregion

    #region rechargeBuildPoint
    public void RechargeBuildPoint() {

        // Refuses after 6 recharges. The cost depends on the building level and the charge count,
        // and the currency check runs before any request is sent.
        if ( (long)pBuildData.m_Data.m_chargeCount >= 6L) {
			GameManager.Instance.SimpleError("errorMsg_018");
            return;			
		}

        int costBonusAction = BALANCE.CostBonusAction((int)pBuildData.m_Data.m_level, (long)pBuildData.m_Data.m_chargeCount);
        
        //QA CHECK 충전비용이 0일 때, 조건검사가 항상 true가 되는 처리 수정
        if ( GuildManager.Instance.IsCheckMoney(2, -costBonusAction) == false )
            return;


        CUserRewardPacket _rewardPacket = new CUserRewardPacket();
        _rewardPacket.reqType = 2;
        _rewardPacket.isSave = true;
        _rewardPacket.showUI = true;
        _rewardPacket.paramStr = pBuildData.m_Data.m_code.ToString();
        // Sends the charge count after this recharge: 2 before gives "3".
        _rewardPacket.resultStr1 = ((long)pBuildData.m_Data.m_chargeCount + 1).ToString();
        
        RewardManager.Instance.SetCallbackAction(RechargeBuildPoint_CB);
        RewardManager.Instance.Create(_rewardPacket, RechargeBuildPoint_CB, null);
	}

    public void RechargeBuildPoint_CB() {

        // Closes the recharge prompt and fills the building back to its maximum points.
        EvvafenStd.Singleton<UI_Control>.Instance.CloseUI(eGUISetID.Popup_Short);

        int restPoint = pBuildData.GetMaxPoint();
		

        BuildManager.Instance.SetBuildPoint(pBuildData, restPoint, 0);

		script_ui.RefreshBuildIconPoint_Index( pBuildData.m_Assset._index );

		// The gather effect plays at this building's action point, found by point name.
		pt_gather.position = actionPoint.FindChild(pBuildData.m_Assset._pointName).position;
        pt_gather.particleSystem.Play();

        GameManager.Instance.SimpleError("confirm_rechargeBuild");        
    }
    #endregion

    public void ValidActionStart(bool _main) {

        // Work walks at 2.5 times the remaining distance.
        speedFactor = 2.5f;

		KnightPlayer requireKnightPlayer = null;
        KnightWorkControl script_knight = GetComponent<KnightWorkControl>();

        pBuildData = BuildManager.Instance.FindID(buildID);
        var actPoint = actionPoint.FindChild(pBuildData.m_Assset._pointName);
        var script_dummy = actPoint.GetComponent<Obj_Inhouse>();
        bool bInteract = false;
        // A main-request call uses the selected knight only if it has enough energy and is not in
        // a raid.
        if (_main) {
			var tempMain = KnightManager.Instance.selectPlayer;
            if (tempMain.GetActionEnergy() >= pBuildData.m_Assset._requireEnergy && tempMain.GetEnterRaid() == false) {
				requireKnightPlayer = tempMain;
			}
		} else {
            var buildType = pBuildData.m_Assset._buildType;
            // Build type 6 always uses the selected knight, whatever its energy.
            if (buildType == 6) {
				requireKnightPlayer = KnightManager.Instance.selectPlayer;
            } else {
                // Otherwise, a knight already engaged with the point does the work; next the
                // selected knight if it has enough energy; next the first knight with enough
                // energy that is not in a raid.
                bInteract = script_dummy.IsReadyWork();
                if (bInteract) {
                    var script = script_dummy.GetInteractedPlayer();
                    requireKnightPlayer = script.GetKnightPlayer();

                } else if ((int)KnightManager.Instance.selectPlayer.actionEnergy >= pBuildData.m_Assset._requireEnergy) {
                    requireKnightPlayer = KnightManager.Instance.selectPlayer;
                } else {
                    var ltSize = KnightManager.Instance.GetCount();
                    for (int i = 0; i < ltSize; i++) {
						KnightPlayer temp = KnightManager.Instance.ltKnightPlayer[i];
                        if (temp.GetActionEnergy() >= pBuildData.m_Assset._requireEnergy && temp.GetEnterRaid() == false) {
							requireKnightPlayer = temp;
                            break;
                        }
                    }
                }
            }
		}        

        //-- 포인트 체크
        if (pBuildData.GetPoint() <= 0) {
            // With no points left, buildings 1 to 5 and 7 offer a recharge with its cost, and
            // other buildings show a toast; no work starts either way.
            switch (pBuildData.m_Assset.ID) {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 7:
                    var msg = Localization.Get("info_charge");
                    var cost = BALANCE.CostBonusAction((int)pBuildData.m_Data.m_level, (long)pBuildData.m_Data.m_chargeCount);
                    script_ui.UIOn_PopUpShort(true, msg, cost);
                    break;
                default:
                    var msg2 = Localization.Get("errorMsg_018");
#pragma warning disable 618
                    GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.TOAST, msg2, null, null, null, 0L);
#pragma warning restore 618
                    break;
            }
            return;
        }

		//--출정력 체크
		if (requireKnightPlayer == null) {
			// Without a usable knight, the player is offered to recruit while fewer than 12
			// knights exist; otherwise an energy error shows. The non-main path also centres the
			// glance.
			if (mainCha == null) {
				return;
			} else if (_main) {
				if (KnightManager.Instance.GetCount() < 12) {
					GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.YESNO, Localization.Get("addMember"), script_ui.UIOn_BuyCha, null, null, 0L);
				} else {
					GameManager.Instance.SimpleError("short Energy");
				}
			} else {
				if (KnightManager.Instance.GetCount() < 12) {
					GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.YESNO, Localization.Get("addMember"), script_ui.UIOn_BuyCha, null, null, 0L);
				} else {
					GameManager.Instance.SimpleError("short Energy");
				}
				ResetLookPos();
			}
			return;
		}

        //--체크
		SelectMainKnight(requireKnightPlayer, bInteract);

		// The cinematic cover stays on until the action completes or is cancelled.
		CinemaOn(true);

        changeCha = false;
        // Marks the work as pending; ActiveObjImpact starts it when the knight reaches the point.
        actionStart = true;

        script_knight.StartWorkingKnight(requireKnightPlayer, pBuildData, bInteract);
		ActiveObj(actPoint, true);

        // 캐릭터 잡일 할 때 사물 함 
        if (bInteract == false) {
            // 신청자 건물에게 인게이지 풀기 
            script_dummy.SendDetachObject();
            // A knight starting fresh detaches whoever was engaged with the point and takes the
            // building's tool.
            script_knight.PickWorkTool(requireKnightPlayer.body, pBuildData.m_Assset._toolName);
        }
        // Raises the camera slightly while working; ValidActionComplete_Finish lowers it back to
        // 0.
        script_cam.SetPosY_Direct(2f);
    }

	public void ValidActionComplete() {

        CUserRewardPacket _rewardPacket = new CUserRewardPacket();
        _rewardPacket.reqType = 3;
        _rewardPacket.isSave = true;
        _rewardPacket.showUI = true;
        _rewardPacket.paramStr = pBuildData.m_Data.m_code.ToString();
        _rewardPacket.resultStr1 = mainKnightPlayer.code.ToString();
        _rewardPacket.resultStr2 = GameManager.Instance.GetTutorialIndex().ToString();
        _rewardPacket.resultStr3 = string.Empty;

        // Local energy and point results; they are sent only when playing offline.
        int restActionEnergy = (int)mainKnightPlayer.actionEnergy;
        int buildPoint = pBuildData.GetPoint();

        switch ( pBuildData.m_Assset._buildType ) {
            case 1:
            case 3:
                {
                    // Types 1 and 3 cost the building's required energy, use one point and fill
                    // the reward list.
                    restActionEnergy -= pBuildData.m_Assset._requireEnergy;
                    buildPoint--;

		             // 캐릭터 및 길드 보상을 지급한다.
		             EvvafenStd.Singleton<LifeItemManager>.Instance.RewardItem_House(pBuildData, out _rewardPacket.rewardList, 0);
		             break;
                }
            case 6:
                {
                    // Type 6 restores energy up to 100, limited by the points left. At 70 energy
                    // and 20 points, min(30, 20) = 20, so energy becomes 90 and points 0.
                    var mentalPoint = 100 - mainKnightPlayer.GetActionEnergy();
                    var pointDelta = pBuildData.GetPoint();
                    var tempValue = Mathf.Min(mentalPoint , pointDelta);

                    restActionEnergy += tempValue;
                    buildPoint -= tempValue;

					// 사냥을 하면 튜튜리얼 완, 미완을 체크하여 가른다
					if (GameManager.Instance.GetTutorialIndex() == 24) {
						// Tutorial step 24 is completed by this action.
						GameManager.Instance.CompleteTutorialIndex();
					}

                    break;
                }
            default:
                {
                    // Any other type finishes at once, with no reward request and no item
                    // animation.
                    StartCoroutine(ValidActionComplete_Finish(false));
                    return;
                }
        }


        // Energy is kept between 0 and 100, and points are not allowed below 0.
        if (restActionEnergy < 0) {
            restActionEnergy = 0;
        }else if(restActionEnergy > 100) {
            restActionEnergy = 100;
        }

        if (buildPoint < 0) {
            buildPoint = 0;
        }

        // Offline, the energy and point results replace resultStr2, which held the tutorial index.
        if ( NetManager.Instance.IsNetworkPlay() == false ) {
            _rewardPacket.resultStr2 = restActionEnergy.ToString();
            _rewardPacket.resultStr3 = buildPoint.ToString();
        }
        
        RewardManager.Instance.SetCallbackAction(ValidActionComplete_CB);
        // The same callback is given for both callback slots, so the finish sequence runs in
        // either case.
        RewardManager.Instance.Create(_rewardPacket, ValidActionComplete_CB, ValidActionComplete_CB);

        script_ui.ShowNextWork(false);
    }

    void ValidActionComplete_CB() {
        StartCoroutine(ValidActionComplete_Finish(true));
    }
    
	IEnumerator ValidActionComplete_Finish(bool _getItem) {
		// Lowers the camera, stops automatic actions and removes the work tool before any
		// animation.
		script_cam.SetPosY_Direct(0f);

		script_mainAI.SetAutoAction(false);
		GetComponent<KnightWorkControl>().PickWorkToolOff(mainCha);		

		if (_getItem) {
            targetRot = Quaternion.identity;
            // With an item, the character turns forward and steps 1.5 units toward positive z if
            // it stood below z = -2. Build 7 plays waking up; others play one of two pickup
            // animations, looking at the controller's first child.
            if (targetPos.z < -2f) {
                targetPos+= Vector3.forward*1.5f;
            }
            if (buildID == 7) {
                mainAnim.Play("sleep_wake");
            }else {
                if (UnityEngine.Random.Range(0, 2) == 0) {
				    mainAnim.Play("getItem");
                }else {
                    mainAnim.Play("getItem2");
                }
                SetLookWeight(1);
                script_mainAI.SetLookObj(myTransform.GetChild(0));
                script_mainAI.EmotionAction(eEmotionKind.smile, 5f);
            }            

			// Leaves 1.6 seconds for the pickup animation before the object and cinematic are
			// released.
			yield return new WaitForSeconds(1.6f);
		}

        var actPoint = actionPoint.FindChild(pBuildData.m_Assset._pointName);
		ActiveObj(actPoint, false);
		CinemaOn( false );
		script_mainAI.SetLookObj(null);

        
        int rndValue = UnityEngine.Random.Range(1, 6);            

        // The line key is the build ID times 10 plus a roll from 1 to 5: build 3 with roll 4 gives
        // speech_actionComplete34.
        var tempkey = Localization.Get("speech_actionComplete" + (buildID*10 + rndValue));
        
        // Build 7 shows a tired face and queues motion 7 for the next arrival; other builds speak
        // the completion line.
        if (buildID == 7) {
            script_mainAI.EmotionAction(eEmotionKind.tired, 5f);
            RndMotionReady(7);
        } else {
            script_mainAI.ResetEmotion();
            StartCoroutine(SpeechOn(script_mainAI, tempkey, string.Empty, true, eEmotionKind.noface));
        }

		RefreshNameCard( );

        // The icon index is the build ID minus 1.
        script_ui.RefreshBuildIconPoint_Index( buildID - 1 );
		RefreshCharacterSlot_Index( mainKnightPlayer );

		// Waits for the UI to be shown again before opening a waiting daily mission.
		while (script_ui.IsUiOff()) {
			yield return null;
		}
		// 데일리 미션은 잡일이 끝난 후에 설치한다.
		if( UI_Control.Instance.IsExistWaitUI( eGUISetID.DailyMission ) ) {
			UI_Control.Instance.StartUI( eGUISetID.DailyMission );
		}

	}

	public void ValidActionCancel() {

        // Releases the action point and the cinematic cover without any reward request, then
        // refreshes the card and slot.
        var actPoint = actionPoint.FindChild(pBuildData.m_Assset._pointName);
        ActiveObj(actPoint, false);
		CinemaOn( false );
		script_mainAI.SetLookObj(null);

		RefreshNameCard( );

		RefreshCharacterSlot_Index( mainKnightPlayer );
	}

	public void DispatchStart(KnightPlayer _knightPlayer) {
		
		// 출정되는 캐릭터가 거점에 표시되지 않도록 한다.
		if(_knightPlayer == KnightManager.Instance.GetMainKnight()) {
            var ltSize = KnightManager.Instance.GetCount();
            for (int i = 0; i < ltSize; i++) {
				KnightPlayer temp1 = KnightManager.Instance.ltKnightPlayer[i];
				if( temp1.GetEnterRaid() == false ) {
					KnightManager.Instance.SetMainKnight(temp1);
					break;
				}
			}
		}

		script_ui.DispatchStart ( _knightPlayer );
        // The leaving knight's body and its work tool are removed; a knight without a body only
        // updates the UI.
        if (_knightPlayer.body != null) {            
            _knightPlayer.body.GetComponent<Cha_AI_House>().DestroyChaAll();
            GetComponent<KnightWorkControl>().PickWorkToolOff(_knightPlayer.body);
        }
    }

	public void DispatchFinish( ) {
		//-- 다시 초기화
        GuildManager.Instance.GetData().SetExploreTime(0L);
		GuildManager.Instance.SaveGameData(1);
        KnightPlayer tempKnight;
        var ltSize = KnightManager.Instance.GetCount();
        for (int i = 0; i < ltSize; i++) {
            tempKnight = KnightManager.Instance.ltKnightPlayer[i];
			// Every knight still flagged for a raid is cleared, saved, shown in the UI, and given
			// a body and pet again if it has none.
			if( tempKnight.GetEnterRaid() ) {
				tempKnight.SetEnterRaid(false);
				script_ui.DispatchFinish( tempKnight );
                KnightManager.Instance.Save_KnightData(1, (int)tempKnight.code);

				if( tempKnight.body == null ) {
					LoadKnight(-1, tempKnight, false, true, Vector3.zero, 0);
					LoadPet( tempKnight );
				}
			}
		}				

		GameManager.Instance.SetPush(19, System.DateTime.Now, string.Empty);
    }

    public void EfOn_Upgrade(Vector3 _pos) {
        // Plays the shine, the upgrade object and the gather particles together at one point.
        pt_shine.position = _pos;
        pt_shine.particleEmitter.Emit();

        ef_upgrade.position = _pos;
        ef_upgrade.gameObject.SetActive(true);

        pt_gather.position = _pos;
        pt_gather.particleSystem.Play();
    }
    

    //-- Cheat engine
    public int CheatWeaponLevel(bool _plus) {
        // Moves the main knight's weapon level by 10 and keeps it between 1 and 49; 45 plus 10
        // gives 55, which becomes 49. The weapon and slot are refreshed, and the new level is
        // returned.
        KnightPlayer knightPlayer = mainKnightPlayer;
        int level = (int)knightPlayer.weaponLevel;
        int value = 0;

        if(_plus) {
            value = level+10;
        }else {
            value = level-10;
        }

        value = Mathf.Clamp(value, 1, 49);
        knightPlayer.ChangeWeaponLevel(value, 9999);

		CharacterManager.Instance.SetWeapon( knightPlayer, null );
        RefreshCharacterSlot_Index( knightPlayer );

        return value;
    }

    public void RefreshNameCard() {
		script_ui.RefreshNameCard( mainKnightPlayer );
    }

	
	void MoveModeOn(bool _on) {
		// The move_mode flag is turned off at an object impact and on again when the target is
		// released.
		mainAnim.SetBool("move_mode", _on);
	}

    public void ActiveObj(Transform _targetObj, bool _on) {
        
        var script_obj = _targetObj.GetComponent<Obj_Inhouse>();
        // The event index is reset in both cases, so a work point is never treated as a treasure
        // pick.
        eventActionIndex = -1;

		if (_on) {
			// Turning on copies the point's animation, rotation, ground position and trigger
			// distance, and points the look dummy and the camera at it.
			targetAni = script_obj.aniName;
			targetObj = _targetObj;
			targetRot = targetObj.rotation;

            targetPos = targetObj.position;
            targetPos.y = 0;
            
            viewDummy.position = targetObj.position;
            script_mainAI.SetLookObj(viewDummy);

			script_cam.FixCam(targetObj, 0f, 1f, 0f, false);

			activeObjDistance = script_obj.activeDistance;
		} else {
			// Turning off releases the target and clears whoever was engaged with the point.
			DisactiveObj();
            script_obj.SetInteracted(null);
		}
	}
    
    public bool IsStoryOn() {
        return storyOn;
    }

	void DisactiveObj() {

		// Returns to free walking at the camera x, clears the animation and impact state, closes
		// every UI and turns move mode back on.
		gotoX = script_cam.dx;
		targetAni = string.Empty;
		targetPos = Vector3.right*gotoX;

		objImpact = false;
        UI_Control.Instance.CloseAllUI();
		script_mainAI.SetLookObj(null);
		targetObj = null;
		MoveModeOn( true );

		// During a story the camera and the cinematic cover are left for the story to release.
		if (storyOn == false) {
            script_cam.FixCam(null, 0f, 0f, 0f, false);
			CinemaOn( false );
		}

        gotoX = targetPos.x;
	}

    public void SelectMainKnight(KnightPlayer _knightPlayer, bool _working) {
        // A null knight is ignored. A knight without a body is replaced by the first knight that
        // has one, and the call gives up if none has a body.
        if (_knightPlayer == null) {
            return;
        }

		//-- 전선에서 이동 중 거점에 없을 때 
		if (_knightPlayer.body == null) {

			int ltSize = KnightManager.Instance.GetCount();
			for (int i = 0; i < ltSize; i++) {
				KnightPlayer tempPlayer = KnightManager.Instance.ltKnightPlayer[i];
				if( tempPlayer.body != null ) {
					_knightPlayer = tempPlayer;
					break;
				}
			}

			if (_knightPlayer.body == null) {
				return;
			}
		}        

        // Selecting the body already in control does nothing.
        if (_knightPlayer.body == mainCha) {
            return;
        }
        else {
            script_cam.SetPosY_Direct(0.0f);
            if (UI_Control.Instance.IsOpenUI(eGUISetID.KnightInfo)) {
                UI_Control.Instance.CloseUI(eGUISetID.KnightInfo);
            }
            // The previous main knight goes back to AI before control moves on; the new one has
            // its AI turned off.
            if (mainKnightPlayer != null && mainKnightPlayer.body != null) {
                mainKnightPlayer.body.GetComponent<Cha_AI_House>().SetAIOn(true);
            }            
    
    		ResetLookPos();
    		KnightManager.Instance.SetMainKnight(_knightPlayer);
    		mainKnightPlayer = _knightPlayer;
            KnightManager.Instance.selectPlayer = mainKnightPlayer;
    		mainCha = _knightPlayer.body;
    		mainAnim = mainCha.GetComponent<Animator>();
			
			// A story switch walks at factor 10, a normal one at 4.
			if (storyOn) {
				speedFactor = 10f;
			}else {
				speedFactor = 4f;
			}

            script_mainAI = mainCha.GetComponent<Cha_AI_House>();
			script_mainAI.SetAIFirstTime(false);
    		mainChaPos = mainCha.position;
			
			script_mainAI.SetAIOn(false);
			RefreshNameCard();
			RefreshCharacterSlot_Index(_knightPlayer);			

			// Outside work, the new knight drops any target and tool, walks to the camera x and
			// marks changeCha, so MoveOn runs the arrival reaction.
			if (_working == false) {
				script_mainAI.SetLookWeight(1);

				DisactiveObj();
				gotoX = script_cam.dx;

				targetPos = Vector3.right*gotoX;

				MoveModeOn( true );
				SpeechOff();
                changeCha = true;
				GetComponent<KnightWorkControl>().PickWorkToolOff(mainCha);
			}
        }
    }

    public void MoveDirect(float _posX) {
        // Sends the character to x; during a story the walk speed factor is left unchanged.
        gotoX = _posX;
        targetPos = gotoX * Vector3.right;
        if (storyOn == false) {
            speedFactor = 1.5f;
        }
    }

    void LookAtModeOn(bool _on) {

        // The look dummy is the target while on, and null clears it.
        lookAtMode = _on;
        Transform temp = null;
		if( lookAtMode ) {
			temp = viewDummy;
		}

		//-- 거점에서는 기본적으로 lock 이 걸리지 않음
		if( script_ui.IsBattleReady() == false && script_mainAI != null ) {
			script_mainAI.SetLookObj(temp);
		} else {

			for( int i = 0; i < 3 ; ++i ) { 
				KnightPlayer tempKnight = KnightManager.Instance.GetGameTeamPlayer(i);

				if( tempKnight != null && tempKnight.body != null ) {
					tempKnight.body.GetComponent<Cha_AI_House>().SetLookObj(temp);
				}
			}
		}
		// The dummy is visible only in look-at mode, and its old particles are cleared on every
		// toggle.
		viewDummy.gameObject.SetActive(lookAtMode);
		viewDummy.particleEmitter.ClearParticles();
    }

	#region 출정 개체들 메인 컨트롤 해제 

	// 전투 화면 들어갔을 때 거점 바꾸기  
	public void ReleaseMainCha( bool _release = false ) {
		// false takes control back to the main knight, restoring story speed, dismounting and
		// ending look-at mode. true hands the body to its AI and clears mainCha, so Update follows
		// the speaker or gotoX.
		if( _release == false ) {
			
			SelectMainKnight( KnightManager.Instance.GetMainKnight() , false); 
			
			if (storyOn) {
				speedFactor = 1.5f;
			}

            if (rideOn) {
                RideOn(false, null);
            }

			LookAtModeOn(false);

		} else {
			if( mainCha != null ) {
				mainCha.GetComponent<Cha_AI_House>().SetAIOn( true );
				mainCha = null;
			}
		}		
	}

    #endregion
	#endregion	

}
