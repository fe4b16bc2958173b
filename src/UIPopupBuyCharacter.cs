/*
 * Shows a popup for picking one of twelve knight jobs, previewing the job as a temporary 3D knight
 * and buying it with gold or cash. Awake builds the twelve buttons. OnStartUI and each button
 * click call LoadSummonKnight, which swaps the preview knight and then has RefreshUI fill in text,
 * skills and price. RefreshUI and the purchase path both set the price through CheckUnLock on the
 * previewed asset's unlock type and value. ClickedYes leads to BuyKnight, which hands a reward
 * packet to RewardManager; its callback BuyKnight_CB turns the preview into an owned knight and
 * closes the popup.
 */
using GameAsset;
using System;
using UnityEngine;
using TalvoLio;
using EvvafenStd;

public class UIPopupBuyCharacter : MonoBehaviour
{
	private Transform myTransform;

	public GameObject scrollView;

	public GameObject bt_knightItem;

	/// <summary>
	/// One entry per job: index i holds the button for job type i + 1, so jobs run from 1 to 12.
	/// </summary>
	private Transform[] knightList = new Transform[12];

	/// <summary>
	/// Highlighted job type from 1 to 12, compared against the list index plus one.
	/// </summary>
	private short selectedJobType = 1;

	/// <summary>
	/// Skill slot shown in the detail panel, from 0 to 3; the starting value 3 is the ability slot,
	/// so the ability appears first.
	/// </summary>
	private int skillIndex = 3;

	private UI_House script_UI_House;

	private Cha_Control_House script_HouseControl;

	/// <summary>
	/// Preview knight made by LoadSummonKnight; null when nothing is previewed, which ClickedYes
	/// and Update check before using it.
	/// </summary>
	private KnightPlayer m_pTempPlayer;

	/// <summary>
	/// Job whose asset was last found; it drives resource names and the preview texture and stays
	/// as it was when the lookup fails.
	/// </summary>
	private short curJob;

	/// <summary>
	/// Animator of the preview body; Update does nothing until it is set.
	/// </summary>
	private Animator anim;

	/// <summary>
	/// True while a drag that began above the bottom band is in progress.
	/// </summary>
	private bool keydown;

	/// <summary>
	/// Preview yaw in degrees when the drag began.
	/// </summary>
	private float dx_og;

	private float mouseStartPosX;

	private void Awake()
	{
		this.myTransform = base.transform;
		this.script_UI_House = GameObject.FindWithTag("ui").GetComponent<UI_House>();
		this.script_HouseControl = GameObject.FindWithTag("Player").GetComponent<Cha_Control_House>();
		for (int i = 0; i < 12; i++)
		{
			this.knightList[i] = NGUITools.AddChild(this.scrollView, this.bt_knightItem).transform;
			// Buttons sit 94 units apart starting at -320, so job 1 is at -320 and job 12 is at
			// 714.
			this.knightList[i].localPosition = Vector3.right * (float)(i * 94 - 320);
			this.knightList[i].GetChild(0).GetComponent<UISprite>().spriteName = "img_renderKnight" + (i + 1);
			// All buttons share one handler, which finds the clicked button through
			// UIButton.current.
			EventDelegate.Add(this.knightList[i].GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.OnClick_newCharacter));
		}
	}

	private void Start()
	{
		Debug.Log("UIPopupBuyCharacterScript --- Start");
		// Clip width is the screen width less 40, height is fixed at 340; the scroll view is then
		// reset so its content fits the new region.
		this.scrollView.GetComponent<UIPanel>().baseClipRegion = new Vector4(0f, 0f, (float)(GameManager.Instance.screenWidth - 40), 340f);
		this.scrollView.GetComponent<UIScrollView>().ResetPosition();
		this.scrollView.GetComponent<UIScrollView>().UpdatePosition();
	}

	public void StartUI()
	{
		Singleton<UI_Control>.Instance.StartUI(eGUISetID.set_buyCha);
	}

	public void CloseUI()
	{
		Singleton<UI_Control>.Instance.CloseUI(eGUISetID.set_buyCha);
	}

	/// <summary>
	/// Destroys the preview body if there is one and clears the reference, so a new preview can be
	/// made without a stale one left behind.
	/// </summary>
	private void DeleteSummonKnight()
	{
		if (this.m_pTempPlayer != null)
		{
			if (this.m_pTempPlayer.body != null)
			{
				this.m_pTempPlayer.body.gameObject.name = "char_remove";
				UnityEngine.Object.Destroy(this.m_pTempPlayer.body.gameObject);
			}
			this.m_pTempPlayer = null;
		}
	}

	/// <summary>
	/// Matches the clicked button by transform against knightList, loads that job's preview and
	/// dims every other sprite.
	/// </summary>
	private void OnClick_newCharacter()
	{
		for (int i = 0; i < 12; i++)
		{
			if (UIButton.current.transform == this.knightList[i])
			{
				this.selectedJobType = (short)(i + 1);
				this.LoadSummonKnight((int)this.selectedJobType);
				// Runs after LoadSummonKnight has greyed out jobs that are not owned, so the
				// selected sprite shows in colour even when locked.
				this.knightList[i].GetChild(0).GetComponent<UISprite>().Bright(true);
				this.knightList[i].GetChild(0).GetComponent<UISprite>().GrayScale(false);
			}
			else
			{
				this.knightList[i].GetChild(0).GetComponent<UISprite>().Bright(false);
			}
		}
	}

	/// <summary>
	/// Owned jobs get the level-up icon and full colour, the rest get the lock icon and greyscale,
	/// and only the selected job's marker child is active. The old preview is then replaced with
	/// one for _jobType and the panel is refreshed.
	/// </summary>
	private void LoadSummonKnight(int _jobType)
	{
		for (int i = 0; i < 12; i++)
		{
			short num = (short)(i + 1);
			bool flag = Singleton<KnightManager>.Instance.IsExistJob(num);
			Transform child = this.knightList[i].GetChild(0);
			if (flag)
			{
				child.Find("icon_check").GetComponent<UISprite>().spriteName = "bt_levelup";
				child.GetComponent<UISprite>().GrayScale(false);
			}
			else
			{
				child.Find("icon_check").GetComponent<UISprite>().spriteName = "icon_lock1";
				child.GetComponent<UISprite>().GrayScale(true);
			}
			if (num == this.selectedJobType)
			{
				child.GetChild(0).gameObject.SetActive(true);
			}
			else
			{
				child.GetChild(0).gameObject.SetActive(false);
			}
		}
		// The old preview must go before m_pTempPlayer is overwritten below.
		this.DeleteSummonKnight();
		// Fallback code used when the job is 0 or has no asset; curJob then keeps its old value.
		int num2 = 30001001;
		if (_jobType != 0)
		{
			AssetKnightData assetKnightData = Singleton<AssetManager>.Instance.KnightList.FindJob((short)_jobType);
			if (assetKnightData != null)
			{
				num2 = assetKnightData._code;
				this.curJob = (short)_jobType;
			}
			else
			{
				Debug.LogError("[ErrorLog] null pointer pAsset. knightJobType:" + _jobType);
			}
		}
		else
		{
			Debug.LogError("[ErrorLog] LoadSetSummonKnight. invalid knightJobType!!");
		}
		long serverno = -1L;
		this.m_pTempPlayer = Singleton<KnightManager>.Instance.GetCreateTempPlayer(0, num2, serverno, false);
		this.m_pTempPlayer.SetDefaultKnight(5, 49);
		this.script_HouseControl.LoadKnight(-1, this.m_pTempPlayer, false, false, Vector3.up * 50f, 0);
		Transform body = this.m_pTempPlayer.body;
		// Each load turns the preview to one of two random yaws, -20 or 50 degrees.
		if (UnityEngine.Random.Range(0, 2) == 0)
		{
			body.localRotation = Quaternion.Euler(0f, -20f, 0f);
		}
		else
		{
			body.localRotation = Quaternion.Euler(0f, 50f, 0f);
		}
		this.anim = body.GetComponent<Animator>();
		// The preview takes temp slot 0 and slots 1 and 2 are cleared, so only this knight is held
		// as a temporary knight.
		Singleton<KnightManager>.Instance.SetTempKnightPlayer(0, this.m_pTempPlayer);
		Singleton<KnightManager>.Instance.SetTempKnightPlayer(1, null);
		Singleton<KnightManager>.Instance.SetTempKnightPlayer(2, null);
		this.RefreshUI();
	}

	public void ShowHistory()
	{
		Transform transform = this.myTransform.Find("set_info/txt_story");
		if (!transform.gameObject.activeInHierarchy)
		{
			string text = Singleton<AssetManager>.Instance.KnightList.FindResName(this.curJob);
			transform.gameObject.SetActive(true);
			transform.GetChild(0).GetComponent<UILabel>().text = Localization.Get("story_" + text);
		}
		else
		{
			transform.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Fills the detail panel from the preview's asset data and shows the buy set when the job is
	/// not owned, the possessed set when it is. In the buy set, child 0 is the cost button, child 1
	/// the unlock-condition text and child 2 the package notice.
	/// </summary>
	private void RefreshUI()
	{
		string text = Singleton<AssetManager>.Instance.KnightList.FindResName(this.curJob);
		Transform transform = this.myTransform.Find("set_buy");
		Transform transform2 = this.myTransform.Find("set_posess");
		Transform transform3 = this.myTransform.Find("set_info");
		Transform child = transform.GetChild(0);
		Transform child2 = transform.GetChild(2);
		Transform child3 = transform.GetChild(1);
		Transform transform4 = transform3.Find("txt_attribute");
		transform4.GetChild(0).GetComponent<UISprite>().spriteName = "attribute" + this.m_pTempPlayer.assetData._attribute;
		transform4.GetComponent<UILabel>().text = Localization.Get("attribute" + this.m_pTempPlayer.assetData._attribute);
		transform3.Find("txt_title").GetComponent<UILabel>().text = Localization.Get(text);
		transform3.Find("txt_info1").GetComponent<UILabel>().text = Localization.Get("shout_" + text);
		transform3.Find("txt_info2").GetComponent<UILabel>().text = Localization.Get("weapon_" + text);
		transform3.Find("txt_story").gameObject.SetActive(false);
		// Loaded by job number; the four skill previews share this one image, and SetInfo shows a
		// quarter of it.
		Texture mainTexture = Resources.Load("tutorialImg/skillPreview_" + this.curJob) as Texture;
		transform3.Find("preview").GetComponent<UITexture>().mainTexture = mainTexture;
		bool flag = Singleton<KnightManager>.Instance.IsExistJob(this.selectedJobType);
		transform.gameObject.SetActive(!flag);
		transform2.gameObject.SetActive(flag);
		this.RefreshSkillInfo();
		Transform transform5 = this.myTransform.Find("set_info/set_skill");
		for (int i = 0; i < 4; i++)
		{
			Transform child4 = transform5.GetChild(i);
			child4.GetChild(0).GetComponent<UISprite>().spriteName = "skill_" + text + (i + 1);
			// Gold marks the current skill slot and blue the rest, the same colours SetInfo uses.
			if (this.skillIndex == i)
			{
				child4.GetChild(1).GetComponent<UISprite>().color = new Color(1f, 0.8f, 0f);
			}
			else
			{
				child4.GetChild(1).GetComponent<UISprite>().color = new Color(0.1f, 0.3f, 0.5f);
			}
		}
		int buyCashCost = this.m_pTempPlayer.assetData._buyCashCost;
		int buyGoldCost = this.m_pTempPlayer.assetData._buyGoldCost;
		int unLockType = this.m_pTempPlayer.assetData._unLockType;
		int unLockValue = this.m_pTempPlayer.assetData._unLockValue;
		// Unlock types of 0 or more show a condition text and the cost button; -1 shows the
		// package notice and hides the cost button.
		if (unLockType >= 0)
		{
			string format = Localization.Get("unlock_cha_Condition" + unLockType);
			child3.GetChild(0).GetComponent<UILabel>().text = string.Format(format, unLockValue) + "\n[c][888888]" + Localization.Get("info_chaUnlock") + "[/c][-]";
			child.gameObject.SetActive(true);
			child2.gameObject.SetActive(false);
		}
		else
		{
			child3.GetChild(0).GetComponent<UILabel>().text = Localization.Get("package_cha");
			child.gameObject.SetActive(false);
			child2.gameObject.SetActive(true);
		}
		// A met condition means a gold price with the condition hidden; otherwise the cash price
		// and condition are shown. For type -1 CheckUnLock is false, so the cash price goes onto
		// the hidden button.
		if (this.CheckUnLock(unLockType, unLockValue))
		{
			child.Find("txt_cost").GetComponent<UILabel>().text = buyGoldCost.ToString();
			child.Find("icon_cost").GetComponent<UISprite>().spriteName = "icon_coin";
			child3.gameObject.SetActive(false);
		}
		else
		{
			child.Find("txt_cost").GetComponent<UILabel>().text = buyCashCost.ToString();
			child.Find("icon_cost").GetComponent<UISprite>().spriteName = "icon_soul";
			child3.gameObject.SetActive(true);
		}
		// In tutorial step 1 the step completes once three or more knights are owned; otherwise
		// the pointer marks the cost button when job 2 is selected, or job 2's list button so the
		// player goes there.
		if (GameManager.Instance.GetTutorialIndex() == 1)
		{
			if (Singleton<KnightManager>.Instance.GetCount() >= 3)
			{
				GameManager.Instance.CompleteTutorialIndex();
			}
			else if (this.selectedJobType == 2)
			{
				this.script_UI_House.Mark_Tutorial(true, child, Vector3.zero);
			}
			else
			{
				this.script_UI_House.Mark_Tutorial(true, this.knightList[1], Vector3.zero);
			}
		}
	}

	public void ToShop()
	{
		this.script_UI_House.UIOn_Shop_Event();
	}

	/// <summary>
	/// Slots 0 to 2 build keys from the resource name and slot number, with power values scaled by
	/// 100 and truncated, so 1.25 shows as 125. Slot 3 reads the knight's ability record instead.
	/// An index outside 0 to 3 leaves both keys empty and the value 0.
	/// </summary>
	private void RefreshSkillInfo()
	{
		string arg = string.Empty;
		string arg2 = string.Empty;
		int num = 0;
		string resName = this.m_pTempPlayer.assetData._resName;
		switch (this.skillIndex)
		{
		case 0:
			arg = "skillName_" + resName + this.skillIndex;
			arg2 = "skillInfo_" + resName + this.skillIndex;
			num = this.m_pTempPlayer.assetData._attackPow;
			break;
		case 1:
			arg = "skillName_" + resName + this.skillIndex;
			arg2 = "skillInfo_" + resName + this.skillIndex;
			num = (int)(this.m_pTempPlayer.assetData._ultimateSkillPow * 100f);
			break;
		case 2:
			arg = "skillName_" + resName + this.skillIndex;
			arg2 = "skillInfo_" + resName + this.skillIndex;
			num = (int)(this.m_pTempPlayer.assetData._exSkillPow * 100f);
			break;
		case 3:
		{
			int abilCode = this.m_pTempPlayer.assetData._abilCode;
			AssetAbilityData assetAbilityData = Singleton<AssetManager>.Instance.AbilityList.FindCode(abilCode);
			arg = "name_" + assetAbilityData._name;
			arg2 = assetAbilityData._name;
			num = assetAbilityData._value;
			break;
		}
		}
		Transform transform = this.myTransform.Find("set_info/set_current");
		transform.Find("title_ability").GetComponent<UILabel>().text = Localization.Get(arg);
		transform.Find("info_ability").GetComponent<UILabel>().text = string.Format(Localization.Get(arg2), num);
		// Icons are numbered from 1, so slot 0 uses suffix 1, matching RefreshUI's skill buttons.
		transform.Find("icon_ability").GetComponent<UISprite>().spriteName = "skill_" + resName + (this.skillIndex + 1);
	}

	/// <summary>
	/// Type 0 is always met; -1 and unknown types never are. Types 1 to 3 compare the value with
	/// guild level, highest completed chapter and guild parameter 3. Type 4 needs at least two
	/// owned knights at or above the level: value 10 with levels 12, 9 and 10 gives a count of 2,
	/// so true.
	/// </summary>
	private bool CheckUnLock(int _unLockType, int _unLockValue)
	{
		bool result = false;
		switch (_unLockType)
		{
		case -1:
			break;
		case 0:
			result = true;
			break;
		case 1:
			if (_unLockValue <= Singleton<GuildManager>.Instance.GetLevel())
			{
				result = true;
			}
			break;
		case 2:
			if (_unLockValue <= Singleton<ScoreManager>.Instance.GetHighChapterComplete())
			{
				result = true;
			}
			break;
		case 3:
			if (_unLockValue <= Singleton<GuildManager>.Instance.GetParam(3))
			{
				result = true;
			}
			break;
		case 4:
		{
			BetterList<KnightPlayer> ltKnightPlayer = Singleton<KnightManager>.Instance.ltKnightPlayer;
			int num = 0;
			for (int i = 0; i < ltKnightPlayer.size; i++)
			{
				if ((short)ltKnightPlayer[i].level >= _unLockValue)
				{
					num++;
				}
			}
			if (num >= 2)
			{
				result = true;
			}
			break;
		}
		}
		return result;
	}

	/// <summary>
	/// When unlocked, buys at once with gold; otherwise, unless the type is -1, checks the cash
	/// cost, then asks for confirmation and calls BuyKnight on yes. Type -1 does nothing here.
	/// Costs are passed negated, the same sign the reward packet uses.
	/// </summary>
	public void ClickedYes()
	{
		if (this.m_pTempPlayer == null)
		{
			return;
		}
		int buyCashCost = this.m_pTempPlayer.assetData._buyCashCost;
		int buyGoldCost = this.m_pTempPlayer.assetData._buyGoldCost;
		int unLockType = this.m_pTempPlayer.assetData._unLockType;
		int unLockValue = this.m_pTempPlayer.assetData._unLockValue;
		if (this.CheckUnLock(unLockType, unLockValue))
		{
			if (!Singleton<GuildManager>.Instance.IsCheckMoney(1, -buyGoldCost))
			{
				return;
			}
			this.BuyKnight();
		}
		else if (unLockType != -1)
		{
			if (!Singleton<GuildManager>.Instance.IsCheckMoney(2, -buyCashCost))
			{
				return;
			}
			ActionParam actionParam = new ActionParam();
			actionParam["int"] = buyCashCost;
			actionParam["string"] = "icon_soul";
			GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.YESNO, Localization.Get("Character Buy Msg"), new Action(this.BuyKnight), null, actionParam, 0L);
		}
	}

	/// <summary>
	/// Expects a preview knight. Sends the purchase as a reward packet: request type 29 spends gold
	/// and 30 spends cash, both carrying the knight's asset code and a negative amount.
	/// BuyKnight_CB is registered through SetCallbackAction and also passed to Create.
	/// </summary>
	public void BuyKnight()
	{
		int buyCashCost = this.m_pTempPlayer.assetData._buyCashCost;
		int buyGoldCost = this.m_pTempPlayer.assetData._buyGoldCost;
		int unLockType = this.m_pTempPlayer.assetData._unLockType;
		int unLockValue = this.m_pTempPlayer.assetData._unLockValue;
		Singleton<RewardManager>.Instance.SetCallbackAction(new Action(this.BuyKnight_CB));
		if (this.CheckUnLock(unLockType, unLockValue))
		{
			if (!Singleton<GuildManager>.Instance.IsCheckMoney(1, -buyGoldCost))
			{
				return;
			}
			PacketModel.CUserRewardPacket cUserRewardPacket = new PacketModel.CUserRewardPacket();
			cUserRewardPacket.reqType = 29;
			cUserRewardPacket.paramStr = this.m_pTempPlayer.assetData._code.ToString();
			cUserRewardPacket.AddReward(1, 0L, (long)(-(long)buyGoldCost), 0L, string.Empty);
			Singleton<RewardManager>.Instance.Create(cUserRewardPacket, new Action(this.BuyKnight_CB), null);
		}
		else if (unLockType != -1)
		{
			if (!Singleton<GuildManager>.Instance.IsCheckMoney(2, -buyCashCost))
			{
				return;
			}
			PacketModel.CUserRewardPacket cUserRewardPacket2 = new PacketModel.CUserRewardPacket();
			cUserRewardPacket2.reqType = 30;
			cUserRewardPacket2.paramStr = this.m_pTempPlayer.assetData._code.ToString();
			cUserRewardPacket2.AddReward(2, 0L, (long)(-(long)buyCashCost), 0L, string.Empty);
			Singleton<RewardManager>.Instance.Create(cUserRewardPacket2, new Action(this.BuyKnight_CB), null);
		}
	}

	/// <summary>
	/// Creates and saves an owned knight from the preview's code, drops the preview, loads the new
	/// knight with the cinema view on, selects it and closes the popup.
	/// </summary>
	private void BuyKnight_CB()
	{
		// The code must be read here, before DeleteSummonKnight clears m_pTempPlayer.
		KnightPlayer createPlayer = Singleton<KnightManager>.Instance.GetCreatePlayer(0, (int)this.m_pTempPlayer.code);
		createPlayer.SetDefaultKnight(1, 0);
		Singleton<KnightManager>.Instance.CreateKnight(createPlayer);
		Singleton<KnightManager>.Instance.Save_KnightData(0, (int)createPlayer.code);
		this.DeleteSummonKnight();
		this.script_HouseControl.CinemaOn(true);
		this.script_HouseControl.LoadKnight(-1, createPlayer, false, false, Vector3.up * 50f, 0);
		Singleton<KnightManager>.Instance.selectPlayer = createPlayer;
		this.m_pTempPlayer = null;
		Singleton<UI_Control>.Instance.CloseUI(eGUISetID.set_buyCha);
		Transform body = createPlayer.body;
		if (body != null)
		{
			// The summon show starts from the world origin.
			body.position = Vector3.zero;
			this.script_HouseControl.SummonKnightShow(body.transform);
		}
		if (GameManager.Instance.GetTutorialIndex() == 1)
		{
			GameManager.Instance.CompleteTutorialIndex();
		}
		// The new knight's thumbnail is set and every character slot in the house UI is refreshed.
		createPlayer.SetThumbnail(false);
		this.script_UI_House.RefreshCharacterSlotAll();
	}

	public void ClickedNo()
	{
		Singleton<UI_Control>.Instance.CloseUI(eGUISetID.set_buyCha);
	}

	private void OnStartUI()
	{
		this.script_UI_House.SetBg_pattern(true, 1);
		// Camera goes to (0, 52, 15), the same point Update makes the preview look at.
		this.script_UI_House.SetExtraCam(true, new Vector3(0f, 52f, 15f), Quaternion.Euler(10f, -170f, 0f), 60, false);
		this.selectedJobType = Singleton<KnightManager>.Instance.GetUnlockKnight();
		// Clamped so the job maps onto a button; a value of 0 becomes 1.
		this.selectedJobType = (short)Mathf.Clamp((int)this.selectedJobType, 1, 12);
		this.LoadSummonKnight((int)this.selectedJobType);
	}

	private void OnCloseUI()
	{
		this.script_UI_House.SetBg_pattern(false, 0);
		this.script_UI_House.SetExtraCam(false, new Vector3(0f, 52f, 15f), Quaternion.Euler(10f, -170f, 0f), 60, false);
		this.DeleteSummonKnight();
	}

	public void TestCha()
	{
		// Test mode is refused during any tutorial step.
		if (GameManager.Instance.GetTutorialIndex() > 0)
		{
			GameManager.Instance.SimpleError("errorMsg_601");
			return;
		}
		Singleton<StageManager>.Instance.SetStageModeTest();
	}

	public void SetInfo()
	{
		// Slot index comes from the clicked button's ButtonHelper. Each slot shows one quarter of
		// the preview texture: 0 top right, 1 bottom right, 2 bottom left, 3 top left, with UV y
		// growing upward. An unknown index gets the bottom-left quarter.
		this.skillIndex = UIButton.current.GetComponent<ButtonHelper>().index;
		Vector2 vector = Vector2.zero;
		switch (this.skillIndex)
		{
		case 0:
			vector = new Vector2(0.5f, 0.5f);
			break;
		case 1:
			vector = new Vector2(0.5f, 0f);
			break;
		case 2:
			vector = new Vector2(0f, 0f);
			break;
		case 3:
			vector = new Vector2(0f, 0.5f);
			break;
		}
		Transform transform = this.myTransform.Find("set_info");
		transform.Find("preview").GetComponent<UITexture>().uvRect = new Rect(vector.x, vector.y, 0.5f, 0.5f);
		Transform transform2 = transform.Find("set_skill");
		for (int i = 0; i < 4; i++)
		{
			UISprite component = transform2.GetChild(i).GetChild(1).GetComponent<UISprite>();
			if (this.skillIndex == i)
			{
				component.color = new Color(1f, 0.8f, 0f);
			}
			else
			{
				component.color = new Color(0.1f, 0.3f, 0.5f);
			}
		}
		this.RefreshSkillInfo();
	}

	private void Update()
	{
		if (this.anim != null)
		{
			// Keeps the preview looking at the camera point every frame.
			this.anim.SetLookAtWeight(1f);
			this.anim.SetLookAtPosition(new Vector3(0f, 52f, 15f));
			if (Input.anyKey)
			{
				if (this.m_pTempPlayer == null)
				{
					return;
				}
				if (!this.keydown)
				{
					// The start position is taken again each frame until a drag begins; presses
					// below y 300 never start one.
					this.mouseStartPosX = Input.mousePosition.x;
					if (Input.mousePosition.y < 300f)
					{
						return;
					}
					this.dx_og = this.m_pTempPlayer.body.eulerAngles.y;
					this.keydown = true;
				}
				else
				{
					// Drag distance as a share of screen width, times 500 degrees, is added to the
					// start yaw. With width 1000, start 600 and pointer now at 400, the share is
					// 0.2, giving 100 degrees beyond dx_og.
					float num = (this.mouseStartPosX - Input.mousePosition.x) / (float)Screen.width;
					this.m_pTempPlayer.body.rotation = Quaternion.Euler(0f, num * 500f + this.dx_og, 0f);
				}
			}
			else
			{
				// Letting go of every key and button ends the drag.
				this.keydown = false;
			}
		}
	}
}
