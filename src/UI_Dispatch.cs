/*
 * Runs the dispatch screen. The player picks one of four areas, builds a team of up to three
 * knights from a twelve-slot grid, and sends them on a timed run that a boost item can shorten.
 * The team list and `level`, the sum of the team's attackUI, are shared by the area panel, the
 * grid and the reward code, so every add or remove redraws the slots and calls SetMenu2 to rescale
 * the shown rewards. While GuildManager holds an explore time, the player cannot remove knights,
 * return to the area list or toggle the boost. During that time Update shows progress, and a
 * normal or paid finish sends a reward packet through RewardOn.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using TalvoLio;
using EvvafenStd;
using GameAsset;
using PacketModel;

public class UI_Dispatch : MonoBehaviour {
	UI_House script_UI_House;
	Cha_Control_House script_HouseControl;
	public GameObject icon_portrait;
	public GameObject icon_map;
	/// <summary>
	/// Twelve grid buttons built in Awake; slot i always shows ltKnightPlayer[i].
	/// </summary>
	Transform[] c_portrait = new Transform[12];
	Transform[] team_portrait = new Transform[3];
	Transform set_knightPosess;
	Transform subMenu2;
	Transform set_Progress;
	Transform set_Finish;
	/// <summary>
	/// Chosen knights in team order; AddKnight keeps it at most three long and free of duplicates.
	/// </summary>
	List<KnightPlayer> teamKnightPlayer = new List<KnightPlayer>();
	/// <summary>
	/// Map sprite suffix per area, read at area minus one because area numbers run from 1 to 4.
	/// </summary>
	int[] map_number = {3, 0, 4, 23};

	UIProgressBar gauge_progress;
	UILabel txt_time;
	UILabel num_cost;

	Transform myTransform;
	
	/// <summary>
	/// Caches panels and builds every button once; child 0 is the area list and child 1 the area
	/// detail panel that SetSubMenu switches between.
	/// </summary>
	void Awake(){
		myTransform = transform;
		subMenu2 = myTransform.GetChild(1);
		script_UI_House = GameObject.FindWithTag("ui").GetComponent<UI_House>();
		script_HouseControl = GameObject.FindWithTag("Player").GetComponent<Cha_Control_House>();
		this.set_knightPosess = myTransform.Find("set_knightPosess");
		this.set_Progress = myTransform.Find("set_Progress");
		this.set_Finish = myTransform.Find("set_Finish");
		gauge_progress = set_Progress.Find("gauge_progress").GetComponent<UIProgressBar>();
		txt_time = set_Progress.Find("txt_time").GetComponent<UILabel>();
		num_cost = set_Progress.Find("bt_quicklyFinish/txt_context").GetComponent<UILabel>();
		int x = 4;
		GameObject main_cha = subMenu2.Find("set_cha_ready").gameObject;
		for (int i = 0; i < 12; i++) {
			this.c_portrait[i] = NGUITools.AddChild(this.set_knightPosess.gameObject, this.icon_portrait).transform;
			// Four columns at x = -150, -50, 50, 150 and rows at y = 100, 0, -100; for example i =
			// 5 lands at (-50, 0).
			this.c_portrait[i].localPosition = new Vector3((x-1)*-50 + i%x*100, 100-100*(i/x),0);
			EventDelegate.Add (this.c_portrait[i].GetComponent<UIButton>().onClick, new EventDelegate.Callback (this.AddKnight));
		}
		for (int i = 0; i<3; i++) {
			this.team_portrait[i] = NGUITools.AddChild(main_cha, this.icon_portrait).transform;
			// Team slots sit at x = -110, 0 and 110, and their index is the team position that
			// RemoveKnight reads.
			this.team_portrait[i].localPosition = Vector3.right*(-110+i*110);
			this.team_portrait[i].GetComponent<ButtonHelper>().index = i;
			EventDelegate.Add (this.team_portrait[i].GetComponent<UIButton>().onClick, new EventDelegate.Callback (this.RemoveKnight));
		}

		GameObject set_map = myTransform.GetChild(0).GetChild(0).gameObject;
		for (int i = 0; i < 4; i++) {
			Transform obj = NGUITools.AddChild(set_map, this.icon_map).transform;
			obj.GetChild(0).GetComponent<UISprite>().spriteName = "mapicon"+map_number[i];
			obj.localPosition = GameManager.Instance.SetIconArrayPosY (4, i, 124);
			// Index i+1 makes selectArea run from 1 to 4.
			obj.GetComponent<ButtonHelper> ().index = i+1;
			Transform reward = obj.GetChild (1);
			string a = (i+1).ToString ();
			reward.Find("magicstone").GetComponent<UISprite>().spriteName = "magicstone"+a;
			reward.Find("medicine").GetComponent<UISprite>().spriteName = "medicine_1"+a;
			reward.Find("material").GetComponent<UISprite>().spriteName = "materialKind"+a;
			obj.GetChild(2).GetComponent<UILabel>().text = Localization.Get("area_dispatch_"+a);
			EventDelegate.Add (obj.GetComponent<UIButton>().onClick, new EventDelegate.Callback (this.SetArea));
		}
	}
	/// <summary>
	/// Shows child _index and hides its partner; (_index+1)%2 maps 0 to 1 and 1 to 0, so only 0 and
	/// 1 are valid.
	/// </summary>
	void SetSubMenu(short _index){
		GameObject temp = myTransform.GetChild(_index).gameObject;
		temp.SetActive (true);
		myTransform.GetChild((_index+1)%2).gameObject.SetActive (false);
	}
	public void SetMenu1(){
		if (GuildManager.Instance.GetData().GetExploreTime () > 0) {
			return;
		}
		SetSubMenu (0);
		set_knightPosess.gameObject.SetActive (false);
		transform.Find ("bt_stageStart").gameObject.SetActive (true);
	}
	public void SetArea(){
		selectArea = UIButton.current.transform.GetComponent<ButtonHelper>().index;
		SetMenu2 ();
		DrawPossessKnight ();

	}
	int selectArea;
	bool useBoostItem;
	/// <summary>
	/// Fills the detail panel for selectArea and rescales the rewards by the current `level`;
	/// called again after every team change.
	/// </summary>
	void SetMenu2(){
		SetSubMenu (1);
		string area = selectArea.ToString ();
		subMenu2.Find ("icon_map").GetComponent<UISprite> ().spriteName = "mapicon" + map_number[selectArea-1].ToString();
		subMenu2.Find ("txt_title").GetComponent<UILabel> ().text = Localization.Get ("area_dispatch_"+area);
		subMenu2.Find ("txt_info").GetComponent<UILabel> ().text = Localization.Get ("area_dispatchInfo_"+area);
		Transform reward = subMenu2.Find ("reward");
		dispatchLevel = BALANCE.DispachLevel(level);
		AssetStageData sData = AssetManager.Instance.StageList.FindStage (STAGE_MODE.DISPATCH, selectArea, 1);
		List<CRewardData> rewardList = new List<CRewardData>();
		GuildManager.Instance.GetStageReward (sData.ID, out rewardList);
		for (int i = 0; i < rewardList.Count; i++) {
			reward.GetChild(i).GetComponent<UISprite>().spriteName = RewardManager.Instance.GetIconName (rewardList[i].type, (int)rewardList[i].assetCode);
			// Shown count is count × dispatchLevel × rate, truncated: count 10, dispatchLevel 2
			// and rate 1.5 give 30.
			reward.GetChild(i).GetChild(0).GetComponent<UILabel>().text = ((int)(rewardList[i].count*dispatchLevel*BALANCE.RewardDispachRate(i))).ToString();
		}
		// During a run the duration and boost controls are hidden.
		if (GuildManager.Instance.GetData().GetExploreTime () > 0) {
			subMenu2.Find ("set_time").gameObject.SetActive (false);
		} else {
			subMenu2.Find ("set_time").gameObject.SetActive (true);
			int itemCount = GuildItemManager.Instance.GetItemCodeCount (10003103);

			// 37800 seconds is 10.5 hours; with the boost, timeReduce 0.6 gives 22680 seconds.
			subMenu2.Find ("set_time/time/num_time").GetComponent<UILabel>().text = HiStdUtil.TimeFormatedPastString((int)(37800*timeReduce));
			subMenu2.Find ("set_time/bt_boostItem/num_count").GetComponent<UILabel>().text = itemCount.ToString();
			// Without the item, any earlier boost choice is dropped so the shown time and
			// DispatchStart both use the full length.
			if (itemCount <= 0) {
				useBoostItem = false;
				timeReduce = 1.0f;
				subMenu2.Find ("set_time/time/num_time").GetComponent<UILabel>().text = HiStdUtil.TimeFormatedPastString((int)(37800*timeReduce));
				subMenu2.Find ("set_time/bt_boostItem/icon_check").gameObject.SetActive (false);
			}
		}
	}
	/// <summary>
	/// Toggles the boost choice only before a run and while at least one item is owned; the item
	/// itself is spent in DispatchStart.
	/// </summary>
	public void UseBoostItem() {
		if (GuildManager.Instance.GetData().GetExploreTime () > 0) {
			return;
		}
		int itemCount = GuildItemManager.Instance.GetItemCodeCount (10003103);
		if (itemCount <= 0) {
			return;
		}
		useBoostItem = useBoostItem ? false : true;
		if (useBoostItem) {
			timeReduce = 0.6f;
		} else {
			timeReduce = 1.0f;
		}
 		subMenu2.Find ("set_time/bt_boostItem/icon_check").gameObject.SetActive (useBoostItem);
		subMenu2.Find ("set_time/time/num_time").GetComponent<UILabel>().text = HiStdUtil.TimeFormatedPastString((int)(37800*timeReduce));
	}
	int level;
	/// <summary>
	/// Resets `level`, then rebuilds state either from the saved run or as a fresh area list.
	/// </summary>
	void OnStartUI() {
		script_UI_House.ShowNPC (true, 11);
		level = 0;
		if (GuildManager.Instance.GetData ().GetExploreTime () > 0) {
			// 모험중. 정보표시
			selectArea = GuildManager.Instance.GetData().GetExploreType();
			subMenu2.Find ("bt_close").gameObject.SetActive (false);
			// IsExploreApplyTime false means the run's time is over, so the finish panel replaces
			// the progress panel.
			if (!GuildManager.Instance.GetData().IsExploreApplyTime()) {
				// 모험완료
				set_Finish.gameObject.SetActive (true);
				set_Progress.gameObject.SetActive (false);
			} else {
				set_Progress.gameObject.SetActive (true);
				set_Finish.gameObject.SetActive (false);
			}
			// Rebuilds the team from knights flagged by DispatchStart; Contains stops re-adding
			// when the list survives from an earlier open.
			for (int i = KnightManager.Instance.GetCount (), j = 0; j < i; j++) {
				KnightPlayer temp = KnightManager.Instance.ltKnightPlayer [j];
				if (!teamKnightPlayer.Contains (temp)&&temp.GetEnterRaid()) {
					teamKnightPlayer.Add (temp);
				}
			}
			for (int i = 0; i < teamKnightPlayer.Count; i ++) {
				level += teamKnightPlayer[i].attackUI;
			}
			SetMenu2 ();
			subMenu2.Find("set_cha_ready").localPosition = new Vector3 (0, -36, 0);
		} else { // 모험중 아님
			subMenu2.Find ("bt_close").gameObject.SetActive (true);
			SetSubMenu (0);
			// A fresh start clears the team while `level` is already 0, keeping the two
			// consistent.
			teamKnightPlayer.Clear ();
			set_Progress.gameObject.SetActive (false);
			set_Finish.gameObject.SetActive (false);
			subMenu2.Find ("set_cha_ready").localPosition = new Vector3 (-84, -36, 0);
		}
		transform.Find ("bt_stageStart").gameObject.SetActive (false);
		set_knightPosess.gameObject.SetActive (false);
		for (int i = 0; i < 3; i ++) {
			DrawTeamSlot(i);
		}
		// The label shows a tenth of `level`, truncated: 257 shows 25.
		subMenu2.Find("set_cha_ready/set_level").GetChild(0).GetComponent<UILabel>().text = ((int)(level*0.1f)).ToString();
		if (GameManager.Instance.GetTutorialIndex () == 25) {
			GameManager.Instance.CompleteTutorialIndex ();
		}
	}
	void OnCloseUI() {
		script_UI_House.ShowNPC (false, 11);
	}
	/// <summary>
	/// Flags each team knight and saves it, and clears the flag on all others, so later reads of
	/// GetEnterRaid see only this team.
	/// </summary>
	public void DispatchStart(){
		script_UI_House.BattleReady (false, true);
		for (int i = KnightManager.Instance.GetCount (), j = 0; j < i; j++) {
			KnightPlayer temp = KnightManager.Instance.ltKnightPlayer [j];
			if (teamKnightPlayer.Contains (temp)) {
				temp.SetEnterRaid(true);
				script_HouseControl.DispatchStart (temp);
				KnightManager.Instance.Save_KnightData(1, (int)temp.code);
			} else {
				temp.SetEnterRaid(false);
			}
		}
		// 10 hours plus 30 minutes, 37,800,000 ms.
		long exploreTime = (long)60*1000*60*10+(long)60*1000*30;
		if (useBoostItem) {
			// The time is cut only when RewardManager.Create returns true for the item: 37,800,000
			// − 15,120,000 = 22,680,000 ms, the 60% shown in SetMenu2; otherwise the full time is
			// added.
			if (RewardManager.Instance.Create (20, 10003103, -1, 31, true, true)) {
				exploreTime -= 15120000;
				GuildManager.Instance.GetData ().AddExploreTime (exploreTime);
			} else {
				GuildManager.Instance.GetData ().AddExploreTime ((long)60*1000*60*10+(long)60*1000*30);
			}
		} else {
			GuildManager.Instance.GetData ().AddExploreTime ((long)60*1000*60*10+(long)60*1000*30);
		}
		// OnStartUI and RewardOn later read this stored area.
		GuildManager.Instance.GetData ().SetExploreType (selectArea);
		GuildManager.Instance.SaveGameData (1);
		// Push and cart start only for a non-empty team; explore time and area are saved either
		// way.
		if (teamKnightPlayer.Count > 0) {
			GameManager.Instance.SetPush (19, System.DateTime.Now.AddSeconds((int)(exploreTime/1000)), Localization.Get ("push_dispatch"));
			script_HouseControl.CartStart ();
		}
	}

	public void DispatchFinish(){
		// A finish after the timer charges nothing.
		RewardOn (0);
	}
	public void DispatchCancel(){
		string desc = Localization.Get ("confirm_dispatch_cancel");
		GameManager.Instance.CommonPopup (GameManager.eCommonPopupType.YESNO, desc, DispatchCancelConfirm, null);
	}
	/// <summary>
	/// Cancelling ends the dispatch and closes the screen without a reward packet.
	/// </summary>
	public void DispatchCancelConfirm(){
		script_HouseControl.DispatchFinish ();
		UI_Control.Instance.CloseUI (eGUISetID.Dispatch);
	}
	/// <summary>
	/// Quotes the price from dispatchLevel and the remaining ms, passing it and the soul icon to
	/// the popup through ActionParam.
	/// </summary>
	public void CompleteNow(){
		ActionParam a = new ActionParam();
		long now = UserManager.Instance.GetServerTimeTick ();
		long time = GuildManager.Instance.GetExploreTime () - now;
		int score = BALANCE.CostDispatchComplete (this.dispatchLevel, time);
		a ["int"] = score;
		a ["string"] = "icon_soul";
		string desc = string.Format (Localization.Get ("confirm_dispatch_now"), score);
		GameManager.Instance.CommonPopup (GameManager.eCommonPopupType.YESNO, desc, CompleteNowConfirm, null, a);
	}
	public void CompleteNowConfirm(){ // 지금 탐험 완료하기
		// Recomputes the level from flagged knights and the remaining time, so the charge matches
		// the moment of confirmation rather than the quote.
		int scoreNow = 0;
		for (int i = KnightManager.Instance.GetCount (), j = 0; j < i; j ++) {
			KnightPlayer temp = KnightManager.Instance.ltKnightPlayer [j];
			if (temp.GetEnterRaid ()) {
				scoreNow += temp.attackUI;
			}
		}
		dispatchLevel = BALANCE.DispachLevel(scoreNow);
		long now = UserManager.Instance.GetServerTimeTick ();
		long time = GuildManager.Instance.GetExploreTime () - now;
		int score = BALANCE.CostDispatchComplete (this.dispatchLevel, time);

		// Checks currency type 2 against the negative price; if the check fails, nothing more
		// happens here.
		if (!GuildManager.Instance.IsCheckMoney (2, -score)) {
			return;
		}

		RewardOn (score);
	}

	/// <summary>
	/// Builds the reward request for the stored area; _cost is 0 for a free finish.
	/// </summary>
	void RewardOn(int _cost){
		GuildManager.Instance.AddDispatchClearCount (1);
		int stageCode = GuildManager.Instance.GetData ().GetExploreType ();
		AssetStageData sData = AssetManager.Instance.StageList.FindStage (STAGE_MODE.DISPATCH, stageCode, 1);
		CUserRewardPacket reqPacket = new CUserRewardPacket ();
		reqPacket.reqType = (int)RewardManager.REQ_OPTION_TYPE.DISPATCH;
		reqPacket.paramStr = stageCode.ToString ();
		reqPacket.resultStr1 = level.ToString ();
		reqPacket.resultStr2 = _cost.ToString ();
		GuildManager.Instance.GetStageReward (sData.ID, out reqPacket.rewardList);

		// Scales by `level`, not by the score from CompleteNowConfirm, and only when dispatchLevel
		// is at least 1; otherwise the stage's base counts go out unchanged.
		dispatchLevel = BALANCE.DispachLevel(level);
		if (dispatchLevel >= 1) {
			int ii = 0;
			foreach (CRewardData each in reqPacket.rewardList) {
				each.count = (int)(each.count*dispatchLevel*BALANCE.RewardDispachRate(ii));
				ii++;
			}
		}
		// reduce cost
		if (_cost != 0) {
			// The price travels as a negative type-2 entry, the same type checked before paying.
			CRewardData reward = new CRewardData ();
			reward.type = 2;
			reward.count = -1*_cost;
			reward.assetCode = 0;
			reqPacket.rewardList.Add (reward);
		}
		// Once the reward request completes, the callback ends the dispatch and closes the screen.
		RewardManager.Instance.SetCallbackAction (DispatchFinishNow_CB);
		RewardManager.Instance.Create(reqPacket, DispatchFinishNow_CB);
	}
	void DispatchFinishNow_CB(){
		script_HouseControl.DispatchFinish ();
		UI_Control.Instance.CloseUI (eGUISetID.Dispatch);
		script_UI_House.BuildIconAlarm (false, (int)eUIBuild.Dispatch);
	}
	/// <summary>
	/// The pressed grid button's index equals its ltKnightPlayer index, as set by DrawKnightSlot.
	/// </summary>
	void AddKnight(){
		int slotSelect = UIButton.current.transform.GetComponent<ButtonHelper>().index;
		int totalKnightCount = KnightManager.Instance.GetCount ();
		if (totalKnightCount <= slotSelect) {
			return;
		}
		if (teamKnightPlayer.Count >= 3) {
			return;
		}
		// Keeps at least one knight out of the team: with 4 knights the team stops at 3, with 3
		// knights at 2, and a toast explains why.
		int enterCount = KnightManager.Instance.GetCount () - 1;
		if (teamKnightPlayer.Count >= enterCount) {
			string desc = string.Format(Localization.Get("errorMsg_030"), 6, 40);
			GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.TOAST, desc, null, null, null, 0);
			return;
		}
		KnightPlayer temp = KnightManager.Instance.ltKnightPlayer [slotSelect];
		if (temp == null) {
			return;
		}
		if (teamKnightPlayer.Contains (temp)) { // 이미 출전된 기사
			return;
		}
		// The raid team id goes to the position the knight is about to take.
		KnightManager.Instance.SetRaidTeamId (teamKnightPlayer.Count, temp.id);
		teamKnightPlayer.Add (temp);
		level += temp.attackUI;
		for (int i = 0; i < 3; i ++) {
			DrawTeamSlot(i);
		}
		subMenu2.Find("set_cha_ready/set_level").GetChild(0).GetComponent<UILabel>().text = ((int)(level*0.1f)).ToString();
		DrawPossessKnight ();
		transform.Find ("bt_stageStart").gameObject.SetActive (true);
		// SetMenu2 rescales the rewards for the new level.
		SetMenu2 ();
	}
	/// <summary>
	/// The index is a team position; knights after it shift left, so all three slots are redrawn.
	/// </summary>
	void RemoveKnight(){
		if (GuildManager.Instance.GetData().GetExploreTime () > 0) {
			return;
		}
		int num = UIButton.current.transform.GetComponent<ButtonHelper> ().index;
		if (teamKnightPlayer.Count <= num)
			return;
		if (teamKnightPlayer [num] == null)
			return;
		level -= teamKnightPlayer[num].attackUI;
		teamKnightPlayer.Remove (teamKnightPlayer [num]);
		for (int i = 0; i < 3; i ++) {
			DrawTeamSlot(i);
		}
		subMenu2.Find("set_cha_ready/set_level").GetChild(0).GetComponent<UILabel>().text = ((int)(level*0.1f)).ToString();
		DrawPossessKnight ();
		// With nobody left, the start button is hidden.
		if (teamKnightPlayer.Count == 0) {
			transform.Find ("bt_stageStart").gameObject.SetActive (false);
		}
		SetMenu2 ();
	}

	/// <summary>
	/// Empty positions get a null portrait.
	/// </summary>
	void DrawTeamSlot(int slotIndex){
		Transform portrait = team_portrait [slotIndex];
		if (teamKnightPlayer.Count > slotIndex) {
			KnightPlayer temp = teamKnightPlayer [slotIndex];
			GameManager.Instance.SetPortrait (temp, portrait.GetChild (0), portrait.GetChild (1), portrait.GetChild (2));
		} else {
			GameManager.Instance.SetPortrait (null, portrait.GetChild (0), portrait.GetChild (1), portrait.GetChild (2));
		}
	}
	void DrawPossessKnight(){
		set_knightPosess.gameObject.SetActive (true);
		for (int i = 0; i < 12; i ++) {
			DrawKnightSlot(i);
		}
	}
	/// <summary>
	/// Reads ltKnightPlayer by slot, so the list needs an entry, possibly null, for each of the 12
	/// slots; knights already on the team show empty so they cannot be picked twice.
	/// </summary>
	void DrawKnightSlot(int slotIndex){
		KnightPlayer temp = KnightManager.Instance.ltKnightPlayer[slotIndex];
		Transform portrait = c_portrait [slotIndex];
		if (temp != null) {
			if (teamKnightPlayer.Contains (temp)) {
				GameManager.Instance.SetPortrait (null, portrait.GetChild (0), portrait.GetChild (1), portrait.GetChild (2));
			} else {
				GameManager.Instance.SetPortrait (temp, portrait.GetChild (0), portrait.GetChild (1), portrait.GetChild (2));
			}
			portrait.GetChild (1).GetChild (0).gameObject.SetActive (true);
			portrait.GetChild (2).gameObject.SetActive (true);
		} else {
			portrait.GetChild (1).GetChild (0).gameObject.SetActive (false);
			portrait.GetChild (2).gameObject.SetActive (false);
			// Tints empty slots.
			portrait.GetChild (1).GetComponent<UISprite>().color = new Color(0.8f, 0.5f, 0.2f);
		}
		portrait.GetComponent<ButtonHelper> ().index = slotIndex;
	}
	/// <summary>
	/// Second of the last refresh, so Update redraws once per server second.
	/// </summary>
	DateTime saveDateTime;
	/// <summary>
	/// Shared by SetMenu2, CompleteNow, CompleteNowConfirm, RewardOn and Update.
	/// </summary>
	int dispatchLevel;
	/// <summary>
	/// Either 1.0 or 0.6, set by UseBoostItem.
	/// </summary>
	float timeReduce = 1.0f;
	void Update(){
		if (GuildManager.Instance.GetData().GetExploreTime () > 0) {
			if (!GuildManager.Instance.GetData().IsExploreApplyTime()) {
				set_Finish.gameObject.SetActive (true);
				set_Progress.gameObject.SetActive (false);
			} else {
				DateTime current = UserManager.Instance.GetServerTime();
				if (current.Second != saveDateTime.Second) {
					long now = UserManager.Instance.GetServerTimeTick ();
					long time = GuildManager.Instance.GetExploreTime () - now;
					// Remaining ms is clamped at 0 so the gauge and cost never go past finished.
					if (time < 0) {
						time = 0;
					}
					// Remaining 18,900,000 ms gives 1 − 0.5 = 0.5.
					gauge_progress.value = 1-(float)time/37800000;
					txt_time.text = "[sub]"+Localization.Get ("Remain Time")+ "[/sub] "+ HiStdUtil.TimeFormatedPastString(time/1000);
					num_cost.text = BALANCE.CostDispatchComplete(dispatchLevel, time).ToString();
					saveDateTime = current;
				}
			}
		}
	}
}
