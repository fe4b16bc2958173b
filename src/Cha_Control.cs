/*
 * Runs one battle stage. It builds the ally and enemy characters for the chosen game mode, moves
 * them every frame, fires and resolves their bullets, and handles ultimate skills, dodges, deaths,
 * revives and the end of the stage. Start reads the mode and calls SetStageModeStart, which fills
 * the team lists and then calls SetCharacter and SummonCha for each fielded knight. ControlStart
 * then plays the intro and enables control. Every character lives in the cha list, allies first
 * and enemies after them, and nearly every method addresses a character by that shared slot index.
 * Update calls MoveAlly and, when enemies exist, MoveEnemy, and it stops moving anything once
 * stageFinish is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using TalvoLio;
using Crypto = EvvafenStd.Crypto;

/// <summary>
/// Sits on the object that stands for the ally group. Update writes myPos back to this transform
/// every frame, and the camera follows its x. The other scene scripts call back into the public
/// methods with the slot index of the character concerned.
/// </summary>
public class Cha_Control : MonoBehaviour
{
    /// <summary>
    /// Size of the two round-robin fog pools built in Awake. FogOnStep and FogOnRotDissolve go back
    /// to slot 0 after slot 4, so at most five of each fog can show at once.
    /// </summary>
    const int MAXFOG = 5;//Max Stepfog

    /// <summary>
    /// Z position the main ally is steered to in MoveAlly. It stays 0 unless explore mode sets it
    /// to -4.
    /// </summary>
    int mainPosZ;

    Transform myTransform;
    /// <summary>
    /// Prefab cloned once per character as its movement proxy. MoveAlly and MoveEnemy move this
    /// collider first, then place the body on it. Its ColliderTrigger is told the slot index so
    /// that trigger callbacks can name the character.
    /// </summary>
    public Transform childCollider_og;
    
    /// <summary>
    /// Marker created in Start under this transform. MarkOn shows it while manual control is on,
    /// and UltimateSkillNext reads its x as the lane to cast from.
    /// </summary>
    Transform helper;
    /// <summary>
    /// Shared hit and effect objects. Each one is moved to the event's position and replayed rather
    /// than cloned, so events that happen close together reuse the same emitter.
    /// </summary>
    public Transform ef_guard;
    public ParticleEmitter pt_guard;
    public ParticleEmitter pt_hit_melee;
    public ParticleSystem pt_hit_range;
    public ParticleSystem pt_hit_magic;
    public ParticleSystem pt_heal;
    public ParticleEmitter pt_blood;
    public Transform ef_burstMode;
    public Transform ef_criticalFog;
    public Transform ef_stepFog;
    public Transform ef_fog_dissolve;
    public Transform ef_gather;
    public Transform pt_burst;
    public Transform aim;
    public Transform pt_shell;
    public Transform pt_step;

    /// <summary>
    /// Top stage speed handed to RunControl. Modes 1, 7 and 11 raise it, ReTargetting caps the
    /// approach speed at it, and StageClear_RunForward uses it as degrees per second.
    /// </summary>
    private float MAXSPEED = 10;
    /// <summary>
    /// Half-width of the lane. Body x positions and roll targets are clamped to plus or minus this
    /// value, and night mode widens it to 12.
    /// </summary>
    int sideLimit = 9;
    /// <summary>
    /// Every stage character. Allies are added first (slots 0 to allyChaCount-1) and enemies
    /// follow. Each entry's list index is the _chaIndex passed through this class and to the
    /// collider, animator receiver, UI and magic scripts. TagCharacter replaces an entry in place,
    /// so indices never shift.
    /// </summary>
    List<stageCharacter> cha = new List<stageCharacter>();

    Transform targetObj;
    bool controlEnable; // 기본 조종이 가능한가?
    bool totalBattle; // 스테이지 전체 전투 인가?
    bool burstOn; //궁극기시전중일때 타임라인 On
    /// <summary>
    /// Ally slot that the others follow and that targeting and the camera treat as the leader.
    /// ChangeMainIndex moves it to the next living ally when this one dies.
    /// </summary>
    int mainAllyIndex; // 메인 타겟의 인덱스
    /// <summary>
    /// Set to the first enemy slot when the enemies are summoned, then handed on by
    /// ChangeMainIndex.
    /// </summary>
    int mainEnemyIndex; // 적 전용, 메인 타겟
    
    /// <summary>
    /// Pre-made fog effects filled in Awake and reused by the cur_ indices below.
    /// </summary>
    Transform[] c_ef_fog_dissolve = new Transform[MAXFOG];
    Transform[] c_ef_fog_step = new Transform[MAXFOG];
    int cur_dissolveFog;
    int cur_stepFog;
    int cur_footStep;

    /// <summary>
    /// Last speed handed to the spawn script. MoveAlly also uses it to lengthen each ally's forward
    /// lean and to drive the run animation.
    /// </summary>
    float runSpeed;
    Vector3 lockOnPos;
    public Transform shadow;//character aciton, ui


    //Hirearchy
    int allyChaCount; //stage에 참여하는 미아 수
    int enemyChaCount; // stage에 참여하는 ememy 수
    /// <summary>
    /// Stays -1 until an ally casts, so UltimateSkillNext starts its round-robin from slot 0.
    /// </summary>
    int allyIndex_ultimateSkill = -1;//-1:skill 사용중이 아니다.
    int enemyIndex_ultimateSkill;

    //Hierarchy Script
    Camera_Main script_cam;
    Respawn script_spawn;
    UI_ingame script_ui;
    Sound_manager script_sound;
    Cha_Magic script_magic;
    EffectManager script_ef;

    //Hierarchy Object
    Transform spawn;

    //Audio
    float volume = 1;
    float voiceVolume = 1;

    //Camera
    Vector3 originCamPos = new Vector3(0f, 25f, -12f);
    Vector3 originCamTargetPos = new Vector3(0f, 0f, 11f);

    /// <summary>
    /// Roster sizes, including reserve knights who are not on the field. A side is beaten only when
    /// its dead count reaches this total.
    /// </summary>
    int allyChaCount_total;
    int enemyChaCount_total;

    //char data
    int hash_moveSpeed;
    int hash_shootMode;

    //LitSphere
    public Material shadowMaterial;
    
    bool nightTime;

    TalvoLio.KnightPlayer friendPlayer;

    public Texture nightToonTex;
    public Texture dayLightToonTex;
    public Texture ultimateToonTex;
    public Texture ultimateTutorial;
    public Texture exToonTex;
    public Texture exToonTexAll;
    /// <summary>
    /// MatCap texture each character returns to after a colour flash. SetCharacter sets it to the
    /// night or the day texture.
    /// </summary>
    Texture defaultToonTex;
    
    Transform npc;
    /// <summary>
    /// True when the stage has enemy knights. It turns on the enemy summoning loop and MoveEnemy in
    /// Update.
    /// </summary>
    bool existPvpCha;
    public Transform BGM;
    /// <summary>
    /// Set by BossShow and for pvp stages, cleared by BossDead. It switches ReTargetting to the
    /// boss stop distances and changes where SummonCha places allies.
    /// </summary>
    bool bossAppear;
    bool warning;
    public Transform ef_bossDead;
    float targetHeight;
    Collider targetCollider;
    Transform closestObj;
    ChildColliders script_bossCollider; //Child hinge
    public Transform pt_getCoin;
    /// <summary>
    /// Knights picked for each side by SetStageModeStart, before any stageCharacter exists. Entries
    /// past the first three stay unfielded.
    /// </summary>
    List<KnightPlayer> allyTeamPlayers = new List<KnightPlayer>();
    List<KnightPlayer> enemyTeamPlayers = new List<KnightPlayer>();

    /// <summary>
    /// Multiplier on all outgoing damage in BulletShootImpact. ItemBoostAttack raises it.
    /// </summary>
    float itemBoostAttack = 1;
    /// <summary>
    /// Cached item_use factor. A value of 1 means it has not been found yet, so GetItemBoostFactor
    /// searches again.
    /// </summary>
    float itemBoostFactor = 1f;

    /// <summary>
    /// True during a dash. It blocks SetAutoOn and the approach-speed control in ReTargetting.
    /// </summary>
    bool speedBoost;
    int deadAllyCount;
    int deadEnemyCount;
    /// <summary>
    /// Flag wrapped in the ObscuredTypes type from the anti-cheat library. Once it is true, Update,
    /// targeting, scoring calls and camera resets all stop.
    /// </summary>
    ObscuredBool stageFinish;
    /// <summary>
    /// Scales the after_time bonus. It halves after each use.
    /// </summary>
    float afterTimeCount = 1;
    /// <summary>
    /// Auto battle: characters pick lanes and hold targets by themselves. It is false while a key
    /// is held in manual control.
    /// </summary>
    bool autoOn = true;
    /// <summary>
    /// Z gap between allies trailing one another in manual mode. A dash widens it to 7.
    /// </summary>
    int rowZ = -3;
    
    /// <summary>
    /// Set when a reserve knight is tagged in. Nothing in this class clears it, so after the first
    /// tag-in MoveEnemy stops capping enemy speed at 10.
    /// </summary>
    bool tagOn;
    /// <summary>
    /// Read in the default mode from the autoTutorial pref. While it is true, ColliderOn keeps the
    /// colliders on, and the first manual dodge starts EvadeTutorial.
    /// </summary>
    bool autoTutorial;

    /// <summary>
    /// True while any ally ultimate is running. RunControl, BulletHit, ChildColliderHit, MoveAlly
    /// and the camera reset calls all read it.
    /// </summary>
    bool ultimateSkill_ing_ally;
    bool ultimateSkill_ing_enemy;

    //rideobj
    Transform rideTarget;
    Transform ridePet;

    //lockon mode
    short shootModeIndex;

    public Transform pt_boom;

    /// <summary>
    /// Stage mode number from StageManager. Switch statements throughout the class branch on it.
    /// </summary>
    int gameMode;

    /// <summary>
    /// Lane x the main ally heads for. It comes from input, from the closest object, or from the
    /// helper marker.
    /// </summary>
    float mainAllyPosX;
    float mainEnemyPosX;
    float enemySpeed = 6;
    /// <summary>
    /// Position written to this transform at the end of Update. MoveAlly sets its x and z from the
    /// main ally.
    /// </summary>
    Vector3 myPos;
    /// <summary>
    /// Smoothed look-at point, shared by every LookTarget call in a frame for allies and enemies
    /// alike.
    /// </summary>
    Vector3 lookPos;
    /// <summary>
    /// Boss transform set by BossShow. Ultimates line up with its x, and FindBossTargetCollider
    /// returns null without it.
    /// </summary>
    Transform boss;
    /// <summary>
    /// Centre of the current target collider, or zero when there is none. It drives aiming, the
    /// look-at height and the aim marker.
    /// </summary>
    Vector3 targetColliderPos;
    /// <summary>
    /// Body position of the last ally that MoveAlly processed. GetLastChaPos returns it in manual
    /// mode.
    /// </summary>
    Vector3 lastChaPos;

    /// <summary>
    /// Finds the helper scripts by tag and fills the fog pools. Every later method relies on these
    /// references being set here.
    /// </summary>
    void Awake()
    {
        // Registers the game scene with SceneManager before anything else runs.
        EvvafenStd.Singleton<SceneManager>.Instance.StartScene(eSceneType.Game);

        myTransform = transform;

        hash_moveSpeed = Animator.StringToHash("Move_speed");
        hash_shootMode = Animator.StringToHash("shootMode");

        spawn = GameObject.FindWithTag("Respawn").transform;
        script_spawn = spawn.GetComponent<Respawn>();
        script_ui = GameObject.FindWithTag("ui").GetComponent<UI_ingame>();
        script_cam = Camera.main.GetComponent<Camera_Main>();
        script_sound = GameObject.FindWithTag("sound").GetComponent<Sound_manager>();
        Transform magic = GameObject.FindWithTag("magic").transform;
        script_magic = magic.GetComponent<Cha_Magic>();
        script_ef = GameObject.FindWithTag("ef").GetComponent<EffectManager>();
        // Keeps the shared explosion effect under the spawn object. ExplodeOn then repositions it
        // for each blast.
        pt_boom.parent = spawn;

        // Each pooled fog is parked hidden at y = 60 until FogOnStep or FogOnRotDissolve moves it
        // and turns it on.
        for (int i = 0; i < MAXFOG; i++)
        {
            c_ef_fog_dissolve[i] = Instantiate(ef_fog_dissolve, Vector3.up * 60, Quaternion.identity) as Transform;
            c_ef_fog_dissolve[i].gameObject.SetActive(false);
            c_ef_fog_step[i] = Instantiate(ef_stepFog, Vector3.up * 60, Quaternion.identity) as Transform;
            c_ef_fog_step[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reads the saved volumes and then builds the stage. The helper marker must exist before
    /// ControlStart reaches SetAutoOn, which shows or hides it through MarkOn.
    /// </summary>
    void Start()
    {
        volume = Crypto.GetPrefsFloat("volume_sfx", 0.5f);
        voiceVolume = Crypto.GetPrefsFloat("volume_voice", 0.5f);

        // Read before SetStageModeStart, so that the modes which force night (1, 7 and 8) can
        // override it and SetCharacter sees the final value.
        nightTime = script_spawn.IsNightTime();
        gameMode = EvvafenStd.Singleton<StageManager>.Instance.m_gameMode;

        SetStageModeStart();

        helper = GameManager.Instance.ResourcesLoadGameObject("helper_circle");
        helper.parent = myTransform;
        helper.localPosition = new Vector3(0, 0, 0);
        helper.gameObject.SetActive(false);

        StartCoroutine(ControlStart());
    }

    /// <summary>
    /// Fills one stageCharacter from a knight: proxy collider, animator, weapons, bullet pools,
    /// ability extras, UI, audio and toon texture. It runs at stage start, on revive and when a
    /// reserve is tagged in. The slot at _chaIndex must already be in cha, because a few lines read
    /// cha[_chaIndex] instead of _stageCha.
    /// </summary>
    void SetCharacter(stageCharacter _stageCha, int _chaIndex, KnightPlayer _knightPlayer, bool _isEnemy)
    {
        _stageCha._childCollider = Instantiate(childCollider_og) as Transform;
        _stageCha._childCollider.GetComponent<ColliderTrigger>().SetIndex(_chaIndex);
        _stageCha._knightPlayer = _knightPlayer;
        // Marks the knight as fielded, so the reserve search in Dead passes over it.
        _stageCha._knightPlayer.used = true;

        _stageCha._index = _chaIndex;
        _stageCha._isEnemy = _isEnemy;

        _stageCha._job = _knightPlayer.assetData._job;
        _stageCha._weaponLevel = _knightPlayer.weaponLevel;

        _stageCha._evadeCool = false;
        _stageCha._superArmor = false;
        _stageCha._ready = false;

        // In explore mode every ally except slot 0 moves by itself and ignores input.
        if ((_chaIndex != 0) && (gameMode == 1)) //exploremode
        {
            _stageCha._autoMove = true;
        }

        // BulletShoot cycles through six normal bullets. The three skill levels are normal,
        // ultimate and ex, in that order.
        _stageCha._bulletTrans = new Transform[6];
        _stageCha._skill = new short[3];

        for (int i = 0; i < 3; i++)
        {
            _stageCha._skill[i] = (short)_knightPlayer.GetSkillLevel(i);
        }
        
        _stageCha._body = _knightPlayer.body;
        _stageCha._body.GetComponent<Cha_Animator_Receiver>().Init(myTransform, _chaIndex);
        _stageCha._body.collider.isTrigger = true;
        _stageCha._anim = _stageCha._body.GetComponent<Animator>();

        string _resName = _knightPlayer.assetData._resName;
        _stageCha._anim.runtimeAnimatorController = Resources.Load("animator/ani_stage_" + _resName) as RuntimeAnimatorController;
        _stageCha._anim.enabled = false;
        _stageCha._lookWeight = 1;
        // Parks the body far off screen until SummonCha places it.
        _stageCha._body.position = new Vector3(0, -300, -100);
        _stageCha._body.rotation = Quaternion.identity;

        // dummy
        _stageCha._d_hand_R = CharacterManager.Instance.GetTransformHandR(_stageCha._body);
        _stageCha._d_hand_L = CharacterManager.Instance.GetTransformHandL(_stageCha._body);
        _stageCha._d_spine = CharacterManager.Instance.GetTransformSpine(_stageCha._body);
        _stageCha._face = _knightPlayer.face;

        _stageCha._childCollider.position = _stageCha._body.position;
        // Pickup pull radius is 2 plus the magnetic ability, so an ability value of 1.5 gives 3.5.
        SphereCollider magnetic_collider = (SphereCollider)_stageCha._childCollider.GetChild(0).collider; //magnetic collider
        float _magneticAbility = _knightPlayer.GetAbilityValue(eAbilityType.magnetic);
        magnetic_collider.radius = 2 + _magneticAbility;

        // equip Weapon
        if (CharacterManager.Instance.SetStageCharacterJobData(_knightPlayer, ref _stageCha))
        {
            _stageCha._weaponL = _knightPlayer.weapon_L;
            _stageCha._weaponR = _knightPlayer.weapon_R;

            if (_stageCha._weaponR != null && _stageCha._weaponR.childCount > 0)
            {
                _stageCha._d_fire[0] = _stageCha._weaponR.GetChild(0);
            }

            if (_stageCha._weaponL != null && _stageCha._weaponL.childCount > 0)
            {
                _stageCha._d_fire[1] = _stageCha._weaponL.GetChild(0);
            }

            bulletStat _stat = new bulletStat();
            _stat._isEnemyBullet = _isEnemy;
            _stat._isPvpBullet = true;
            _stat._grade = _stageCha._skill[1];
            _stat._chaIndex = (short)_chaIndex;
            // Ultimate power is attack × ultimate multiplier × (1 + ultimate_boost %). For
            // example, 100 × 3 × 1.2 gives 360 with a boost of 20.
            _stat._initPower = (int) (_stageCha._atkPower * _stageCha._ultimatePower * (1 + 0.01f * _knightPlayer.GetAbilityValue(eAbilityType.ultimate_boost)));
            _stat._camShake = true;
            script_magic.SetUltimateSkill(_chaIndex, _resName, _stat);
        }
        else
        {
            Debug.LogError("--Character SetJob Failed!");
        }

        // Applied after the ultimate stat above is built, so only the normal, ex and ability
        // bullets set up later get the night bonus. A night_vision of 20 turns attack 100 into
        // 120.
        if (nightTime)
        {
            float _nightValue = _knightPlayer.GetAbilityValue(eAbilityType.night_vision);
            _stageCha._atkPower = (int)(_stageCha._atkPower * (1 + _nightValue * 0.01f));
        }

        // Enemy bodies go on layer 23, which BulletShootImpact sends to the animator receiver, and
        // their proxy collider component is removed.
        if (_isEnemy)
        {
            _stageCha._body.gameObject.layer = 23; // enemy body
            Destroy(_stageCha._childCollider.collider);
        }

        Pet_Control script_pet = GameObject.FindWithTag("pet").GetComponent<Pet_Control>();
        TalvoLio.HiEquipItemData myPet = _knightPlayer.GetMyPet();
        if (myPet != null)
        {
            GameObject newPet = script_pet.LoadPet_Stage(myPet.assetEquip, _knightPlayer, _chaIndex, (bool)cha[_chaIndex]._isEnemy);
            _knightPlayer.SetPet(newPet);
        }

        // bullet load
        short skillIndex_normal = _stageCha._skill[0];
        GameObject _bulletOrigin = (GameObject)Resources.Load("Bullet/bullet_" + _resName + skillIndex_normal.ToString());

        bulletStat _bulletStat = new bulletStat();
        _bulletStat._isEnemyBullet = _isEnemy;
        _bulletStat._isPvpBullet = true;
        _bulletStat._grade = skillIndex_normal;
        _bulletStat._chaIndex = (short) _chaIndex;
        _bulletStat._initPower = (int)(_stageCha._atkPower * _stageCha._powerBoost_normal);
        _bulletStat._attribute = (short)_knightPlayer.assetData._attribute;

        // Pool of six bullets parked at y = 60. BulletShoot positions and enables them in turn.
        for (int i = 0; i < 6; i++)
        {
            _stageCha._bulletTrans[i] = Instantiate(_bulletOrigin.transform, Vector3.up * 60f, Quaternion.identity) as Transform;
            _stageCha._bulletTrans[i].GetComponent<Bullet_ally>().SetBullet(_bulletStat);
        }

        //bullet load_ex
        short skillIndex_ex = _stageCha._skill[2];
        // An ex skill level of zero means no ex bullet. BulletShootExtra, SetShootMode and
        // DelayStartExAttack check the same level.
        if(skillIndex_ex > 0)
        {
            GameObject bulletExOrigin = (GameObject)Resources.Load("Bullet/bullet_" + _knightPlayer.assetData._resName + "_burst" + skillIndex_ex.ToString());
            _stageCha._bulletEx = Instantiate(bulletExOrigin.transform, Vector3.up * 60, Quaternion.identity) as Transform;

            bulletStat _newStat = new bulletStat();
            _newStat._isEnemyBullet = _isEnemy;
            _newStat._isPvpBullet = true;
            _newStat._grade = skillIndex_ex;
            _newStat._chaIndex = (short)_chaIndex;

            // Ex power is attack × ex multiplier × (1 + skill_boost %).
            _newStat._initPower = (int)(_stageCha._atkPower * _stageCha._exPower * (1 + _knightPlayer.GetAbilityValue(eAbilityType.skill_boost) * 0.01f));

            _newStat._attribute = (short)_knightPlayer.assetData._attribute;
            _newStat._chaIndex = (short)_chaIndex;
            _newStat._status = (short) _knightPlayer.assetData._status;

            _stageCha._bulletEx.SendMessage("SetBullet", _newStat);
        }

        // weapon_master × weapon level × 0.001, added to the damage factor in BulletShootImpact.
        // An ability of 10 at level 5 adds 0.05.
        _stageCha._weaponMasterPower = _knightPlayer.GetAbilityValue(eAbilityType.weapon_master) * (int) _knightPlayer.weaponLevel * 0.001f;
        
        // Sideways limit for aim and look-at: bullets may swing at most this many units left or
        // right. It is 3 plus any lockOn ability.
        _stageCha._sideRange = 3;

        short _lockOnValue = (short)_stageCha._knightPlayer.GetAbilityValue(eAbilityType.lockOn);
        if (_lockOnValue > 0)
        {
            _stageCha._sideRange += _lockOnValue;
        }

        _stageCha._ef_gather = Instantiate(ef_gather, Vector3.one * 600, Quaternion.identity) as Transform;
        // Parented to the body only to set the local offset, then moved under the body's first
        // child. Unity keeps the world position on that second reparent.
        _stageCha._pt_burst = Instantiate(pt_burst) as Transform;
        _stageCha._pt_burst.parent = _stageCha._body;
        _stageCha._pt_burst.localPosition = new Vector3(0, 4, -1);
        _stageCha._pt_burst.parent = _stageCha._body.GetChild(0);
        
        // ui
        int _jobIndex = _knightPlayer.GetJobIndex();
        script_ui.SetCharacter(_chaIndex, _knightPlayer, _stageCha._body, _isEnemy);

        // audio
        _stageCha._body.gameObject.AddComponent<AudioSource>();
        _stageCha._audio = _stageCha._body.GetComponent<AudioSource>();
        // Ally shots play at half the sfx volume. SummonCha and SetVolume lower enemies to 0.15.
        _stageCha._audio.volume = volume * 0.5f;
        _stageCha._audio.clip = Resources.Load("soundEf/shoot_" + _jobIndex) as AudioClip;

        AudioClip[] _voice = new AudioClip[2];
        _voice[0] = Resources.Load("soundEf/Shouts_" + _jobIndex) as AudioClip;
        _voice[1] = Resources.Load("soundEf/Shouts2_" + _jobIndex) as AudioClip;

        script_sound.SetVoice(_chaIndex, _voice);
        // Yell countdown for the first voice line. Yell lowers it by 0.2 per shot.
        cha[_chaIndex]._delay_yell = Random.Range(0.4f, 4);

        // At night, every part's MatCap texture is switched here at once. By day the materials
        // keep their own texture, and only defaultToonTex is recorded for ColorChange.
        if (nightTime)
        {
            defaultToonTex = nightToonTex;
            _knightPlayer.body.GetChild(1).renderer.material.SetTexture("_MatCap", defaultToonTex);
            _knightPlayer.hair.renderer.material.SetTexture("_MatCap", defaultToonTex);
            _knightPlayer.face.GetChild(0).renderer.material.SetTexture("_MatCap", defaultToonTex);
            if (_knightPlayer.glass != null)
            {
                _knightPlayer.glass.renderer.material.SetTexture("_MatCap", defaultToonTex);
            }
            if (_knightPlayer.weapon_L != null)
            {
                _knightPlayer.weapon_L.renderer.material.SetTexture("_MatCap", defaultToonTex);
            }
            if (_knightPlayer.weapon_R != null)
            {
                _knightPlayer.weapon_R.renderer.material.SetTexture("_MatCap", defaultToonTex);
            }
        }
        else
        {
            defaultToonTex = dayLightToonTex;
        }

        // Sets up the extra effect and its bullet stat for the knight's ability. Abilities not
        // listed get no extra. The extra bullets hit at a multiple of attack: 2 for log and
        // lightning, 5 for stream and fire pillar, 1 for freeze, 10 for the eagle.
        switch ((eAbilityType)_knightPlayer.myAbility._type)
        {
            case eAbilityType.creatShield: //shield knight
                // One shield charge. The first hit in BulletHit uses it up, and BossShow restores
                // it.
                _stageCha._shieldCount = 1;

                _stageCha._extraEf = GameManager.Instance.ResourcesLoadGameObject("Bullet/ex_shield");
                _stageCha._extraEf.GetComponent<FollowTargetPos>().target = _stageCha._body;
                break;

            case eAbilityType.evade_ego:
                _stageCha._extraEf = GameManager.Instance.ResourcesLoadGameObject("Bullet/ex_log");
                // Parked under spawn and kept hidden until it is shown.
                _stageCha._extraEf.parent = spawn;

                _stageCha._extraBulletStat = new bulletStat();
                _stageCha._extraBulletStat._isEnemyBullet = _isEnemy;
                _stageCha._extraBulletStat._isPvpBullet = true;
                _stageCha._extraBulletStat._grade = _stageCha._skill[0];
                _stageCha._extraBulletStat._chaIndex = (short)_chaIndex;
                _stageCha._extraBulletStat._initPower = (int)_stageCha._atkPower * 2;
                _stageCha._extraBulletStat._attribute = (short)_knightPlayer.assetData._attribute;
                _stageCha._extraEf.GetChild(1).SendMessage("SetBullet", _stageCha._extraBulletStat);
                _stageCha._extraEf.gameObject.SetActive(false);
                break;

            case eAbilityType.hit_lightning: //Hitcounter lightning
                // Lightning fires from BulletShootImpact on about 1 hit in 30. It is not part of
                // the every-25-shots extra in BulletShoot.
                _stageCha._additionalAtk = true;
                _stageCha._extraEf = GameManager.Instance.ResourcesLoadGameObject("Bullet/ex_lightning");

                _stageCha._extraBulletStat = new bulletStat();
                _stageCha._extraBulletStat._isEnemyBullet = _isEnemy;
                _stageCha._extraBulletStat._isPvpBullet = true;
                _stageCha._extraBulletStat._grade = _stageCha._skill[0];
                _stageCha._extraBulletStat._chaIndex = (short)_chaIndex;
                _stageCha._extraBulletStat._initPower = (int)_stageCha._atkPower * 2;
                break;

            case eAbilityType.stream: //stream mage
                _stageCha._extraEf = GameManager.Instance.ResourcesLoadGameObject("Bullet/ex_stream");

                _stageCha._extraBulletStat = new bulletStat();
                _stageCha._extraBulletStat._isEnemyBullet = _isEnemy;
                _stageCha._extraBulletStat._isPvpBullet = true;
                _stageCha._extraBulletStat._grade = _stageCha._skill[0];
                _stageCha._extraBulletStat._chaIndex = (short)_chaIndex;
                _stageCha._extraBulletStat._initPower = (int)_stageCha._atkPower * 5;
                _stageCha._extraBulletStat._attribute = (short)_knightPlayer.assetData._attribute;
                _stageCha._extraEf.SendMessage("SetBullet", _stageCha._extraBulletStat);

                break;

            case eAbilityType.fire_pillar: //firemage
                _stageCha._extraEf = GameManager.Instance.ResourcesLoadGameObject("Bullet/ex_firePillar");
                
                _stageCha._extraBulletStat = new bulletStat();
                _stageCha._extraBulletStat._isEnemyBullet = _isEnemy;
                _stageCha._extraBulletStat._isPvpBullet = true;
                _stageCha._extraBulletStat._grade = _stageCha._skill[0];
                _stageCha._extraBulletStat._chaIndex = (short)_chaIndex;
                _stageCha._extraBulletStat._initPower = (int)_stageCha._atkPower * 5;
                _stageCha._extraBulletStat._attribute = (short)_knightPlayer.assetData._attribute;
                _stageCha._extraEf.SendMessage("SetBullet", _stageCha._extraBulletStat);
                break;

            case eAbilityType.freeze: //icemage
                _stageCha._extraEf = GameManager.Instance.ResourcesLoadGameObject("Bullet/ex_iceCrystal");

                _stageCha._extraBulletStat = new bulletStat();
                _stageCha._extraBulletStat._isEnemyBullet = _isEnemy;
                _stageCha._extraBulletStat._isPvpBullet = true;
                _stageCha._extraBulletStat._grade = _stageCha._skill[0];
                _stageCha._extraBulletStat._chaIndex = (short)_chaIndex;
                _stageCha._extraBulletStat._initPower = (int)_stageCha._atkPower;
                _stageCha._extraBulletStat._attribute = (short)_knightPlayer.assetData._attribute;
                _stageCha._extraBulletStat._status = 3;
                _stageCha._extraEf.SendMessage("SetBullet", _stageCha._extraBulletStat);
                break;

            case eAbilityType.pet_master: //pet master
                _stageCha._extraEf = GameManager.Instance.ResourcesLoadGameObject("Bullet/ex_eagle");

                _stageCha._extraBulletStat = new bulletStat();
                _stageCha._extraBulletStat._isEnemyBullet = _isEnemy;
                _stageCha._extraBulletStat._isPvpBullet = true;
                _stageCha._extraBulletStat._grade = _stageCha._skill[0];
                _stageCha._extraBulletStat._chaIndex = (short)_chaIndex;
                _stageCha._extraBulletStat._initPower = (int)_stageCha._atkPower * 10;
                _stageCha._extraBulletStat._attribute = (short)_knightPlayer.assetData._attribute;
                _stageCha._extraEf.SendMessage("SetBullet", _stageCha._extraBulletStat);
                break;
        }
    }

    /// <summary>
    /// Applies the sfx level to every character's shot sound: allies at half, enemies at 0.15.
    /// </summary>
    public void SetVolume(float _value)
    {
        volume = _value;

        for (int i = 0; i < allyChaCount; i++)
        {
            if (cha[i]._audio != null)
            {
                cha[i]._audio.volume = volume * 0.5f;
            }
        }
        int maxIndex = allyChaCount + enemyChaCount;
        for (int i = allyChaCount; i < maxIndex; i++)
        {
            if (cha[i]._audio != null)
            {
                cha[i]._audio.volume = volume * 0.15f;
            }
        }
    }

    public void SetVoiceVolume(float _value)
    {
        voiceVolume = _value;
    }
    /// <summary>
    /// Enemy shadows are separate objects. MoveEnemy places and tilts them every frame.
    /// </summary>
    void SetShadowEnemy(stageCharacter _stageCha)
    {
        _stageCha._shadow = Instantiate(shadow, Vector3.forward * -100f, Quaternion.identity) as Transform;
    }
    /// <summary>
    /// Cart mode uses a flat shadow parented under the body, 0.15 above it.
    /// </summary>
    void SetShadowAllySimple(stageCharacter _stageCha)
    {
        _stageCha._shadow = Instantiate(shadow) as Transform;
        _stageCha._shadow.parent = _stageCha._body;
        _stageCha._shadow.localPosition = Vector3.up * 0.15f;
        _stageCha._shadow.rotation = Quaternion.identity;
    }

    /// <summary>
    /// Waits one frame, then clones the body mesh and the hair with the shadow material to form a
    /// mesh shadow. The hair copy becomes a child of the hair, and Dead removes it along with the
    /// shadow.
    /// </summary>
    IEnumerator SetShadowAlly(stageCharacter _stageCha)
    {
        yield return null;

        _stageCha._shadow = Instantiate(_stageCha._body.GetChild(1)) as Transform;
        _stageCha._shadow.renderer.sharedMaterial = shadowMaterial;
        Transform _hair = _stageCha._knightPlayer.hair;
        Transform _shadowMesh_head = Instantiate(_hair) as Transform;
        _shadowMesh_head.parent = _hair;
        _shadowMesh_head.localPosition = Vector3.zero;
        _shadowMesh_head.localRotation = Quaternion.identity;
        _shadowMesh_head.renderer.sharedMaterial = shadowMaterial;
        _stageCha._shadow.gameObject.name = "shadow_" + _stageCha._body.name;
    }

    public void SetCameraPos(Vector3 _pos, Vector3 _targetPos)
    {
        originCamPos = _pos;
        originCamTargetPos = _targetPos;
    }

    /// <summary>
    /// Picks both sides' knights and the input component for the current mode, then creates and
    /// summons the characters. Modes not listed use the game team and read the autoTutorial pref. A
    /// second switch afterwards mounts cart-mode allies on the cart.
    /// </summary>
    void SetStageModeStart()
    {
        script_ui.SetGameMode(gameMode);

        GameAsset.AssetStageData _asset = EvvafenStd.Singleton<StageManager>.Instance.m_selectStageAsset;

        float _chaStartHeight = 0;
        float _bulletDelay = 0;
        float _moveDelay = 1.5f;
        switch (gameMode)
        {
            case 1: //ExploreField
                nightTime = true;
                MAXSPEED = 15;

                KnightPlayer exploreMainPlayer = EvvafenStd.Singleton<KnightManager>.Instance.GetMainKnight();
                CharacterManager.Instance.SetCharacterFromDetail(-1, 0, exploreMainPlayer);
                allyTeamPlayers.Add(exploreMainPlayer);

                KnightPlayer friendPlayer = EvvafenStd.Singleton<FriendManager>.Instance.GetSelectFriendPlayer();
                if (friendPlayer != null)
                {
                    CharacterManager.Instance.SetCharacterFromDetail(-1, 0, friendPlayer);
                }
                // A missing friend is still added as a null entry. The summon loop below skips
                // null entries.
                allyTeamPlayers.Add(friendPlayer);

                gameObject.AddComponent<Input_Explore>();

                mainPosZ = -4;
                break;

            case 8: //SpecialMission
                nightTime = true;

                int[] _mainJobArr = new int[] { _asset._jobType1, _asset._jobType2, _asset._jobType3 };

                for (int i = 0; i < 3; i++)
                {
                    TalvoLio.KnightPlayer _missionKnight = EvvafenStd.Singleton<KnightManager>.Instance.FindJob((short)_mainJobArr[i]);
                    if(_missionKnight != null)
                    {
                        CharacterManager.Instance.SetCharacterFromDetail(-1, 0, _missionKnight);
                        allyTeamPlayers.Add(_missionKnight);
                    }
                }

                gameObject.AddComponent<Input_Explore>();
                break;

            case 9: //NightMode
                BGM.GetComponent<GetVolmue>().ChangeBgm(0);

                SetCameraPos(new Vector3(0f, 22f, -20f), new Vector3(0f, 4f, 14f));
                sideLimit = 12;

                gameObject.AddComponent<Input_Explore>();
                gameObject.GetComponent<Input_Explore>().SetSideLimit(sideLimit);
                // Night mode loads the whole roster: three knights take the field and the rest
                // wait as reserves for tagging in.
                TotalKnightPlayer(ref allyTeamPlayers);
                break;

            case 11: //Riding
                gameObject.AddComponent<Input_Riding>();
                MAXSPEED = 30;

                allyTeamPlayers.Add(EvvafenStd.Singleton<KnightManager>.Instance.GetMainKnight());
                break;

            case 19:
                BGM.GetComponent<GetVolmue>().ChangeBgm(0);

                gameObject.AddComponent<Input_Explore>();

                GameTeamKnightPlayer(ref allyTeamPlayers);
                EnemyKnightPlayer_3(ref enemyTeamPlayers);

                existPvpCha = true;
                break;

            case 10: //PvpMode
                BGM.GetComponent<GetVolmue>().ChangeBgm(0);

                // Builds a random three-knight enemy team when the pvp manager has none yet.
                if(EvvafenStd.Singleton<PvpManager>.Instance.enemyKnight.GetCount() == 0)
				{
					EvvafenStd.Singleton<PvpManager>.Instance.NewRandomTeamEnemy(3);
				}

                gameObject.AddComponent<Input_Explore>();

                TotalKnightPlayer(ref allyTeamPlayers);
                EnemyKnightPlayer(ref enemyTeamPlayers);

                existPvpCha = true;
                break;

            case 6: //Bomb
                gameObject.AddComponent<Input_Explore>();

                GameTeamKnightPlayer(ref allyTeamPlayers);
           
                npc = GameManager.Instance.ResourcesLoadGameObject("Npc/npc_dealer");
                Transform _shadow = Instantiate(npc.GetChild(1)) as Transform;
                _shadow.renderer.sharedMaterial = shadowMaterial;
                npc.position = Vector3.forward * -20f;

                if (nightTime)
                {
                    npc.GetChild(1).renderer.material.color = new Color(0.6f, 0.5f, 1f, 1);
                }
                break;

            case 7: //CartMode
                nightTime = true;
                gameObject.AddComponent<Input_Transport>();

                gameObject.GetComponent<Input_Transport>().SetSideLimit(sideLimit);
                SetCameraPos(new Vector3(0, 20, -25), Vector3.up * 15);
                GameTeamKnightPlayer(ref allyTeamPlayers);
                MAXSPEED = 30;
                // Cart mode starts scrolling here, which is why ControlStart skips its RunControl
                // for mode 7.
                RunControlStart(MAXSPEED);

                npc = GameManager.Instance.ResourcesLoadGameObject("Npc/house_cart_in");
                (npc.Find("dino_ride")).animation["run"].time = 0.14f;
                npc.position = Vector3.zero;
                break;

            case 12: //Role Master
                gameObject.AddComponent<Input_Explore>();

                for (int i = 0; i < 3; i++)
                {
                    TalvoLio.KnightPlayer _weeklyPlayer = EvvafenStd.Singleton<KnightManager>.Instance.GetWeeklyTeamPlayer(i);
                    if (_weeklyPlayer != null)
                    {
                        CharacterManager.Instance.SetCharacterFromDetail(-1, 0, _weeklyPlayer);
                        allyTeamPlayers.Add(_weeklyPlayer);
                    }
                }
                break;
            case 13:
                gameObject.AddComponent<Input_Explore>();

                BGM.GetComponent<GetVolmue>().ChangeBgm(0);

                TotalKnightPlayer(ref allyTeamPlayers);

                // Shorter weapon-draw delay, so this mode's allies arm quickly.
                _moveDelay = 0.3f;
                break;

                //autoMove Mode
            case 3: //revive mode
                gameObject.AddComponent<Input_Explore>();

                TalvoLio.KnightPlayer _defaultPlayer = EvvafenStd.Singleton<KnightManager>.Instance.GetTempKnightPlayer(0);
                // Without a temporary knight the revive mode builds no characters and returns.
                if(_defaultPlayer == null)
                {
                    return;
                }

                _defaultPlayer.SetDefaultKnight(5, 49);
                CharacterManager.Instance.SetCharacterFromDetail(-1, 0, _defaultPlayer);
                allyTeamPlayers.Add(_defaultPlayer);

                EvvafenStd.Singleton<KnightManager>.Instance.ClearTempKnightPlayer();
                break;

            case 2: //boss mode
                Input_Explore inputExplore = gameObject.AddComponent<Input_Explore>();
                // Boss mode delays input by 6 s and the weapon draw by 5 s, leaving room for the
                // intro that ControlStart plays.
                inputExplore.SetDelay(6);
				_moveDelay = 5f;

                for (int i = 0; i < 3; i++)
                {
                    TalvoLio.KnightPlayer _tutoPlayer = EvvafenStd.Singleton<KnightManager>.Instance.GetTempKnightPlayer(i);
                    if (_tutoPlayer == null)
                    {
                        continue;
                    }
                    _tutoPlayer.SetDefaultKnight(5, 49);
                    CharacterManager.Instance.SetCharacterFromDetail(-1, 0, _tutoPlayer);
                    allyTeamPlayers.Add(_tutoPlayer);
                }

                EvvafenStd.Singleton<KnightManager>.Instance.ClearTempKnightPlayer();
                break;

            default:
                gameObject.AddComponent<Input_Explore>();

                GameTeamKnightPlayer(ref allyTeamPlayers);

                // The tutorial stays on until EvadeTutorial stores 1 under this key.
                autoTutorial = PlayerPrefs.GetInt("autoTutorial") == 0;
                break;
        }

        // 전체전투
        allyChaCount_total = allyTeamPlayers.Count;
        if (totalBattle)
        {
            script_ui.TotalBattle(allyChaCount_total, enemyChaCount_total);
        }
        
        int _maxAcount = allyTeamPlayers.Count;
        // At most three allies take the field. The others stay in allyTeamPlayers as reserves.
        _maxAcount = Mathf.Min(_maxAcount, 3);

        for (int i = 0; i < _maxAcount; i++)
        {
            if (allyTeamPlayers[i] != null)
            {
                stageCharacter _stageCha = new stageCharacter();
                cha.Add(_stageCha);

                int _chaIndex = cha.Count - 1;
                allyChaCount++;
                SetCharacter(_stageCha, _chaIndex, allyTeamPlayers[i], false);
                // With _chaStartHeight at 0, every ally appears at once. Portraits show at 0, 0.5
                // and 1.0 s by slot.
                StartCoroutine(SummonCha(_chaStartHeight * _chaIndex, 0.5f * _chaIndex, _moveDelay, _chaIndex, false));
            }
        }
        if (existPvpCha)
        {
            // Enemies come from the pvp manager in mode 10 and from the guild's arena entry
            // otherwise. Up to three are summoned, and missing ones are skipped.
            for (int i = 0; i < 3; i++)
            {
                TalvoLio.KnightPlayer enemyPlayer = null;
                if(gameMode == 10)
                {
                    enemyPlayer = EvvafenStd.Singleton<PvpManager>.Instance.enemyKnight.GetPvpPlayer(i);
                }
                else
                {
                    int arenaIndex = (int) EvvafenStd.Singleton<GuildManager>.Instance.GetData().arenaIndex;
                    enemyPlayer = EvvafenStd.Singleton<ArenaManager>.Instance.GetArenaPlayer(arenaIndex).GetPvpPlayer(i);
                }

                if (enemyPlayer != null)
                {
                    if (i == 0)
                    {
                        // The main enemy is the first enemy slot. Its index equals cha.Count
                        // before it is added, for example 3 with three allies.
                        mainEnemyIndex = cha.Count;
                    }
                    stageCharacter _stageCha = new stageCharacter();
                    cha.Add(_stageCha);

                    int _chaIndex = cha.Count - 1;
                    enemyChaCount++;
                    SetCharacter(_stageCha, _chaIndex, enemyPlayer, true);
                    StartCoroutine(SummonCha(0, 0.5f * i, 0.5f, _chaIndex, true));
                }
            }
            // Marks a boss-type fight for the code that reads bossAppear later, such as
            // ReTargetting and later summons.
            bossAppear = true;
        }

        switch (gameMode)
        {
            // Cart mode mounts each ally's proxy collider on the cart's first grandchild and
            // zeroes it, so MoveAlly then moves them relative to the cart. It also gives them a
            // wide side range of 10.
            case 7:
                float _currentHeight = 3.5f; //attach to car
                for (int i = 0; i < allyChaCount; i++)
                {
                    cha[i]._childCollider.parent = npc.GetChild(0).GetChild(0);
                    cha[i]._sideRange = 10;
                    cha[i]._childCollider.localPosition = Vector3.zero;
                    cha[i]._chaTargetPos = Vector3.zero;
                }
                break;
            case 11:
                break;
            default:
				
                break;
        }
    }

    /// <summary>
    /// Adds up to three game-team knights and builds their models.
    /// </summary>
    void GameTeamKnightPlayer(ref List<KnightPlayer> _gameTeamPlayers)
    {
        for (int i = 0; i < 3; i++)
        {
            KnightPlayer _teamPlayer = EvvafenStd.Singleton<KnightManager>.Instance.GetGameTeamPlayer(i);
            if (_teamPlayer != null)
            {
                _gameTeamPlayers.Add(_teamPlayer);
                CharacterManager.Instance.SetCharacterFromDetail(-1, 0, _teamPlayer);
            }
        }
    }

    /// <summary>
    /// Fills the list with the whole roster for the mode (pvp, defence or all knights), parks each
    /// body at y = 1000 and marks it unused so Dead can tag it in later. It also sets totalBattle,
    /// which makes Dead tag in a reserve instead of zooming on the fallen ally.
    /// </summary>
    void TotalKnightPlayer(ref List<KnightPlayer> _gameTeamPlayers)
    {
        totalBattle = true;
        allyChaCount_total = EvvafenStd.Singleton<KnightManager>.Instance.GetCount();

        TalvoLio.KnightPlayer _totalPlayer = null;
        for (int i = 0; i < allyChaCount_total; i++)
        {
            if (gameMode == 10)
            {
                _totalPlayer = EvvafenStd.Singleton<KnightManager>.Instance.GetPvpPlayer(i);
            }
            else if (gameMode == 13)
            {
                _totalPlayer = EvvafenStd.Singleton<KnightManager>.Instance.GetDefencePlayer(i);
            }
            else
            {
                _totalPlayer = EvvafenStd.Singleton<KnightManager>.Instance.ltKnightPlayer[i];
            }

            if (_totalPlayer != null)
            {
                _gameTeamPlayers.Add(_totalPlayer);
                CharacterManager.Instance.SetCharacterFromDetail(-1, 0, _totalPlayer);
                _totalPlayer.body.position = Vector3.up * 1000;

                _totalPlayer.used = false; // character Taged UI init
            }
        }
    }

    /// <summary>
    /// Loads and parks the whole arena team but clears totalBattle, so this mode's enemies are not
    /// replaced when they fall.
    /// </summary>
    void EnemyKnightPlayer_3(ref List<KnightPlayer> _gameTeamPlayers)
    {
        totalBattle = false;

        int arenaIndex = (int)EvvafenStd.Singleton<GuildManager>.Instance.GetData().arenaIndex;
        ArenaPlayerData arenaPlayer = EvvafenStd.Singleton<ArenaManager>.Instance.GetArenaPlayer(arenaIndex);

        enemyChaCount_total = arenaPlayer.GetKnightCount();
		Debug.Log("aaaa");

        KnightPlayer _totalPlayer = null;
        for (int i = 0; i < enemyChaCount_total; i++)
        {
            _totalPlayer = arenaPlayer.GetPvpPlayer(i);

            if (_totalPlayer != null)
            {
                enemyTeamPlayers.Add(_totalPlayer);
                CharacterManager.Instance.SetCharacterFromDetail(-1, 0, _totalPlayer);

                _totalPlayer.body.position = Vector3.up * 1000;
                _totalPlayer.used = false; // character Taged UI init
            }
        }
    }

    /// <summary>
    /// Loads the whole pvp enemy team and parks it unused for tagging in. totalBattle lets Dead
    /// replace fallen enemies from it.
    /// </summary>
    void EnemyKnightPlayer(ref List<KnightPlayer> _gameTeamPlayers)
    {
        totalBattle = true;
        enemyChaCount_total = EvvafenStd.Singleton<PvpManager>.Instance.enemyKnight.GetCount();

        for (int i = 0; i < enemyChaCount_total; i++)
        {
            TalvoLio.KnightPlayer _totalPlayer = EvvafenStd.Singleton<PvpManager>.Instance.enemyKnight.GetPvpPlayer(i);
            enemyTeamPlayers.Add(_totalPlayer);
            CharacterManager.Instance.SetCharacterFromDetail(-1, 0, _totalPlayer);

            _totalPlayer.body.position = Vector3.up * 1000;
            _totalPlayer.used = false; // character Taged UI init
        }
    }

    /// <summary>
    /// Intro before control starts. Boss tutorial mode plays a three-character talking sequence,
    /// and the other modes play a two-step camera sweep. Then the stage starts running, control is
    /// enabled for most modes, auto is switched on, and face animators stop after 2 s.
    /// </summary>
    IEnumerator ControlStart()
    {
        switch (gameMode)
        {
            // Goes through characters 0, 1 and 2 in turn with a zoom, an emotion, speech and a
            // highlight texture, about 1.8 s each. Each highlight is reset when the next one
            // starts.
            case 2: // boss stage //in tutorial
                yield return new WaitForSeconds(0.2f);

                if (script_cam != null)
                {
                    script_cam.ZoomCam(true, new Vector3(1, 2, 5), Vector3.zero, cha[0]._face, cha[0]._body, 3, 1);
                }
                StartCoroutine(SwitchWeaponAction(0, true, 0.5f));

                ColorChange(0, ultimateTutorial);
                cha[1]._face.GetComponent<Emotion>().EmotionOn(eEmotionKind.sneer, 2);
                cha[1]._anim.Play("emo_manner");
                script_ui.SpeechOnLoudly(0, "intro_speech1");

                yield return new WaitForSeconds(1.8f);

                if (script_cam != null)
                {
                    script_cam.ZoomCam(true, new Vector3(1, 2, 6), Vector3.zero, cha[1]._face, cha[1]._body, 3, 1);
                }

                cha[1]._face.GetComponent<Emotion>().EmotionOn(eEmotionKind.exciting, 2);
                cha[1]._anim.Play("emo_V");

                cha[1]._face.GetComponent<Emotion>().SpeechOn(1);
				AudioClip voice = Resources.Load ("soundEf/speech_" + cha [1]._knightPlayer.GetJobIndex ()) as AudioClip;
				script_sound.TempSound (voice, false, true);

                script_ui.SpeechOnLoudly(1, "intro_speech2");
                ColorChange(1, ultimateTutorial);
                ColorChange(0, defaultToonTex);

                yield return new WaitForSeconds(1.8f);

                if (script_cam != null)
                {
                    script_cam.ZoomCam(true, new Vector3(-1, 2, 6), Vector3.zero, cha[2]._face, cha[2]._body, 3, 1);
                }

                cha[2]._face.GetComponent<Emotion>().EmotionOn(eEmotionKind.exciting, 3);

                cha[2]._face.GetComponent<Emotion>().SpeechOn(1);
				voice = Resources.Load ("soundEf/speech_" + cha [2]._knightPlayer.GetJobIndex ()) as AudioClip;
				script_sound.TempSound (voice, false, true);

                cha[2]._anim.Play("emo_nose");

                ColorChange(2, ultimateTutorial);
                script_ui.SpeechOnLoudly(2, "intro_speech3");
                ColorChange(1, defaultToonTex);

                yield return new WaitForSeconds(1.8f);
                ColorChange(2, defaultToonTex);

                ResetCam(3);
                break;

            default: // animation start action
                yield return new WaitForSeconds(0.2f);

                script_sound.GetItem();
                if (script_cam != null)
                {
                    script_cam.ZoomCam(false, new Vector3(-7f, 4f, 4f), new Vector3(0f, 4f, 0f), null, null, 1, 1f);
                }
                
                yield return new WaitForSeconds(1f);

                if (script_cam != null)
                {
                    script_cam.ZoomCam(false, new Vector3(-7f, 10f, -20f), new Vector3(0f, 4f, 0f), null, null, 1, 1f);
                }
                
                yield return new WaitForSeconds(1f);

                ResetCam(3);
                break;
        }
        
        // Cart mode has already been scrolling since SetStageModeStart.
        if (gameMode != 7)
        {
            RunControl(MAXSPEED);
        }
        script_ui.TimeStop(false);
        script_ui.StageStart();

        switch (gameMode)
        {
            case 0:
                controlEnable = true;

                StartCoroutine(Dash());
                break;

            case 19:
                controlEnable = true;
                break;

            case 10:
                // Pvp leaves controlEnable false, and SetControlEnable ignores mode 10, so the
                // input methods here refuse every call in this mode.
                StartCoroutine(script_ui.ShowMsg(Localization.Get("tip_Stage_3"), string.Empty, 1.8f, -300));
                break;

            default:
                controlEnable = true;
                break;
        }

        // Starts in auto: hides the marker and turns on the proxy colliders.
        SetAutoOn(true);
        yield return new WaitForSeconds(2f);

        //action off
        for (int i = 0; i < allyChaCount; i++)
        {
            cha[i]._face.GetComponent<Animator>().enabled = false;
        }
    }
    /// <summary>
    /// Dash for the first ally with the attention ability, only when the stage's best star count is
    /// 3 or more. That ally becomes the main one, speed ramps to 50 and its hit capsule widens.
    /// After 2 s the speed and main slot are restored, and a mage also casts its ultimate and
    /// clears bullets.
    /// </summary>
    IEnumerator Dash()
    {
        KnightPlayer dashKnightPlayer = null;
        int dashChaIndex = -1;
        for (int i = 0; i < allyChaCount; i++)
        {
            if (cha[i]._knightPlayer.myAbility._type == (int)eAbilityType.attention)
            {
                dashKnightPlayer = cha[i]._knightPlayer;
                dashChaIndex = i;
                break;
            }
        }

        if (dashChaIndex == -1)
        {
            yield break;
        }
        
        // Waits one frame before reading the score.
        yield return null;
        int starCount = EvvafenStd.Singleton<ScoreManager>.Instance.GetBestStarCount(script_spawn.GetStageID());
        if (starCount >= 3)
        {
        // DASH!!
        yield return new WaitForSeconds(0.5f);

            int oldMainKnightIndex = mainAllyIndex;

            ChangeMainPlayer(dashKnightPlayer);

            speedBoost = true;
            // Ramps at 80 units per second toward 50. From the default speed of 10 this takes 0.5
            // s.
            while (runSpeed < 50)
            {
                yield return null;
                runSpeed = Mathf.MoveTowards(runSpeed, 50, Time.deltaTime * 80f);
                RunControl(runSpeed);
            }
            
            ChangeRunSpeed(true, 50);
            dashKnightPlayer.body.GetComponent<CapsuleCollider>().radius = 8; //attack range x5

            yield return new WaitForSeconds(2f);

            mainAllyIndex = oldMainKnightIndex;

            ChangeRunSpeed(false, -1);

            //knight skill
            if (dashKnightPlayer.GetJobIndex() == (int)eJobIndex.Mage)
            {
                script_magic.UltimateSkillOn(dashChaIndex, dashKnightPlayer.body.position, false);
                EraseAllBullet();
            }

            // Reapplies the auto state that ChangeRunSpeed replaced.
            SetAutoOn(autoOn);

            dashKnightPlayer.body.GetComponent<CapsuleCollider>().radius = 0.7f;
        }
    }
    /// <summary>
    /// Short 1 s dash at speed 30 for the current main ally, run by other scripts as a coroutine.
    /// </summary>
    public IEnumerator DashShort()
    {
        ChangeRunSpeed(true, 30);
        cha[mainAllyIndex]._body.GetComponent<CapsuleCollider>().radius = 8; //attack range x5

        yield return new WaitForSeconds(1);

        ChangeRunSpeed(false, -1);

        cha[mainAllyIndex]._body.GetComponent<CapsuleCollider>().radius = 0.7f;
    }
    /// <summary>
    /// Stops the run for 3 s while a tutorial tip shows, then resumes at speed 10.
    /// </summary>
    public IEnumerator TutorialStart(string _etcName)
    {
        yield return new WaitForSeconds(0.5f);
        script_ui.TutorialAddOn(_etcName);

        MAXSPEED = 0;
        RunControl(0);
        yield return new WaitForSeconds(3f);
        MAXSPEED = 10;
        RunControl(MAXSPEED);

        script_ui.TutorialAddOff();
    }
    /// <summary>
    /// Puts a character on the field. It turns on the animator, places ally bodies at their start
    /// spots or enemy bodies at the far start point, and sets _life. After _uiDelay it shows the
    /// portrait and skill icon, and after _weaponDelay it draws the weapon.
    /// </summary>
    IEnumerator SummonCha(float _startDelay, float _uiDelay, float _weaponDelay, int _chaIndex, bool _isEnemy)
    {
        if (_startDelay > 0)
        {
            yield return new WaitForSeconds(_startDelay);
        }

        cha[_chaIndex]._anim.enabled = true;
        cha[_chaIndex]._anim.Play("idle_attack", 0);
        if (!cha[_chaIndex]._isEnemy)
        {
            Vector3 startPos = Vector3.zero;
            // After a boss has appeared, allies drop in centred behind the lane. Otherwise slot 0
            // starts at the origin, slots 1 and 2 stand 4 units to either side, and each waits 5 s
            // before moving by itself.
            if(bossAppear)
            {
                startPos = new Vector3(0f, 0, -20f);
            }
            else
            {
                cha[_chaIndex]._delay_move = 5f;
                if(_chaIndex == 1)
                {
                    startPos = new Vector3(-4f, 0, -3);
                }
                else if (_chaIndex == 2)
                {
                    startPos = new Vector3(4f, 0, -3);
                }
            }
            cha[_chaIndex]._chaTargetPos = startPos;
            cha[_chaIndex]._childCollider.position = startPos;
            cha[_chaIndex]._body.position = cha[_chaIndex]._childCollider.position;
            // Reapplies the collider state for allies summoned after control began, such as
            // tag-ins and revives.
            if (controlEnable)
            {
                ColliderOn(autoOn);
            }

            if (gameMode == 7)
            {
                SetShadowAllySimple(cha[_chaIndex]);
            }
            else
            {
                StartCoroutine(SetShadowAlly(cha[_chaIndex]));
            }
        }
        else
        {
            // Waits a frame before moving the enemy into place.
            yield return null;
            // Enemy start point on the far side. MoveEnemy turns the proxy from here toward z =
            // 28.
            cha[_chaIndex]._childCollider.position = new Vector3(0f, -78.5f, 78.5f);
            cha[_chaIndex]._body.position = cha[_chaIndex]._childCollider.position;
            cha[_chaIndex]._body.forward = -Vector3.forward;
            cha[_chaIndex]._childCollider.parent = spawn;
            cha[_chaIndex]._audio.volume = volume * 0.15f;

            script_spawn.AddEtcObj(cha[_chaIndex]._body);
            SetShadowEnemy(cha[_chaIndex]);
        }

        cha[_chaIndex]._life = true;

        yield return new WaitForSeconds(_uiDelay);
        script_ui.ShowPortrait(true, _chaIndex);
        script_ui.ShowUltimateSkillIcon(_chaIndex, true);
        StartCoroutine(SwitchWeaponAction(_chaIndex, true, _weaponDelay));

        // Only slot 0 cheers and speaks when it arrives.
        if (_chaIndex == 0)
        {
            cha[_chaIndex]._face.GetComponent<Emotion>().EmotionOn(eEmotionKind.exciting, 2);
            yield return new WaitForSeconds(0.3f);

			cha[_chaIndex]._face.GetComponent<Emotion>().SpeechOn(1);
			AudioClip voice = Resources.Load ("soundEf/speech_" + cha [_chaIndex]._knightPlayer.GetJobIndex ()) as AudioClip;
			script_sound.TempSound (voice, false, true);
        }
    }

    public Transform GetLeftHandDummy(int _chaIndex)
    {
        return cha[_chaIndex]._d_hand_L;
    }

    public Transform GetRightHandDummy(int _chaIndex)
    {
        return cha[_chaIndex]._d_hand_R;
    }

    /// <summary>
    /// Boss warning. It shows the boss UI and has the main ally say one of two lines (the int
    /// Random.Range gives 2 or 3). It changes the music only when the spawn script reports its
    /// regen is finished.
    /// </summary>
    public void Warning()
    {
        warning = true;
        script_ui.BossAppear(true);
        script_ui.SpeechOn(mainAllyIndex, "EvadeBullet" + Random.Range(2, 4));

        if (script_spawn.IsRegenFinish())
            BGM.GetComponent<GetVolmue>().ChangeBgm(54f);
    }

    /// <summary>
    /// Kills the boss outright, only in boss mode and only when a boss has been shown.
    /// </summary>
    public void BossKillDirect()
    {
        if (gameMode != 2)
        {
            return;
        }

        if (boss == null)
        {
            return;
        }

        boss.GetComponent<Enemy_Control>().DeadDirect();
    }

    /// <summary>
    /// Boss entrance. The boss becomes the target, all items are pulled in and the camera zooms on
    /// it. Live allies get super armor with attacks stopped, and shield holders are rearmed.
    /// BossShowDelay lifts the freeze after 1.2 s.
    /// </summary>
    public void BossShow(Transform _boss)
    {
        boss = _boss;
        targetObj = boss;
        script_bossCollider = boss.GetComponent<ChildColliders>();
        bossAppear = true;
        script_spawn.AllItemAbsorb(myTransform);

        if (gameMode == 2)
        {
            // Boss mode also raises the default camera for the rest of the fight.
            originCamPos = new Vector3(0, 20f, -12f);
            originCamTargetPos = new Vector3(0, 6f, 11f);
            script_cam.ZoomCam(false, new Vector3(0, 12, -26), new Vector3(0, 14, 6), _boss, _boss, 6f, 0.4f);
        }
        else
        {
            script_cam.ZoomCam(false, new Vector3(0, 12, -26), new Vector3(0, 8, 6), _boss, _boss, 6f, 1f);
        }

        for (int i = 0; i < allyChaCount; i++)
        {
            if (!cha[i]._life)
            {
                continue;
            }

            cha[i]._superArmor = true;
            cha[i]._attackStop = true;

            if (cha[i]._knightPlayer.GetAbilityValue(eAbilityType.creatShield) > 0)
            {
                cha[i]._shieldCount = 1;
                if (cha[i]._extraEf != null)
                {
                    cha[i]._extraEf.gameObject.SetActive(true);
                }
            }
        }
        StartCoroutine(BossShowDelay());
    }
    /// <summary>
    /// Clears bullets now and again after 1.2 s, so shots fired during the entrance never land.
    /// </summary>
    IEnumerator BossShowDelay()
    {
        EraseAllBullet();

        yield return new WaitForSeconds(1.2f);
        if(!ultimateSkill_ing_ally)
        {
            ResetCam(3);
        }
        EraseAllBullet();

        for (int i = 0; i < allyChaCount; i++)
        {
            if (!cha[i]._life)
            {
                continue;
            }

            cha[i]._superArmor = false;
            cha[i]._attackStop = false;
        }
    }
    /// <summary>
    /// Clears the boss flags and restores the camera unless an ally ultimate is holding it. It
    /// plays the death effect and hides active shields.
    /// </summary>
    public void BossDead(Transform _boss) // bosssDead
    {
        warning = false;
        bossAppear = false;
        script_ui.BossAppear(bossAppear);
        if (!ultimateSkill_ing_ally)
        {
            ResetCam(3);
        }

        if (script_spawn.IsRegenFinish())
            BGM.GetComponent<GetVolmue>().StopBgm();

        Ef_BossDead(_boss);

        for (int i = 0; i < allyChaCount; i++)
        {
            if (!cha[i]._life)
            {
                continue;
            }

            if (cha[i]._shieldCount > 0 && cha[i]._extraEf != null)
            {
                cha[i]._extraEf.gameObject.SetActive(false);
            }
        }
    }
    void Ef_BossDead(Transform _boss)
    {
        script_sound.SkillImpact();
        ef_bossDead.position = _boss.position;
        ef_bossDead.gameObject.SetActive(true);
        ef_bossDead.particleEmitter.Emit();
        ef_bossDead.GetChild(0).particleSystem.Play();
        Vibration(false);
    }

    /// <summary>
    /// Starts the stage scroll without touching runSpeed or checking for an ultimate.
    /// </summary>
    public void RunControlStart(float _speed)
    {
        script_spawn.Rotation_Run(_speed);
    }

    /// <summary>
    /// Every speed change in this class passes through here. It forces 0 while an ally ultimate
    /// runs, so the stage halts during the cast.
    /// </summary>
    public void RunControl(float _speed)
    {
        if (ultimateSkill_ing_ally)
        {
            _speed = 0;
        }

        runSpeed = _speed;
        script_spawn.Rotation_Run(_speed);
    }

    /// <summary>
    /// Needs allyIndex_ultimateSkill to be set. It darkens the stage around the caster's target
    /// spot.
    /// </summary>
    void BurstModeOn()
    {
        burstOn = true;

        script_sound.SkillStart();
        script_spawn.StartSkillCast(true, cha[allyIndex_ultimateSkill]._chaTargetPos, new Color(0.3f, 0.3f, 0.5f));
    }

    void BurstModeOff()
    {
        burstOn = false;

        script_spawn.StartSkillCast(false, Vector3.zero, Color.white);
    }

    /// <summary>
    /// Places a UI element over a world point. The 0..1 viewport point is shifted to -0.5..0.5 and
    /// scaled by the screen size, so x 0.75 on a screen 1280 wide gives 320.
    /// </summary>
    void UIScreenPos(Vector3 _targetPos, Transform _target)
    {
        Vector3 _pos = Camera.main.WorldToViewportPoint(_targetPos);
        _pos.x -= 0.5f;
        _pos.y -= 0.5f;
        _pos.x = _pos.x * GameManager.Instance.screenWidth;
        _pos.y = _pos.y * GameManager.Instance.screenHeight;
        _target.localPosition = _pos;
    }

    /// <summary>
    /// Yell timer that drops by 0.2 per shot. Once it is below zero the character yells and a new
    /// 0.4 to 4 timer starts, so longer timers mean more shots between yells.
    /// </summary>
    void Yell(int _chaIndex)
    {
        if (cha[_chaIndex]._delay_yell < 0f)
        {
            script_sound.Yell(_chaIndex);
            cha[_chaIndex]._delay_yell = Random.Range(0.4f, 4);
        }
        else
        {
            cha[_chaIndex]._delay_yell -= 0.2f;
        }
    } // speech act on

    /// <summary>
    /// Fires the next pooled bullet for a character. _sideDir picks the hand (0 right, 1 left) and
    /// the spread for each bullet kind. Enemies aim at the ally closest in x, and allies aim at the
    /// current target collider. The direction is clamped to the side range before the bullet is
    /// enabled.
    /// </summary>
    public void BulletShoot(int _chaIndex, int _sideDir)
    {
        if (cha[_chaIndex]._attackStop)
        {
            return;
        }

        Transform _firedBullet = cha[_chaIndex]._bulletTrans[cha[_chaIndex]._curBulletIndex];
        Vector3 _dir = Vector3.forward * 30;
        Transform _target = cha[_chaIndex]._body;
        float zz = cha[_chaIndex]._firePosZ;
        Vector3 _pos = Vector3.zero;
        // Side fire uses the weapon's fire point when there is one, and the hand otherwise.
        if (!cha[_chaIndex]._centerFire)
        {
            if (cha[_chaIndex]._d_fire[_sideDir] != null)
            {
                _pos = cha[_chaIndex]._d_fire[_sideDir].position;
            }
            else if (_sideDir == 1)
            {
                _pos = cha[_chaIndex]._d_hand_L.position;
            }
            else
            {
                _pos = cha[_chaIndex]._d_hand_R.position;
            }
        }
        else
        {
            // Centre fire is offset forward by _firePosZ, mirrored for enemies because they face
            // the other way.
            if (cha[_chaIndex]._isEnemy)
            {
                zz *= -1;
            }
            _pos = _target.position + new Vector3(0, 2, zz);
        }

        if (cha[_chaIndex]._isEnemy)
        {
            // Starts from the main ally's x and switches to another living ally only when that one
            // is strictly closer in x.
            float _currentSideX = Mathf.Abs(myPos.x - _pos.x);
            Vector3 _targetPos = myPos;
            for (int i = 0; i < allyChaCount; i++)
            {
                if (i == mainAllyIndex)
                {
                    continue;
                }
                if (cha[i]._body != null && cha[i]._life)
                {
                    float _getX = Mathf.Abs(cha[i]._body.position.x - _pos.x);
                    if (_getX < _currentSideX)
                    {
                        _currentSideX = _getX;
                        _targetPos = cha[i]._body.position;
                    }
                }
            }
            targetHeight = 0;
            // Aims 5 units above the chosen ally.
            _dir = _targetPos - _pos + Vector3.up * 5;
        }
        else if (targetCollider != null)
        {
            // Turns the bullet flat toward the target before the direction is set. It also records
            // the target's height for GetTargetHight.
            Vector3 _pureTargetPos = targetColliderPos - _target.position;
            _pureTargetPos.y = 0;
            _firedBullet.forward = _pureTargetPos;

            // Distance from the pivot at y = -78.5, minus 78.5 and 3.
            targetHeight = Vector3.Distance(targetColliderPos, -Vector3.up * 78.5f) - 78.5f - 3;
            _dir = targetColliderPos - _pos;
        }
        else
        {
            targetHeight = 0;
        }

        short _sideRange = cha[_chaIndex]._sideRange;
        // Sideways aim is limited to plus or minus the side range, and the aim never points
        // downward. With a range of 3, an x of 7 becomes 3.
        _dir.x = Mathf.Clamp(_dir.x, -_sideRange, _sideRange);
        _dir.y = Mathf.Max(_dir.y, 0);

        int _bulletKind = (int)cha[_chaIndex]._bulletKind;
        Vector3 _axis = Vector3.zero;
        switch (_bulletKind)
        {
            case 5: // magic
                // Magic spin: side 0 gives -120 degrees and side 1 gives -40 degrees.
                _firedBullet.GetChild(0).localRotation = Quaternion.Euler(0, 0, ((_sideDir - 1.5f) * 80));
                break;
            case 3: // shotgun
                pt_shell.position = cha[_chaIndex]._weaponR.position;
                pt_shell.particleEmitter.Emit();
                break;
            case 2: // onehand
                _pos += Vector3.right * _sideDir * 0.8f;
                break;
            case 8: // big
                // Big bullets shrink off centre: side 0 is scale 1.6 and side ±1 is 1.0, shifted
                // 1.6 units per side.
                _firedBullet.localScale = Vector3.one * (1.6f - Mathf.Abs(_sideDir) * 0.6f);
                _pos += Vector3.right * _sideDir * 1.6f;
                _dir -= Vector3.right * _sideDir * 1f;
                break;
            case 1: // dual
                // Dual throwers hide the thrown weapon at scale 0 until AttackThrowOn shows it
                // again.
                if (_sideDir == 0)
                {
                    if (cha[_chaIndex]._weaponR != null)
                    {
                        cha[_chaIndex]._weaponR.localScale = Vector3.zero;
                    }
                }
                else
                {
                    if (cha[_chaIndex]._weaponL != null)
                    {
                        cha[_chaIndex]._weaponL.localScale = Vector3.zero;
                    }
                }

                // Dual spin: side 0 gives -40 degrees and side 1 gives +40 degrees.
                _firedBullet.GetChild(0).localRotation = Quaternion.Euler(0, 0, ((_sideDir - 0.5f) * 80));
                break;
            case 0: // gun
                _axis = GetSwingDir(_sideDir);
                _firedBullet.GetChild(0).localRotation = Quaternion.Euler(_axis);
                break;
        }

        cha[_chaIndex]._shootCount++;
        // Every 25th shot resets the count and fires the ability extra, pointed along this shot.
        if (cha[_chaIndex]._shootCount > 24) //auto casting extra attack
        {
            cha[_chaIndex]._shootCount = 0;
            switch ((eAbilityType)cha[_chaIndex]._knightPlayer.myAbility._type)
            {
                case eAbilityType.stream:
                    if (cha[_chaIndex]._extraEf != null)
                    {
                        cha[_chaIndex]._extraEf.position = cha[_chaIndex]._body.position;
                        cha[_chaIndex]._extraEf.forward = _dir;
                        cha[_chaIndex]._extraEf.gameObject.SetActive(true);
                    }
                    break;

                case eAbilityType.fire_pillar:
                    if (cha[_chaIndex]._extraEf != null)
                    {
                        cha[_chaIndex]._extraEf.position = cha[_chaIndex]._body.position;
                        cha[_chaIndex]._extraEf.forward = _dir;
                        cha[_chaIndex]._extraEf.gameObject.SetActive(true);
                        cha[_chaIndex]._extraEf.GetComponent<BulletEmitter>().MagicStart();
                    }
                    break;

                case eAbilityType.freeze:
                    if (cha[_chaIndex]._extraEf != null)
                    {
                        cha[_chaIndex]._extraEf.position = cha[_chaIndex]._body.position;
                        cha[_chaIndex]._extraEf.forward = _dir;
                        cha[_chaIndex]._extraEf.gameObject.SetActive(true);
                    }
                    break;

                case eAbilityType.pet_master:
                    if (cha[_chaIndex]._extraEf != null)
                    {
                        cha[_chaIndex]._extraEf.forward = _dir;
                        cha[_chaIndex]._extraEf.SendMessage("MagicStart", SendMessageOptions.DontRequireReceiver);
                    }
                    break;
            }
        }

        cha[_chaIndex]._audio.Play();

        _firedBullet.position = _pos;
        _firedBullet.forward = _dir;
        _firedBullet.gameObject.SetActive(true);
        
        // Ring index 0..5 over the six pooled bullets, so the seventh shot reuses the first
        // bullet.
        cha[_chaIndex]._curBulletIndex = (cha[_chaIndex]._curBulletIndex + 1) % 6; // max index - 1
        Yell(_chaIndex);
    }

    public float GetTargetHight()
    {
        return targetHeight;
    }

    /// <summary>
    /// Fires the ex bullet from the body. Allies fire forward with a two-puff fog trail, and
    /// enemies fire backward and upward. It is skipped after the finish, for dead characters, and
    /// when there is no ex skill.
    /// </summary>
    public void BulletShootExtra(int _chaIndex)
    {
        if (stageFinish || !cha[_chaIndex]._life)
        {
            return;
        }

        if (cha[_chaIndex]._skill[2] == 0)
        {
            return;
        }

        Transform _target = null;
        _target = cha[_chaIndex]._bulletEx;

        _target.position = cha[_chaIndex]._body.position;
        if (!cha[_chaIndex]._isEnemy)
        {
            StartCoroutine(FogOnRotDissolveLoop(cha[_chaIndex]._body.position + new Vector3(0, 3, 1.5f), 2, 0.2f));
            _target.rotation = Quaternion.identity;
        }
        else
        {
            _target.rotation = Quaternion.LookRotation(new Vector3(0, 1, -3));
        }

        _target.gameObject.SetActive(true);
        _target.SendMessage("MagicStart", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Returns 1 + value % for the first ally that has item_use, cached after the first result
    /// other than 1. A value of 30 gives 1.3.
    /// </summary>
    public float GetItemBoostFactor()
    {
        if(itemBoostFactor == 1)
        {
            for (int i = 0; i < allyChaCount; i++)
            {
                float _boostValue = cha[i]._knightPlayer.GetAbilityValue(eAbilityType.item_use);
                if (_boostValue > 0)
                {
                    itemBoostFactor = 1 + (_boostValue * 0.01f);
                    break;
                }
            }
        }
        return itemBoostFactor;
    }

    /// <summary>
    /// A factor of 1.3 gives 1.2 × 1.3 = 1.56.
    /// </summary>
    public void ItemBoostAttack()
    {
        itemBoostAttack = 1.2f * GetItemBoostFactor();
    }

    /// <summary>
    /// Resolves a bullet hitting _target at _pos. It computes damage from the shooter's boosts and
    /// critical roll, hands it to the object chosen by layer, plays the hit effects and records the
    /// result in the battle history. It returns true when something counted the hit.
    /// </summary>
    public bool BulletShootImpact(Transform _target, Vector3 _pos, bulletStat _bullet) // enemy // bullet Air
    {
        if ((_target == null)||(_bullet == null))
        {
            return false;
        }

        int _tarrget_layer = _target.gameObject.layer;
        int _bulletChaIndex = _bullet._chaIndex;
        bool _isCritical = false;
        // Critical roll from 0 to 999 against _criticalRate, so a rate of 150 is a 15% chance.
        int _criticalValue = Random.Range(0, 1000);


        // Base damage, for example 100 × rage 1 × item 1 = 100.
        float _damage = (_bullet._initPower * (float)cha[_bulletChaIndex]._powerBoost_rage * itemBoostAttack );
        // Auto mode and enemies use the free-style factor plus weapon mastery, while manual allies
        // use 1 plus mastery. With free style 1.2 and mastery 0.05, 100 becomes 125.
        if (autoOn || cha[_bulletChaIndex]._isEnemy)
        {
            _damage *= ((float)cha[_bulletChaIndex]._powerBoost_freeStyle + (float)cha[_bulletChaIndex]._weaponMasterPower );
        }
        else
        {
            _damage *= (1 + (float)cha[_bulletChaIndex]._weaponMasterPower);
        }

        // A dodge with the revenge ability makes the next roll -1, which is a critical for any
        // non-negative rate.
        if (cha[_bulletChaIndex]._dodgeAttack) //knight skills
        {
            cha[_bulletChaIndex]._dodgeAttack = false;
            _criticalValue = -1;
        }

        if (_criticalValue < cha[_bulletChaIndex]._criticalRate) //critical
        {
            // _criticalPower is a percent bonus, so 50 turns 125 into 187.5, stored as 187.
            _damage *= 1 + ((int)cha[_bulletChaIndex]._criticalPower * 0.01f);
            _isCritical = true;
        }

        // Lightning extra: about 1 hit in 30 spawns a splash with the extra stat at the hit point.
        if (cha[_bulletChaIndex]._additionalAtk && Random.Range(0, 30) == 9 && cha[_bulletChaIndex]._extraEf != null) //extrabullets
        {
            cha[_bulletChaIndex]._extraEf.position = _pos;
            cha[_bulletChaIndex]._extraEf.particleEmitter.Emit();
            script_ef.SplashOn(cha[_bulletChaIndex]._extraBulletStat, _pos);
        }

        _bullet._damage = (int)_damage;
        int _bulletPower = 0;
        bool hit = false;

        // The layer decides what takes the hit: 8 and 13 are enemy hinge parts, 14 is a wooden
        // hurdle, and 19 and 23 are character bodies. Other layers do nothing.
        switch (_tarrget_layer)
        {
            case 8://childhinge
                _bulletPower = _target.parent.GetComponent<Enemy_Control>().BulletHit(_bullet, _target);
                break;

            case 13: // boss hinge
                if (boss != null)
                {
                    _bulletPower = boss.GetComponent<Enemy_Control>().BulletHit(_bullet, _target);
                }
                break;

            case 14: // wood
                _bulletPower = _target.parent.GetComponent<Hurdle_Move>().BulletHit(_bullet);
                break;

            case 19: // Player Body, 밀렸을때 총알에 맞는 판정
                hit = _target.GetComponent<Cha_Animator_Receiver>().BulletHit(_bullet);
                break;

            case 23: // Player Body, 밀렸을때 총알에 맞는 판정
                hit = _target.GetComponent<Cha_Animator_Receiver>().BulletHit(_bullet);
                break;

            default:
                break;
        }

        // Enemies and hurdles report the power they took. Above zero, this shows blood, an effect
        // for the attribute (1 melee, 4 magic, anything else range) and the damage number.
        if (_bulletPower > 0) //write damage on BulletHit Object, after "BulletHit()"
        {
            pt_blood.transform.position = _pos;
            pt_blood.Emit();

            switch (_bullet._attribute)
            {
                case 1: //물리, melee
                    pt_hit_melee.transform.position = _pos;
                    pt_hit_melee.Emit();
                    break;

                case 4: //magic
                    pt_hit_magic.transform.position = _pos;
                    pt_hit_magic.Play();
                    break;

                default: //range
                    pt_hit_range.transform.position = _pos;
                    pt_hit_range.Play();
                    break;
            }
            hit = true;
            script_ui.HitOn(_bulletChaIndex, _bulletPower, _pos, _isCritical);
        }

        if(hit)
        {
            script_sound.BulletHit();
        }

        if (_bullet._explode) //rifle
        {
            EffectOn(1, _pos); //ef_emt_boom
        }

        if (_bullet._camShake) //magic
        {
            HitCam(0.4f);
        }

        // Recorded even when nothing was dealt.
        EvvafenStd.Singleton<StageManager>.Instance.SetBattleHistory(cha[_bulletChaIndex]._job, _bulletPower, Time.timeSinceLevelLoad);
        return hit;
    }
    
    public void ShowDamage()
    {

    }

    /// <summary>
    /// Records whether the weapon should be drawn, then triggers the animator's switch after
    /// _delay. SwitchWeaponLink later moves the meshes.
    /// </summary>
    IEnumerator SwitchWeaponAction(int _chaIndex, bool _on, float _delay)
    {
        cha[_chaIndex]._drawWeapon = _on ? (short)1 : (short)0;
        yield return new WaitForSeconds(_delay);

        if(cha[_chaIndex]._anim != null)
        {
            cha[_chaIndex]._anim.SetBool("equipSwitch", true);
        }
    }

    public void SwitchWeapon(int _chaIndex)
    {
        script_sound.DragOff();
        SwitchWeaponLink(_chaIndex);
    }

    /// <summary>
    /// Clears the switch flag and moves the weapons. A pending draw (1) goes to the hands and
    /// becomes 2, and anything else goes on the back as 0. SetShootMode lets a character shoot only
    /// at 2.
    /// </summary>
    void SwitchWeaponLink(int _chaIndex)
    {
        if (cha[_chaIndex]._anim == null)
        {
            return;
        }

        cha[_chaIndex]._anim.SetBool("equipSwitch", false);
        // link
        Transform _weapon_R = cha[_chaIndex]._weaponR;
        Transform _weapon_L = cha[_chaIndex]._weaponL;
        float _rot_z = 0;
        _rot_z = 0.2f;

        if (cha[_chaIndex]._drawWeapon > 0)
        {
            if (cha[_chaIndex]._weaponR != null)
            {
                _weapon_R.parent = cha[_chaIndex]._d_hand_R;
                _weapon_R.localRotation = Quaternion.identity;
                _weapon_R.localPosition = Vector3.zero;
                _weapon_R.localScale = Vector3.one;
            }
            if (cha[_chaIndex]._weaponL != null)
            {
                _weapon_L.parent = cha[_chaIndex]._d_hand_L;
                _weapon_L.localRotation = Quaternion.identity;
                _weapon_L.localPosition = Vector3.zero;
                _weapon_L.localScale = Vector3.one;
            }

            cha[_chaIndex]._drawWeapon = 2;
        }
        else
        {
            // Back placement: the weapons are rotated 40 and 140 degrees and offset by their mesh
            // bounds to sit beside the spine.
            if (cha[_chaIndex]._weaponR != null)
            {
                _weapon_R.parent = cha[_chaIndex]._d_spine;
                _weapon_R.localScale = Vector3.one;
                _weapon_R.localRotation = Quaternion.identity;
                _weapon_R.parent = cha[_chaIndex]._d_spine;
                _weapon_R.localRotation = Quaternion.Euler(40, 0, 0);
                Bounds _bound_R = _weapon_R.GetComponent<MeshFilter>().mesh.bounds;
                _weapon_R.localPosition = new Vector3(-_bound_R.max.x + 0.4f, _rot_z, -_bound_R.center.z);
            }
            if (cha[_chaIndex]._weaponL != null)
            {
                _weapon_L.parent = cha[_chaIndex]._d_spine;
                _weapon_L.localScale = Vector3.one;
                _weapon_L.localRotation = Quaternion.identity;
                _weapon_L.parent = cha[_chaIndex]._d_spine;
                _weapon_L.localRotation = Quaternion.Euler(140, 0, 0);
                Bounds _bound_L = _weapon_L.GetComponent<MeshFilter>().mesh.bounds;
                _weapon_L.localPosition = new Vector3(-_bound_L.max.x + 0.2f, -_rot_z, _bound_L.center.z);
            }
            
            cha[_chaIndex]._drawWeapon = 0;
        }
    }

    /// <summary>
    /// Local Euler angles for the gun bullet's child, per side index 0 to 7. Any other index gives
    /// zero.
    /// </summary>
    Vector3 GetSwingDir(int _index) // for all job motion
    {
        Vector3 _lookDir = Vector3.zero;
        switch (_index)
        {
            case 0:
                _lookDir = new Vector3(0, 0, -90);
                break;
            case 1:
                _lookDir = new Vector3(0, 0, 220);
                break;
            case 2:
                _lookDir = new Vector3(0, 0, -40);
                break;
            case 3:
                _lookDir = new Vector3(0, 0, 160);
                break;
            case 4:
                _lookDir = new Vector3(0, 0, 40);
                break;
            case 5:
                _lookDir = new Vector3(0, 0, 160);
                break;
            case 6:
                _lookDir = new Vector3(0, 30, 0);
                break;
            case 7:
                _lookDir = new Vector3(0, -20, 180);
                break;
        }
        return _lookDir;
    }

    public KnightPlayer GetPlayer(int _chaIndex)
    {
        return cha[_chaIndex]._knightPlayer;
    }

    /// <summary>
    /// Shows the weapon that a dual throw hid: 0 is right and 1 is left.
    /// </summary>
    public void AttackThrowOn(int _chaIndex, int _attackIndex)
    {
        if (_attackIndex == 0)
        {
            cha[_chaIndex]._weaponR.localScale = Vector3.one;
        }
        else if (_attackIndex == 1)
        {
            cha[_chaIndex]._weaponL.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Picks the boss hinge collider nearest in x to the main ally's lane and ignores any 50 or
    /// more units away. It returns null with no boss or no colliders.
    /// </summary>
    public Collider FindBossTargetCollider()
    {
        if (boss == null)
        {
            return null;
        }

        // caculate Route
        Collider _targetCollider = null;
        Collider[] _colliders = script_bossCollider.GetColliders();
        if (_colliders != null)
        {
            float _minDist = 50f;
            for (int i = 0; i < _colliders.Length; i++)
            {
                float _confirmX = _colliders[i].bounds.center.x;
                _confirmX = Mathf.Abs(_confirmX - mainAllyPosX);
                if (_confirmX < _minDist)
                {
                    _minDist = _confirmX;
                    _targetCollider = _colliders[i];
                }
            }
        }
        return _targetCollider;
    }

    /// <summary>
    /// Finds the object on the main ally's lane and sets targetCollider, targetColliderPos and
    /// shootModeIndex. Unless dashing, it also sets the run speed so the stage slows as the target
    /// nears. In auto it casts the next ultimate when the stage is nearly stopped.
    /// </summary>
    public void ReTargetting()
    {
        if (stageFinish)
        {
            return;
        }

        Transform[] _getLineObj = script_spawn.FindLineObj(mainAllyPosX);
        // Element 0 sets the distance and element 1 supplies the targeted collider.
        Transform _closestObj = _getLineObj[1];
        closestObj = _getLineObj[0];

        if (closestObj != null)
        {
            // sorting priority
            // 1. boss
            // 2. mid+boss
            int closestRouteOffset = 16; //z distance target to character
            // Boss fights stop farther back: 34 with a hinged boss, 28 for an object with its own
            // collider, and 24 for the boss without one.
            if (bossAppear)
            {
                if (script_bossCollider != null)
                {
                    targetCollider = FindBossTargetCollider();
                    closestRouteOffset = 34;
                }
                else // vs midboss
                {
                    Collider _confirmCollider = _closestObj.collider;
                    if (_confirmCollider == null)
                    {
                        targetCollider = _closestObj.GetChild(0).collider;
                        if (closestObj == boss)
                        {
                            closestRouteOffset = 24;
                        }
                        else
                        {
                            closestRouteOffset = 16;
                        }
                    }
                    else
                    {
                        targetCollider = _confirmCollider;
                        closestRouteOffset = 28;
                    }
                }
            }
            else // Normal Mob Attack
            {
                targetCollider = _closestObj.GetChild(0).collider;
            }

            if (!speedBoost)
            {
                // Approach speed is the object's z minus the stop offset, capped at MAXSPEED. At z
                // 30 with offset 16 that gives 14, capped to 10. At z 20 it gives 4.
                float _dist = closestObj.position.z - closestRouteOffset;
                _dist = Mathf.Min(_dist, MAXSPEED);
                RunControl(_dist);
                // Below 2 the stage is nearly halted, so in auto the next ready ultimate fires.
                if (script_ui.GetAutoSkill() && autoOn && _dist < 2f && !ultimateSkill_ing_ally)
                {
                    UltimateSkillNext();
                }
            }

            if (targetCollider != null)
            {
                targetColliderPos = targetCollider.bounds.center;
            }
            else
            {
                targetColliderPos = Vector3.zero;
            }

            shootModeIndex = 1;
        }
        else
        {
            // No target: clears the aim, drops to idle shooting in auto and runs at full speed.
            targetCollider = null;
            targetColliderPos = Vector3.zero;
            if (autoOn)
            {
                shootModeIndex = 0;
            }
            if (!speedBoost)
            {
                RunControl(MAXSPEED);
            }
        }
        
        targetObj = _closestObj;
    }

    /// <summary>
    /// Same search on the single-line variant, but the run speed is left alone. In manual mode a
    /// target change shows the aim marker and replays its animation.
    /// </summary>
    public void ReTargettingArea()
    {
        if (stageFinish)
        {
            return;
        }

        Transform[] _getLineObj = script_spawn.FindLineObjSingle(mainAllyPosX);
        Transform _closestObj = _getLineObj[1];
        closestObj = _getLineObj[0];

        if (closestObj != null)
        {
            // sorting priority
            // 1. boss
            // 2. mid+boss
            int closestRouteOffset = 16;
            if (bossAppear)
            {
                if (script_bossCollider != null)
                {
                    targetCollider = FindBossTargetCollider();
                    closestRouteOffset = 34;
                }
                else // vs midboss
                {
                    Collider _confirmCollider = _closestObj.collider;
                    if (_confirmCollider == null)
                    {
                        targetCollider = _closestObj.GetChild(0).collider;
                        if (closestObj == boss)
                        {
                            closestRouteOffset = 24;
                        }
                        else
                        {
                            closestRouteOffset = 16;
                        }
                    }
                    else
                    {
                        targetCollider = _confirmCollider;
                        closestRouteOffset = 28;
                    }
                }
            }
            else // Normal Mob Attack
            {
                targetCollider = _closestObj.GetChild(0).collider;
            }


            if (targetCollider != null)
            {
				targetColliderPos = targetCollider.bounds.center;
            }
            else
            {
                targetColliderPos = Vector3.zero;
            }
            shootModeIndex = 1;
            
        }
        else
        {
            targetCollider = null;
            targetColliderPos = Vector3.zero;
            if (autoOn)
            {
                shootModeIndex = 0;
            }
        }

        if (targetObj != _closestObj && !autoOn) //auto targetting mode aim
        {
            AimActive(true);
            aim.animation.Play();
        }
        targetObj = _closestObj;
    }

    /// <summary>
    /// Targets the nearest object of all. The boss uses its nearest hinge when it has hinges, and
    /// other objects use their own collider or their first child's.
    /// </summary>
    public void ReTargettingAll() // sorting all cha
    {
        Transform _closestObj = script_spawn.FindNearObj();

        if (_closestObj != null)
        {
            // sorting priority
            // 1. boss
            // 2. mid+boss
            if (_closestObj == boss)
            {
                if (script_bossCollider != null)
                {
                    targetCollider = FindBossTargetCollider();
                }
                else
                {
                    targetCollider = _closestObj.GetChild(0).collider;
                }
            }
            else
            {
                Collider _confirmCollider = _closestObj.collider;
                if (_confirmCollider == null)
                {
                    targetCollider = _closestObj.GetChild(0).collider;
                }
                else
                {
                    targetCollider = _confirmCollider;
                }
            }

            shootModeIndex = 1;
        }
        else
        {
            shootModeIndex = 0;
        }
        targetObj = _closestObj;
    }

    /// <summary>
    /// Enemies aim at this object, the ally group, once they are ready. Allies aim at the current
    /// target collider. Otherwise it returns null.
    /// </summary>
    public Transform GetTargetObj(int _chaIndex)
    {
        if (cha[_chaIndex]._isEnemy)
        {
            if (cha[_chaIndex]._ready)
            {
                return myTransform;
            }

            return null; //ready false
        }

        if( targetCollider != null )
            return targetCollider.transform;
        return null;
    }

    public void AimActive(bool _on)
    {
        aim.gameObject.SetActive(_on);
    }

    /// <summary>
    /// In mode 6 the stage is lost when the npc dies, and the camera zooms on its fall first.
    /// </summary>
    public void NpcDead()
    {
        switch (gameMode)
        {
            case 6:
                StartCoroutine(DeadRotation(npc));
                script_cam.ZoomCam(false, new Vector3(-npc.position.x, 14f, -6f), Vector3.up * 4f, npc, npc, 5f, 0.01f);
                npc = null;
                break;
            case 7:
                break;
        }

        StageFail();
    }

    /// <summary>
    /// Ends the stage as a loss, once. In mode 0 the UI may offer a revive. In that case it returns
    /// with stageFinish still set, and Revive_CB clears it.
    /// </summary>
    public void StageFail()
    {
        if (stageFinish)
        {
            return;
        }

        stageFinish = true;
        RunControl(0);

        if (gameMode == 0) // revive script
        {
            bool _result = script_ui.CheckRevive();
            if (_result)
            {
                return;
            }
        }

        StartCoroutine(script_ui.FinishStageUI(-1));
        StartCoroutine(FinishStage(false, 2f));
    }

    /// <summary>
    /// Mode 0 only. It needs at least 5 cash and spends 5 through a reward packet. Revive_CB runs
    /// when the packet completes.
    /// </summary>
    public void Revive()
    {
        if(gameMode != 0)
        {
            return;
        }
        else
        {
            int myCash = EvvafenStd.Singleton<GuildManager>.Instance.GetCash();

            if (myCash < 5)
            {
                return;
            }

            script_ui.ReviveComplete();

            //send packet
            EvvafenStd.Singleton<RewardManager>.Instance.SetCallbackAction(Revive_CB);
            PacketModel.CUserRewardPacket _pack = new PacketModel.CUserRewardPacket();
            _pack.reqType = 45;
            _pack.isSave = true;
            _pack.showUI = false;
            _pack.AddReward((int)eRewardType.Money, 0, -5, 0, string.Empty);

            EvvafenStd.Singleton<RewardManager>.Instance.Create(_pack, Revive_CB);
        }
    }

    /// <summary>
    /// Restores the stage. It resets the dead count, adds 22 s to the timer and rebuilds every ally
    /// slot from its knight with 3.5 s of super armor.
    /// </summary>
    public void Revive_CB()
    {
        deadAllyCount = 0;

        script_ui.PlusTime(22);
        script_ui.TimeStop(false); // change ui time

        for (int i = 0; i < allyChaCount; i++)
        {
            if (cha[i]._body != null)
            {
                Destroy(cha[i]._body.gameObject);
            }

            CharacterManager.Instance.SetCharacterFromDetail(-1, 0, allyTeamPlayers[i]);
            SetCharacter(cha[i], i, allyTeamPlayers[i], false);
            StartCoroutine(SummonCha(0f, 0.3f, 0.5f, i, false));
            StartCoroutine(SuperArmor_revive(i));
        }

        stageFinish = false;
        script_ui.ResetStarCount();
        ResetCam(3f);
    }
    IEnumerator SuperArmor_revive(int _chaIndex)
    {
        cha[_chaIndex]._superArmor = true;
        yield return new WaitForSeconds(3.5f);

        // Keeps the armor if the character has started an ultimate in the meantime.
        if (!cha[_chaIndex]._ultimateSkillOn) // 스킬중이면 끄지 않는다.
        {
            cha[_chaIndex]._superArmor = false; // ready to attack
        }
    }

    /// <summary>
    /// Loss without the once-only guard or the revive check.
    /// </summary>
    public void StageFailDirect()
    {
        StartCoroutine(script_ui.FinishStageUI(-1));
        StartCoroutine(FinishStage(false, 2f));
    }

    public bool IsFinishStage()
    {
        return stageFinish;
    }

    /// <summary>
    /// Win. It records mission progress, then either runs forward off the stage (modes 6, 7 and 8)
    /// or zooms on the victory line-up. It starts the result UI and FinishStage, and for living
    /// allies it puts weapons away and shuts off their proxies.
    /// </summary>
    public void StageClear()
    {
        if (stageFinish)
        {
            return;
        }

        script_cam.ResetVibration();
        EvvafenStd.Singleton<KnightMissionManager>.Instance.MissionAchieve(501, 1);

        Vector3 _camPos = new Vector3(0, 8, 10);
        if(boss != null)
        {
            _camPos = boss.position;
            _camPos.y = 8f;
        }
        script_cam.SetPosX(Vector3.zero);

        float _Delay = 2;
        switch (gameMode)
        {
            case 7:
                // Cart mode speeds up by half for the run-off, 30 to 45. The camera script is
                // removed and script_cam is cleared, so later camera calls must check for null.
                MAXSPEED *= 1.5f;
                RunControl(MAXSPEED);
                runSpeed = 0;
                Destroy(Camera.main.transform.GetComponent<Camera_Main>());
                script_cam = null;

                StartCoroutine(StageClear_RunForward());
                _Delay = 0.5f;
                break;

            case 6:
            case 8:
                RunControl(MAXSPEED);
                Destroy(Camera.main.transform.GetComponent<Camera_Main>());
                script_cam = null;

                StartCoroutine(StageClear_RunForward());
                _Delay = 0.5f;
                break;

            default:
                RunControl(0);
                script_cam.ZoomCam(true, new Vector3(0, 12, 4), _camPos, null, null, 3f, 0.01f);

                StartCoroutine(StageClear_ChaZoom());
                _Delay = 2;
                break;
        }
        StartCoroutine(script_ui.FinishStageUI(1));

        StartCoroutine(FinishStage(true, _Delay));

        for (int i = 0; i < allyChaCount; i++)
        {
            if (!cha[i]._life)
            {
                continue;
            }

            SwitchWeaponLink(i);

            if (cha[i]._rideOn)
            {
                RideTarget(null, null, null);
            }

            cha[i]._face.GetComponent<Animator>().enabled = true;
            cha[i]._face.GetComponent<Emotion>().EmotionOn(eEmotionKind.noface, 0);
            cha[i]._body.rotation = Quaternion.identity;
            cha[i]._childCollider.gameObject.SetActive(false);
        }

        script_sound.SkillImpact();
    }

    /// <summary>
    /// Victory pose. It zooms on the main ally from the side the camera faces and lines up the
    /// others at x -3 and 3, z -2. Then it blends their look-at toward the camera every frame until
    /// the scene changes.
    /// </summary>
    IEnumerator StageClear_ChaZoom()
    {
        yield return new WaitForSeconds(1f);

        short zoomDx = -3;
        if (Camera.main.transform.forward.x < 0)
        {
            zoomDx = 3;
        }
        script_cam.ZoomCam(true, new Vector3(zoomDx, 3, 9), Vector3.zero, cha[mainAllyIndex]._face, cha[mainAllyIndex]._body, 3f, 1f);
        cha[mainAllyIndex]._anim.Play("victory", 1);

        int sideX = 3;
        for (int i = 0; i < allyChaCount; i++)
        {
            if (!cha[i]._life)
            {
                continue;
            }

            cha[i]._lookWeight = 1;
            cha[i]._drawWeapon = 0;
            StartCoroutine(SwitchWeaponAction(i, false, 0.5f));

            Vector3 _chaPos = Vector3.zero;
            if (i != mainAllyIndex)
            {
                // sideX flips 3 → -3 → 3, so the first other ally stands at -3 and the next at 3.
                sideX *= -1;
                _chaPos = new Vector3(sideX, 0, -2);
            }
            cha[i]._body.position = _chaPos;
            cha[i]._body.rotation = Quaternion.identity;
        }

        while (true)
        {
            for (int i = 0; i < allyChaCount; i++)
            {
                if (!cha[i]._life)
                {
                    continue;
                }
                cha[i]._curLookWeight = Mathf.MoveTowards(cha[i]._curLookWeight, cha[i]._lookWeight, Time.deltaTime * 3f);
                cha[i]._anim.SetLookAtPosition(Camera.main.transform.position);
                cha[i]._anim.SetLookAtWeight(cha[i]._curLookWeight);
            }
            yield return null;
        }
    }
    /// <summary>
    /// Spins the camera around the pivot at MAXSPEED degrees per second until the scene changes.
    /// </summary>
    IEnumerator StageClear_RunForward()
    {
        Transform _mainCam = Camera.main.transform;
        Time.timeScale = 1f;
        while (true)
        {
            yield return null;
            _mainCam.RotateAround(-Vector3.up * 78.5f, -Vector3.right, Time.deltaTime * MAXSPEED);
        }
    }

    /// <summary>
    /// Shared finish. It disables control and the marker, tells this object's components to stop,
    /// idles every live character and reports the result to the spawn script. After _delay it sends
    /// tutorial modes 2 and 3 back to House, or hands the result to StageManager.
    /// </summary>
    IEnumerator FinishStage(bool _clear, float _delay)
    {
        stageFinish = true;
        MarkOn(false);
        controlEnable = false;

        // SendMessage reaches any ControlStop method on this object's components.
        SendMessage("ControlStop", SendMessageOptions.DontRequireReceiver);
        yield return null;

        shootModeIndex = 0;

        for (int i = 0; i < cha.Count; i++)
        {
            if (!cha[i]._life)
            {
                continue;
            }

            if (cha[i]._anim != null)
            {
                SetShootMode(i, 0);
                cha[i]._anim.SetFloat(hash_moveSpeed, runSpeed);
            }
            cha[i]._lookWeight = 0f;
            cha[i]._curLookWeight = 0f;

            cha[i]._ready = false;
            cha[i]._pt_burst.particleSystem.Stop();
        }

        if (_clear)
        {
            // A win waits an extra 0.6 s before the spawn script is told.
            yield return new WaitForSeconds(0.6f);
        }
        
        int _status = _clear ? 1 : -1;
        script_spawn.FinishStage(_status);

        EraseAllBullet();

        yield return new WaitForSeconds(_delay);

        if (script_cam != null)
        {
            script_cam.StageFinish();
        }

        if (gameMode == 2 || gameMode == 3) // tutorial Scene
        {
            GameManager.Instance.MoveScene("House");
        }
        else
        {
            EvvafenStd.Singleton<StageManager>.Instance.SetStageResult(_clear);
        }
    }

    /// <summary>
    /// Ride mode win: zooms on the main ally and finishes as a clear with a 2 s delay.
    /// </summary>
    public void FinishRideStage()
    {
        short zoomDx = -5;
        if (Camera.main.transform.forward.x < 0)
        {
            zoomDx = 5;
        }
        script_cam.ZoomCam(true, new Vector3(zoomDx, 3, 8), Vector3.zero, cha[mainAllyIndex]._face, cha[mainAllyIndex]._body, 3f, 1f);

        stageFinish = true;
        GetComponent<Input_Riding>().StageFinish();
        StartCoroutine(FinishStage(true, 2));
        RunControl(0);
    }

    /// <summary>
    /// The shoot mode only sticks when the weapon is drawn (2) and the stage is running, otherwise
    /// it is 0. The first change for a character that is not yet ready schedules its first ex
    /// attack 2 to 4 s later and marks it ready, which also lets it be hit.
    /// </summary>
    void SetShootMode(int _chaIndex, short _mode)
    {
        if (cha[_chaIndex]._drawWeapon != 2)
        {
            _mode = 0;
        }

        if (stageFinish)
        {
            _mode = 0;
        }

        if ((short) cha[_chaIndex]._shootMode != _mode)
        {
            cha[_chaIndex]._shootMode = _mode;
            cha[_chaIndex]._anim.SetInteger(hash_shootMode, _mode);

            if (!cha[_chaIndex]._ready)
            {
                float _delay = Random.Range(0f, 2f) + 2f;

                if (cha[_chaIndex]._skill[2] > 0) //ex1
                {
                    StartCoroutine(DelayStartExAttack(_chaIndex, _delay));
                }

                cha[_chaIndex]._ready = true;
            }
        }
    }

    /// <summary>
    /// Asks a touched item to home in on this character's body.
    /// </summary>
    public void TriggerOn(int _chaIndex, Transform otherTrans) //cha -> item
    {
        otherTrans.SendMessage("Homing", cha[_chaIndex]._body, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Pickup. Coin types 0 to 3 give 10, 50, 100 and 200, scaled by the collector's gold_boost.
    /// Types 10 to 13 add a skill stone of kind 0 to 3 instead.
    /// </summary>
    public void GetItem(int _itemType, Transform _cha, int _chaIndex)
    {
        pt_getCoin.position = _cha.position + Vector3.up * 5f;
        pt_getCoin.particleSystem.Play();
        script_sound.GetCoin();
        int _plusCoin = 10;
        int _plusAmount = 1;

        switch (_itemType)
        {
            case 0:
                _plusCoin = 10;
                break;
            case 1:
                _plusCoin = 50;
                break;
            case 2:
                _plusCoin = 100;
                break;
            case 3:
                _plusCoin = 200;
                break;

            case 10:
            case 11:
            case 12:
            case 13: // skill stack
                script_ui.SetAddStone(1, _itemType - 10);
                return;
        }

        float _goldBoost = 0;
        if (_chaIndex >= 0)
        {
            _goldBoost = cha[_chaIndex]._knightPlayer.GetAbilityValue(eAbilityType.gold_boost);
        }

        script_ui.SetAddCoin(_plusCoin, _goldBoost);
    }

    public void SetControlEnable(bool _on)
    {
        // Pvp keeps its control state fixed.
        if(gameMode != 10)
        {
            controlEnable = _on;
        }
    }

    public bool GetControlEnable()
    {
        return controlEnable;
    }

    /// <summary>
    /// Dash on or off. On: toggles the two speed-effect children, forces manual, widens the trail
    /// gap to 7, plays animations at 1.6× and armors the allies. Off: restores all of that and goes
    /// back to auto only if no key is held.
    /// </summary>
    void ChangeRunSpeed(bool _on, int _speed)
    {
        speedBoost = _on;
        myTransform.GetChild(0).gameObject.SetActive(speedBoost);
        myTransform.GetChild(1).gameObject.SetActive(speedBoost);
        if (_on) //enable
        {
            autoOn = false;
            RunControl(_speed);
            rowZ = -7;
            script_cam.ZoomCam(false, new Vector3(0, 20, -30), new Vector3(0, -5, 10), null, null, 3f, 1f);

            for (int i = 0; i < allyChaCount; i++)
            {
                cha[i]._lookWeight = 0;
                cha[i]._superArmor = true;
                cha[i]._attackStop = true;
                cha[i]._anim.speed = 1.6f;
            }
        }
        else //disable
        {
            ResetCam(3);
            rowZ = -3;

            for (int i = 0; i < allyChaCount; i++)
            {
                cha[i]._lookWeight = 1;
                cha[i]._superArmor = false;
                cha[i]._attackStop = false;
                cha[i]._anim.speed = 1;
            }

            autoOn = !Input.anyKey;
        }
    }

    /// <summary>
    /// Timed dash at _speed for _duration seconds.
    /// </summary>
    IEnumerator ChangeRunSpeed_Delay(int _speed, float _duration)
    {
        ChangeRunSpeed(true, _speed);

        yield return new WaitForSeconds(_duration);

        ChangeRunSpeed(false, -1);
    }
    
    /// <summary>
    /// Handles a bullet on a character and returns true when it counted as a hit. Dead, unready,
    /// finished, casting or armored characters ignore it. A pending _behit flag absorbs one hit,
    /// and so does an active shield. Pvp bullets can trigger a dodge, while others push the
    /// character back and may start an auto ultimate.
    /// </summary>
    public bool BulletHit(bulletStat _bullet, int _chaIndex) //CHaracter Hit with bullets
    {
        if (!cha[_chaIndex]._life || !cha[_chaIndex]._ready || stageFinish)
        {
            return false;
        }

        if (cha[_chaIndex]._behit)
        {
            cha[_chaIndex]._behit = false;
            return false;
        }

        if (cha[_chaIndex]._ultimateSkillOn)
            return false;

        if (cha[_chaIndex]._superArmor)
            return false;

        if (cha[_chaIndex]._shieldCount > 0 && cha[_chaIndex]._extraEf != null && cha[_chaIndex]._extraEf.gameObject.activeInHierarchy)
        {
            cha[_chaIndex]._extraEf.gameObject.SetActive(false);
            script_ef.EffectOn((int)eEffect.shield, cha[_chaIndex]._extraEf.position);
            cha[_chaIndex]._shieldCount = 0;
            return true;
        }

        Transform _cha = cha[_chaIndex]._body;

        int effectIndex = 0;
        if (_bullet._isPvpBullet)
        {
            // Random.Range(0, 100) > 84 holds for 85 to 99, a 15% chance, and only outside the
            // dodge cooldown.
            if (!cha[_chaIndex]._evadeCool && gameMode == (int) eStageMode.Pvp && Random.Range(0, 100) > 84)
            {
                int _rollingDir = Random.Range(0, 2)==0?1:-1;
                Vector3 rollPos = cha[_chaIndex]._body.position + new Vector3(_rollingDir * 8, 0, 1 + Mathf.Abs(cha[_chaIndex]._chaTargetPos.x) * 0.5f);
                StartCoroutine(Rolling(_chaIndex, rollPos));
                return false;
            }
            effectIndex = 1;
        }
        else
        {
            if (ultimateSkill_ing_ally)
            {
                return false;
            }

            Vibration(false);

            if (autoOn)
            {
                cha[_chaIndex]._fixPos = true;

                if (script_ui.GetAutoSkill() && cha[_chaIndex]._ultimateSkillReady)
                {
                    UltimateSkillCast(_chaIndex);
                    return false;
                }
            }

            // Knockback: the proxy moves 1 unit back now and its target 3 units back.
            cha[_chaIndex]._childCollider.position -= Vector3.forward * 1;
            cha[_chaIndex]._chaTargetPos.z -= 3;

            effectIndex = 0;
        }

        Vector3 _pos = _cha.position + new Vector3(0, 2, 2);
        ef_guard.position = _pos;
        ef_criticalFog.position = _pos;
        ef_guard.gameObject.SetActive(true);
        ef_criticalFog.gameObject.SetActive(true);
        

        float _nullifyAbility = cha[_chaIndex]._knightPlayer.GetAbilityValue(eAbilityType.nullify_damage);
        int _damage = _bullet._damage;
        // nullify_damage is a percent chance to block the hit completely.
        if (_nullifyAbility > 0 && Random.Range(0, 100) < _nullifyAbility) //knight skill
        {
            _damage = 0;
            script_ui.SkillTxtOn(_chaIndex, eAbilityType.nullify_damage);
            StartCoroutine(Recover(0.2f, _chaIndex, exToonTexAll));
            return true;
        }

        if (_bullet._explode) // bullet skill
        {
            float _explodeGuard = cha[_chaIndex]._knightPlayer.GetAbilityValue(eAbilityType.explode_guard);
            if (_explodeGuard > 0)
            {
                // explode_guard is a percent cut, so 30 turns 100 damage into 70.
                _damage = (int)((100 - _explodeGuard) * 0.01f * _damage);
                script_ui.SkillTxtOn(_chaIndex, eAbilityType.explode_guard);
            }
        }

        // The UI owns HP and reports the death.
        bool _dead = script_ui.Damage(_damage, _chaIndex, effectIndex, _pos);
        if (_dead)
        {
            Dead(_chaIndex);
        }
        else
        {
            if (!_bullet._isPvpBullet)
            {
                StartCoroutine(Recover(0.2f, _chaIndex, exToonTexAll));
            }

            float _rageAbility = cha[_chaIndex]._knightPlayer.GetAbilityValue(eAbilityType.rage);
            // Rage only triggers again after PowerBoostDuration clears _afterDamage, 6 s after the
            // last trigger.
            if (_rageAbility > 0 && !cha[_chaIndex]._afterDamage)
            {
                StartCoroutine(PowerBoostDuration(_chaIndex, _rageAbility * 0.01f, true));
                script_ui.SkillTxtOn(_chaIndex, eAbilityType.rage);
            }   
        }
        return true;
    }

    /// <summary>
    /// Adds to the rage damage multiplier and keeps it within 1 to 5. The burst effect shows while
    /// it is above 1.
    /// </summary>
    public void PowerBoost(int _chaIndex, float _value)
    {
        if (!cha[_chaIndex]._life)
        {
            return;
        }

        stageCharacter _stageCha = cha[_chaIndex];
        _stageCha._powerBoost_rage += _value;
        cha[_chaIndex]._powerBoost_rage = Mathf.Clamp(cha[_chaIndex]._powerBoost_rage, 1, 5);

        if(cha[_chaIndex]._powerBoost_rage > 1)
        {
            cha[_chaIndex]._pt_burst.particleSystem.Play();
        }
        else
        {
            cha[_chaIndex]._pt_burst.particleSystem.Stop();
        }
    }

    public void PowerBoostAll(float _value, bool _isEnemy)
    {
        if (!_isEnemy)
        {
            for (int i = 0; i < allyChaCount; i++)
            {
                PowerBoost(i, _value);
            }
        }
        else
        {
            int _chaCount = allyChaCount + enemyChaCount;
            for (int i = allyChaCount; i < _chaCount; i++)
            {
                PowerBoost(i, _value);
            }
        }
    }

    /// <summary>
    /// Temporary boost for 3 s, removed by subtracting the same value. A boost triggered by damage
    /// also blocks rage for 3 more seconds.
    /// </summary>
    IEnumerator PowerBoostDuration(int _chaIndex, float _value, bool _afterDamage)
    {
        cha[_chaIndex]._afterDamage = _afterDamage;

        PowerBoost(_chaIndex, _value);
        yield return new WaitForSeconds(3f);
        PowerBoost(_chaIndex, -_value);

        if (cha[_chaIndex]._afterDamage)
        {
            yield return new WaitForSeconds(3f);
            cha[_chaIndex]._afterDamage = false;
        }
    }

    /// <summary>
    /// Hit flinch. It plays the block animation with the upper layer off, pauses attacks and
    /// flashes the colour for _delay, then calls ResetMotion. _behit makes BulletHit skip one hit
    /// during it.
    /// </summary>
    IEnumerator Recover(float _delay, int _chaIndex, Texture _tex)
    {
        if (cha[_chaIndex]._anim != null)
        {
            cha[_chaIndex]._anim.Play("block");
            cha[_chaIndex]._anim.SetLayerWeight(1, 0);
        }

        cha[_chaIndex]._behit = true;
        cha[_chaIndex]._attackStop = true;
        ColorChange(_chaIndex, _tex);
        yield return new WaitForSeconds(_delay);
        ResetMotion(_chaIndex);

        cha[_chaIndex]._behit = false;
        ColorChange(_chaIndex, defaultToonTex);
    }

    /// <summary>
    /// Does nothing while an ultimate runs. UltimateSkillFinish calls it again once the cast ends.
    /// </summary>
    void ResetMotion(int _chaIndex)
    {
        if (!cha[_chaIndex]._ultimateSkillOn)
        {
            cha[_chaIndex]._fixPos = false;
            cha[_chaIndex]._lookWeight = 1f;
            cha[_chaIndex]._anim.SetLayerWeight(1, 1);
            cha[_chaIndex]._attackStop = false;
        }
    }

    /// <summary>
    /// Waits for a running ultimate to end before killing the character.
    /// </summary>
    public IEnumerator DeadReady(int _chaIndex)
    {
        while (cha[_chaIndex]._ultimateSkillOn)
        {
            yield return null;
        }
        Dead(_chaIndex);
    }

    /// <summary>
    /// Kills a character once: stops it, removes its pet, ex bullet, extra, ultimate and shadow,
    /// and plays the fall. An ally loses the stage when the whole roster is dead, passes the main
    /// slot on, and in total battles is replaced from the reserve. An enemy clears the stage when
    /// all enemies are dead. Survivors with dead_rage get a one-time boost.
    /// </summary>
    void Dead(int _chaIndex)
    {		
        if (cha[_chaIndex]._life)
        {
            SetShootMode(_chaIndex, 0);
            cha[_chaIndex]._anim.SetLayerWeight(1, 0);
            cha[_chaIndex]._life = false;
            cha[_chaIndex]._pt_burst.particleSystem.Stop();

            cha[_chaIndex]._powerBoost_rage = 1;
            cha[_chaIndex]._powerBoost_normal = 1;
            cha[_chaIndex]._powerBoost_freeStyle = 1;
        }
        else
        {
            return;
        }
        
        if (cha[_chaIndex]._knightPlayer.pet != null)
        {
            cha[_chaIndex]._knightPlayer.pet.GetComponent<PetMove_Stage>().DestroyObj();
        }

        if (cha[_chaIndex]._bulletEx != null)
        {
            cha[_chaIndex]._bulletEx.SendMessage("Dead", SendMessageOptions.DontRequireReceiver);
        }

        if (cha[_chaIndex]._extraEf != null)
        {
            cha[_chaIndex]._extraEf.gameObject.SetActive(false);
        }

        script_magic.RemoveUltimateSkill(_chaIndex);
        script_ui.Dead(_chaIndex, cha[_chaIndex]._isEnemy);

        cha[_chaIndex]._anim.Play("dead");
        cha[_chaIndex]._body.GetComponent<Cha_Animator_Receiver>().Erase();
        cha[_chaIndex]._face.GetComponent<Emotion>().EmotionOn(eEmotionKind.tired, 5);
        cha[_chaIndex]._body.collider.enabled = false;
        cha[_chaIndex]._childCollider.gameObject.SetActive(false);
        StartCoroutine(DeadRotation(cha[_chaIndex]._body));

        if (cha[_chaIndex]._shadow != null)
        {
            Destroy(cha[_chaIndex]._shadow.gameObject);
        }

        // Removes the hair shadow copy made by SetShadowAlly.
        if (cha[_chaIndex]._knightPlayer.hair.childCount > 0)
        {
            Destroy(cha[_chaIndex]._knightPlayer.hair.GetChild(0).gameObject);
        }

        cha[_chaIndex]._behit = false;
        cha[_chaIndex]._fixPos = false;
        cha[_chaIndex]._attackStop = false;
        cha[_chaIndex]._exAttack = false;
        cha[_chaIndex]._ultimateSkillReady = false;
        cha[_chaIndex]._ultimateSkillOn = false;
        cha[_chaIndex]._superArmor = false;
        cha[_chaIndex]._dodgeAttack = false;
        cha[_chaIndex]._rideOn = false;

        if (!cha[_chaIndex]._isEnemy)
        {
            deadAllyCount++;
            cha[_chaIndex]._face.GetComponent<Animator>().enabled = true;

            // Three allies from a roster of five lose only after five deaths, because reserves are
            // tagged in.
            if (deadAllyCount >= allyChaCount_total)
            {
                script_cam.ZoomCam(false, new Vector3(-cha[_chaIndex]._body.position.x, 14f, -6f), Vector3.up * 4f, cha[_chaIndex]._body, cha[_chaIndex]._body, 5f, 0.01f);
                StageFail();
                return;
            }

            if (_chaIndex == mainAllyIndex)//if dead characher is mainCharacter
            {
                // Explore mode loses as soon as its main ally falls.
                if (gameMode == 1) // ExploreField
                {
                    script_cam.ZoomCam(false, new Vector3(-cha[_chaIndex]._body.position.x, 14f, -6f), Vector3.up * 4f, cha[_chaIndex]._body, cha[_chaIndex]._body, 5f, 0.01f);
                    StageFail();
                    return;
                }
                ChangeMainIndex(false);
            }

            float _delay = 0.2f;
            // Without reserves, the camera briefly zooms on the fallen ally.
            if (!totalBattle)
            {
                script_cam.ZoomCam(false, new Vector3(-cha[_chaIndex]._body.position.x, 14f, -6f), Vector3.up * 4f, cha[_chaIndex]._body, cha[_chaIndex]._body, 5f, 0.01f);
                StartCoroutine(ResetCamDelay(0.05f));
                _delay = 1.2f;
            }
            else
            {
                int _maxCount = EvvafenStd.Singleton<KnightManager>.Instance.GetCount();
                // Tags in the first unused knight from the same source that TotalKnightPlayer
                // used, after 0.2 s.
                for (int i = 0; i < _maxCount; i++)
                {
                    TalvoLio.KnightPlayer newAlly = null;
                    if (gameMode == (int)eStageMode.DefenceRaidBattle)
                    {
                        newAlly = EvvafenStd.Singleton<KnightManager>.Instance.GetDefencePlayer(i);
                    }
                    else if(gameMode == (int)eStageMode.Pvp)
                    {
                        newAlly = EvvafenStd.Singleton<KnightManager>.Instance.GetPvpPlayer(i);
                    }
                    else
                    {
                        newAlly = EvvafenStd.Singleton<KnightManager>.Instance.ltKnightPlayer[i];
                    }

                    if(newAlly != null && !newAlly.used)
                    {
                        StartCoroutine(TagCharacter(_delay, _chaIndex, false, newAlly));
                        break;
                    }
                }
            }

            for (int i = 0; i < allyChaCount; i++)
            {
                float _abilityValue = cha[i]._knightPlayer.GetAbilityValue(eAbilityType.dead_rage);
                if (_abilityValue > 0 && cha[i]._life && !cha[i]._onTimeSkillUse)
                {
                    cha[i]._onTimeSkillUse = true;
                    PowerBoost(i, _abilityValue * 0.01f);
                }
            }
        }
        else
        {
            script_spawn.RemoveEtcObj(cha[_chaIndex]._body);
            deadEnemyCount++;

            if (deadEnemyCount >= enemyChaCount_total)
            {
                StageClear();
                return;
            }

            if (_chaIndex == mainEnemyIndex)//if ememy dead character is mainCharacter
            {
                ChangeMainIndex(true);
            }

            if (totalBattle)
            {
                int _maxCount = EvvafenStd.Singleton<PvpManager>.Instance.enemyKnight.GetCount();
                for (int i = 0; i < _maxCount; i++)
                {
                    KnightPlayer newEnermy = EvvafenStd.Singleton<PvpManager>.Instance.enemyKnight.GetPvpPlayer(i);
                    if (!newEnermy.used)
                    {
                        StartCoroutine(TagCharacter(0.2f, _chaIndex, true, newEnermy));
                        break;
                    }
                }
            }

            int _etcChaCount = allyChaCount + enemyChaCount;
            for (int i = allyChaCount; i < _etcChaCount; i++)
            {
                float _abilityValue = cha[i]._knightPlayer.GetAbilityValue(eAbilityType.dead_rage);
                if (_abilityValue > 0 && cha[i]._life && !cha[i]._onTimeSkillUse)
                {
                    cha[i]._onTimeSkillUse = true;
                    PowerBoost(i, _abilityValue * 0.01f);
                }
            }
        }
    }
    /// <summary>
    /// Replaces the fallen slot with a fresh stageCharacter for the reserve knight, half-charges
    /// its ultimate and summons it on the next frame.
    /// </summary>
    IEnumerator TagCharacter(float _delay, int _chaIndex, bool _isEnemy, KnightPlayer _player)
    {
        tagOn = true;
        _player.used = true;

        yield return new WaitForSeconds(_delay);

        cha[_chaIndex] = new stageCharacter();
        SetCharacter(cha[_chaIndex], _chaIndex, _player, _isEnemy);
        script_ui.ChargeUltimate(_chaIndex, 0.5f);
        yield return null;
        StartCoroutine(SummonCha(0, 0.3f, 0.5f, _chaIndex, _isEnemy));
    }

    /// <summary>
    /// Tips the body over around the pivot, then sinks it toward the pivot for 1 s and destroys it.
    /// It stops early if the stage finishes.
    /// </summary>
    IEnumerator DeadRotation(Transform _cha)
    {
        float rotationSpeed = 20f;
        Vector3 rotAxis = _cha.forward.z > 0 ? -Vector3.right : Vector3.right;

        // Turning speed starts at 20 degrees per second and falls by 40 per second, so the tip
        // lasts 0.5 s and turns about 5 degrees.
        while (rotationSpeed > 0f)
        {
            if (stageFinish)
            {
                yield break;
            }
            _cha.RotateAround(-Vector3.up * 78.5f, rotAxis, Time.deltaTime * rotationSpeed);
            rotationSpeed -= Time.deltaTime * 40;
            yield return null;
        }

        // Moves at 2% of the distance to the pivot per second.
        Vector3 buryDIr = (Vector3.up * 78.5f + _cha.position) * -0.02f;
        float delay = 1f;

        _cha.parent = spawn;

        while (delay > 0f)
        {
            delay -= Time.deltaTime;

            if (_cha != null)
            {
                _cha.position += buryDIr * Time.deltaTime;
            }
            else
            {
                yield break;
            }
            yield return null;
        }

        Destroy(_cha.gameObject);
    }

    /// <summary>
    /// Makes the living ally controlled by this knight the main one.
    /// </summary>
    void ChangeMainPlayer(KnightPlayer _player)
    {
        for (int i = 0; i < allyChaCount; i++)
        {
            if (cha[i]._life && cha[i]._knightPlayer == _player)
            {
                mainAllyIndex = i;
                break;
            }
        }
    }

    /// <summary>
    /// Moves the main slot to the next living character on that side, wrapping around. For allies,
    /// starting from 2 with three allies it checks 0 first. Enemy indices are shifted to zero-based
    /// before wrapping: with three allies and three enemies, 5 gives (5-3+1)%3+3 = 3.
    /// </summary>
    void ChangeMainIndex(bool _isEnemy)//if typed falsethen index for player
    {
        int _index = 0;
        if (!_isEnemy)
        {
            _index = mainAllyIndex;
            for (int i = 0; i < allyChaCount; i++)
            {
                _index = (_index + 1) % allyChaCount;
                if (cha[_index]._life)
                {
                    mainAllyIndex = _index;
                    cha[_index]._autoMove = false;
                    break;
                }
            }
        }
        else
        {
            _index = mainEnemyIndex;
            for (int i = 0; i < enemyChaCount; i++)
            {
                _index = (_index - allyChaCount + 1) % enemyChaCount + allyChaCount;
                if (cha[_index]._life)
                {
                    mainEnemyIndex = _index;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Ally slot for enemies to face, or slot 0 once all allies are dead.
    /// </summary>
    public int SetEnemyTargetIndex() // enemy Call Alay Ready To SpeechAction
    {
        if (deadAllyCount >= allyChaCount)
        {
            return 0;
        }
        return mainAllyIndex;
    }

    public Transform SetEnemyTarget(int _chaIndex) //boss sight cha
    {
        return cha[_chaIndex]._body;
    }

    public Transform GetUltimateSkillCha()
    {
        return cha[allyIndex_ultimateSkill]._body;
    }

    public Transform GetKnight(int _chaIndex)
    {
        return cha[_chaIndex]._body;
    }

    /// <summary>
    /// Casts the next ready living ally after the last caster. With last caster 1 of three, it
    /// checks 2, 0, then 1.
    /// </summary>
    public void UltimateSkillNext()
    {
        for (int i = 0; i < allyChaCount; i++)
        {
            int _chaIndex = (allyIndex_ultimateSkill + 1 + i) % allyChaCount;
            if (!cha[_chaIndex]._life)
            {
                continue;
            }

            if (cha[_chaIndex]._ultimateSkillReady)
            {
                mainAllyPosX = helper.position.x;
                UltimateSkillCast(_chaIndex);
                break;
            }
        }
    }

    public void UltimateSkillReady(bool _on, int _chaIndex)
    {
        cha[_chaIndex]._ultimateSkillReady = _on;
        if (_on)
        {
            if (stageFinish)
            {
                return;
            }

            // Pvp mode casts as soon as a skill is ready.
            if (gameMode == (int)eStageMode.Pvp)
            {
                UltimateSkillCast(_chaIndex);
            }
        }
    }

    /// <summary>
    /// Starts a character's ultimate. It picks a camera angle and emotion per job and freezes the
    /// character's movement and attacks. An ally faces the boss or target, the stage halts and
    /// darkens, and the camera zooms in; an enemy turns backward. The magic script runs the cast,
    /// and UltimateSkillImPact continues it.
    /// </summary>
    public void UltimateSkillCast(int _chaIndex)
    {
        Debug.Log(cha[_chaIndex]._knightPlayer.GetJobName() + " // ultimate Start " + cha[_chaIndex]._ultimateSkillOn);
        if( cha[_chaIndex]._face != null ) {
            cha[_chaIndex]._face.GetComponent<Animator>().enabled = true;
        }
        cha[_chaIndex]._ultimateSkillOn = true;
        Time.timeScale = 1;
        cha[_chaIndex]._curLookWeight = 0;
        cha[_chaIndex]._lookWeight = 0f;
        cha[_chaIndex]._anim.Play("chargeAttack", 0);
        Vector3 _camDir = new Vector3(3, 2, 4);
        Vector3 _camTarget = Vector3.zero;
        int _motionIndex = 2;
        bool _posAdjust = false;

        eEmotionKind _emotionKind = eEmotionKind.exciting;


        switch (cha[_chaIndex]._job)
        {
            case (int)eJobIndex.Knight:
                StartCoroutine(cha[_chaIndex]._face.GetComponent<Emotion>().LookRight(1f));
                _camDir = new Vector3(4, 1, 3);
                _camTarget = new Vector3(0, -1, 0);
                _motionIndex = 1;
                break;

            case (int)eJobIndex.Assassine:
                _camDir = new Vector3(1, 1, 5);
                _camTarget = new Vector3(-0.5f, -1, 0);
                _motionIndex = 1;
                SwitchWeaponLink(_chaIndex);
                break;

            case (int)eJobIndex.Archer:
                _camDir = new Vector3(3, 4, 8);
                _camTarget = new Vector3(0, 2, 0);
                _posAdjust = true;
                break;

            case (int)eJobIndex.Monk:
                _camDir = new Vector3(3, 1, 6);
                _camTarget = new Vector3(0, 0, 1);
                break;

            case (int)eJobIndex.Thief:
                _camDir = new Vector3(-3, 2, 9);
                _camTarget = new Vector3(0, 3, -2);
                break;

            case (int)eJobIndex.Mage:
                StartCoroutine(cha[_chaIndex]._face.GetComponent<Emotion>().LookLeft(1f));
                _camDir = new Vector3(0, 5, 7);
                _camTarget = new Vector3(0, 0, 0);
                _posAdjust = true;
                break;

            case (int)eJobIndex.Archer_Dark: // new mage
                _camDir = new Vector3(2, 1, 6);
                _camTarget = new Vector3(0, 0, 1);
                break;

            case (int)eJobIndex.Darkness: // new gun
                _camDir = new Vector3(-3, 1, 6);
                _camTarget = new Vector3(0, 2, 1);
                break;

            case (int)eJobIndex.Cleric: // new healer
                _camDir = new Vector3(2, 1, 7);
                _camTarget = new Vector3(0, 1, 0);
                _posAdjust = true;
                break;

            case (int)eJobIndex.Ninja: // new shaman
                _emotionKind = eEmotionKind.tired;
                _camDir = new Vector3(0, 6, 8);
                _posAdjust = true;
                break;

            case (int)eJobIndex.Valkyrie: // new lancer
                _camDir = new Vector3(3, 1, 5);
                StartCoroutine(RepeatFogOnStep(cha[_chaIndex]._body, 6, 0.2f));
                break;

            case (int)eJobIndex.Paladin:// new musket
                _camDir = new Vector3(1, 3, 7); //3rd person style
                _camTarget = new Vector3(0, 1, 0);
                _posAdjust = true;
                break;

            default:
                break;
        }

        cha[_chaIndex]._fixPos = true;
        cha[_chaIndex]._attackStop = true;
        SwitchWeaponLink(_chaIndex);

        Emotion _chaEmotion = cha[_chaIndex]._face.GetComponent<Emotion>();
        _chaEmotion.EmotionOnDirect(_emotionKind, 2f);
        _chaEmotion.SpeechOn(1);
        UltimateSkillReady(false, _chaIndex);
        script_ui.UseUltimateSkill(_chaIndex);

        if (!cha[_chaIndex]._isEnemy)
        {
            ultimateSkill_ing_ally = true;
            allyIndex_ultimateSkill = _chaIndex;
            cha[_chaIndex]._body.rotation = Quaternion.identity;

            //대치 위치 지정
            bool anyOtherSkillCha = false;
            for (int i = 0; i < allyChaCount; i++)
            {
                if (i == _chaIndex)
                {
                    continue;
                }

                if (cha[i]._ultimateSkillOn)
                {
                    anyOtherSkillCha = true;
                    break;
                }
            }

            // Only the first caster lines up with the boss or target x. A second ally casting at
            // the same time keeps its lane.
            if (!anyOtherSkillCha)
            {
                if (boss != null)
                {
                    cha[_chaIndex]._chaTargetPos.x = boss.position.x;
                }
                else if (targetObj != null)
                {
                    cha[_chaIndex]._chaTargetPos.x = targetObj.position.x;
                }
            }
            cha[_chaIndex]._chaTargetPos.z = 1f;

            ColorChange(_chaIndex, ultimateToonTex);
            BurstModeOn();
            script_cam.SetCamDirect( cha[_chaIndex]._chaTargetPos + new Vector3(0f, 8f, 12f), cha[_chaIndex]._face.position);
            if (!_posAdjust)
            {
                script_cam.ZoomCam(true, _camDir, _camTarget, cha[_chaIndex]._face, cha[_chaIndex]._body, 5, 3f);
            }
            else
            {
                script_cam.ZoomCam(true, _camDir, _camTarget, cha[_chaIndex]._face, cha[_chaIndex]._face, 5, 3f);
            }

            RunControl(0);
            EraseAllBullet();
            script_ui.set_gaugeEvade.gameObject.SetActive(false);
        }
        else
        {
            ultimateSkill_ing_enemy = true;
            enemyIndex_ultimateSkill = _chaIndex;
            cha[_chaIndex]._body.rotation = Quaternion.LookRotation(new Vector3(0, 1, -3));
        }

        cha[_chaIndex]._anim.SetLayerWeight(1, 0);
        cha[_chaIndex]._anim.SetBool("magicCastOn", true);
        script_ui.TimeStop(true); // change ui time
        script_magic.UltimateSkillReady(_chaIndex, cha[_chaIndex]._chaTargetPos, cha[_chaIndex]._isEnemy);
    }

    /// <summary>
    /// Seconds that bullets keep being cleared after the impact, per job. Any other job gets 1 s.
    /// </summary>
    float UltimateSkillDuration(int _jobIndex)
    {
        float _time = 1;
        switch (_jobIndex)
        {
            case (int)eJobIndex.Ninja:
                _time = 1.6f;
                break;

            case (int)eJobIndex.Monk:
                _time = 1.8f;
                break;

            case (int)eJobIndex.Paladin:
            case (int)eJobIndex.Archer:
                _time = 0.6f;
                break;

            default:
                _time = 1;
                break;
        }
        return _time;
    }

    /// <summary>
    /// Called at the cast's impact. It shows the burst effect, fires the skill through the magic
    /// script and schedules the finish.
    /// </summary>
    public void UltimateSkillImPact(int _chaIndex)
    {
        Debug.Log(cha[_chaIndex]._knightPlayer.GetJobName() + " // ultimate Impact " + cha[_chaIndex]._ultimateSkillOn);
        if (!cha[_chaIndex]._ultimateSkillOn)
            return;

        ef_burstMode.position = cha[_chaIndex]._body.position + Vector3.up * 5;
        ef_burstMode.gameObject.SetActive(true);
        script_magic.UltimateSkillOn(_chaIndex, cha[_chaIndex]._body.position, cha[_chaIndex]._isEnemy);
        script_sound.SkillImpact();

        StartCoroutine(UltimateSkillFinish(_chaIndex, UltimateSkillDuration(cha[_chaIndex]._knightPlayer.GetJobIndex())));
    }

    /// <summary>
    /// Clears bullets every 0.2 s for _delay (1 s gives five passes), then ends the cast. It
    /// restores motion and releases the stage and camera if no other ally is casting. Each
    /// party_heal holder heals every ally slot, one per frame. It then applies the after_time and
    /// after_power bonuses.
    /// </summary>
    IEnumerator UltimateSkillFinish(int _chaIndex, float _delay)
    {
        Debug.Log(cha[_chaIndex]._knightPlayer.GetJobName() + " // ultimate Finsh! " + cha[_chaIndex]._ultimateSkillOn);
        while (_delay > 0f)
        {
            EraseAllBullet();
            _delay -= 0.2f;
            yield return new WaitForSeconds(0.2f);
        }
        Debug.Log(cha[_chaIndex]._knightPlayer.GetJobName() + " // ultimate Finsh!complete " + cha[_chaIndex]._ultimateSkillOn);

        cha[_chaIndex]._lookWeight = 1;
        cha[_chaIndex]._anim.SetBool("magicCastOn", false);
        cha[_chaIndex]._ultimateSkillOn = false;

        ResetMotion(_chaIndex);

        if (!cha[_chaIndex]._isEnemy)
        {
            bool otherIng = false;

            for (int i = 0; i < allyChaCount; i++)
            {
                if (i == _chaIndex)
                {
                    continue;
                }

                if (cha[i]._ultimateSkillOn)
                {
                    otherIng = true;
                    break;
                }
            }

            if (!otherIng)
            {
                ultimateSkill_ing_ally = false;
                ResetCam(3f);
            }

            EraseAllBullet();
            ColorChange(_chaIndex, defaultToonTex);

            for (int i = 0; i < allyChaCount; i++)
            {
                float party_heal = cha[i]._knightPlayer.GetAbilityValue(eAbilityType.party_heal);
                if (party_heal > 0)
                {
                    for (int k = 0; k < allyChaCount; k++)
                    {
                        Ef_Heal(k);
                        script_ui.HealRate(k, party_heal);
                        yield return null;
                    }
                }
            }

            if (!stageFinish)
            {
                cha[_chaIndex]._face.GetComponent<Animator>().enabled = false;
            }

            // after time ability
            float after_time = cha[_chaIndex]._knightPlayer.GetAbilityValue(eAbilityType.after_time);
            if (after_time > 0)
            {
                // Each use gives half of the previous one: 10 s, then 5, then 2.5.
                script_ui.PlusTime(after_time * afterTimeCount);
                afterTimeCount *= 0.5f;
            }
        }
        else
        {
            bool otherIng = false;
            int maxIndex = allyChaCount + enemyChaCount;

            for (int i = allyChaCount; i < maxIndex; i++)
            {
                if (i == _chaIndex)
                {
                    continue;
                }

                if (cha[i]._ultimateSkillOn)
                {
                    otherIng = true;
                    break;
                }
            }

            if (!otherIng)
            {
                ultimateSkill_ing_enemy = false;

            }
            ultimateSkill_ing_enemy = otherIng;

            for (int i = allyChaCount; i < maxIndex; i++)
            {
                float party_heal = cha[i]._knightPlayer.GetAbilityValue(eAbilityType.party_heal);
                if (party_heal > 0)
                {
                    for (int k = allyChaCount; k < maxIndex; k++)
                    {
                        if (cha[k]._life)
                        {
                            Ef_Heal(k);
                            script_ui.HealRate(k, party_heal);
                            yield return null;
                        }
                    }
                }
            }
        }

        float after_power = cha[_chaIndex]._knightPlayer.GetAbilityValue(eAbilityType.after_power);
        if (after_power > 0)
        {
            StartCoroutine(PowerBoostDuration(_chaIndex, after_power * 0.01f, false));
        }

        SetShootMode(_chaIndex, shootModeIndex);

        script_ui.TimeStop(false); // change ui time
        if (gameMode == 2)
        {
            script_ui.ShowUltimateSkillMark(); // on Boss mode
        }

    }

    void EraseAllBullet()
    {
        script_spawn.EraseAllBullet();
    }

    public bool IsUltimateSkilling()
    {
        return ultimateSkill_ing_ally;
    }

    /// <summary>
    /// Hides or shows the body's two visible children and its shadow. Showing snaps the body back
    /// to its proxy.
    /// </summary>
    public void HideCharacter(int _chaIndex, bool _on)
    {
        if (!ultimateSkill_ing_ally)
        {
            ResetCam(3);
        }

        if (_on) // out on screen
        {
            cha[_chaIndex]._body.GetChild(0).gameObject.SetActive(false);
            cha[_chaIndex]._body.GetChild(1).gameObject.SetActive(false);

            if (cha[_chaIndex]._shadow != null)
            {
                cha[_chaIndex]._shadow.gameObject.SetActive(false);
            }
        }
        else // show
        {
            cha[_chaIndex]._body.position = cha[_chaIndex]._childCollider.position;
            cha[_chaIndex]._body.GetChild(0).gameObject.SetActive(true);
            cha[_chaIndex]._body.GetChild(1).gameObject.SetActive(true);

            if (cha[_chaIndex]._shadow != null)
            {
                cha[_chaIndex]._shadow.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Mounts the main ally on _rideObj, or dismounts it with a small effect when given null.
    /// Either way the stage resumes at full speed.
    /// </summary>
    public void RideTarget(Transform _ridePet, Transform _rideObj, Transform _attachObj = null)
    {
        ridePet = _ridePet;
        rideTarget = _rideObj;
        if (_rideObj != null)
        {
            cha[mainAllyIndex]._rideOn = true;

            cha[mainAllyIndex]._body.position = rideTarget.position;
            cha[mainAllyIndex]._anim.Play("ride_jump");
            cha[mainAllyIndex]._anim.SetBool("riding", true);

            cha[mainAllyIndex]._curLookWeight = 0;

            if (cha[mainAllyIndex]._shadow != null)
            {
                cha[mainAllyIndex]._shadow.gameObject.SetActive(false);
            }
        }
        else
        {
            cha[mainAllyIndex]._rideOn = false;

            cha[mainAllyIndex]._anim.Play("ride_jump");
            cha[mainAllyIndex]._anim.SetBool("riding", false);

            Vector3 _emitPos = cha[mainAllyIndex]._body.position;
            _emitPos.y = 1f;
            EffectOn(1, _emitPos);

            ResetMotion(mainAllyIndex);

            if (cha[mainAllyIndex]._shadow != null)
            {
                cha[mainAllyIndex]._shadow.gameObject.SetActive(true);
            }

            myTransform.rotation = Quaternion.identity;
        }

        RunControl(MAXSPEED);
    }

    public void HitCam(float _factor)
    {
        script_cam.Hitcam(_factor);
    }

    public void Vibration(bool _ignoreDramatic)
    {
        script_cam.VibrationCam(Vector3.up * -0.5f, _ignoreDramatic);
    }

    public void VibrationPos(Vector3 _pos, bool _ignoreDramatic)
    {
        if (script_cam != null)
        {
            script_cam.VibrationCam(_pos, _ignoreDramatic);
        }
    }

    public void NextScene()
    {
    }

    public void FootStep(int _chaIndexFoot)
    {
    }

    /// <summary>
    /// Clears the burst darkening and, for allies, resets the camera.
    /// </summary>
    public void ResetAction(int _chaIndex)
    {
        if (burstOn)
        {
            BurstModeOff();
        }

        if (!cha[_chaIndex]._isEnemy)
        {
            ResetCam(3f);
        }
    }

    IEnumerator ResetCamDelay(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        if (!ultimateSkill_ing_ally)
        {
            ResetCam(3f);
        }
    }

    /// <summary>
    /// Ignored after the stage has ended.
    /// </summary>
    public void ResetCam(float _speed)
    {
        if (stageFinish)
        {
            return;
        }

        script_cam.ZoomCam(false, originCamPos, originCamTargetPos, null, null, _speed, 1.0f);
        script_ui.set_gaugeEvade.gameObject.SetActive(true);
    }

    /// <summary>
    /// Turns toward _dir on the ground plane, always facing forward, because z is made positive and
    /// one unit is added forward.
    /// </summary>
    void RotationTarget(Transform _cha, Vector3 _dir, int _speed)
    {
        _dir.y = 0;
        _dir.z = Mathf.Abs(_dir.z);

        _cha.rotation = Quaternion.Lerp(_cha.rotation, Quaternion.LookRotation(_dir + Vector3.forward), Time.deltaTime * _speed);
    }

    /// <summary>
    /// Same flattening as RotationTarget, with an explicit up vector so the body can bank.
    /// </summary>
    void RotationTargetUp(Transform _cha, Vector3 _dir, Vector3 _up, int _speed)
    {
        _dir.y = 0;
        _dir.z = Mathf.Abs(_dir.z);

        _cha.rotation = Quaternion.Lerp(_cha.rotation, Quaternion.LookRotation(_dir, _up), Time.deltaTime * _speed);
    }

    /// <summary>
    /// Stands the enemy up, pointing away from the pivot, then turns it 180 degrees minus 5 per
    /// unit of x offset, so x 2 gives 170.
    /// </summary>
    void RotationTargetEnemy(Transform _cha, Vector3 _dir, int _speed)
    {
        _cha.up = _cha.position + Vector3.up * 78.5f;
        _cha.Rotate(Vector3.up*(180 + _dir.x * -5 ));
    }

    /// <summary>
    /// Leaves _count step fogs, _repeatDelay apart, behind a moving body. It stops if the body is
    /// destroyed.
    /// </summary>
    IEnumerator RepeatFogOnStep(Transform _chaBody, int _count, float _repeatDelay)
    {
        while (_count > 0)
        {
            _count--;
            if (_chaBody == null)
            {
                yield break;
            }
            FogOnStep(_chaBody.position, _chaBody.forward);
            yield return new WaitForSeconds(_repeatDelay);
        }
    }

    public void FogOnStep(Vector3 _pos, Vector3 _dir)
    {
        c_ef_fog_step[cur_stepFog].position = _pos;
        c_ef_fog_step[cur_stepFog].rotation = Quaternion.LookRotation(_dir);
        c_ef_fog_step[cur_stepFog].gameObject.SetActive(true);
        cur_stepFog = ++cur_stepFog % MAXFOG;
    }

    /// <summary>
    /// Puffs placed 2 units apart going forward.
    /// </summary>
    IEnumerator FogOnRotDissolveLoop(Vector3 _pos, int _count, float _delay)
    {
        for (int i = 0; i < _count; i++)
        {
            FogOnRotDissolve(_pos + (float)i * Vector3.forward * 2f);
            yield return new WaitForSeconds(_delay);
        }
    }

    public void FogOnRotDissolve(Vector3 _pos)
    {

        c_ef_fog_dissolve[cur_dissolveFog].position = _pos;
        c_ef_fog_dissolve[cur_dissolveFog].rotation = Quaternion.Euler(Random.Range(0, 360), 90f, -90f);
        c_ef_fog_dissolve[cur_dissolveFog].gameObject.SetActive(true);
        cur_dissolveFog = ++cur_dissolveFog % MAXFOG;
    }

    /// <summary>
    /// Switches colliders only for allies the player moves, and autoTutorial forces them on. It
    /// also zeroes their move delay so they react at once.
    /// </summary>
    void ColliderOn(bool _on)
    {
        if (autoTutorial)
        {
            _on = true;
        }

        for (int i = 0; i < allyChaCount; i++)
        {
            if (!cha[i]._autoMove)
            {
                cha[i]._childCollider.collider.enabled = _on;
                cha[i]._delay_move = 0f;
            }
        }
    }

    /// <summary>
    /// Turns auto on or off, ignored during a dash. Manual shows the marker and sets the shoot mode
    /// to 1.
    /// </summary>
    public void SetAutoOn(bool _on)
    {
        if (speedBoost)
        {
            return;
        }
        else
        {
            autoOn = _on;
            MarkOn(!autoOn);
            ColliderOn(autoOn);

            if (!autoOn)
            {
                shootModeIndex = 1; // set
            }
        }
    }

    /// <summary>
    /// Starts an extra attack after AttackExtra's usual waits.
    /// </summary>
    public void MoveSpinOn(int _chaIndex) //lurkark
    {
        StartCoroutine(AttackExtra(_chaIndex, 0.3f));
    }

    /// <summary>
    /// Fever mode turns the burst effect on for living allies.
    /// </summary>
    public void SetFeverMode(bool _on)
    {
        if (_on)
        {
            for (int i = 0; i < allyChaCount; i++)
            {
                if (cha[i]._life)
                {
                    cha[i]._pt_burst.particleSystem.Play();
                }
            }
        }
        else
        {
            for (int i = 0; i < allyChaCount; i++)
            {
                if( cha[i]._pt_burst != null )
                    cha[i]._pt_burst.particleSystem.Stop();
            }
        }
    }

    public void Ef_ImpactGround(int _chaIndex)
    {
        script_ef.EffectOn((int)eEffect.Impact, cha[_chaIndex]._body.position + Vector3.forward * 5); //calling EffectManager
    }

    public void EffectOn(int _index, Vector3 _pos)
    {
        script_ef.EffectOn(_index, _pos);//calling EffectManager
    }

    public void SplashOnIce(bulletStat _bullet, Vector3 _pos)
    {
        script_ef.SplashOn(_bullet, _pos);//calling EffectManager
    }

    public void SplashOn(bulletStat _bullet, Vector3 _pos)
    {
        script_ef.SplashOn(_bullet, _pos);//calling EffectManager
        // Also shakes the camera slightly.
        VibrationPos(Vector3.up * -0.3f, false);
    }

    public void SplashOn_Novib(bulletStat _bullet, Vector3 _pos)
    {
        script_ef.SplashOn(_bullet, _pos);//calling EffectManager
    }

    public void SoundBoxBreak(int _type)
    {
        script_sound.WoodBreak(_type);
    }

    /// <summary>
    /// Explosion. It gives the effect its stat, points it away from the pivot, enables its collider
    /// for 0.2 s and shakes the camera.
    /// </summary>
    public IEnumerator ExplodeOn(bulletStat _bullet, Vector3 _pos)
    {
        pt_boom.position = _pos;
        pt_boom.up = _pos + Vector3.up * 78.5f;
        pt_boom.GetComponent<Skill_stat>().SetBullet(_bullet);
        pt_boom.gameObject.SetActive(true);
        pt_boom.particleEmitter.Emit();
        pt_boom.collider.enabled = true;
        Vibration(false);

        yield return new WaitForSeconds(0.2f);
        pt_boom.collider.enabled = false;
    }

    public void MagicImpact(short _damage, short _attribute)
    {
    }

    /// <summary>
    /// Swaps the MatCap texture on the body, hair, face, glasses and weapons. Hit, dodge and
    /// ultimate flashes use it.
    /// </summary>
    void ColorChange(int _chaIndex, Texture _tex)
    {
        if (cha[_chaIndex]._body == null)
        {
            return;
        }
            
        cha[_chaIndex]._body.GetChild(1).renderer.material.SetTexture("_MatCap", _tex);
        cha[_chaIndex]._knightPlayer.hair.renderer.material.SetTexture("_MatCap", _tex);
        cha[_chaIndex]._knightPlayer.face.GetChild(0).renderer.material.SetTexture("_MatCap", _tex);
        if (cha[_chaIndex]._knightPlayer.glass != null)
        {
            cha[_chaIndex]._knightPlayer.glass.renderer.material.SetTexture("_MatCap", _tex);
        }
        if (cha[_chaIndex]._knightPlayer.weapon_L != null)
        {
            cha[_chaIndex]._knightPlayer.weapon_L.renderer.material.SetTexture("_MatCap", _tex);
        }
        if (cha[_chaIndex]._knightPlayer.weapon_R != null)
        {
            cha[_chaIndex]._knightPlayer.weapon_R.renderer.material.SetTexture("_MatCap", _tex);
        }
    }

    /// <summary>
    /// Waits until the character is ready and free, then plays ex1 for 0.5 s and may clear all
    /// bullets with bullet_eraser. It schedules the next one in 4 to 6 s, so the ex attack repeats
    /// while the character lives.
    /// </summary>
    IEnumerator AttackExtra(int _chaIndex, float _delay) //each other apart from mage
    {
        while (cha[_chaIndex]._ultimateSkillOn || !cha[_chaIndex]._ready || cha[_chaIndex]._attackStop)
        {
            if (!cha[_chaIndex]._life) //getting to early when switching on player
            {
                yield break;
            }

            yield return null;
        }

        if (stageFinish)
        {
            yield break;
        }

        cha[_chaIndex]._ef_gather.rotation = Quaternion.Euler(0, Random.Range(0, 360), 0);
        cha[_chaIndex]._ef_gather.gameObject.SetActive(true);

        script_sound.Dodge();
        cha[_chaIndex]._curLookWeight = 0;
        cha[_chaIndex]._lookWeight = 0;
        cha[_chaIndex]._anim.SetLayerWeight(1, 0);
        cha[_chaIndex]._anim.Play("ex1", 0);
        cha[_chaIndex]._exAttack = true;
        cha[_chaIndex]._attackStop = true;

        float ability_eraser = cha[_chaIndex]._knightPlayer.GetAbilityValue(eAbilityType.bullet_eraser);
        if (ability_eraser > 0 && Random.Range(0, 100) < ability_eraser)
        {
            script_ui.SkillTxtOn(_chaIndex, eAbilityType.bullet_eraser);
            EraseAllBullet();
        }
        yield return new WaitForSeconds(0.5f);

        cha[_chaIndex]._exAttack = false;

        ResetMotion(_chaIndex);
        StartCoroutine(DelayStartExAttack(_chaIndex, Random.Range(4f, 6f)));
    }

    void Ef_Heal(int _chaIndex)
    {
        if (cha[_chaIndex]._body != null)
        {
            pt_heal.transform.position = cha[_chaIndex]._body.position;
            pt_heal.Play();
        }
    }

    /// <summary>
    /// Heals the lowest-HP character on the shooter's side by 20 per grade.
    /// </summary>
    public void HealBullet(bulletStat _bulletStat)
    {
        int _healTargetIndex = script_ui.ShortHPCharacter(cha[_bulletStat._chaIndex]._isEnemy);
        if (_healTargetIndex >= 0)
        {
            Ef_Heal(_healTargetIndex);
            script_ui.Heal(_healTargetIndex, _bulletStat._grade * 20);
        }
    }

    /// <summary>
    /// A bullet touched the proxy collider. Unless the character is armored or an ally ultimate
    /// runs, it rolls 8 units to the side given by the cross product. A bullet moving +z with the
    /// body on its +x side gives y = 1, so _dodge is -1.
    /// </summary>
    public void ChildColliderHit(int _chaIndex, bulletStat _bulletStat)
    {
        if (cha[_chaIndex]._superArmor || ultimateSkill_ing_ally)
        {
            return;
        }

        Transform _bullet = _bulletStat._trans;
        if ((cha[_chaIndex]._body != null) && (!cha[_chaIndex]._evadeCool))
        {
            short _dodge = Vector3.Cross(_bullet.forward, cha[_chaIndex]._body.position - _bullet.position).y < 0 ? (short)1 : (short)-1;
            // The roll also goes slightly forward, by 1 plus half the target's x, so x 4 gives 3.
            Vector3 _rollDirection = cha[_chaIndex]._body.position + new Vector3(_dodge * 8, 0, 1 + Mathf.Abs(cha[_chaIndex]._chaTargetPos.x) * 0.5f);
            
            // Shown once, the first time the player dodges in manual mode during the tutorial.
            if (!autoOn && autoTutorial) // long time standing
            {
                autoTutorial = false;
                StartCoroutine(EvadeTutorial(_chaIndex, _rollDirection));
            }

            StartCoroutine(Rolling(_chaIndex, _rollDirection));
        }
    }

    /// <summary>
    /// Every ally rolls 5 units along its facing.
    /// </summary>
    public void RollingClick()
    {
        for (int i = 0; i < allyChaCount; i++)
        {
            Transform _cha = cha[i]._body;
            if (_cha != null)
            {
                StartCoroutine(Rolling(i, _cha.position + _cha.forward * 5f)); //move to mouse pos
            }
        }
    }

    /// <summary>
    /// Nearly freezes time (0.001) while the tips show, so all waits use real time. It first waits
    /// until auto is back on and at least 1 s has passed, stores the pref, then shows the second
    /// tip for 2.4 s.
    /// </summary>
    IEnumerator EvadeTutorial(int _chaIndex, Vector3 _evadePos)
    {
        if (!autoOn)
        {
            script_ui.TutorialAddOn("tutosub16");
            Time.timeScale = 0.001f;

            float inputTime = Time.realtimeSinceStartup;
            while (!autoOn || Time.realtimeSinceStartup - inputTime < 1f)
            {
                yield return null;
            }
        }

        PlayerPrefs.SetInt("autoTutorial", 1);
        Time.timeScale = 1;
        script_ui.TutorialAddOff();
        yield return new WaitForSeconds(1f);

        Time.timeScale = 0.001f;
        script_ui.TutorialAddOn("tutosub15");

        float startTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - startTime < 2.4f)
        {
            yield return null;
        }

        Time.timeScale = 1;
        script_ui.TutorialAddOff();
    }
    
    /// <summary>
    /// Dodge. It turns on super armor and the cooldown, primes a critical with revenge and heals
    /// with evade_heal. Then it hides (lurkark), jumps for 0.7 s or rolls for 0.5 s toward _pos,
    /// clamped to the lane. After that it restores the character and waits the level-based
    /// cooldown, which is 0.3 s for auto movers.
    /// </summary>
    IEnumerator Rolling(int _chaIndex, Vector3 _pos)
    {
        if (!cha[_chaIndex]._life)
        {
            yield break;
        }

        cha[_chaIndex]._superArmor = true;
        cha[_chaIndex]._evadeCool = true;

        if (cha[_chaIndex]._knightPlayer.GetAbilityValue(eAbilityType.revenge) > 0) //knight skill
        {
            cha[_chaIndex]._dodgeAttack = true;
        }

        ColorChange(_chaIndex, exToonTex);
        // 0 jumps, while 1 and 2 roll, so a roll is twice as likely as a jump.
        int randomMotion = Random.Range(0, 3);
        float delay = 0.5f;
        int _levelGrade = (int)cha[_chaIndex]._knightPlayer.levelGrade;
        float delay_cool = BALANCE.CooltimeEvade(_levelGrade);

        if (cha[_chaIndex]._autoMove)
        {
            delay_cool = 0.3f;
        }

        if (cha[_chaIndex]._anim != null)
        {
            cha[_chaIndex]._anim.SetLayerWeight(1, 0);
        }
        cha[_chaIndex]._curLookWeight = 0;

        bool hideCha = false;

        // skill ability
        float evadeHealValue = cha[_chaIndex]._knightPlayer.GetAbilityValue(eAbilityType.evade_heal);
        if (evadeHealValue > 0)
        {
            Ef_Heal(_chaIndex);
            script_ui.Heal(_chaIndex, evadeHealValue);
        }

        if (cha[_chaIndex]._exAttack)
        {
            // ex Animation
        }
        // lurkarks ability
        else if (cha[_chaIndex]._knightPlayer.myAbility._type == (int)eAbilityType.lurkark)
        {
            cha[_chaIndex]._lookWeight = 0f;
            hideCha = true;

            cha[_chaIndex]._extraEf.position = cha[_chaIndex]._body.position;
            cha[_chaIndex]._extraEf.rotation = Quaternion.identity;
            cha[_chaIndex]._extraEf.gameObject.SetActive(true);
            Transform exEmitter = cha[_chaIndex]._extraEf.GetChild(1);
            exEmitter.position = cha[_chaIndex]._body.position;
            exEmitter.gameObject.SetActive(true);
            exEmitter.SendMessage("MagicStart", SendMessageOptions.DontRequireReceiver);

            HideCharacter(_chaIndex, true);

            delay = 1.1f;
        }
        else if (randomMotion == 0)
        {
            cha[_chaIndex]._anim.Play("jump_dodge");
            FogOnStep(cha[_chaIndex]._body.position, cha[_chaIndex]._body.forward);

            delay = 0.7f;
        }
        else
        {
            cha[_chaIndex]._lookWeight = 0f;
            cha[_chaIndex]._anim.Play("rolling");
            delay = 0.5f;
        }

        cha[_chaIndex]._chaTargetPos = _pos;
        cha[_chaIndex]._chaTargetPos.x = Mathf.Clamp(cha[_chaIndex]._chaTargetPos.x, -sideLimit, sideLimit);
        cha[_chaIndex]._fixPos = true;
        cha[_chaIndex]._attackStop = true;
        cha[_chaIndex]._childCollider.gameObject.SetActive(false);

        while (delay > 0f)
        {
            yield return null;
            delay -= Time.deltaTime;
            // In manual mode the move ends on the next frame, because the player steers.
            if (!autoOn && !cha[_chaIndex]._autoMove)
            {
                delay = -1;
            }
        }

        if (hideCha)
        {
            cha[_chaIndex]._childCollider.position = cha[_chaIndex]._extraEf.position;
            HideCharacter(_chaIndex, false);
            cha[_chaIndex]._extraEf.gameObject.SetActive(false);
        }

        cha[_chaIndex]._childCollider.gameObject.SetActive(true);
        cha[_chaIndex]._superArmor = false;
        cha[_chaIndex]._delay_move = 0;
        ResetMotion(_chaIndex);
        ColorChange(_chaIndex, defaultToonTex);

        if (gameMode != 10) //pvpmode
        {
            StartCoroutine(script_ui.EvadeGaugeOn((int)_chaIndex, (float)delay_cool, cha[_chaIndex]._body));
        }

        yield return new WaitForSeconds(delay_cool);
        cha[_chaIndex]._evadeCool = false;
    }

    /// <summary>
    /// Blends the look-at weight at 4 per second and aims the head at _targetPos. A zero target
    /// means straight ahead at (0, 3, 15), and otherwise x is kept within the side range of the
    /// body.
    /// </summary>
    void LookTarget(int _chaIndex, Vector3 _targetPos)
    {
        cha[_chaIndex]._curLookWeight = Mathf.MoveTowards(cha[_chaIndex]._curLookWeight, cha[_chaIndex]._lookWeight, Time.deltaTime * 4f);

        float _chaX = cha[_chaIndex]._body.position.x;
        float _limitX = (float)cha[_chaIndex]._sideRange;
        if(_targetPos == Vector3.zero)
        {
            _targetPos = new Vector3(0f, 3f, 15f);
        }
        else
        {
            _targetPos.x = Mathf.Clamp(_targetPos.x, _chaX - _limitX, _chaX + _limitX);
        }
        lookPos = Vector3.Lerp(lookPos, _targetPos, Time.deltaTime * 4);
        cha[_chaIndex]._anim.SetLookAtPosition(lookPos);
        cha[_chaIndex]._anim.SetLookAtWeight(cha[_chaIndex]._curLookWeight, 1, 0, 0, 0);
    }

    /// <summary>
    /// Kill reward: absorb_hp heals the killer.
    /// </summary>
    public void WinBattle(Transform _target, int _chaIndex)
    {
        script_sound.EnemyDestroy();

        float abilityValue = cha[_chaIndex]._knightPlayer.GetAbilityValue(eAbilityType.absorb_hp);
        if (abilityValue > 0)
        {
            Ef_Heal(_chaIndex);
            script_ui.Heal(_chaIndex, abilityValue);
        }
    }

    /// <summary>
    /// Waits _delay, giving up if the character dies, then starts an ex attack if it still has the
    /// skill.
    /// </summary>
    IEnumerator DelayStartExAttack(int _chaIndex, float _delay)
    {
        while (_delay > 0f)
        {
            if (!cha[_chaIndex]._life)
            {
                yield break;
            }

            _delay -= Time.deltaTime;
            yield return null;
        }

        if (stageFinish)
        {
            yield break;
        }

        if (cha[_chaIndex]._skill[2] > 0)
        {
            StartCoroutine(AttackExtra(_chaIndex, 0.3f)); 
        }
    }
    /// <summary>
    /// Moves every living ally each frame. Each proxy collider is lerped toward _chaTargetPos, and
    /// the body is placed there, clamped to the lane. The main ally, or the current caster, follows
    /// mainAllyPosX or the closest object. The others hold still, move by themselves, flank in
    /// auto, or trail in a chain in manual.
    /// </summary>
    void MoveAlly()
    {
        int _oddEvenIndex = 1;
        int _mainCharacterIndex = mainAllyIndex;
        if (ultimateSkill_ing_ally)
        {
            _mainCharacterIndex = allyIndex_ultimateSkill;
        }

        int _followingIndex = _mainCharacterIndex;

        for (int i = 0; i < allyChaCount; i++)
        {
            Transform _chaBody = cha[i]._body;
            if (_chaBody == null)
            {
                continue;
            }
            if (!cha[i]._life)
            {
                continue;
            }

            //inri ride script
            if (cha[i]._rideOn)
            {
                // Riding: the mount slides toward the lane at 20 units per second and tilts into
                // the turn, and the rider stays on the seat.
                ridePet.position = Vector3.MoveTowards(ridePet.position, Vector3.right * mainAllyPosX, Time.deltaTime * 20);
                Vector3 _realDirection = Vector3.forward * 5;
                _realDirection.x = mainAllyPosX - ridePet.position.x;
                RotationTargetUp(ridePet, _realDirection, new Vector3(_realDirection.x, 30, 0), 5);
                _chaBody.position = rideTarget.position;
                _chaBody.rotation = ridePet.rotation;

                LookTarget(mainAllyIndex, Vector3.forward * 100);
            }
            else // getting checked
            {
                Vector3 _checkPos = _chaBody.position;

                // The forward lean grows with speed: 1 + runSpeed × 0.05, which is 1.5 at speed
                // 10.
                Vector3 _dir = cha[i]._chaTargetPos - cha[i]._childCollider.localPosition + Vector3.forward * (1 + runSpeed * 0.05f);
                Vector3 _tempDir = _dir;
                // Up vector tilted by the x offset, so the body banks as it moves sideways.
                _tempDir.y = 15;
                _tempDir.z = 0;

                float disX = Mathf.Abs(_dir.x);
                float _speed = 2f;

                if (_mainCharacterIndex == i)
                {
                    // Held in place: upright and slow, or snapping fast during an ultimate.
                    if (cha[i]._fixPos)
                    {
                        _tempDir = Vector3.up;
                        if (ultimateSkill_ing_ally)
                        {
                            _speed = 15f;
                        }
                        else
                        {
                            _speed = 3f;
                        }
                    }
                    else if (autoOn)
                    {
                        _speed = 2;
                        cha[i]._chaTargetPos.z = mainPosZ;
                        myPos.x = cha[i]._body.position.x;

                        // Every 0.2 to 1.5 s picks a new lane: the closest object's x, or ±7 on
                        // the side away from it while an enemy ultimate runs.
                        if (cha[i]._delay_move < 0f) //auto position offset
                        {
                            if (closestObj != null)
                            {
                                if (ultimateSkill_ing_enemy) //enemyAbility
                                {
                                    if (closestObj.position.x > 0f)
                                    {
                                        mainAllyPosX = -7;
                                    }
                                    else
                                    {
                                        mainAllyPosX = 7;
                                    }
                                }
                                else
                                {
                                    mainAllyPosX = closestObj.position.x;
                                }

                                cha[i]._chaTargetPos.x = mainAllyPosX;
                                cha[i]._delay_move = Random.Range(0.2f, 1.5f);
                            }
                        }
                        else
                        {
                            cha[i]._delay_move -= Time.deltaTime;
                        }

                        // Sideways speed is 10/(dx+1), limited to 1..4. dx 0 gives 4, dx 4 gives 2
                        // and dx 9 gives 1.
                        _speed = 10 / (disX + 1f);
                        _speed = Mathf.Clamp(_speed, 1f, 4f);
                    }
                    else
                    {
                        // Manual: follows the input lane quickly.
                        _speed = 15f;
                        cha[i]._chaTargetPos.z = Mathf.MoveTowards(cha[i]._chaTargetPos.z, mainPosZ, Time.deltaTime * 4);
                        cha[i]._chaTargetPos.x = mainAllyPosX;
                    }

                    cha[i]._chaTargetPos.y = 0;
                    myPos.z = _checkPos.z;
                }
                else if (cha[i]._fixPos)
                {
                    _tempDir = Vector3.up;
                    _speed = 3f;
                }
                else if (cha[i]._autoMove)
                {
                    if (closestObj != null)
                    {
                        cha[i]._chaTargetPos.x = closestObj.position.x;
                    }
                    cha[i]._chaTargetPos.z = 0;
                    _speed = 10 / (disX + 1f);
                    _speed = Mathf.Clamp(_speed, 1f, 4f);

                }
                else if (autoOn)
                {
                    // The sign flips for each flanking ally, so the first goes left and the next
                    // goes right.
                    _oddEvenIndex *= -1;
                    if (cha[i]._delay_move < 0f) //auto position offset
                    {
                        // Flankers stand 3.5 to 5 units from the lane.
                        float _offsetX = Random.Range(3.5f, 5f);
                        cha[i]._chaTargetPos.x = mainAllyPosX + _offsetX * _oddEvenIndex;
                        cha[i]._delay_move = Random.Range(0.2f, 1.5f);
                    }
                    else
                    {
                        cha[i]._delay_move -= Time.deltaTime;
                    }

                    // Farther flankers stand further forward: 5 units away gives z -4.
                    cha[i]._chaTargetPos.z = Mathf.Abs(mainAllyPosX - _chaBody.position.x) * 0.4f - 6;
                    _speed = 10 / (disX + 1f);
                    _speed = Mathf.Clamp(_speed, 1f, 4f);
                }
                else
                {
                    _speed = 7f;
                    // Chain: each ally trails the previous one by rowZ, 3 units back or 7 while
                    // dashing.
                    cha[i]._chaTargetPos = cha[_followingIndex]._childCollider.localPosition + Vector3.forward * rowZ;
                    _followingIndex = i;
                }

                cha[i]._chaTargetPos.y = 0;
                cha[i]._childCollider.localPosition = Vector3.Lerp(cha[i]._childCollider.localPosition, cha[i]._chaTargetPos, Time.deltaTime * _speed);
                _checkPos = cha[i]._childCollider.position;
                _checkPos.x = Mathf.Clamp(_checkPos.x, -sideLimit, sideLimit);
                _chaBody.position = _checkPos;

                lastChaPos = _checkPos;

                if (cha[i]._ultimateSkillOn)
                {
                    RotationTarget(_chaBody, Vector3.zero, 6);
                }
                else if (cha[i]._exAttack) //kittenknights, huntress second attck
                {
                    RotationTarget(_chaBody, Vector3.zero, 6);
                }
                else
                {
                    RotationTargetUp(_chaBody, _dir, _tempDir, 12);

                    SetShootMode(i, shootModeIndex);

                    Vector3 _heightCheckPos = targetColliderPos;
                    _heightCheckPos.y = Mathf.Clamp(_heightCheckPos.y, 0, 10);

                    LookTarget(i, _heightCheckPos);
                }
                // The run animation blends sideways and stage speed: dx 2 at speed 10 gives 1.2.
                cha[i]._anim.SetFloat(hash_moveSpeed, (disX + Mathf.Abs(runSpeed)) * 0.1f);
                cha[i]._ef_gather.position = _chaBody.position + Vector3.up * 2;
            }
        }
    }

    /// <summary>
    /// Moves the enemy knights each frame. Each proxy turns around the pivot toward z = 28 and
    /// starts shooting once its z is under 36. The leader picks random lanes, and the others flank
    /// the previous one 4.5 units out on alternating sides.
    /// </summary>
    void MoveEnemy()
    {
        int _maxIndex = allyChaCount + enemyChaCount;
        float _enemySideX = 4.5f;
        int _followingIndex = mainEnemyIndex;
        if (enemyIndex_ultimateSkill >= allyChaCount && cha[enemyIndex_ultimateSkill]._ultimateSkillOn)
        {
            _followingIndex = enemyIndex_ultimateSkill;
        }

        for (int i = allyChaCount; i < _maxIndex; i++)
        {
            if (!cha[i]._life)
            {
                continue;
            }

            Transform _chaBody = cha[i]._body;
            if (_chaBody == null)
            {
                Debug.Log("index = " + i + cha[i]._knightPlayer.GetJobName());
                continue;
            }
            Vector3 _checkPos = _chaBody.position;
            Vector3 _dir = cha[i]._chaTargetPos - _chaBody.position;
            float disX = Mathf.Abs(_dir.x);

            // The distance to z 28 doubles as the turning speed, capped at 10 until a tag-in.
            float disZ = 28 - _chaBody.position.z;
            Vector3 _axis = Vector3.right;
            if (disZ < 0f)
            {
                _axis = -Vector3.right;
            }

            enemySpeed = Mathf.Abs(disZ);
            if (!tagOn)
            {
                enemySpeed = Mathf.Min(enemySpeed, 10);
            }
                

            cha[i]._childCollider.RotateAround(Vector3.up * -78.5f, _axis, Time.deltaTime * enemySpeed);
            cha[i]._anim.SetFloat(hash_moveSpeed, disX * 0.1f + enemySpeed);
            
            if (cha[i]._childCollider.position.z < 36)
            {
                SetShootMode(i, 1);
            }

            cha[i]._chaTargetPos.y = cha[i]._childCollider.position.y;
            cha[i]._chaTargetPos.z = cha[i]._childCollider.position.z;
            int _speed = 3;

            if (_followingIndex == i)
            {
                if (cha[i]._ultimateSkillOn)
                {
                    // 일단 정지
                }
                else if (cha[i]._delay_move < 0f)
                {
                    // During an ally ultimate the lead enemy moves to ±7 on the side away from the
                    // main ally.
                    if (ultimateSkill_ing_ally)
                    {
                        if(mainAllyPosX > 0)
                        {
                            mainEnemyPosX = -7;
                        }
                        else
                        {
                            mainEnemyPosX = 7;
                        }
                    }
                    else
                    {
                        mainEnemyPosX = Random.Range(-8f, 8f);
                    }
                    cha[i]._chaTargetPos.x = mainEnemyPosX;
                    cha[i]._delay_move = Random.Range(0.2f, 1.5f);
                }
                else
                {
                    cha[i]._delay_move -= Time.deltaTime;
                }
            }
            else
            {
                if (cha[i]._delay_move < 0f)
                {
                    cha[i]._chaTargetPos.x = cha[_followingIndex]._childCollider.position.x + _enemySideX;
                    cha[i]._delay_move = Random.Range(0.2f, 1.5f);
                }
                else
                {
                    cha[i]._delay_move -= Time.deltaTime;
                }

                _enemySideX *= -1; // opposite rotation
                _speed = 3;
                _followingIndex = i;
            }

            cha[i]._childCollider.position = Vector3.Lerp(cha[i]._childCollider.position, cha[i]._chaTargetPos, Time.deltaTime * _speed);
            // The body eases after its proxy.
            _checkPos = Vector3.Lerp(_checkPos, cha[i]._childCollider.position, Time.deltaTime * 10);
            _checkPos.x = Mathf.Clamp(_checkPos.x, -sideLimit, sideLimit);
            _chaBody.position = _checkPos;

            if (cha[i]._shadow != null)
            {
                cha[i]._shadow.position = _chaBody.position + new Vector3(0, 0.4f, -0.5f);
                // The shadow's up vector points away from the pivot in the y-z plane, so the
                // shadow lies along the curve.
                Vector3 _shadowUp = cha[i]._shadow.position + Vector3.up * 78.5f; //like, charactre to center
                _shadowUp.x = 0;
                cha[i]._shadow.up = _shadowUp;
            }

            if (!cha[i]._ultimateSkillOn && !cha[i]._exAttack)
            {
                RotationTargetEnemy(_chaBody, _dir, 5);
                LookTarget(i, myTransform.position + Vector3.up * 5);
            }

            cha[i]._pt_burst.position = _chaBody.position + Vector3.up * 3;
            cha[i]._ef_gather.position = _chaBody.position + Vector3.up * 2;
        }
    }

    /// <summary>
    /// Local position of the main ally's proxy, or zero when its body is gone.
    /// </summary>
    public Vector3 GetMainChaPos()
    {
        if (cha[mainAllyIndex]._body != null)
        {
            return cha[mainAllyIndex]._childCollider.localPosition;
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Key down switches to manual and key up to auto. It is refused without control or during an
    /// ally ultimate.
    /// </summary>
    public bool SetInput_Explore(bool _keyDown)
    {
        if (!controlEnable || ultimateSkill_ing_ally)
        {
            return false;
        }

        script_ui.KeyDown(_keyDown);
        SetAutoOn(!_keyDown);
        return true;
    }

    public bool SetInput_Transport(bool _keyDown)
    {
        if (!controlEnable)
        {
            return false;
        }

        SetAutoOn(!_keyDown);

        return true;
    }

    /// <summary>
    /// Only checks control. Riding input changes nothing here.
    /// </summary>
    public void SetInput_Riding(bool _keyDown)
    {
        if (!controlEnable)
        {
            return;
        }
    }

    public void MarkOn(bool _on)
    {
        helper.gameObject.SetActive(_on);
    }

    /// <summary>
    /// Input lane x for the main ally, also copied to myPos. Ignored without control.
    /// </summary>
    public void SetMainAllyPosX(float _value)
    {
        if (controlEnable)
        {
            mainAllyPosX = _value;
            myPos.x = mainAllyPosX;
        }
    }

    /// <summary>
    /// Aim marker position scaled by 20.
    /// </summary>
    public void SetAimPos(Vector3 _pos)
    {
        if (controlEnable)
        {
            aim.localPosition = _pos * 20;
        }
    }

    /// <summary>
    /// In auto, 3 units behind the main ally's body. In manual, the last ally moved.
    /// </summary>
    public Vector3 GetLastChaPos()
    {
        if (autoOn)
        {
            return cha[mainAllyIndex]._body.position + Vector3.forward * -3;
        }

        return lastChaPos;
    }

    /// <summary>
    /// Per-frame driver; once the stage has finished nothing moves. The camera gets 60% of this
    /// object's x before myPos is written, so it follows the previous frame's position.
    /// </summary>
    void Update()
    {
        if (stageFinish)
        {
            return;
        }
        if (aim.gameObject.activeInHierarchy)
        {
            UIScreenPos(targetColliderPos, aim);
        }
        MoveAlly();

        if (existPvpCha)
        {
            MoveEnemy();
        }

        Vector3 _camPos = myTransform.position;
        _camPos.x *= 0.6f;
        _camPos.y = 0;
        _camPos.z = 0;
        script_cam.SetPosX(_camPos);
        myTransform.position = myPos;
    }
}
