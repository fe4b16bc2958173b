/*
 * Shows a login-reward board that works like the daily check-in board but reads the LoginReward
 * table and the _KR local params for the day and the received flag. Awake shows one week tab for
 * every seven table entries, up to four, and hides the rest. OnStartUI clamps the stored day to
 * the table size before choosing a tab. When network play is on and the reward is unclaimed, it
 * flashes the slot and claims with request type 59. The callback advances and saves the day in the
 * same way, and ShowUI draws no VIP ribbon.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class UI_Present2 : MonoBehaviour
{
	public GameObject bt_item;
	Transform tabs;
	int tabIndex;
	int day;

	Transform ef;

	List<Transform> ltPresentItem = new List<Transform>();
	int maxColumns = 5;
	int spacing = 130;

	void Awake()
	{
		Transform item0 = transform.GetChild(0);
		
		GameObject itemObject0 = item0.gameObject;

		for(int i=0; i<6; i++)
		{
			GameObject itemBtObject = NGUITools.AddChild(itemObject0, bt_item);
			Transform itemTf = itemBtObject.transform;
			
			itemTf.localPosition = GameManager.Instance.SetIconArrayPosY(6, i, -90);
			ltPresentItem.Add(itemTf);
		}
		
		tabs = transform.Find("tabs");
		// Whole weeks only: 21 entries give three tabs and hide the fourth, and 20 entries give
		// two.
		int tabCount = EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.LoginReward.GetCount() / 7;
		for(int i =0 ; i < 4 ; i++)
		{
			Transform tab = tabs.GetChild(i);

			if(i < tabCount)
			{
				UILabel txtWeekCount = tab.Find("bg/txt_title").GetComponent<UILabel>();
				txtWeekCount.text = string.Format(Localization.Get("weekCount"),(i+1));
			}
			else
				tab.gameObject.SetActive(false);
		}
		
		Transform movedItem = transform.GetChild(1);
		// Reparenting appends the second child after the six added buttons, and ShowUI reads it as
		// slot index 6.
		movedItem.parent = transform.GetChild(0);
		ltPresentItem.Add(movedItem);

		ef = transform.Find("ef");
	}
	
	#region UI처리	
	/// <summary>
	/// UI 구성하기
	/// </summary>
	private void ShowUI()
	{
		Transform presentRoot = transform.GetChild(0);
		
		for(int i=0; i<7; i++)
		{
			//선택된 Tab에 해당하는 보상이벤트메모리를 가져온다.
			int index = i + (tabIndex * 7);			
			GameAsset.AssetLoginReward reward = EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.LoginReward[index];
			
			string icon = EvvafenStd.Singleton<TalvoLio.RewardManager>.Instance.GetIconName(reward._rewardType, reward._rewardCode);
			string itemName = EvvafenStd.Singleton<TalvoLio.RewardManager>.Instance.GetName(reward._rewardType, reward._rewardCode);
			string rewardValue = reward._rewardValue.ToString();
			Transform item = presentRoot.GetChild(i);
			// Each item's title is taken as its second child by position rather than by name.
			Transform txt_title = item.GetChild(1);
			UISprite ItemIcon = item.GetChild(0).GetChild(0).GetComponent<UISprite>();
			ItemIcon.spriteName = icon;
			UILabel labelName = item.GetChild(0).GetComponent<UILabel>();
			labelName.text = rewardValue.ToString();
			
			// The last slot writes the reward name to its subtitle and to that subtitle's first
			// two child labels.
			if(i == 6)
			{
				UILabel txt_subTitle = item.Find("txt_subTitle").GetComponent<UILabel>();
				txt_subTitle.text = itemName;
				txt_subTitle.transform.GetChild(0).GetComponent<UILabel>().text = itemName;
				txt_subTitle.transform.GetChild(1).GetComponent<UILabel>().text = itemName;
			}

			// Claimed days use a deeper orange background than the check-in board, except on slot
			// 6.
			if(index < day)
			{
				item.Find("txt_complete").gameObject.SetActive(true);
				txt_title.gameObject.SetActive(false);

				if(i != 6)
					item.Find("bg").GetComponent<UISprite>().color = new Color(1f, 0.6f,0);
			}
			else
			{
				item.Find("txt_complete").gameObject.SetActive(false);
				txt_title.gameObject.SetActive(true);

				string dayText = string.Format(Localization.Get("daily check reward"), (index % 7) + 1);
				txt_title.GetComponent<UILabel>().text = dayText;

				if(i != 6)
				{
					item.Find("bg").GetComponent<UISprite>().color = Color.white;
					txt_title.GetChild(0).GetComponent<UILabel>().text = itemName;
				}
			}
		}
	}
	
	public void SetTabs()
	{
		tabIndex = UIButton.current.GetComponent<ButtonHelper>().index;
		RefreshTabUI();
	}
	
	private void RefreshTabUI()
	{
		for(int i =0 ; i < tabs.childCount ; i++)
		{
			UISprite bg = tabs.GetChild(i).GetChild(0).GetComponent<UISprite>();
			if(tabIndex == i)
			{
				bg.transform.localPosition = Vector3.up * 18;
				bg.height = 48;
				bg.spriteName = "bg_tab2";
				bg.depth = 4;
			}
			else
			{
				bg.transform.localPosition = Vector3.up * 14;
				bg.height = 40;
				bg.spriteName = "bg_tab3";
				bg.depth = 1;
			}
		}
		ShowUI();
	}
	#endregion
	#region UI 생성시 과정
	/// <summary>
	/// 이벤트 데이터중 오늘에 해당하는 데이터가 있는지 여부 체크 UI갱신 및 이벤트 단독판정  
	/// </summary>
	private void OnStartUI()
	{
		day = EvvafenStd.Singleton<TalvoLio.GuildManager>.Instance.GetParam((int)TalvoLio.eLocalParam.RewardDay_KR);
		// The day is clamped to the table size. With 28 entries, a stored 28 stays 28, but the tab
		// is computed from at most 27, which gives tab 3 instead of a tab that does not exist.
		day = Mathf.Clamp(day, 0, EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.LoginReward.GetCount());
		int tabIndex_tmp = Mathf.Clamp(day ,0 , EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.LoginReward.GetCount() - 1);
		tabIndex = tabIndex_tmp / 7;
		RefreshTabUI();
		
		if (!EvvafenStd.Singleton<PrinoNia.NetManager>.Instance.IsNetworkPlay())
				return;

		if (EvvafenStd.Singleton<TalvoLio.GuildManager>.Instance.GetParam((int)TalvoLio.eLocalParam.RewardTodayReceive_KR) == 0)
		{
			StartCoroutine(GetPresent());
			
			int reward_index = EvvafenStd.Singleton<TalvoLio.GuildManager>.Instance.GetParam((int)TalvoLio.eLocalParam.RewardDay_KR);
			ef.gameObject.SetActive(true);
			// The flash uses the raw stored day mod 7, not the clamped day.
			Transform pertent = transform.GetChild( 0).GetChild(reward_index % 7).Find("bg");
			ef.parent = pertent;
			ef.GetComponent<UISprite>().height = pertent.GetComponent<UISprite>().height;
			ef.localPosition = Vector3.zero;
			StartCoroutine(EfOn());
		}
	}
	
	IEnumerator EfOn()
	{
		if(ef == null)
			yield break;
			
		float alpha = 1;
		UISprite spr = ef.GetComponent<UISprite>();
		while(alpha > 0)
		{
			spr.alpha = alpha;
			alpha -= Time.deltaTime*2;
			yield return null;
		}
		
		ef.gameObject.SetActive(false);
	}

	/// <summary>
	/// 닫힘
	/// </summary>
	private void OnCloseUI()
	{}
	#endregion
	#region 이벤트 처리
	IEnumerator GetPresent()
	{
		yield return new WaitForSeconds(0.6f);
		SetTodayRewardReceive();
	}

	private bool SetTodayRewardReceive()
	{
		if(EvvafenStd.Singleton<TalvoLio.GuildManager>.Instance.GetParam((int)TalvoLio.eLocalParam.RewardTodayReceive_KR) != 0)
			return false;
		
		int loginNum = EvvafenStd.Singleton<TalvoLio.GuildManager>.Instance.GetParam((int)TalvoLio.eLocalParam.RewardDay_KR);
		GameAsset.AssetLoginReward reward = EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.LoginReward.FindIndex(loginNum);
		
		if (reward == null)
			return false;
		
		PacketModel.CUserRewardPacket rewardPacket = new PacketModel.CUserRewardPacket();
		// Request type 59 distinguishes this claim from the check-in board's type 4.
		rewardPacket.reqType = 59;
		
		int rewardType = reward._rewardType;
		int code = reward._rewardCode;
		int rewardValue = reward._rewardValue;
		rewardPacket.AddReward(rewardType, code, rewardValue, 0, string.Empty);
		
		return EvvafenStd.Singleton<TalvoLio.RewardManager>.Instance.Create(rewardPacket, SetTodayRewardReceive_CB, null);
	}

	private void SetTodayRewardReceive_CB()
	{
		int loginNum = EvvafenStd.Singleton<TalvoLio.GuildManager>.Instance.GetParam((int)TalvoLio.eLocalParam.RewardDay_KR);
		
		EvvafenStd.Singleton<TalvoLio.GuildManager>.Instance.SetParam((int)TalvoLio.eLocalParam.RewardTodayReceive_KR, 1, 0);
		EvvafenStd.Singleton<TalvoLio.GuildManager>.Instance.SetParam((int)TalvoLio.eLocalParam.RewardDay_KR, loginNum + 1, 0);
		// The wrap happens at a fixed 28, whatever the LoginReward table size is.
		if(loginNum + 1 >= 28)
		{
			EvvafenStd.Singleton<TalvoLio.GuildManager>.Instance.SetParam((int)TalvoLio.eLocalParam.RewardDay_KR, 0, 0);
		}

		EvvafenStd.Singleton<TalvoLio.GuildManager>.Instance.SaveGameData(0);

		day = loginNum + 1;
		ShowUI();
	}
	
	IEnumerator Finish()
	{
		yield return new WaitForSeconds(1.5f);
		EvvafenStd.Singleton<UI_Control>.Instance.CloseUI(eGUISetID.Present);
	}
	#endregion
}
