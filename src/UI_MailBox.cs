/*
 * Shows the cached mail list in an infinite scrolling list and lets the player claim rewards from
 * one mail or from all of them. On start it shows the cache at once and asks the server for fresh
 * mail when the counts differ; MailManager then calls RefreshUI. A single claim goes through
 * ConfirmMail. GetAll runs GetAllLoop, which issues claims one at a time and waits for MailManager
 * to call GetMailCB before moving on. curMailIndex and callBack are the state shared between the
 * claim requests and that callback.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PacketModel;
using TalvoLio;

public class UI_MailBox : MonoBehaviour 
{
	public InfiniteListPopulator	populator;

	/// <summary>
	/// Guards GetAll so only one claim-all loop runs. It is reset on enable and disable, so it
	/// cannot stay set after the view closes.
	/// </summary>
	bool							getItemAll_ing;
	/// <summary>
	/// Row index of the mail being claimed; GetMailCB removes this row from the list.
	/// </summary>
	int								curMailIndex;
	/// <summary>
	/// Set by GetMailCB when a claim finishes; GetAllLoop polls it.
	/// </summary>
	bool							callBack;

	void Awake()
	{
	}

	void Start () 
	{
	}

	void OnEnable()
	{
		getItemAll_ing = false;
		// Registering here lets MailManager refresh this view and deliver claim callbacks to it.
		MailManager.Instance.SetUIScript( this );
	}

	void OnDisable()
	{
		this.getItemAll_ing = false;
		MailManager.Instance.SetUIScript( null );
	}

	/// <summary>
	/// Fills one list row. _param holds the row's Transform under "item" and its mail index under
	/// "dataIndex".
	/// </summary>
	public void RefreshItem( ActionParam _param )
	{
		Transform _item		= (Transform)_param["item"];
		int _dataIndex		= (int)_param["dataIndex"];	

		MailItemData mail_data = TalvoLio.MailManager.Instance.mailInven.mailList[_dataIndex];

		UI_MailSlot _script = _item.GetComponent<UI_MailSlot>();
		_script.pImg_Sender.spriteName	= this.GetMailSendIconName( mail_data.sendType );
		_script.pLabel_SendName.text	= this.GetMailSenderName( mail_data.sendType );
		_script.pLabel_Title.text		= this.GetMailTitleString( mail_data );

		// The displayed number is one-based, so index 0 shows 1.
		_script.transform.Find( "num_index" ).GetComponent<UILabel>().text = (_dataIndex + 1).ToString();

		int rewardType		= mail_data.rewardType;
		string iconName		= RewardManager.Instance.GetIconName( rewardType, mail_data.ItemCode  );
		_script.pImg_RewardIcon.spriteName	= iconName;

		string valueStr		= RewardManager.Instance.GetRewardString( rewardType, mail_data.ItemCode, mail_data.ItemCount );
		_script.pLabel_Amount.text	= mail_data.ItemCount.ToString();

		// ExpireTime
		if ( mail_data.IsEternal() ) 
		{
			_script.pLabel_RemainTime.text	= string.Empty;
		}
		else
		{
			string remainString  = string.Empty;

			// The divisors treat the remaining time as milliseconds. For example, 90,000,000 gives
			// 1 day, and 25 % 24 gives 1 hour.
			long remainTimes	= mail_data.GetRemainTime();
			remainString	= string.Format( Localization.Get( "remain_day" ), remainTimes / (1000 * 60 * 60 * 24), remainTimes / ( 1000 * 60 * 60 ) % 24 );

			_script.pLabel_RemainTime.text  = remainString;
		}
	}

	public void StartUI()
	{
		UI_Control.Instance.StartUI( eGUISetID.MailList );
	}

	public void CloseUI()
	{
		UI_Control.Instance.CloseUI( eGUISetID.MailList );
	}

	/// <summary>
	/// Shows the cached list immediately, then fetches from the server only when the local count
	/// differs from the last server total. With the starting total of 0 and an empty cache, no
	/// request is made.
	/// </summary>
	void OnStartMailUI()
	{
		RefreshUI();

		if ( MailManager.Instance.GetMailCount() != TalvoLio.MailManager.Instance.netMailCount ) 
		{
			TalvoLio.MailManager.Instance.SendRequestMail( 0, 0, 0 );
		}
	}

	void OnCloseMailUI()
	{
	}

	public void RefreshUI()
	{
		// Each row's data is just its mail index, which RefreshItem uses to look up the mail.
		var dataList = new List<int>( );
		int _max = TalvoLio.MailManager.Instance.mailInven.GetCount();
		for(int i = 0; i < _max; i++) {
			dataList.Add( i );
		}

		populator.InitNew( dataList, gameObject );

		ShowEmpty();
	}

	void ButtonClickObject_0( int _dataIndex )
	{
		if ( _dataIndex < 0 || _dataIndex >= MailManager.Instance.mailInven.GetCount() )
		{
			return;
		}

		this.ConfirmMail( _dataIndex );


	}

	string GetMailSendIconName( int sendType )
	{
		string iconName		= "gift_item";

		switch( sendType )
		{
		case 1: // item
			iconName		= "gift_item";
			break;
		case 2: // money
			iconName		= "gift_item";
			break;
		}

        return iconName;
	}

	string GetMailSenderName( int sendType )
	{
		string sender		= string.Empty;

		// Zero or negative send types get no sender name.
		if ( sendType > 0 ) 
		{
			sender = Localization.Get("mail_sender_" + sendType.ToString() );
		}

		return sender;
	}

	/// <summary>
	/// Picks the title by mail type. Types 20 and 21 use the localized text with the body appended
	/// in brackets, so body "X" gives "Title [X]". The invite, alert and friend types insert the
	/// body into the localized format, and INGAME appends the reward name to the body. Other types
	/// use the body when it has text, else the localized text for the type, else an empty string.
	/// </summary>
	string GetMailTitleString( MailItemData pMailData )
	{
		string title		= string.Empty;

		if ( pMailData.mailType == 20 || pMailData.mailType == 21 )
		{
			title = Localization.Get("mail_info_" + pMailData.mailType.ToString());
			if ( !string.IsNullOrEmpty(pMailData.strBody) )
			{
				title = title + " [" + pMailData.strBody + "]";
			}
		}
		else if ( pMailData.mailType == (int)PacketModel.eMailType.GUILD_INVITE || pMailData.mailType == 22 ) // 24
		{
			// For invites the body is a key suffix, and its localized text fills the format
			// instead of the raw body.
			string actor = Localization.Get("league_" + pMailData.strBody ); 
			title = string.Format( Localization.Get("mail_info_" + pMailData.mailType.ToString()), actor );
		}
		else if ( pMailData.mailType == (int)PacketModel.eMailType.GUILD_ALERT_OTHER || pMailData.mailType == 23 ) // 25
		{
			title = string.Format( Localization.Get("mail_info_" + pMailData.mailType.ToString()), pMailData.strBody );
		}
		else if ( pMailData.mailType == (int)PacketModel.eMailType.FRIEND_REQUEST ) // 31
		{
			//[%user%]님이 친구 요청을 보냈습니다.
			title = string.Format( Localization.Get("mail_info_" + pMailData.mailType.ToString()), pMailData.strBody );
		}
		else if ( pMailData.mailType == (int)PacketModel.eMailType.INGAME ) // 36
		{
			//이벤트참여보상
			title = pMailData.strBody + RewardManager.Instance.GetName(pMailData.rewardType, pMailData.ItemCode);
		}
		else if ( pMailData.mailType == (int)PacketModel.eMailType.FRIEND_SEND ) // 37
		{
			//[%UserID%]님이 친구에 추가했습니다
			title = Localization.Get("mail_info_" + pMailData.mailType.ToString()) + pMailData.strBody;
		}
		else if ( pMailData.strBody.Length > 0 )
		{
			title	= pMailData.strBody;
		}
		else if ( pMailData.mailType > 0 )
		{
			title = Localization.Get("mail_info_" + pMailData.mailType.ToString());
		}

        return title;
	}

	public void ConfirmMail( int _dataIndex )
	{
		if ( _dataIndex < 0 || _dataIndex >= MailManager.Instance.GetMailCount() )
		{
			return;
		}
		if ( getItemAll_ing )
		{
			return;
		}
		// Recorded so GetMailCB removes this row once the claim succeeds.
		curMailIndex = _dataIndex;
		callBack	= false;

		MailItemData pMailData = TalvoLio.MailManager.Instance.mailInven.mailList[ curMailIndex ];
		TalvoLio.MailManager.Instance.ItemGetAndRemove( pMailData.id, true );
	}

	public void GetAll()
	{
		if ( !getItemAll_ing ) {
			StartCoroutine( GetAllLoop(  ) );
		}
	}

	/// <summary>
	/// The count is taken once, as an iteration cap. curIndex only advances past mails that are
	/// skipped or refused, because a claimed mail is removed and the next one moves into its index.
	/// For example, with [A (rewardType 9), B, C]: A is skipped, B at index 1 is claimed, then C
	/// moves to index 1 and is claimed, leaving [A] after three iterations.
	/// </summary>
	IEnumerator GetAllLoop( )
	{
		getItemAll_ing  = true;
		int iMailCount  = MailManager.Instance.GetMailCount();

		Int16 curIndex	= 0;
		for ( Int16 i = 0; i < iMailCount; ++i )
		{
			// Stops early once every remaining mail lies behind curIndex.
			if ( curIndex >= MailManager.Instance.GetMailCount() )
			{
				break;
			}
		
			callBack	= false;
			curMailIndex = curIndex;
			MailItemData pMailData = TalvoLio.MailManager.Instance.mailInven.mailList[ curMailIndex ];

			// 확인모드 획득불가,
			if ( pMailData.rewardType == 99 ||
				pMailData.rewardType == 9 ) 
			{
				curIndex++;
				continue;
			}

			if ( TalvoLio.MailManager.Instance.ItemGetAndRemove( pMailData.id, false ) )
			{
				// Waits for GetMailCB. If the callback reports a failed delete, the same index is
				// tried again on the next iteration.
				while ( !callBack ) 
				{
					yield return new WaitForSeconds(0.7f);
				}
			} 
			else
			{
				// 받지 못하면 불법보상우편,.
				curIndex++;
			}
		}
		getItemAll_ing  = false;
		ShowEmpty();
	}

	/// <summary>
	/// Called through MailManager after a claim. Only a successful delete removes the row, but
	/// callBack is always set so that GetAllLoop continues.
	/// </summary>
	public void GetMailCB( bool _success )
	{
		if ( _success ) {
			populator.MinusData( curMailIndex );
		}
		callBack = true;
	}

	void ShowEmpty()
	{
		// Shows the "txt_message" child only when there is no mail.
		int iMailCount = TalvoLio.MailManager.Instance.GetMailCount();
		if ( iMailCount <= 0 ) {
			gameObject.transform.Find("txt_message").gameObject.SetActive( true );
		} else {
			gameObject.transform.Find("txt_message").gameObject.SetActive( false );
		}
	}

}
