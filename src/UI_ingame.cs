/*
 * Drives the in-battle HUD and keeps the per-character battle numbers that the combat code reads
 * and changes: hit points, defence, ultimate-skill charge and portraits, stored in uiCha by
 * character index. SetGameMode and SetCharacter must run first, because most other methods branch
 * on gameMode or index into uiCha. After that, StageStart, SetStageTime and BossAppear start the
 * coroutines that count stage time, charge ultimates and run boss patterns. Damage, Heal and
 * ChargeUltimate update both the numbers and their gauges, and Dead and FinishStageUI wind the
 * battle down. Dialogs such as options, chat and continue are loaded on first use and opened
 * through UI_Control.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PacketModel;
using GameAsset;
using TalvoLio;
using EvvafenStd;

public class UI_ingame : MonoBehaviour
{
	/// <summary>
	/// Counts the portraits created in SetCharacter. ShortHPCharacter and BossExtraAttack loop up
	/// to this value, so it must never exceed uiCha.Count.
	/// </summary>
	int chaAllCount;
	public Transform set_stones;
	public UILabel txt_coin;
	public UILabel txt_stage;
	public UIProgressBar gauge_fever;
	public UIProgressBar gauge_hp_boss;
	public GameObject portrait_ally;
	public GameObject portrait_enemy;
	public Transform set_speech;
	public Transform set_stageClear;
	public UIProgressBar gauge_time;
	public UIProgressBar gauge_distance;

	Cha_Control script_cha;
	Respawn script_spawn;
	/// <summary>
	/// Per-character battle state indexed by the same character index the combat code passes in. An
	/// entry is created the first time SetCharacter sees its index.
	/// </summary>
	List<statCharacter> uiCha = new List<statCharacter>();
	public GameObject screen_ef_damage;
	public Transform num_damage;
	public GameObject txt_msg;
	public Transform set_boostItem;
	/// <summary>
	/// Slot 0 shows normal damage numbers and slot 1 shows critical hits. Both are filled from the
	/// first two children of num_damage in Start.
	/// </summary>
	HUDText[] text_damage = new HUDText[2];
	GameObject uiRoot;
	/// <summary>
	/// Counts down by two for each ally portrait, so every new ally's textures get a lower depth
	/// than those created before it.
	/// </summary>
	int portraitDepth = -1;
	bool bossAppear;
	StagePlayData playData;
	float feverPoint;
	/// <summary>
	/// Seconds left on the stage timer, counted down by StartPlayTime or StartDistanceRun. Extra
	/// time can be added through PlusTime or a boost item.
	/// </summary>
	float stageTime;
	/// <summary>
	/// Full stage length used as the gauge denominator. In mode 13 it instead counts elapsed
	/// seconds via DefenseTimeCount and is reset to zero for each boss.
	/// </summary>
	float maxStageTime;
	int tutorialIndex;
	int allyChaCount;
	int enemyChaCount;
	public GameObject portraits_ally;
	public GameObject portraits_enemy;
	bool finishStage;
	/// <summary>
	/// Counts hits taken by allies. In the default damage path the third hit costs a star. In mode
	/// 13 it feeds the hit factor of the defense score and is reset after each score.
	/// </summary>
	int damageCount;
	public UISprite starGrade;
	int gameMode;
	bool ultimateButtonEnable;
	bool tuto_stage_on;
	/// <summary>
	/// Stage-timer warning state: 0 before the warning, 1 once under 20 seconds, 2 once the red
	/// under-10-second styling has been applied.
	/// </summary>
	int hurryUp;
	bool showPortrait = true;
	float itemBoostDefence = 1f;

	void Awake()
	{
		// Cached here because StageStart and KillCount branch on it. A negative value means no
		// tutorial step is pending.
		tutorialIndex = GameManager.Instance.GetTutorialIndex();
		playData = StageManager.Instance.GetPlayData();
	
		// Depends on objects tagged Player, Respawn and pack_ui being present in the scene when
		// Awake runs.
		Transform chaObj = GameObject.FindWithTag("Player").transform;
		script_cha = chaObj.GetComponent<Cha_Control>();
		script_spawn = GameObject.FindWithTag("Respawn").GetComponent<Respawn>();
		uiRoot = GameObject.FindWithTag("pack_ui");

		showDamage = Crypto.GetPrefsInt("show_damage", 0) > 0;		
		SceneManager.Instance.StartScene(eSceneType.Game);
		// The cheat button is shown only when UserManager reports a development build type, and it
		// is hidden otherwise.
		if (UserManager.Instance.IsDevelopType())
		{
			uiRoot.transform.Find("bt_cheat").gameObject.SetActive(true);
		}
		else
		{
			uiRoot.transform.Find("bt_cheat").gameObject.SetActive(false);
		}
	}
	
	// Use this for initialization
	void Start()
	{
		// Assumes num_damage has at least two children, each carrying a HUDText.
		for (int i = 0; i < 2; i++)
		{
			text_damage[i] = num_damage.GetChild(i).GetComponent<HUDText>();
		}
	}

	void OnDestroy()
	{
		UI_Control.Instance.ClearData();
	}

	/// <summary>
	/// Regaining focus tries to open the option panel. UIOn_Option itself returns early when the
	/// stage has finished, time is stopped, the mode is 2 or chat is open.
	/// </summary>
	void OnApplicationFocus(bool _on)
	{
		if (_on)
		{
			UIOn_Option();
		}
	}

	bool totalBattle;
	public GameObject icon_man;
	public Transform mans;
	int allyCount;
	int enemyCount;
	/// <summary>
	/// Sets up the ally-versus-enemy headcount bar: hides coin and fever, writes a coloured "allies
	/// : enemies" score in mans' third child, and adds one icon per fighter under each side's
	/// group.
	/// </summary>
	public void TotalBattle(int _allyCount, int _enemyCount)
	{
		txt_coin.gameObject.SetActive(false);
		gauge_fever.gameObject.SetActive(false);

		totalBattle = true;
		GameObject a_obj = mans.GetChild(0).gameObject;
		GameObject b_obj = mans.GetChild(1).gameObject;
		allyCount = _allyCount;
		enemyCount = _enemyCount;
		
		Transform a_parent = a_obj.transform.GetChild(0);
		Transform b_parent = b_obj.transform.GetChild(0);

		// Moving each group's first child (the name label) up to mans leaves only the headcount
		// icons under a_obj and b_obj. Dead relies on this when it indexes icons by the remaining
		// count. The moved labels are appended after the score label, so mans.GetChild(2) still
		// finds the score.
		a_parent.parent = mans;
		b_parent.parent = mans;
		// Names and PvP points are shown only when both sides have fighters. Otherwise the two
		// name labels stay hidden.
		if (allyCount > 0 && enemyCount > 0)
		{
			mans.GetChild(2).gameObject.SetActive(true);
			mans.GetChild(2).GetComponent<UILabel>().text = "[c][99aaff]" + allyCount + "[-][/c] : [c][ffaa99]" + enemyCount + "[-][/c]";
			a_parent.gameObject.SetActive(true);
			b_parent.gameObject.SetActive(true);
			a_parent.GetComponent<UILabel>().text = UserManager.Instance.NickName;
			b_parent.GetComponent<UILabel>().text = PvpManager.Instance.enemyKnight.m_FriendData.strNickName;
			a_parent.Find("num_point").GetComponent<UILabel>().text = GuildManager.Instance.GetData().GetPvpPoint().ToString();
			b_parent.Find("num_point").GetComponent<UILabel>().text = PvpManager.Instance.enemyKnight.m_FriendData.pvpPoint.ToString();
		}
		else
		{
			a_parent.gameObject.SetActive(false);
			b_parent.gameObject.SetActive(false);
		}
		for (int i = 0; i < _allyCount; i++)
		{
			Transform icon = NGUITools.AddChild(a_obj, icon_man).transform;
			icon.GetComponent<UISprite>().color = new Color(0.5f, 0.7f, 1);
			// Icons are spaced 20 units apart, so the fourth icon (i = 3) sits at x = 60.
			icon.localPosition = Vector3.right * i * 20;
		}
		for (int i = 0; i < _enemyCount; i++)
		{
			Transform icon = NGUITools.AddChild(b_obj, icon_man).transform;
			icon.GetComponent<UISprite>().color = new Color(1, 0.7f, 0.5f);
			icon.localPosition = Vector3.right * i * 20;
		}
	}

	/// <summary>
	/// Registers or re-registers a character at _chaIndex: fills its stats, builds its portrait the
	/// first time only, sets the portrait image, and in mode 13 starts that character's
	/// damage-over-time loop.
	/// </summary>
	public void SetCharacter(int _chaIndex, KnightPlayer _knightPlayer, Transform _knight, bool _isEnemy)
	{
		// Only one entry is appended, so indices must arrive in order 0, 1, 2 and so on. A skipped
		// index would leave uiCha too short for the writes below.
		if (uiCha.Count <= _chaIndex)
		{
			statCharacter temp = new statCharacter();
			uiCha.Add(temp);
		}
		uiCha[_chaIndex]._life = true;
		uiCha[_chaIndex]._isEnemy = _isEnemy;
		 
		float buff_hp = 1f;
		if(!uiCha[_chaIndex]._isEnemy)
		{
			// Only allies get the stage's attribute buff to max HP. Enemies keep a rate of 1.
			buff_hp = StageManager.Instance.GetBuffAmount_Rate(_knightPlayer.assetData._attribute);
		}
		// The cast truncates maxHp before the buff multiplies it. For example, 1000.7 HP with a
		// 1.2 rate becomes 1000 × 1.2 = 1200.
		uiCha[_chaIndex]._maxhp = (int)_knightPlayer.maxHp * buff_hp;
		uiCha[_chaIndex]._defence = (int)_knightPlayer.defence;
		uiCha[_chaIndex]._attackRate = _knightPlayer.assetData._attackRate;
		// Base charge is 0.012 per ChargeUltimateLoop tick (every 0.5 s), raised by the
		// ultimate_rate ability as a percentage. An ability of 50 gives 0.012 × 1.5 = 0.018 per
		// tick, so a full gauge takes 56 ticks, about 28 s, against 84 ticks at base.
		uiCha[_chaIndex]._ultimateRate = 0.012f * (_knightPlayer.GetAbilityValue(eAbilityType.ultimate_rate) * 0.01f + 1f);
		uiCha[_chaIndex]._skillPoint = 0f;
		if (_isEnemy)Debug.Log("Enemy " + _knightPlayer.GetJobName() + " attack : " + _knightPlayer.attack + " defence : " +_knightPlayer.defence);
		else Debug.Log("Ally  " + _knightPlayer.GetJobName() + " attack : " + _knightPlayer.attack + " defence : " + _knightPlayer.defence);
		uiCha[_chaIndex]._hp = uiCha[_chaIndex]._maxhp;
		// A portrait is built once per index, so calling this again for a revived character reuses
		// the existing portrait and leaves the counters unchanged.
		if (uiCha[_chaIndex]._portrait == null)
		{
			if (_isEnemy)
			{
				uiCha[_chaIndex]._portrait = NGUITools.AddChild(portraits_enemy, portrait_enemy).transform;
				enemyChaCount++;
				// Portraits stack downward 110 units apart per side. The second enemy is placed at
				// y = −220.
				uiCha[_chaIndex]._portrait.localPosition = new Vector3(0, -110 * enemyChaCount, 0);

			}
			else
			{
				uiCha[_chaIndex]._portrait = NGUITools.AddChild(portraits_ally, portrait_ally).transform;
				allyChaCount++;
				uiCha[_chaIndex]._portrait.localPosition = new Vector3(0, -110 * allyChaCount, 0);
				uiCha[_chaIndex]._portrait.GetChild(0).GetComponent<UITexture>().depth = portraitDepth;
				portraitDepth--;
				uiCha[_chaIndex]._portrait.GetChild(0).GetChild(0).GetComponent<UITexture>().depth = portraitDepth;
				portraitDepth--;
				uiCha[_chaIndex]._portrait.GetComponent<ButtonHelper>().index = _chaIndex;
				// Only ally portraits act as ultimate-skill buttons. ButtonHelper.index tells
				// UltimateSkillButton which character was pressed.
				EventDelegate.Add(uiCha[_chaIndex]._portrait.GetComponent<UIButton>().onClick, UltimateSkillButton);
			}
			uiCha[_chaIndex]._gauge_hp = uiCha[_chaIndex]._portrait.GetChild(2).GetComponent<UIProgressBar>();
			// Created hidden. ShowPortrait decides when it becomes visible.
			uiCha[_chaIndex]._portrait.gameObject.SetActive(false);
			chaAllCount++;
		}
		if (_isEnemy)
		{
			if (_knightPlayer.myEquip.head.IsExist())
			{
				uiCha[_chaIndex]._portrait.GetChild(0).GetComponent<UISprite>().spriteName = _knightPlayer.myEquip.head.assetEquip._resName;
			}
			else
			{
				uiCha[_chaIndex]._portrait.GetChild(0).GetComponent<UISprite>().spriteName = "hair_" + _knightPlayer.GetJobName() + "0";
			}
			// Sex value 1 mirrors the enemy head sprite horizontally. Anything else resets the
			// scale to normal.
			if (_knightPlayer.assetData._sex == 1)
			{
				uiCha[_chaIndex]._portrait.GetChild(0).localScale = new Vector3(-1, 1, 1);
			}
			else
			{
				uiCha[_chaIndex]._portrait.GetChild(0).localScale = Vector3.one;
			}
		}
		else
		{
			// With portraits off (mode 2), the ally's texture is replaced by a head sprite taken
			// from the enemy portrait's atlas, and the inner texture child is removed.
			if (showPortrait)
			{
				Transform[] portrait = { uiCha[_chaIndex]._portrait.GetChild(0), uiCha[_chaIndex]._portrait.GetChild(0).GetChild(0) };
				StartCoroutine(GameManager.Instance.LoadPortraitTex_multi(_knightPlayer.GetCaptureImgName(), portrait));
			}
			else
			{
				Destroy(uiCha[_chaIndex]._portrait.GetChild(0).GetComponent<UITexture>());
				UISprite p_sprite = uiCha[_chaIndex]._portrait.GetChild(0).gameObject.AddComponent<UISprite>();
				p_sprite.atlas = portrait_enemy.transform.GetChild(0).GetComponent<UISprite>().atlas;
				p_sprite.SetDimensions(64, 64);
				if (_knightPlayer.myEquip.head.IsExist())
				{
					p_sprite.spriteName = _knightPlayer.myEquip.head.assetEquip._resName;
				}
				else
				{
					p_sprite.spriteName = "hair_" + _knightPlayer.GetJobName() + "0";
				}
				Destroy(uiCha[_chaIndex]._portrait.GetChild(0).GetChild(0).gameObject);
			}
			// Binds the ally's speech bubble, set_speech child at the same index, to follow the
			// knight's transform 6 units up and 2 forward.
			UIFollowTarget follow = set_speech.GetChild(_chaIndex).GetComponent<UIFollowTarget>();
			follow.target = _knight;
			follow.extraPos = new Vector3(0, 6, 2);
		}
		uiCha[_chaIndex]._gauge_hp.value = 1;

		if (gameMode == 13)
		{
			// A zero _grDamage means no loop has started for this index yet. Otherwise the running
			// loop keeps going and only its damage is reset to 30, so re-registering never starts
			// a second loop.
			if (uiCha[_chaIndex]._grDamage == 0)
			{
				StartCoroutine(Damage_Loop(_chaIndex));
			}
			else
			{
				uiCha[_chaIndex]._grDamage = 30;
			}
		}
	}

	/// <summary>
	/// Once per second while the stage runs and a boss is present, deals growing unreducible damage
	/// (grade 2) to a living character: 32, 34, 36 and so on. A lethal tick hands the character to
	/// script_cha.DeadReady.
	/// </summary>
	IEnumerator Damage_Loop(int _chaIndex)
	{
		uiCha[_chaIndex]._grDamage = 30;

		while (!finishStage)
		{
			yield return new WaitForSeconds(1);
			if (bossAppear && uiCha[_chaIndex]._life)
			{
				uiCha[_chaIndex]._grDamage += 2;
				if (Damage(uiCha[_chaIndex]._grDamage, _chaIndex, 2, Vector3.zero))
				{
					StartCoroutine(script_cha.DeadReady(_chaIndex));
				}
			}
		}
	}

	/// <summary>
	/// Counts elapsed seconds into maxStageTime in mode 13. BossAppear and ShowDefenseScore reset
	/// it for each boss, and the score uses it as clear time.
	/// </summary>
	IEnumerator DefenseTimeCount()
	{
		while (!finishStage)
		{
			yield return new WaitForSeconds(1);
			maxStageTime++;
		}
	}
	/// <summary>
	/// Works only when ultimates are enabled for the mode, no UI dialog is open, player control is
	/// allowed, and the pressed character's charge has reached 1.
	/// </summary>
	public void UltimateSkillButton()
	{
		if (!ultimateButtonEnable)
		{
			return;
		}
		if (UI_Control.Instance.GetOpenUICount() > 0)
		{
			return;
		}
		if (!script_cha.GetControlEnable())
		{
			return;
		}
		// UIButton.current is the button NGUI is dispatching onClick for, which identifies the
		// portrait that was pressed.
		int index = UIButton.current.GetComponent<ButtonHelper>().index;
		if (uiCha[index]._skillPoint >= 1)
		{
			script_cha.UltimateSkillCast(index);
		}
	}
	
	/// <summary>
	/// Lazily takes the portrait's second child as the ultimate gauge and places it on the outer
	/// side of the portrait (−40 for enemies, +40 for allies). It then shows the charging state
	/// filled to the current charge.
	/// </summary>
	public void ShowUltimateSkillIcon(int _chaIndex, bool _on)
	{
		if (uiCha[_chaIndex]._gauge_ultimate == null)
		{
			uiCha[_chaIndex]._gauge_ultimate = uiCha[_chaIndex]._portrait.GetChild(1).GetComponent<UISprite>();
			Transform icon = uiCha[_chaIndex]._gauge_ultimate.transform;
			icon.gameObject.SetActive(true);
			if (uiCha[_chaIndex]._isEnemy)
			{
				icon.localPosition = new Vector3(-40, -28, 0);
			}
			else
			{
				icon.localPosition = new Vector3(40, -28, 0);
			}
		}
		uiCha[_chaIndex]._gauge_ultimate.transform.GetChild(0).gameObject.SetActive(false);
		uiCha[_chaIndex]._gauge_ultimate.transform.GetChild(1).gameObject.SetActive(true);
		uiCha[_chaIndex]._gauge_ultimate.gameObject.SetActive(true);
		uiCha[_chaIndex]._gauge_ultimate.fillAmount = uiCha[_chaIndex]._skillPoint;
	}
	float duration_chat = 0;
	public GameObject chat_mini;

	/// <summary>
	/// While the mini chat is already showing, a new message only replaces the text and resets the
	/// shared 5-second timer. The coroutine already running keeps the panel up until the timer runs
	/// out.
	/// </summary>
	public IEnumerator ShowChat(string _txt)
	{
		if (chat_mini.activeInHierarchy)
		{
			duration_chat = 5;
			chat_mini.transform.GetChild(0).GetComponent<UILabel>().text = _txt;
			yield break;
		}
		else
		{
			duration_chat = 5;
			chat_mini.SetActive(true);
		}
		chat_mini.transform.GetChild(0).GetComponent<UILabel>().text = _txt;
		while(duration_chat > 0)
		{
			duration_chat -= Time.deltaTime;
			yield return null;
		}
		// The panel may have been destroyed during the wait, so it is checked before it is hidden.
		if (chat_mini != null)
		{
			chat_mini.SetActive(false);
		}
	}

	/// <summary>
	/// Places txt_msg at _posY, sets its text and shows the icon only for a non-empty sprite name.
	/// Each call hides the message after its own _duration, even if a later call has reused it.
	/// </summary>
	public IEnumerator ShowMsg(string _txt, string _icon, float _duration, int _posY)
	{
		txt_msg.SetActive(true);
		txt_msg.transform.localPosition = Vector3.up * _posY;
		txt_msg.GetComponent<UILabel>().text = _txt;
		GameObject icon = txt_msg.transform.GetChild(0).gameObject;

		if (_icon != string.Empty)
		{
			icon.SetActive(true);
			icon.GetComponent<UISprite>().spriteName = _icon;
		}
		else
		{
			icon.SetActive(false);
		}
		
		yield return new WaitForSeconds(_duration);
		txt_msg.SetActive(false);
	}
	bool stopTime = true;
	/// <summary>
	/// While true, StartPlayTime and StartDistanceRun skip their countdown and UIOn_Option refuses
	/// to open. It starts true, so the stage timer does not run until something passes false.
	/// </summary>
	public void TimeStop(bool _on)
	{
		stopTime = _on;
	}
	Transform tutorialEtcBase;
	public ParticleEmitter pt_break;
	/// <summary>
	/// Mode 2 always plays the first tutorial entry and never starts passive ultimate charging.
	/// Other modes play a pending tutorial step if there is one, then start ChargeUltimateLoop.
	/// </summary>
	public void StageStart()
	{
		if (gameMode == 2) //튜토리얼
		{
			AssetTutorial tutorial = AssetManager.Instance.Tutorial[0];
			StartCoroutine(script_cha.TutorialStart(tutorial._etc));
			tuto_stage_on = false;
			GameManager.Instance.CompleteTutorialIndex();
		}
		else
		{
			if (tutorialIndex >= 0)
			{
				AssetTutorial tutorial = AssetManager.Instance.Tutorial[tutorialIndex];
				StartCoroutine(script_cha.TutorialStart(tutorial._etc));
				tuto_stage_on = false;
				GameManager.Instance.CompleteTutorialIndex();
			}
			StartCoroutine(ChargeUltimateLoop());
		}
	}
	/// <summary>
	/// Adds 50 seconds per map to the stage length (3 maps give 150 s) and fills the timer. Gauge
	/// type 1 counts down with a clock, type 2 with a distance bar, and other values start no
	/// timer.
	/// </summary>
	public void SetStageTime(int _mapCount, int _gaugeDistance)
	{
		maxStageTime += _mapCount * 50;
		stageTime = maxStageTime;
		if (_gaugeDistance == 1)
		{
			StartCoroutine(StartPlayTime());
		}
		else if (_gaugeDistance == 2)
		{
			StartCoroutine(StartDistanceRun());
		}
	}
	/// <summary>
	/// Toggles the boss phase. Showing starts the alternating boss attacks and, in mode 13,
	/// restarts the clear-time count. Hiding stops extra attacks and, in mode 13, shows the score
	/// for that boss.
	/// </summary>
	public void BossAppear(bool _on)
	{
		bossAppear = _on;
		if (gameMode != 2)
		{
			gauge_hp_boss.gameObject.SetActive(_on);
		}
		set_gaugeEvade.gameObject.SetActive(false);
		if (bossAppear)
		{
			StartCoroutine(BossExtraAttack());
			if (gameMode == 13)
			{
				maxStageTime = 0;
			}
		}
		else
		{
			script_spawn.StopAllExtraAttack();
			if (gameMode == 13)
			{
				StartCoroutine(ShowDefenseScore());
			}
		}
	}

	int bossCount = 1;
	/// <summary>
	/// Computes and reveals the mode-13 score for one boss. Base = (bossCount + 2) × 200 × (1 −
	/// boss gauge). The time factor is 1 + (40 − seconds) × 0.02, clamped to 1–1.8, and the hit
	/// factor is 1 + (5 − hits) × 0.1, clamped to 1–1.5.
	/// </summary>
	IEnumerator ShowDefenseScore()
	{
		Transform set_defensePoint = uiRoot.transform.Find("set_top/set_defensePoint");
		set_defensePoint.gameObject.SetActive(true);
		for (int i = 0; i < 4; i++)
		{
			set_defensePoint.GetChild(i).gameObject.SetActive(false);
		}
		bossCount++;
		// bossCount is incremented first, so the first boss scores with 2. For example, an empty
		// gauge (0) gives 800, and clearing in 20 s with 2 hits gives 800 × 1.4 × 1.3 = 1456.
		int basePoint = (int)(((bossCount + 2) * 200) * (1f - gauge_hp_boss.value));
		int clearTme = (int)maxStageTime;
		int hitTime = damageCount;
		
		float timeFactor = 1f + (40 - clearTme) * 0.02f;
		timeFactor = Mathf.Clamp(timeFactor, 1f, 1.8f);
		float hitFactor = 1f + (5 - damageCount) * 0.10f;
		hitFactor = Mathf.Clamp(hitFactor, 1f, 1.5f);
		int totalPoint = (int)(basePoint * timeFactor * hitFactor);
		// Reset here so the next boss starts with zero hits and zero elapsed time.
		damageCount = 0;
		maxStageTime = 0;
		set_defensePoint.GetChild(0).GetComponent<UILabel>().text = basePoint.ToString();
		set_defensePoint.GetChild(1).GetComponent<UILabel>().text = clearTme.ToString();
		set_defensePoint.GetChild(2).GetComponent<UILabel>().text = hitTime.ToString();
		set_defensePoint.GetChild(3).GetComponent<UILabel>().text = totalPoint.ToString();
		// The four result labels appear one after another, 0.2 s apart.
		for (int i = 0; i < 4; i++)
		{
			yield return new WaitForSeconds(0.2f);
			Transform context = set_defensePoint.GetChild(i);
			context.gameObject.SetActive(true);
		}
		playData.AddScore(totalPoint);
		txt_combo.gameObject.SetActive(true);
		txt_combo.Play();
		// In mode 13 the combo label shows the running total score instead of a kill combo.
		txt_combo.transform.GetChild(0).GetComponent<UILabel>().text = playData.GetScore().ToString();
		yield return new WaitForSeconds(2);
		set_defensePoint.gameObject.SetActive(false);
	}

	public void TutorialAddOn(string _name)
	{
		tutorialEtcBase = GameManager.Instance.ResourcesLoadGUI(uiRoot, "tutorialImg/" + _name);
	}

	/// <summary>
	/// Removes the loaded tutorial overlay and the pointing finger. It does nothing if no overlay
	/// is loaded.
	/// </summary>
	public void TutorialAddOff()
	{
		if (tutorialEtcBase != null)
		{
			Destroy(tutorialEtcBase.gameObject);
			ShowMarkTuto(null);
		}
	}
	/// <summary>
	/// Points the tutorial finger at the first character whose ultimate is fully charged. If none
	/// is charged, it clears the finger and has script_cha finish the boss directly.
	/// </summary>
	public void ShowUltimateSkillMark()
	{
		for (int i = 0; i < uiCha.Count; i++)
		{
			if (uiCha[i]._skillPoint >= 1)
			{
				ShowMarkTuto(uiCha[i]._gauge_ultimate.transform);
				StartCoroutine(ShowMsg(Localization.Get("tutorial_battle3"), string.Empty, 0.2f, -300));
				return;
			}
		}
		ShowMarkTuto(null);
		script_cha.BossKillDirect();
	}

	public Transform mark_finger;
	public Transform set_autoskill;
	/// <summary>
	/// Showing the finger nearly freezes the game (timeScale 0.001) and moves the finger under
	/// _parent. Passing null only hides the finger and leaves timeScale unchanged.
	/// </summary>
	public void ShowMarkTuto(Transform _parent)
	{
		if (_parent != null)
		{
			Time.timeScale = 0.001f;
			mark_finger.parent = _parent;
			mark_finger.localPosition = Vector3.zero;
			mark_finger.gameObject.SetActive(true);
		}
		else
		{
			mark_finger.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// After 2–4 s, alternates boss patterns every 4.5–6 s while the boss is present: first a
	/// summon of 3 or 4 extra enemies (integer Random.Range excludes 5), then a meteor strike, and
	/// so on.
	/// </summary>
	IEnumerator BossExtraAttack()
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 4f));
		// In the tutorial's first boss, every living character is charged straight to a full
		// ultimate and the finger points at character 0's gauge.
		if (gameMode == 2 && tuto_stage_on == false)
		{
			for (int i = 0; i < chaAllCount; i++)
			{
				if (uiCha[i]._hp > 0)
				{
					ChargeUltimate(i, 1);
				}
			}
			ShowMarkTuto(uiCha[0]._gauge_ultimate.transform);
		}
		int bossPattern = 0;
		while (bossAppear)
		{
			if (bossPattern == 0)
			{
				script_spawn.SummonExtraEnemyS(UnityEngine.Random.Range(3, 5));
			}
			else
			{
				script_spawn.StartMeteoDirect();
			}
			bossPattern = (bossPattern + 1) % 2;
			yield return new WaitForSeconds(UnityEngine.Random.Range(4.5f, 6f));
		}
	}

	public void BossDamage(float _damageRatio)
	{
		gauge_hp_boss.value = _damageRatio;
	}

	public void MagicImpact()
	{

	}

	/// <summary>
	/// Returns the index of the living character on the requested side with the lowest HP, or −1 if
	/// that side has none alive. On equal HP the lower index wins.
	/// </summary>
	public int ShortHPCharacter(bool _isEnemy)
	{
		float minHp = float.MaxValue;
		int minIndex = -1;
		for (int i = 0; i < chaAllCount; i++)
		{
			if (uiCha[i]._isEnemy == _isEnemy)
			{
				if (uiCha[i]._hp <= 0)continue;
				if (uiCha[i]._hp < minHp)
				{
					minHp = uiCha[i]._hp;
					minIndex = i;
				}
			}
		}
		return minIndex;
	}

	public void Heal(int _chaIndex, float _amount)
	{
		uiCha[_chaIndex]._hp += _amount;
		uiCha[_chaIndex]._hp = Mathf.Clamp(uiCha[_chaIndex]._hp, 0, uiCha[_chaIndex]._maxhp);
		SetHPGauge(_chaIndex);
	}

	/// <summary>
	/// _rate is a percentage of max HP. With a max of 1000 and 500 HP, a rate of 20 heals to 700,
	/// clamped to the max.
	/// </summary>
	public void HealRate(int _chaIndex, float _rate)
	{
		uiCha[_chaIndex]._hp += _rate * uiCha[_chaIndex]._maxhp * 0.01f;
		uiCha[_chaIndex]._hp = Mathf.Clamp(uiCha[_chaIndex]._hp, 0, uiCha[_chaIndex]._maxhp);
		SetHPGauge(_chaIndex);
	}
	
	/// <summary>
	/// Applies a hit and returns whether it was lethal. The defence grade chooses the reduction,
	/// the game mode chooses how HP and UI are updated, and a survivor gains ultimate charge.
	/// </summary>
	public bool Damage(float _amount, int _chaIndex, int _defenceGrade, Vector3 _hitPos)
	{
		float damage = _amount;
		int gainRate = 1;
		float newDefence = uiCha[_chaIndex]._defence;
		float per_defence = 0;
		float per_defence2 = 1;
		// Grade 0 scales by e^(−0.005 × defence) and quadruples the charge gain. Grade 1 uses
		// e^(−0.003 × defence) times the PvP rate times 0.3. Grade 2 skips reduction. For example,
		// 200 damage against 100 defence at grade 0 becomes about 121.
		switch (_defenceGrade)
		{
			case 0:
				StartCoroutine(GameManager.Instance.DamageScreenEffect(screen_ef_damage, 0.1f));
				per_defence = -0.005f * newDefence;
				per_defence2 = Mathf.Pow(2.718f, per_defence);
				damage *= per_defence2;
				gainRate = 4;
				break;
			case 1:
				per_defence = -0.003f * newDefence;
				per_defence2 = Mathf.Pow(2.718f, per_defence);
				damage *= per_defence2;
				damage *= PvpManager.Instance.GetPvpDamageRate();
				damage *= 0.3f;
				break;
			case 2:
				break;
		}

		// The blue boost item lowers this multiplier below 1. Every hit deals at least 1 damage.
		damage *= itemBoostDefence;
		damage = Mathf.Max(damage, 1);
		switch (gameMode)
		{
			// In mode 2 HP is left unchanged, but the portrait flash and the other steps below
			// still run.
			case 2:
				break;
			case 13:
				uiCha[_chaIndex]._damage = (int)damage;
				uiCha[_chaIndex]._hp -= damage;
				uiCha[_chaIndex]._hp = Mathf.Clamp(uiCha[_chaIndex]._hp, 0, uiCha[_chaIndex]._maxhp);
				SetHPGauge(_chaIndex);
				// Ticks from Damage_Loop use grade 2 and are not counted as hits for the defense
				// score.
				if (_defenceGrade != 2)
				{
					damageCount++;
				}
				if (uiCha[_chaIndex]._hp <= 0)
				{
					uiCha[_chaIndex]._life = false;
					uiCha[_chaIndex]._hp = 0;
					return true;
				}
				// Mode 13 returns here, skipping combo reset, damage numbers, portrait flash and
				// ultimate charge gain.
				return false;
			default:
				uiCha[_chaIndex]._damage = (int)damage;
				uiCha[_chaIndex]._hp -= damage;
				uiCha[_chaIndex]._hp = Mathf.Clamp(uiCha[_chaIndex]._hp, 0, uiCha[_chaIndex]._maxhp);
				SetHPGauge(_chaIndex);
				break;
		}

		if (!uiCha[_chaIndex]._isEnemy)
		{
			// Any hit on an ally breaks the kill combo.
			comboCount = 0;
			txt_combo.gameObject.SetActive(false);
			if (showDamage)
			{
				string hpMinus = ((int)damage).ToString();
				text_damage[0].Add(hpMinus, Color.red, 0, _hitPos + Vector3.up * 3);
			}
			damageCount++;
			// The star is lost only when the count passes exactly 3, so later hits cannot take
			// further stars this way.
			if (damageCount == 3 && starGrade.gameObject.activeInHierarchy)
			{
				ReduceStarCount(3);
				string msg = string.Format(Localization.Get("conditionType3"), 3);
				StartCoroutine(ShowMsg(msg, "icon_x", 2, -160));
			}
			if (showPortrait)
			{
				StartCoroutine(DamagePortrait_ally(_chaIndex));
			}
		}
		else
		{
			if (showDamage)
			{
				string hpMinus = ((int)damage).ToString();
				text_damage[0].Add(hpMinus, Color.yellow, 0, _hitPos + Vector3.up * 3);
			}
			StartCoroutine(DamagePortrait_enemy(_chaIndex));
		}
		bool dead = false;
		if (uiCha[_chaIndex]._hp <= 0)
		{
			uiCha[_chaIndex]._life = false;
			dead = true;
			uiCha[_chaIndex]._hp = 0;
		}
		else
		{
			// Only survivors gain charge: 0.03 per hit, or 0.12 for grade 0.
			ChargeUltimate(_chaIndex, 0.03f * gainRate);
		}
		return dead;
	}

	IEnumerator DamagePortrait_ally(int _chaIndex)
	{
		uiCha[_chaIndex]._portrait.GetChild(0).GetComponent<UITexture>().color = Color.red;
		yield return new WaitForSeconds(0.11f);
		uiCha[_chaIndex]._portrait.GetChild(0).GetComponent<UITexture>().color = Color.white;
	}

	IEnumerator DamagePortrait_enemy(int _chaIndex)
	{
		uiCha[_chaIndex]._portrait.GetChild(0).GetComponent<UISprite>().color = Color.red;
		yield return new WaitForSeconds(0.11f);
		uiCha[_chaIndex]._portrait.GetChild(0).GetComponent<UISprite>().color = Color.white;
	}
	
	/// <summary>
	/// Sets the HP bar to hp / maxhp. It is skipped for characters whose gauge was never assigned.
	/// </summary>
	void SetHPGauge(int _chaIndex)
	{
		if (uiCha[_chaIndex]._gauge_hp == null)
		{
			return;
		}
		float b = uiCha[_chaIndex]._hp;
		float m = uiCha[_chaIndex]._maxhp;
		float ratio = b / m;
		uiCha[_chaIndex]._gauge_hp.value = ratio;
	}
	public void BurnOut(int _chaIndex)
	{
		if(uiCha[_chaIndex]._gauge_hp != null)uiCha[_chaIndex]._gauge_hp.gameObject.SetActive(false);
	}
	/// <summary>
	/// Hides the portrait and clears the charge. In a headcount battle it dims the last remaining
	/// icon of that side and updates the score, then plays the break effect at the portrait and
	/// resets the ultimate gauge.
	/// </summary>
	public void Dead(int _chaIndex, bool _isEnemy)
	{
		ShowPortrait(false, _chaIndex);
		uiCha[_chaIndex]._skillPoint = 0;
		if (totalBattle)
		{
			if (!_isEnemy)
			{
				Transform alliy = mans.GetChild(0);
				// The count is decremented before indexing, so with 3 allies the icon at index 2
				// is dimmed first.
				allyCount--;
				alliy.GetChild(allyCount).GetComponent<UISprite>().color = new Color(0, 0, 0, 0.5f);
			}
			else
			{
				Transform enemy = mans.GetChild(1);
				enemyCount--;
				enemy.GetChild(enemyCount).GetComponent<UISprite>().color = new Color(0, 0, 0, 0.5f);
			}
			mans.GetChild(2).GetComponent<UILabel>().text = "[c][99aaff]" + allyCount + "[-][/c] : [c][ffaa99]" + enemyCount + "[-][/c]";
		}
		if (uiCha[_chaIndex]._gauge_hp != null)
		{
			uiCha[_chaIndex]._gauge_hp.value = 0;
			pt_break.transform.localPosition = uiCha[_chaIndex]._portrait.localPosition;
			pt_break.Emit();
		}

		UseUltimateSkill(_chaIndex);
	}
	
	/// <summary>
	/// Marks the stage as finished, which stops every timer loop. It scores the last boss in mode
	/// 13 and otherwise hides the top bar. On success it waits for timeScale to return to at least
	/// 0.5 before showing the clear banner.
	/// </summary>
	public IEnumerator FinishStageUI(int _status)
	{
		finishStage = true;
		if (gameMode == 13)
		{
			StartCoroutine(ShowDefenseScore());
		}
		else
		{
			uiRoot.transform.Find("set_top").gameObject.SetActive(false);
		}
		if (_status > 0)
		{
			while (Time.timeScale < 0.5f)
			{
				yield return null;
			}
			set_stageClear.gameObject.SetActive(true);
			set_stageClear.GetComponent<UIPanel>().alpha = 1;
			string clearCell = "set_resultTitle_Eng";
			// Chinese uses its own result-title prefab. Every other language uses the English one.
			if (Localization.language == "Chinese1")
			{
				clearCell = "set_resultTitle_Cn";
			}
			Transform txt_result = GameManager.Instance.ResourcesLoadGUI(set_stageClear.gameObject, "ui/" + clearCell);
			Transform txt = null;
			// Modes 4, 5, 6, 8 and 9 show "Quest Clear", modes 10 and 19 show "Victory", and all
			// others show "Stage Clear".
			switch (gameMode)
			{
				case 4:
				case 5:
				case 6:
				case 8:
				case 9:
					txt = txt_result.Find("Quest Clear");
					break;
				case 10:
				case 19:
					txt = txt_result.Find("Victory");
					break;
				default:
					txt = txt_result.Find("Stage Clear");
					break;
			}
			
			StartCoroutine(GameManager.Instance.TxtAnimation(txt, set_stageClear.GetChild(0).particleEmitter, 5));
			// The clear panel starts fading 3 s after it appears.
			StartCoroutine(UIFadeOut(3, set_stageClear.GetComponent<UIPanel>()));
		}
	}

	void UIEfOn()
	{
		set_stageClear.GetChild(1).particleEmitter.Emit();
		set_stageClear.GetChild(2).particleEmitter.Emit();
	}
	
	IEnumerator UIFadeOut(float _delay, UIPanel _panel)
	{
		yield return new WaitForSeconds(_delay);
		GameManager.Instance.PanelFadeOut(_panel);
	}
	/// <summary>
	/// Only _mapName is used. Its localized title slides in after 1 s.
	/// </summary>
	public void SetStageLV(int _chapter, int _stage, string _mapName)
	{
		mapName = _mapName;
		StartCoroutine(ShowStageTitle(1));
	}
	string mapName = string.Empty;
	IEnumerator ShowStageTitle(float _delay)
	{
		yield return new WaitForSeconds(_delay);
		txt_stage.transform.parent.GetComponent<GUISetTweenPosition>().TweenStart(true, 2);
		txt_stage.text = Localization.Get(mapName);
	}
	/// <summary>
	/// _index is 1-based and passed to playData as 0-based. It has no effect when the star display
	/// is hidden, which is the case outside mode 0.
	/// </summary>
	public void ReduceStarCount(int _index)
	{
		if (!starGrade.gameObject.activeInHierarchy)
		{
			return;
		}
		playData.ReduceStar(_index - 1);
		starGrade.spriteName = "3star_line_" + playData.GetStarCount();
	}
	/// <summary>
	/// Restores stars, the hit count and the timer warning, and puts the first three characters at
	/// 0.9 charge. uiCha must hold at least three entries here.
	/// </summary>
	public void ResetStarCount()
	{
		hurryUp = 0;
		playData.ResetStar();
		damageCount = 0;
		starGrade.spriteName = "3star_line_" + playData.GetStarCount();
		for (int i = 0; i < 3; i++)
		{
			uiCha[i]._skillPoint = 0.9f;
		}
		if (set_countDown != null)
		{
			set_countDown.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// _boostValue is a percentage. 100 coins with a boost of 50 adds 150.
	/// </summary>
	public void SetAddCoin(int _amount, float _boostValue)
	{
		int goldTotal = playData.AddGoldCount((int)(_amount * (1f + _boostValue * 0.01f)));
		txt_coin.text = goldTotal.ToString();
	}

	public void SetAddStone(int _amount, int _type)
	{
		// The stone label is refreshed only when playData accepts the pieces.
		if (playData.AddPieceItem(_type, _amount))
		{
			set_stones.GetChild(_type).GetComponent<UILabel>().text = playData.GetPieceItem(_type).ToString();
		}
	}
	
	private Transform set_chatting;
	/// <summary>
	/// Loads and registers the chat panel on first use, then toggles it open or closed.
	/// </summary>
	public void UIOn_Chatting()
	{
		if (set_chatting == null)
		{
			set_chatting = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_chatting");
			UI_Control.Instance.RegistUI(eGUISetID.Chatting, eTwinUI_Type.Scale, eGUILayer.Main1, set_chatting, set_chatting.GetChild(0), "OnStartUI", "OnCloseUI");
		}
		if (UI_Control.Instance.IsOpenUI(eGUISetID.Chatting))
		{
			UI_Control.Instance.CloseUI(eGUISetID.Chatting);
		}
		else
		{
			UI_Control.Instance.StartUI(eGUISetID.Chatting);
		}
	}

	private bool showDamage;
	public void ShowDamageTxt(bool _on)
	{
		showDamage = _on;
	}

	private UIProgressBar gauge_npc;
	int npcMaxHp;//최대치
	int npcHp;
	/// <summary>
	/// Shows the number only when damage text is enabled. Criticals use the second HUDText in
	/// white, 4 units up, and normal hits use yellow, 3 units up.
	/// </summary>
	public void HitOn(int _chaIndex, int _damage, Vector3 _hitPos, bool _critical)
	{
		if (showDamage)
		{
			string hp = _damage.ToString();
			if (_critical)
			{
				text_damage[1].Add(hp, Color.white, 0, _hitPos + Vector3.up * 4);
			}
			else
			{
				text_damage[0].Add(hp, Color.yellow, 0, _hitPos + Vector3.up * 3);
			}
		}
	}

	/// <summary>
	/// Auto-ultimate is offered only from VIP level 3. Below that the toggle is hidden and the
	/// saved preference is forced off.
	/// </summary>
	void JudgeAutoSkill()
	{
		if (GuildManager.Instance.GetVIPLevel() >= 3)
		{
			set_autoskill.gameObject.SetActive(true);
			autoSkillOn = PlayerPrefs.GetInt("autoSkill") > 0;
			SetAutoSkillColor();
		}
		else
		{
			set_autoskill.gameObject.SetActive(false);
			PlayerPrefs.SetInt("autoSkill", 0);
			autoSkillOn = false;
		}
	}
	/// <summary>
	/// Must run before the stage starts, since Damage, StageStart, BossAppear and others branch on
	/// gameMode. Mode 10 only starts PvpTimeFlow and leaves ultimateButtonEnable unchanged. Mode 2
	/// turns off portraits and hides chat.
	/// </summary>
	public void SetGameMode(int _gameMode)
	{
		gameMode = _gameMode;
		switch (gameMode)
		{
			case 0:
				ultimateButtonEnable = true;
				starGrade.gameObject.SetActive(true);
				StartCoroutine(ShowBoostItem());
				JudgeAutoSkill();
				break;
			case 6:
				ultimateButtonEnable = true;
				ShowNpc(3, "UI/gauge_escort", uiRoot.transform.Find("set_top").gameObject);
				JudgeAutoSkill();
				break;
			case 7:
				ultimateButtonEnable = false;
				ShowNpc(20, "UI/gauge_transport", uiRoot);
				break;
			case 10://점령전 에출력
				StartCoroutine(PvpTimeFlow());
				break;
			case 13://수비
				set_stones.gameObject.SetActive(true);
				ultimateButtonEnable = true;
				StartCoroutine(DefenseTimeCount());
				txt_combo.transform.GetChild(1).GetComponent<UILabel>().text = "score";
				playData.SetScore(0);
				JudgeAutoSkill();
				break;
			default:
				ultimateButtonEnable = true;
				JudgeAutoSkill();
				break;
			case 2:
				showPortrait = false;
				ultimateButtonEnable = true;
				uiRoot.transform.Find("set_topRight/bt_chat").gameObject.SetActive(false);
				chat_mini.collider.enabled = false;
				chat_mini.transform.GetChild(0).gameObject.SetActive(false);
				break;
		}
	}
	
	/// <summary>
	/// Raises the PvP damage rate by 0.1 every 10 s, eight times, so the last change comes 80 s
	/// after the mode is set.
	/// </summary>
	IEnumerator PvpTimeFlow()
	{
		for (int i = 0; i < 8; i++)
		{
			yield return new WaitForSeconds(10);
			PvpManager.Instance.ChangePvpDamageRate(0.1f);
		}
	}

	/// <summary>
	/// After 0.5 s, applies each selected boost item the player owns and shows its icon in turn,
	/// 0.5 s apart. It then sends one reward request listing the used items and hides the row after
	/// 1.5 s.
	/// </summary>
	IEnumerator ShowBoostItem()
	{
		yield return new WaitForSeconds(0.5f);
		set_boostItem.gameObject.SetActive(true);
		Transform ef = set_boostItem.GetChild(4);
		int count = 0;
		CUserRewardPacket rewardPacket = new CUserRewardPacket();
		rewardPacket.reqType = 41;
		rewardPacket.isSave = true;
		rewardPacket.showUI = false;
		for (int i = 0; i < 4; i++)
		{
			 if (StageManager.Instance.GetBoostItem(i))
			 {
				 int itemCode = AssetManager.Instance.ItemList.FindTypeAndIndex(30, i + 1)._code;
				 int itemCount = GuildItemManager.Instance.GetItemCodeCount(itemCode);
				 if (itemCount > 0)
				 {
					 if (BoostItemAbility(i))
					 {
						 set_boostItem.GetChild(i).gameObject.SetActive(true);
						 // Icons are laid out 100 apart and the row is shifted by −50 per extra
						 // icon to stay centred. With two items the icons sit at 0 and 100 and the
						 // row at −50.
						 set_boostItem.GetChild(i).localPosition = Vector3.right * count * 100;
						 ef.localPosition = set_boostItem.GetChild(i).localPosition;
						 ef.gameObject.SetActive(true);
						 count++;
						 set_boostItem.localPosition = new Vector3((count - 1) * -50, 400);
						 // Each applied item is recorded with a count of −1. The request is sent
						 // only if at least one item was applied.
						 rewardPacket.AddReward(20, itemCode, -1, 0, string.Empty);
						 yield return new WaitForSeconds(0.5f);
					 }
				 }
				 else
				 {
					 set_boostItem.GetChild(i).gameObject.SetActive(false);
				 }
			 }
			 else
			 {
				 set_boostItem.GetChild(i).gameObject.SetActive(false);
			 }
		}
		if (count > 0)
		{
			RewardManager.Instance.Create(rewardPacket, null, null);
		}
		yield return new WaitForSeconds(1.5f);
		set_boostItem.gameObject.SetActive(false);
	}

	/// <summary>
	/// Slot 0 boosts attack, slot 1 multiplies incoming damage by 0.6 × the boost factor, slot 2
	/// sets gold gain to 1.5, and slot 3 adds 20 × the factor seconds to the stage timer.
	/// </summary>
	bool BoostItemAbility(int _index)
	{
		switch (_index)
		{
			case 0://빨강
				script_cha.ItemBoostAttack();
				break;
			case 1://파랑
				itemBoostDefence = 0.6f * script_cha.GetItemBoostFactor();
				break;
			case 2://초록
				script_spawn.SetBoostGoldValue(1.5f);
				break;
			case 3:
				maxStageTime += 20 * script_cha.GetItemBoostFactor();
				stageTime = maxStageTime;
				break;
		}
		return true;
	}

	/// <summary>
	/// Loads an NPC HP gauge under _parent and fills it. The escort uses 3 HP and the transport
	/// uses 20.
	/// </summary>
	void ShowNpc(int _maxHp, string _resName, GameObject _parent)
	{
		npcMaxHp = _maxHp;
		npcHp = npcMaxHp;
		gauge_npc = GameManager.Instance.ResourcesLoadGUI(_parent, _resName).GetComponent<UIProgressBar>();
	}
	/// <summary>
	/// Each hit removes exactly 1 HP. With 20 HP, five hits leave the gauge at 0.75. The hit that
	/// empties it triggers NpcDead and returns true.
	/// </summary>
	public bool HitNpc()
	{
		npcHp--;
		gauge_npc.value = (float)npcHp / npcMaxHp;
		script_cha.VibrationPos(Vector3.up * 0.1f, false);
		if (npcHp <= 0)
		{
			script_cha.NpcDead();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Adds each character's passive charge rate every 0.5 s for the rest of the scene.
	/// </summary>
	IEnumerator ChargeUltimateLoop()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.5f);
			for (int i = 0; i < uiCha.Count; i++)
			{
				ChargeUltimate(i, (float)uiCha[i]._ultimateRate);
			}
		}
	}

	public void ShowFinger()
	{
		
	}

	/// <summary>
	/// Adds charge only while it is below 1, so a full gauge does not keep growing. The step that
	/// crosses 1 may overshoot (0.99 + 0.03 = 1.02). That step switches the icon to its ready state
	/// and tells script_cha the ultimate is ready.
	/// </summary>
	public void ChargeUltimate(int _chaIndex, float _point)
	{
	 if (uiCha[_chaIndex]._skillPoint < 1)
		{
			uiCha[_chaIndex]._skillPoint += _point;
			if (uiCha[_chaIndex]._skillPoint >= 1)//충전완료
			{
				Transform icon = uiCha[_chaIndex]._gauge_ultimate != null ? uiCha[_chaIndex]._gauge_ultimate.transform : null;
				if (icon != null)
				{
					icon.GetChild(0).gameObject.SetActive(true);
					icon.GetChild(1).gameObject.SetActive(false);
				}
				script_cha.UltimateSkillReady(true, _chaIndex);
				// The first full charge in the tutorial shows an overlay with a line from
				// character 0's portrait column to the overlay.
				if (gameMode == 2 && tuto_stage_on == false)
				{
					tuto_stage_on = true;
					TutorialAddOn("tutosub14");
					tutorialEtcBase.Find("line").GetComponent<LineRenderer>().SetPosition(0, uiCha[0]._portrait.parent.localPosition + Vector3.up * -120);
					tutorialEtcBase.Find("line").GetComponent<LineRenderer>().SetPosition(1, tutorialEtcBase.GetChild(0).localPosition);
				}
			}
			else if (uiCha[_chaIndex]._gauge_ultimate != null)
			{
				uiCha[_chaIndex]._gauge_ultimate.fillAmount = uiCha[_chaIndex]._skillPoint;
			}
		}
	}
	/// <summary>
	/// Empties the charge and returns the icon to its charging state. The tutorial overlay is
	/// cleared only if a gauge exists.
	/// </summary>
	public void UseUltimateSkill(int _chaIndex)
	{
		uiCha[_chaIndex]._skillPoint = 0;
		if (uiCha[_chaIndex]._gauge_ultimate != null)
		{
			uiCha[_chaIndex]._gauge_ultimate.fillAmount = 0;
			uiCha[_chaIndex]._gauge_ultimate.transform.GetChild(0).gameObject.SetActive(false);
			uiCha[_chaIndex]._gauge_ultimate.transform.GetChild(1).gameObject.SetActive(true);
			TutorialAddOff();
		}
	}

	public void ShowPortrait(bool _on, int _chaIndex)
	{
		if(uiCha[_chaIndex]._portrait != null)uiCha[_chaIndex]._portrait.gameObject.SetActive(_on);
	}

	/// <summary>
	/// Shows a bar following _target that fills from 0 to 1 over _delay seconds of scaled time. It
	/// stops early if the character dies and hides the bar either way.
	/// </summary>
	public IEnumerator EvadeGaugeOn(int _chaIndex, float _delay, Transform _target)
	{
		float curDelay = _delay;
		UIFollowTarget gauge_evade = set_gaugeEvade.GetChild(_chaIndex).GetComponent<UIFollowTarget>();
		gauge_evade.target = _target;
		gauge_evade.extraPos = Vector3.up * 7;
		gauge_evade.gameObject.SetActive(true);
		UIProgressBar gauge = gauge_evade.transform.GetChild(0).GetComponent<UIProgressBar>();
		while (curDelay > 0)
		{
			curDelay -= Time.deltaTime;
			float rate = curDelay / _delay;
			gauge.value = 1 - rate;
			if (uiCha[_chaIndex]._life == false)
			{
				break;
			}
			yield return null;
		}
		gauge_evade.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Enlarges the whole speech group to 1.4, which affects every bubble, and widens this bubble
	/// before showing localized text. Enemies are ignored.
	/// </summary>
	public void SpeechOnLoudly(int _chaIndex, string _txt)
	{
		if (uiCha[_chaIndex]._isEnemy)
		{
			return;
		}
		set_speech.localScale = Vector3.one * 1.4f;
		set_speech.GetChild(_chaIndex).GetComponent<UIFollowTarget>().extraPos = Vector3.up * 4;
		Transform context = set_speech.GetChild(_chaIndex).GetChild(0);
		context.GetComponent<UILabel>().width = 280;
		context.GetComponent<UILabel>().text = Localization.Get(_txt);
		context.GetChild(0).GetComponent<UISprite>().width = 300;
		set_speech.GetChild(_chaIndex).GetComponent<GUISetTweenScale>().TweenStart(true, 1.2f);
	}

	void SpeechOff(int _chaIndex)
	{
		Transform context = set_speech.GetChild(_chaIndex);
		context.GetComponent<GUISetTweenScale>().TweenStart(false, 0);
	}
	
	/// <summary>
	/// Shows the localized ability name in the ally's bubble. Skipped for enemies and in mode 2.
	/// </summary>
	public void SkillTxtOn(int _chaIndex, eAbilityType _ability)
	{
		if (uiCha[_chaIndex]._isEnemy || gameMode == 2)
		{
			return;
		}
		set_speech.GetChild(_chaIndex).GetChild(0).GetComponent<UILabel>().text = Localization.Get("name_" + _ability.ToString());
		set_speech.GetChild(_chaIndex).GetComponent<GUISetTweenScale>().TweenStart(true, 0.8f);
	}

	public void SpeechOn(int _chaIndex, string _txt)
	{
		if (uiCha[_chaIndex]._isEnemy)
		{
			return;
		}
		set_speech.GetChild(_chaIndex).GetChild(0).GetComponent<UILabel>().text = Localization.Get(_txt);
		set_speech.GetChild(_chaIndex).GetComponent<GUISetTweenScale>().TweenStart(true, 0.8f);
	}

	public void KillTxtOn()
	{
	}

	
	int comboCount = 0;
	public Animation txt_combo;
	/// <summary>
	/// Counts kills into the combo label and restarts its animation. Mode 13 is skipped because
	/// that label shows the score there. The first kind-2 kill during tutorial step 3 starts the
	/// gold tutorial.
	/// </summary>
	public void KillCount(int _enemyKind)
	{
		if (gameMode == 13)
		{
			return;
		}
		comboCount++;
		txt_combo.gameObject.SetActive(true);
		txt_combo.Stop();
		txt_combo.Play();
		txt_combo.transform.GetChild(0).GetComponent<UILabel>().text = comboCount.ToString();
		if (tutorialIndex == 3 && _enemyKind == 2 && tuto_stage_on == false)
		{
			tuto_stage_on = true;
			StartCoroutine(GoldTuto());
		}
	}

	/// <summary>
	/// Nearly freezes time and blocks control for 2.2 real seconds. realtimeSinceStartup is used
	/// because scaled time barely advances at timeScale 0.001.
	/// </summary>
	IEnumerator GoldTuto()
	{
		yield return new WaitForSeconds(1.5f);
		float startTime = Time.realtimeSinceStartup;
		Time.timeScale = 0.001f;
		TutorialAddOn("tutosub12");
		Transform line = tutorialEtcBase.Find("line");
		line.parent = tutorialEtcBase.parent;
		GameObject gold = GameObject.Find("itemGold");
		if (gold != null)
		{
			// Viewport coordinates run 0–1, so subtracting 0.5 and multiplying by the screen size
			// gives an offset from the screen centre. The overlay is placed 200 below that point.
			Vector3 lockPos = Camera.main.WorldToViewportPoint(gold.transform.position);
			lockPos.x -= 0.5f;
			lockPos.y -= 0.5f;
			lockPos.x = lockPos.x * GameManager.Instance.screenWidth;
			lockPos.y = lockPos.y * GameManager.Instance.screenHeight;
			tutorialEtcBase.localPosition = lockPos + Vector3.up * -200;
			line.GetComponent<LineRenderer>().SetPosition(0, lockPos);
			line.GetComponent<LineRenderer>().SetPosition(1, tutorialEtcBase.localPosition);
		}
		script_cha.SetControlEnable(false);
		while (Time.realtimeSinceStartup - startTime < 2.2f)
		{
			yield return null;
		}
		Time.timeScale = 1;
		script_cha.SetControlEnable(true);
		Destroy(line.gameObject);
		TutorialAddOff();
	}

	bool autoSkillOn;
	/// <summary>
	/// Flips auto-ultimate and saves it to PlayerPrefs, so the choice carries over to later stages.
	/// </summary>
	public void SetAutoSkill()
	{
		autoSkillOn = !autoSkillOn;
		PlayerPrefs.SetInt("autoSkill", autoSkillOn ? 1 : 0);
		SetAutoSkillColor();
	}
	
	void SetAutoSkillColor()
	{
		if (autoSkillOn)
		{
			set_autoskill.GetChild(0).GetChild(0).GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
			StartCoroutine(ShowMsg(Localization.Get("Auto Ultimate On"), string.Empty, 1.3f, -160));
		}
		else
		{
			set_autoskill.GetChild(0).GetChild(0).GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 0.3f);
			StartCoroutine(ShowMsg(Localization.Get("Auto Ultimate Off"), string.Empty, 1.3f, -160));
		}
	}
	
	public bool GetAutoSkill()
	{
		return autoSkillOn;
	}

	public void GetItem()
	{
	}
	
	bool keyDown = false;
	public Transform set_gaugeEvade;
	public void KeyDown(bool _on)
	{
		keyDown = _on;
		if (keyDown == false && feverPoint == 1)
		{
			FeverModeOff();
		}
		else
		{
			FeverModeOff();
		}
	}
	Transform set_option;

	/// <summary>
	/// Shows the glow and a cyan fill for 3 s, then FeverModeOff restores yellow and empties the
	/// gauge.
	/// </summary>
	IEnumerator FeverModeOn()
	{
		gauge_fever.transform.Find("ef_glow").gameObject.SetActive(true);
		gauge_fever.foregroundWidget.color = Color.cyan;
		yield return new WaitForSeconds(3);
		FeverModeOff();
	}
	
	void FeverModeOff()
	{
		feverPoint = 0;
		gauge_fever.value = 0;
		gauge_fever.transform.Find("ef_glow").gameObject.SetActive(false);
		gauge_fever.foregroundWidget.color = Color.yellow;
	}
	
	
	/// <summary>
	/// Loads and registers the option panel on first use, then opens it through UI_Control.
	/// </summary>
	public void UIOn_Option()
	{
		if (script_cha.IsFinishStage() || stopTime || gameMode == 2 || UI_Control.Instance.IsOpenUI(eGUISetID.Chatting))
		{
			return;
		}
		if (set_option == null)
		{
			set_option = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_option");
			UI_Control.Instance.RegistUI(eGUISetID.OptionInfo, eTwinUI_Type.Active, eGUILayer.Main1, set_option, set_option, "OnStartOptionUI", "OnCloseOptionUI");
		}
		UI_Control.Instance.StartUI(eGUISetID.OptionInfo);
	}

	/// <summary>
	/// Counts stageTime down once per second and fills the distance bar as time passes. Paused
	/// seconds are skipped, and TimeOver fires only when the time actually runs out.
	/// </summary>
	IEnumerator StartDistanceRun()
	{
		float timeSpan = 1f;
		gauge_distance.gameObject.SetActive(true);
		while (stageTime > 0)
		{
			yield return new WaitForSeconds(timeSpan);
			if (stopTime)continue;
			if (finishStage)yield break;
			stageTime -= timeSpan;
			gauge_distance.value = 1f - (stageTime / maxStageTime);
		}
		script_spawn.TimeOver();
	}
	public void PlusTime(float _amount)
	{
		stageTime += _amount;
	}
	/// <summary>
	/// Shows the clock, waits 2 s, then counts down once per second. Under 20 s the first time it
	/// costs a star, and under 10 s it pulses the label.
	/// </summary>
	IEnumerator StartPlayTime()
	{
		gauge_time.gameObject.SetActive(true);
		UILabel num_countDown = gauge_time.transform.Find("num_countDown").GetComponent<UILabel>(); ;
		float timeSpan = 1f;
		num_countDown.text = HiStdUtil.TimeFormatedString((int)stageTime);
		yield return new WaitForSeconds(2);
		while (stageTime > 0)
		{
			yield return new WaitForSeconds(timeSpan);
			if (stopTime)continue;
			if (finishStage)yield break;
			stageTime -= timeSpan;
			if (stageTime < 10)
			{
				// The red styling is applied only when the warning state is already 1.
				if (hurryUp == 1)
				{
					hurryUp = 2;
					gauge_time.foregroundWidget.color = Color.red;
					gauge_time.transform.Find("ef_glow").gameObject.SetActive(true);
					num_countDown.fontSize = 38;
					num_countDown.color = Color.red;
					num_countDown.transform.localPosition = new Vector3(296, -40, 0);
				}
				num_countDown.animation.Play();
			}
			else if (stageTime < 20 && hurryUp == 0)
			{
				hurryUp = 1;
				if (starGrade.gameObject.activeInHierarchy)
				{
					ReduceStarCount(2);
					string msg = string.Format(Localization.Get("conditionType2"), 80);
					StartCoroutine(ShowMsg(msg, "icon_x", 2, -160));
				}
			}
			
			num_countDown.text = HiStdUtil.TimeFormatedString((int)stageTime);
			gauge_time.value = stageTime / maxStageTime;
		}
		script_spawn.TimeOver();
	}
	bool revive;
	/// <summary>
	/// A continue is offered at most once per stage, needs at least 5 cash and more than 2 s left
	/// on the timer. Returns true once the countdown has started.
	/// </summary>
	public bool CheckRevive()
	{
		int cash = GuildManager.Instance.GetCash();
		if (!revive && cash >= 5 && stageTime > 2)
		{
			StartCoroutine(CountDown());
			return true;
		}
		return false;
	}
	public void ReviveComplete()
	{
		revive = true;
	}
	Transform set_countDown;
	/// <summary>
	/// Shows the continue dialog and pauses stage timers. Yes revives through script_cha and No
	/// fails the stage. The label counts 9 down to 0 one second apart, and the stage fails at the
	/// end only if there was no revive and the dialog is still showing.
	/// </summary>
	public IEnumerator CountDown()
	{
		int count = 10;
		set_countDown = GameManager.Instance.ResourcesLoadGUI(uiRoot, "UI/set_continue");
		set_countDown.gameObject.SetActive(true);
		set_countDown.GetChild(1).GetComponent<UILabel>().text = 5.ToString();
		set_countDown.GetChild(2).GetComponent<UILabel>().text = GuildManager.Instance.GetCash().ToString();
		TimeStop(true);
		EventDelegate.Add(set_countDown.Find("bt_Yes").GetComponent<UIButton>().onClick, script_cha.Revive);
		EventDelegate.Add(set_countDown.Find("bt_No").GetComponent<UIButton>().onClick, CountDown_No);
		while (count > 0)
		{
			count--;
			set_countDown.GetChild(0).GetComponent<UILabel>().text = count.ToString();
			if (!revive)
			{
				yield return new WaitForSeconds(1);
			}
			else
			{
				yield break;
			}
		}
		if (!revive && set_countDown.gameObject.activeSelf)
		{
			script_cha.StageFailDirect();
		}
	}
	public void CountDown_No()
	{
		if (set_countDown != null)
		{
			set_countDown.gameObject.SetActive(false);
		}
		script_cha.StageFailDirect();
	}

	/// <summary>
	/// Escape opens the option panel when no UI is open, and otherwise closes every open UI. Input
	/// is ignored once the stage has finished.
	/// </summary>
	void LateUpdate()
	{
		if (finishStage)
		{
			return;
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (UI_Control.Instance.GetOpenUICount() == 0)
			{
				UIOn_Option();
			}
			else
			{
				UI_Control.Instance.CloseAllUI();
			}
		}
	}
}
