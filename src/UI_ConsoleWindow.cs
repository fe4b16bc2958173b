/*
 * Chat console that shows and sends messages in three modes: Normal, Direct (whisper) and Clan.
 * SetMode and SetMode_Direct pick the mode: they move the selection marker, set the sub-button
 * title and reload the text list from GameManager's stored console lists. OnSubmit sends typed
 * text to the coupon request or to NetChat, depending on a leading '#' and the current mode. The
 * sub button opens a channel keypad in Normal mode or a user search in Direct mode. Clicking a
 * nickname opens a small menu for whispering or a friend request. For Searcher and Master GM
 * levels, Awake rewires that menu to chat block and account block. whisperNick is shared by the
 * menu, the search result and the GM actions.
 */
using EvvafenStd;
using UnityEngine;
using PrinoNia;
using TalvoLio;

/// <summary>
/// Guarantees the UIInput that Awake fetches and that OnSubmit reads.
/// </summary>
[RequireComponent(typeof(UIInput))]


public class UI_ConsoleWindow : MonoBehaviour
{
    public UITextList textList;
    UIInput mInput;
    int mode;//0:Normal 1:Secret 2:Clan
    public Transform bt_sub;
    public Transform set_mode;
    public Transform set_channel;
    public Transform set_search;
    int cur_channel;
    int input_channel;
    Transform set_otherMenu;

    bool normalChatOn = true;
    bool guildChatOn = true;
    bool whisperOn = true;

    /// <summary>
    /// mode starts at 0, so without this flag a first SetMode_Direct(0) would see no mode change
    /// and leave the text list empty.
    /// </summary>
    bool isNew = true;

    /// <summary>
    /// Set by ClickNickName, SetWhisperNick and OnStartUI. Read by whisper, GM block and
    /// friend-request actions when they run.
    /// </summary>
    string whisperNick = string.Empty;

    /// <summary>
    /// Limits input to one line and loads the saved show-chat setting into its toggle.
    /// </summary>
    void Awake()
    {
        mInput = GetComponent<UIInput>();
        mInput.label.maxLineCount = 1;
        set_otherMenu = transform.parent.Find("set_otherMenu");

        bool show = PrinoNia.TNetPacket<PrinoNia.NetChat>.Instance.GetShowChat();
        transform.parent.Find("set_checkBox/showOn").GetComponent<UIToggle>().value = show;

        // For Searcher and Master, the two mini-menu buttons are relabeled and NGUI's
        // EventDelegate.Set replaces their click handlers with Kick and Block. Other levels keep
        // the default menu.
        switch (EvvafenStd.Singleton<TalvoLio.UserManager>.Instance.GetGMLevel())
        {
            case GM.GMLv.Searcher:
            case GM.GMLv.Master:
                Transform chatBlock = set_otherMenu.Find("bt_Whisper");
                Transform otherMember = set_otherMenu.Find("bt_AddFriends");
                chatBlock.GetChild(0).GetComponent<UILabel>().text = "Chat Block";
                otherMember.GetChild(0).GetComponent<UILabel>().text = "Accout BLock";
                EventDelegate.Set(chatBlock.GetComponent<UIButton>().onClick, this.Kick);
                EventDelegate.Set(otherMember.GetComponent<UIButton>().onClick, this.Block);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Returns when the GM level compares below GM. Otherwise it asks YES/NO with the nickname in
    /// red, and KickConfirm runs on yes.
    /// </summary>
    public void Kick()
    {
        if (EvvafenStd.Singleton<TalvoLio.UserManager>.Instance.GetGMLevel() < GM.GMLv.GM)
        {
            return;
        }
        string username = "[" + whisperNick + "]  [c][ff0000]Kick ![-][/c]";

        GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.YESNO, username, this.KickConfirm, null, null, 0);  

    }

    public void KickConfirm()
    {
        // Sends the chat block for whisperNick as it stands at confirm time, with a fixed message.
        EvvafenStd.Singleton<TalvoLio.UserManager>.Instance.GMC_Chat_Block(whisperNick, "英雄！请勿发布与游戏无关的违规内容。");
    }

    public void Block()
    {
        if (EvvafenStd.Singleton<TalvoLio.UserManager>.Instance.GetGMLevel() < GM.GMLv.GM)
        {
            return;
        }

        string username = "[" + whisperNick + "]  [c][ff0000]Block ![-][/c]";

        GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.YESNO, username, this.BlockConfirm, null, null, 0); 
    }

    public void BlockConfirm()
    {
        EvvafenStd.Singleton<TalvoLio.UserManager>.Instance.GMC_BlockUser(whisperNick, "英雄！请勿发布与游戏无关的违规内容。");
    }


	/// <summary>
	/// Does nothing when not playing over the network. It syncs the current channel, closes popups,
	/// hides the close button in the house scene and restores the mode stored in NetChat.
	/// </summary>
	void OnStartUI()
	{
        if (!EvvafenStd.Singleton<NetManager>.Instance.IsNetworkPlay())
            return;

		var list = GameManager.Instance.ConsoleTextList;
        this.cur_channel = PrinoNia.TNetPacket<PrinoNia.NetChat>.Instance._chat.UseChannel;
        // RefreshChannelUI also appends a channel notice to the chat, so each opening adds one
        // line outside Clan mode.
        RefreshChannelUI();

        AllPopUpOff();

        Transform bt_close = transform.parent.Find("bt_close");
		if(EvvafenStd.Singleton<SceneManager>.Instance.IsHouse())
			bt_close.gameObject.SetActive (false);
		else
			bt_close.gameObject.SetActive (true);

        int newMode = TNetPacket<NetChat>.Instance.GetMode();

        if (newMode == 1)
        {
            whisperNick = TNetPacket<NetChat>.Instance.GetWhisperNick();
        }

        //길드에 속해 있지 않을 경우 길드 채팅 메뉴 비활성화
        var clanID = EvvafenStd.Singleton<ClanManager>.Instance.GetID();
        // Without a clan (ID 0) the clan mode button is hidden and a stored Clan mode falls back
        // to Normal. SetMode_Direct does not write the mode back to NetChat, so the fallback only
        // affects this view.
        if (clanID == 0)
        {
            set_mode.Find("bt_clan").gameObject.SetActive(false);
            if (newMode == (int)TNetPacket<NetChat>.ChatMode.Clan)
                newMode = (int)TNetPacket<NetChat>.ChatMode.Normal;
        }
        else
        {
            set_mode.Find("bt_clan").gameObject.SetActive(true);
        }

        SetMode_Direct(newMode);

        mInput.label.text = Localization.Get("chatGuide");
	}

	void OnCloseUI()
	{

	}

	public void OnClose()
	{
		EvvafenStd.Singleton<UI_Control>.Instance.CloseUI(eGUISetID.Chatting);
	}

    /// <summary>
    /// Normal opens the channel keypad, Direct opens the user search, and Clan has no sub action.
    /// </summary>
    public void ClickSub()
    {
        switch (this.mode)
        {
            case (int)TNetPacket<NetChat>.ChatMode.Normal:
                {
                    OpenChannelUI();
                }
                break;
            case (int)TNetPacket<NetChat>.ChatMode.Direct:
                {
                    OpenSearchUI();
                }
                break;
            case (int)TNetPacket<NetChat>.ChatMode.Clan:
                break;
        }
    }

    void OpenSearchUI()
    {
        AllPopUpOff();
        set_search.gameObject.SetActive(true);
    }

    public void CloseSearchUI()
    {
        set_search.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reads the nickname from the search popup's first child input. An empty name sends nothing,
    /// and a name is looked up with action 2101, user id 0 and RequestType 2.
    /// </summary>
    public void SearchUser(string _key)
    {
        string name = set_search.GetChild(0).GetComponent<UIInput>().value;

        if (string.IsNullOrEmpty(name))
            return;

        ActionParam param = new ActionParam();
        param["friendUserId"] = 0;
        param["friendNickName"] = name;
        param["RequestType"] = 2;
        param["KnightDataType"] = 0;

        GameAction.Send(2101, param, false, Search_CB);
    }

    /// <summary>
    /// On success, the returned nickname becomes the whisper target, the view switches to Direct
    /// and the search closes. Failures leave the popup open.
    /// </summary>
    public void Search_CB(eNetReceiveType type, GameAction gameAction)
    {
        ActionResult response = gameAction.GetResponseData();

        int resultCode = (int)response["resultCode"];
        if (resultCode != 0)
        {
            return;
        }

        string nickName = response["NickName"].ToString();

        SetWhisperNick(nickName);

        this.CloseSearchUI();
    }

    /// <summary>
    /// Reads UIToggle.current, so it only works when called from a toggle's change event.
    /// </summary>
    public void SetShowChat()
    {
        bool result = UIToggle.current.value;
        TNetPacket<NetChat>.Instance.SetShowChat(result);
    }

    void AllPopUpOff()
    {
        set_channel.gameObject.SetActive(false);
        set_search.gameObject.SetActive(false);
        set_otherMenu.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each opening starts the typed channel number at 0.
    /// </summary>
    void OpenChannelUI()
    {
        input_channel = 0;
        set_channel.Find("txt_newNumber").GetComponent<UILabel>().text = this.input_channel.ToString();

        AllPopUpOff();
        set_channel.gameObject.SetActive(true);
    }

    public void CloseChannelUI()
    {
        set_channel.gameObject.SetActive(false);
    }

    /// <summary>
    /// The button's ButtonHelper index is the digit, which is appended in decimal. Presses are
    /// ignored once the value exceeds 999, so at most four digits are kept: 1, 12, 123, 1234, then
    /// 1234 blocks further digits.
    /// </summary>
    public void AddChannelNumber()
    {
        if (input_channel > 999)
            return;

        int number = UIButton.current.GetComponent<ButtonHelper>().index;

        input_channel *= 10;
        input_channel += number;

        set_channel.Find("txt_newNumber").GetComponent<UILabel>().text = this.input_channel.ToString();
    }

    /// <summary>
    /// Integer division drops the last digit, so 523 becomes 52. At 0 it stays 0.
    /// </summary>
    public void DeleteChannelNumber()
    {
        input_channel /= 10;
        set_channel.Find("txt_newNumber").GetComponent<UILabel>().text = this.input_channel.ToString();
    }

    /// <summary>
    /// Offline it does nothing. Otherwise it asks the chat connection to move to the typed number
    /// and closes the keypad.
    /// </summary>
    public void MoveChannel()
    {
        if (!EvvafenStd.Singleton<NetManager>.Instance.IsNetworkPlay())
            return;

        TNetPacket<NetChat>.Instance._chat.moveChannel(input_channel);

        CloseChannelUI();
    }

    /// <summary>
    /// The pressed button's index is the mode. It is stored in NetChat after the display update, so
    /// OnStartUI restores it next time.
    /// </summary>
    public void SetMode()
    {
        int input_Mode = UIButton.current.GetComponent<ButtonHelper>().index;

        SetMode_Direct(input_Mode);
        TNetPacket<NetChat>.Instance.SetMode(input_Mode);
    }

    public void SetMode_Direct(int _mode)
    {
        // The marker jumps to the child whose index equals the mode, so set_mode's children must
        // be ordered by mode value.
        set_mode.Find("mark_selection").localPosition = set_mode.GetChild(_mode).localPosition;

        string subTitle = string.Empty;
        // A mode that matches no case keeps this empty list, so the text list is cleared and
        // nothing is added.
        BetterList<string> console = new BetterList<string>();

        switch (_mode)
        {
            case (int)TNetPacket<NetChat>.ChatMode.Normal:
                {
                    subTitle = Localization.Get("Channel") + " " + cur_channel.ToString();
                    console = GameManager.Instance.ConsoleTextList;
                }
                break;
            case (int)TNetPacket<NetChat>.ChatMode.Direct:
                {
                    subTitle = TNetPacket<NetChat>.Instance.GetWhisperNick();

                    // With no whisper target the title becomes the localized search prompt, shown
                    // in magenta like a nickname.
                    if (string.IsNullOrEmpty(subTitle))
                        subTitle = Localization.Get("Search");

                    subTitle = "[c][ff00ff]" + subTitle + "[-][/c]";
                    console = GameManager.Instance.ConsoleTextList;
                }
                break;
            case (int)TNetPacket<NetChat>.ChatMode.Clan:
                {
                    subTitle = "[c][00ffff]" + Localization.Get("Guild Ch") + "[-][/c]";
                    console = GameManager.Instance.ConsoleTextClanChatList;
                }
                break;
        }

        // The list is rebuilt only on a mode change or the first call. Calling again with the same
        // mode, for example a new whisper nick while already in Direct, only updates the title.
        if (this.mode != _mode || isNew)
        {
            textList.Clear();

            if (console != null)
            {
                int size = console.size;

                for (int i = 0; i < size; ++i)
                {
                    textList.Add(console[i]);
                }
            }

            this.mode = _mode;
            isNew = false;
        }

        bt_sub.GetChild(0).GetComponent<UILabel>().text = subTitle;
    }

    /// <summary>
    /// The title is updated only in Normal mode, but the move notice is always passed to AddChat,
    /// which drops it in Clan mode.
    /// </summary>
    public void RefreshChannelUI()
    {
        cur_channel = TNetPacket<NetChat>.Instance._chat.UseChannel;

        if (this.mode == (int)TNetPacket<NetChat>.ChatMode.Normal)
            bt_sub.GetChild(0).GetComponent<UILabel>().text = Localization.Get("Channel") + " " + cur_channel.ToString();

        string str = string.Format(Localization.Get("move_channel"), cur_channel);
        AddChat("[c][ff00ff]" + str + "[-][/c]");
    }

    public void MoveFailChannel()
    {
        string str = Localization.Get("max_channel");
        AddChat("[c][ff00ff]" + str + "[-][/c]");
    }

    /// <summary>
    /// In Clan mode general lines are dropped, so the clan view keeps only clan messages.
    /// AddClanChat appends in every mode.
    /// </summary>
    public void AddChat(string _txt)
    {
        if (this.mode == (int)TNetPacket<NetChat>.ChatMode.Clan)
            return;

        textList.Add(_txt);
    }

    public void AddClanChat(string _txt)
    {
        textList.Add(_txt);
    }

    /// <summary>
    /// Stores the clicked nickname for the menu actions and places the mini-menu at
    /// UICamera.lastHit.point, the last point the UI camera hit.
    /// </summary>
    public void ClickNickName(string _nick)
    {
        whisperNick = _nick;
        set_otherMenu.gameObject.SetActive(true);
        set_otherMenu.position = UICamera.lastHit.point;
    }

    public void CloseMiniPopUp()
    {
        set_otherMenu.gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the target both here and in NetChat and switches the view to Direct. NetChat's stored
    /// mode is not changed.
    /// </summary>
    public void SetWhisperNick(string _nick)
    {
        whisperNick = _nick;

        TNetPacket<NetChat>.Instance.SetWhisperNick(whisperNick);
        SetMode_Direct((int)TNetPacket<NetChat>.ChatMode.Direct);
    }

    public void ButtonWhisperNick()
    {
        SetWhisperNick(whisperNick);
        set_otherMenu.gameObject.SetActive(false);
    }

    /// <summary>
    /// Looks the nickname up with the same 2101 request that SearchUser uses. RequestFriend then
    /// sends the friend request with the returned UserId.
    /// </summary>
    public void ButtonRequestFriend()
    {
        ActionParam param = new ActionParam();
        param["friendUserId"] = 0;
        param["friendNickName"] = whisperNick;
        param["RequestType"] = 2;
        param["KnightDataType"] = 0;

        GameAction.Send(2101, param, false, RequestFriend);

        set_otherMenu.gameObject.SetActive(false);
    }

    public void RequestFriend(eNetReceiveType type, GameAction gameAction)
    {
        ActionResult response = gameAction.GetResponseData();

        int resultCode = (int)response["resultCode"];
        if (resultCode != 0)
        {
            return;
        }
        int friendID = (int)response["UserId"];

        EvvafenStd.Singleton<FriendManager>.Instance.Send_RequestFriend(1, friendID, 0);
    }

	// 서브밋 이벤트를 받을 함수
	public void OnSubmit()
	{
        // Nothing happens without an assigned text list.
        if (textList != null)
        {
            // NGUI markup symbols are stripped from the typed text before it is checked or sent.
            var text = NGUIText.StripSymbols(mInput.value);
            var outText = "[c][009900]" + text + "[-][/c]";

            if (!string.IsNullOrEmpty(text))
            {
                // 쿠폰 사용 체크
                if (text[0] == '#' && text.Length > 1)
                {
                    // A '#' followed by at least one character is a coupon code: "#ABC" sends
                    // "ABC" and skips chat validity. A lone "#" falls through as chat.
                    string num = text.Substring(1);
                    PrinoNia.NetUser.ReqCouponUse(num);

                    mInput.value = string.Empty;
                    mInput.isSelected = false;
                    return;
                }

                // 채팅 메시지  체크
                if (TNetPacket<NetChat>.Instance.IsValid())
                {
                    // Routing follows the current mode. Direct sends only when a whisper nick is
                    // stored in NetChat, otherwise the text is dropped.
                    switch (this.mode)
                    {
                        case (int)TNetPacket<NetChat>.ChatMode.Normal:
                            TNetPacket<NetChat>.Instance.SendNormalMessage(text);
                            break;
                        case (int)TNetPacket<NetChat>.ChatMode.Direct:
                            if (TNetPacket<NetChat>.Instance.GetWhisperNick() != string.Empty)
                                TNetPacket<NetChat>.Instance.SecretMessage(text, TNetPacket<NetChat>.Instance.GetWhisperNick());
                            break;
                        case (int)TNetPacket<NetChat>.ChatMode.Clan:
                            TNetPacket<NetChat>.Instance.SendGuildMessage(text);
                            break;
                    }
                    
                }
                
                // Non-empty input is cleared and deselected even when the chat was invalid or
                // nothing was sent. Empty input stays as it is.
                mInput.value = string.Empty;
                mInput.isSelected = false;
            }
        }

	}
}
