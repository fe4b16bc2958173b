/*
 * Runs the defence mode panel: opening it asks for a fresh rank list, and the callback fills in
 * best score, current score and rank from guild data. Start writes a greeting with the player's
 * nickname, and StageStart starts defence stage mode 13 only while attempts remain.
 */
using System;
using UnityEngine;
using EvvafenStd;
using TalvoLio;
using GameAsset;

public class UIStage_Defence : MonoBehaviour
{
	private UI_House script_UI_House;

	private Transform set_info;

	private Transform set_boss;

	private void Awake()
	{
		this.set_boss = base.transform.Find("sub1");
		this.set_info = base.transform.Find("sub2");
		this.script_UI_House = GameObject.FindWithTag("ui").GetComponent<UI_House>();
	}

	private void Start()
	{
		string text = string.Format(Localization.Get("Msg Kingdom"), Singleton<UserManager>.Instance.NickName);
		base.transform.Find("txt_help").GetComponent<UILabel>().text = text;
	}

	private void OnStartUI()
	{
		this.script_UI_House.SetBg_pattern(true, 4);
		// The callback is set before the request so ShowUI handles the refreshed list.
		Singleton<DefenceRankManager>.Instance.SetRefreshCallBack(new Action(this.ShowUI));
		Singleton<DefenceRankManager>.Instance.Send_RefreshRankList();
	}

	private void OnCloseUI()
	{
		this.script_UI_House.SetBg_pattern(false, 4);
	}

	private void ShowUI()
	{
		int num = (int)Singleton<GuildManager>.Instance.GetData().defenseBestScore;
		int num2 = (int)Singleton<GuildManager>.Instance.GetData().defenseScore;
		this.set_info.Find("num_highScore").GetComponent<UILabel>().text = num.ToString();
		this.set_info.Find("num_score").GetComponent<UILabel>().text = num2.ToString();
		// Rank shows only with a positive current score; zero or less shows a dash.
		if (num2 > 0)
		{
			this.set_info.Find("num_rank").GetComponent<UILabel>().text = Singleton<DefenceRankManager>.Instance.GetRank().ToString();
		}
		else
		{
			this.set_info.Find("num_rank").GetComponent<UILabel>().text = "-";
		}
	}

	public void ShowLeagueGuide()
	{
		this.script_UI_House.UIOn_LeagueGuide2();
	}

	public void UIOn_Ranking()
	{
		// The defence panel closes first, and rankingFactor is stored as 1 before ranking opens.
		Singleton<UI_Control>.Instance.CloseUI(eGUISetID.GameMode_Defense);
		PlayerPrefs.SetInt("rankingFactor", 1);
		this.script_UI_House.UIOn_Ranking();
	}

	public void UIOn_TeamSet()
	{
		base.transform.Find("symbol").gameObject.SetActive(false);
		this.script_UI_House.UIOn_TeamSet();
	}

	public void UIOff_TeamSet()
	{
		base.transform.Find("symbol").gameObject.SetActive(true);
	}

	public void StageStart()
	{
		// With no attempts left (0 or less) an error shows instead of a stage.
		if ((int)Singleton<GuildManager>.Instance.GetData().defenseCount <= 0)
		{
			GameManager.Instance.SimpleError("errorMsg_018");
			return;
		}
		AssetStageData assetStageData = Singleton<GameAsset.AssetManager>.Instance.StageList.FindCode(110040101);
		Singleton<StageManager>.Instance.SetStageMode(13, assetStageData);
	}
}
