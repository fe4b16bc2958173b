/*
 * Shows a ten-step arena ladder for the guild's current arena index. Awake creates ten hidden
 * enemy rows, attaches set_top to the tenth row, and labels the start button with the heart cost
 * of a fixed stage asset. OnStartUI requests arena data from ArenaManager. DrawUI reads
 * arenaIndex, draws every row, scrolls the panel toward the current row, fills today's buff
 * labels, and shows the start button only for indexes 1 to 10. Rows below the index are drawn as
 * completed, and the row equal to it gets the selection marker.
 */
using System.Collections.Generic;
using GameAsset;
using TalvoLio;
using EvvafenStd;
using PacketModel;
using UnityEngine;
using Random = UnityEngine.Random;
using AssetGameReward = GameAsset.AssetGameReward;

public class UI_Arena : MonoBehaviour
{
	Transform	set_stage;
	public GameObject	bt_enemy;

    UI_House script_UI_House;

    Transform set_select;
    Transform bt_stageStart;
    AssetStageData curStageData;

    int myArenaIndex;

	void Awake()
	{
		Transform myTransform = transform;

        this.script_UI_House = GameObject.FindWithTag("ui").GetComponent<UI_House>();
		set_stage	= myTransform.Find("set_stage");
        set_select  = myTransform.Find("set_select");
		Transform set_top	= myTransform.Find("set_top");

		var count = DailyDungeonManager.Instance.GetCount();
		// The rows are spaced by SetIconArrayPosY and shifted up 600 units. They stay hidden until
		// DrawUI_Index turns them on.
		for (int i=0; i<10; i++)
		{
			Transform group		= NGUITools.AddChild(set_stage.gameObject, bt_enemy).transform;
			group.localPosition	= GameManager.Instance.SetIconArrayPosY( 10, i, -180 ) + Vector3.up*600;

            group.gameObject.SetActive(false);
		}

		// set_top is parented to the tenth row, so it scrolls with that row, 134 units above it.
		set_top.parent = set_stage.GetChild(9);
		set_top.localPosition = Vector3.up*134;

        this.curStageData = AssetManager.Instance.StageList.FindCode(110040102); //아레나스테이지코드..
        this.bt_stageStart = myTransform.Find("set_stageStart");
        if (curStageData != null)
        {
            this.bt_stageStart.Find("bt_stageStart/num_amount").GetComponent<UILabel>().text = curStageData._needHeart.ToString();
        }

        this.bt_stageStart.gameObject.SetActive(false);
	}

	void Start()
	{
	}

	public void DrawUI()
	{
        this.myArenaIndex = (int)GuildManager.Instance.GetData().arenaIndex;

        this.set_select.gameObject.SetActive(false);
	    for (int i = 0; i < 10; i++)
	    {
	        this.DrawUI_Index(i);
	    }

        // A SpringPanel is added on first use. Its target is index*-134+150 with the index clamped
        // to 0–10, so index 3 scrolls to -252.
        if (null == this.set_stage.GetComponent<SpringPanel>())
            this.set_stage.gameObject.AddComponent<SpringPanel>();
        int index =  this.myArenaIndex;
        index = Mathf.Clamp(index, 0, 10);
	    this.set_stage.GetComponent<SpringPanel>().target.y = index * -134 + 150;
        this.set_stage.GetComponent<SpringPanel>().enabled = true;

	    //아레나버프 UI 내용
        var buffCount = AssetManager.Instance.ArenaBuff.GetCount();
        var myBuffList = new List<AssetArenaBuffdata>();
        for (int i=0; i<buffCount; i++)
        {
            var iData = AssetManager.Instance.ArenaBuff[i];
            // Keeps only the buffs whose _day equals the server date's DayOfWeek as an int, where
            // Sunday is 0.
            if (iData._day == (int)UserManager.Instance.GetServerTime().DayOfWeek)
            {
                myBuffList.Add(iData);
            }
        }

        var set_buff = transform.Find("buffs");
        for (int i = 0; i < myBuffList.Count; i++)
        {
            var itemBuff = myBuffList[i]._buff;
            var work = string.Empty;
            // Positive buffs get a plus sign and one color, negative ones keep their minus sign
            // from ToString with another color, and zero gets a third color. For example, -5
            // becomes "[c][ff0000]-5[-][/c]".
            if (itemBuff > 0)
            {
                work = "[c][00ffff]+" + itemBuff + "[-][/c]";
            }
            else if (itemBuff < 0)
            {
                work = "[c][ff0000]" + itemBuff + "[-][/c]";
            }
            else
            {
                work = "[c][ffaa00]" + itemBuff + "[-][/c]";
            }
            set_buff.GetChild(i).GetComponent<UILabel>().text = work;
        }

        //스테이지 입장버튼
        if (this.myArenaIndex == 11 || this.myArenaIndex == 0)
        {
            this.bt_stageStart.gameObject.SetActive(false);
        }
        else
        {
            this.bt_stageStart.gameObject.SetActive(true);
        }
	}

    private void DrawUI_Index(int _index)
    {
        // Rows are 0-based while arena stages are 1-based, so row 0 is stage 1.
        int stageIndex = _index +1;
        Transform group = this.set_stage.GetChild(_index);
        group.gameObject.SetActive(true);
        Transform set_complete = group.Find("set_complete");
        Transform set_active = group.Find("set_active");

        if (stageIndex == myArenaIndex)
        {
            this.set_select.parent = group;
            this.set_select.localPosition = Vector3.zero;
            this.set_select.gameObject.SetActive(true);
        }

        var playerArena = ArenaManager.Instance.GetArenaPlayer(stageIndex);
        // With no arena player the row stays visible, and may hold the selection marker, but its
        // labels are not updated.
        if (playerArena == null)
        {
            Debug.Log("empty");
            return;
        }

        group.Find("num_stage").GetComponent<UILabel>().text = stageIndex.ToString();
        group.Find("txt_name").GetComponent<UILabel>().text = playerArena.GetUserData().nickName;

        // Cleared stages show the complete set in orange. The current and later stages show the
        // reward count, the opponent's three portraits, their summed attack and their rank.
        if (stageIndex < myArenaIndex)
        {
            set_complete.gameObject.SetActive(true);
            set_active.gameObject.SetActive(false);
            group.Find("bg").GetComponent<UISprite>().color = new Color(1.0f, 0.5f, 0.2f);
        }
        else
        {
            set_complete.gameObject.SetActive(false);
            set_active.gameObject.SetActive(true);
            group.Find("bg").GetComponent<UISprite>().color = new Color(1.0f, 0.83f, 0.71f);

            //rewards.
            var rewardCount = BALANCE.RewardArenaCount(stageIndex);
            set_active.Find("icon_reward/num_count").GetComponent<UILabel>().text = "+ " +rewardCount.ToString();
            //-----------------------------------------------------------------------------------
            int myAP = 0;
            for (int i = 0; i < 3; i++)
            {
                var myPlayer = playerArena.GetPvpPlayer(i);
                var portrait = set_active.Find("portrait").GetChild(i);
                // A missing team member blanks its portrait and level and adds nothing to the AP
                // total.
                if (null == myPlayer)
                {
                    portrait.GetComponent<UISprite>().spriteName = string.Empty;
                    portrait.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                    continue;
                }

                portrait.GetComponent<UISprite>().spriteName = "cha_thumbnail" + myPlayer.assetData._job;
                portrait.GetChild(0).GetComponent<UILabel>().text = myPlayer.level.ToString();
                myAP += (int)myPlayer.attackUI;
            }

            set_active.Find("num_AP").GetComponent<UILabel>().text = myAP.ToString();
            //-----------------------------------------------------------------------------------
            set_active.Find("num_rank").GetComponent<UILabel>().text = playerArena.m_UserData.pvpRank.ToString();
        }
        //-----------------------------------------------------------------------------------
    }

	public void StageStart()
    {
		// A game team of fewer than three knights gets a toast and no stage start.
		if (KnightManager.Instance.GetGameTeamCount() < 3)
		{
	        string contents = Localization.Get("errorMsg_007");
            GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.TOAST, contents);
			return;
        }

        //스테이지돌입
        if (myArenaIndex < 11)
        {
            StageManager.Instance.SetStageMode(19, curStageData);
        }
	}

	public void OnButton_SelectStage()
	{
		Transform current = UIButton.current.transform;
		int	index	= current.GetComponent<ButtonHelper>().index;
	}

    void OnStartUI()
    {
        this.script_UI_House.SetBg_pattern(true, 2);
        ArenaManager.Instance.Send_ReqArenaData(false);
    }

    void OnCloseUI()
    {
        this.script_UI_House.SetBg_pattern(false, 2);
    }

    /// <summary>
    /// Requests arena data again with a true flag, while OnStartUI sends false.
    /// </summary>
    public void RefreshList()
    {
        ArenaManager.Instance.Send_ReqArenaData(true);
    }
}
