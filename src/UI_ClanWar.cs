/*
 * Loads the player's clan, lists its members, fills the clan information panel and can start a PVP
 * request against a listed member. Start calls SearchClan, which asks ClanManager for clan data.
 * SearchClan_CB takes the returned clan and asks for its members by ClanID. SearchClanMember_CB
 * stores those members and gives the populator one index per member. RefreshItem and
 * ButtonClickObject_0 then read targetMemberList through those indices. Awake caches the panels
 * and the UI_House script that the other methods use, so it has to run before them.
 */
using EvvafenStd;
using TalvoLio;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class UI_ClanWar : MonoBehaviour
{
    const int MAXTAB = 5;

    /// <summary>
    /// Replaced as a whole by SearchClanMember_CB. Row indices only stay valid while the list they
    /// were built from is the current one.
    /// </summary>
    System.Collections.Generic.List<ClanMemberData> targetMemberList = new System.Collections.Generic.List<ClanMemberData>();
    private UI_House script_UI_House;


    // 클랜 정보
    Transform clanInfo;
    Transform clanInfo_empty;

    Transform tabs;
    public InfiniteListPopulator populator;
    int tabIndex;

    // clanInfo
    bool refresh_Recommend;
    bool refresh_ClanMember;

    enum eClanListType
    {
        CLAN_MEMBER,            // 클랜원 목록 보기
        RECOMMEND_CLAN,         // 클랜 추천 보기
        REQUEST_JOIN,           // 가입 신청
        JOIN_CONFIRM,           // 가입 심사
        SEARCH,                 // 클랜 찾기
    }

    ActionParam curParam;

    /// <summary>
    /// Child panels are found by name and UI_House by the "ui" tag. The later calls dereference
    /// these without null checks.
    /// </summary>
    private void Awake()
    {
        clanInfo = transform.Find("ClanInfo");
        clanInfo_empty = transform.Find("ClanInfo_empty");
        tabs = transform.Find("tabs");

        script_UI_House = GameObject.FindWithTag("ui").GetComponent<UI_House>();
    }




    void Start()
    {
        SearchClan();
    }




    /// <summary>
    /// Paired with OnCloseUI: pattern background 1 and a hidden top bar while open, both restored
    /// on close.
    /// </summary>
    private void OnStartUI()
    {
        script_UI_House.SetBg_pattern(true, 1);
        script_UI_House.ShowCloseButton(false);

        script_UI_House.HideTopBar(true);
    }

    private void OnCloseUI()
    {
        script_UI_House.SetBg_pattern(false, 1);

        script_UI_House.HideTopBar(false);
    }


    /// <summary>
    /// Sends the lookup with two zero arguments and a fixed clan name. The member request follows
    /// in SearchClan_CB.
    /// </summary>
    public void SearchClan()
    {
        // 내 클랜 정보 요청.
        EvvafenStd.Singleton<ClanManager>.Instance.Send_FindClanData(0, 0, "SampleClan");
    }


    public void SearchClan_CB(ClanBaseData _clanData)
    {
        // Uses the found clan's ClanID with an empty name string to request that clan's member
        // list.
        EvvafenStd.Singleton<ClanManager>.Instance.Send_FindClanMemberData(0, _clanData.ClanID, string.Empty);
    }


    public void SearchClanMember_CB(System.Collections.Generic.List<ClanMemberData> _memberList)
    {
        targetMemberList = _memberList;

        // The populator gets indices, not members. For three members the list is [0, 1, 2], and an
        // empty member list gives an empty populator.
        System.Collections.Generic.List<int> itemList = new System.Collections.Generic.List<int>();

        for (int i = 0; i < targetMemberList.Count; ++i)
        {
            itemList.Add(i);
        }

        populator.InitNew(itemList, this.gameObject);
    }



    /// <summary>
    /// Hides the empty panel, shows the info panel and fills it. The clan name comes from
    /// GuildManager, and the other values come from ClanManager's m_clanData.
    /// </summary>
    public void ShowClanInfo(int _cmdType)
    {
        int clanID = 0;

        clanID = EvvafenStd.Singleton<ClanManager>.Instance.GetID();
        clanInfo_empty.gameObject.SetActive(false);
        clanInfo.gameObject.SetActive(true);
        string clanName = (string)EvvafenStd.Singleton<GuildManager>.Instance.GetData().clanName;
        int userCnt = EvvafenStd.Singleton<ClanManager>.Instance.m_clanData.UserCount;

        clanInfo.Find("num_CP").GetComponent<UILabel>().text = EvvafenStd.Singleton<ClanManager>.Instance.m_clanData.Point.ToString();
        clanInfo.Find("txt_clanTitle").GetComponent<UILabel>().text = clanName;
        clanInfo.Find("num_clanSince").GetComponent<UILabel>().text = EvvafenStd.Singleton<ClanManager>.Instance.GetJoinTime().ToString("yyyy-MM-dd");
        // Shows the member count over the slot count, so 12 users and 20 slots read "12/20".
        clanInfo.Find("num_clanMemb").GetComponent<UILabel>().text = userCnt + "/" + EvvafenStd.Singleton<ClanManager>.Instance.m_clanData.SlotCount.ToString();
        clanInfo.Find("txt_clanMaster").GetComponent<UILabel>().text = "[c][996633]" + Localization.Get("Clan Master") + "[-][/c]   " + EvvafenStd.Singleton<ClanManager>.Instance.m_clanData.MasterName;
        int flagIndex = EvvafenStd.Singleton<ClanManager>.Instance.m_clanData.FlagIndex;
        Debug.Log(flagIndex);
        // The flag sprite is picked by appending the index, so FlagIndex 3 gives "guild_flag3".
        clanInfo.Find("icon_clan").GetComponent<UISprite>().spriteName = "guild_flag" + flagIndex;

        // 마스터 인지 확인. 마스터는 돌아가기가 아닌 클랜 해체를 할수 있다.
        bool isMaster = EvvafenStd.Singleton<ClanManager>.Instance.IsMaster();

        // The same button reads "Disband" for the clan master and "Leave" for everyone else.
        if (isMaster)
        {
            clanInfo.Find("bt_Break").GetChild(0).GetComponent<UILabel>().text = Localization.Get("Disband");
        }
        else
        {
            clanInfo.Find("bt_Break").GetChild(0).GetComponent<UILabel>().text = Localization.Get("Leave");
        }

        // The approval message shows only when the saved name is missing or differs. Saving the
        // new name afterwards stops it from repeating for the same clan.
        string save_clan_name = Crypto.GetPrefsString("ClanName", string.Empty);

        if (save_clan_name != clanName)
        {
            string result = string.Format(Localization.Get("Approve Msg"), "[c][ff00ff]" + clanName + "[-][/c]");
            GameManager.Instance.SimpleError(result);

            Crypto.SetPrefsString("ClanName", clanName);
        }
    }



    public void SetCurrentButton(ActionParam _param)
    {
        curParam = _param;
    }



    /// <summary>
    /// The row transform and dataIndex come in through the param. Several children are looked up,
    /// but only the name label is written.
    /// </summary>
    public void RefreshItem(ActionParam _param)
    {
        Transform item = (Transform)_param["item"];
        int dataIndex = (int)_param["dataIndex"];

        Transform txt_id = item.Find("num_guildLV");
        Transform txt_nick = item.Find("name");
        Transform icon_cha = item.Find("icon_cha");
        Transform script = icon_cha.GetChild(0);
        Transform bt_battle = item.Find("bt_battle");
        Transform slot = item.Find("slot");

        txt_nick.GetComponent<UILabel>().text = targetMemberList[dataIndex].NickName;
    }



    /// <summary>
    /// Sends action 2101 with the member's UserID, an empty nickname and RequestType 1. UIOn_pvp
    /// handles the reply.
    /// </summary>
    void ButtonClickObject_0(int _dataIndex)
    {
        Debug.Log("aaaaa");
        int friendUserId = targetMemberList[_dataIndex].UserID;

        ActionParam param = new ActionParam();
        param["friendUserId"] = friendUserId;
        param["friendNickName"] = string.Empty;
        param["RequestType"] = 1;
        param["KnightDataType"] = 0;

        GameAction.Send(2101, param, false, UIOn_pvp);

    }



    /// <summary>
    /// Any nonzero resultCode ends here silently. Only a zero result opens the stage PVP screen
    /// through UI_House.
    /// </summary>
    public void UIOn_pvp(eNetReceiveType type, GameAction gameAction)
    {
        ActionResult response = gameAction.GetResponseData();

        int resultCode = (int)response["resultCode"];
        if (resultCode != 0)
        {
            return;
        }
        int friendID = (int)response["UserId"];

        Debug.Log("okokokok");

        script_UI_House.UIOn_StagePvp();
    }
}
