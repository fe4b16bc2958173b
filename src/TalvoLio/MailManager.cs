/*
 * Keeps the device-side mail list in step with the server and handles reward claims. LoadData
 * restores the cached list from prefs once per session, LoadNetData replaces it with the server's
 * LOAD_MAIL reply, and SaveData writes it back and can notify the server through Send_SaveData. A
 * claim starts in ItemGetAndRemove, which stores the mail id in cur_mailId and asks RewardManager
 * for the reward. The reward callback then deletes that mail and reports to the registered
 * UI_MailBox. bLoadData marks whether the in-memory list holds cache or server data, and ui_script
 * is set only while the mailbox view is enabled.
 */
namespace TalvoLio
{
	using System;
	using System.Collections.Generic;
	using EvvafenStd;
	using PacketModel;
    using LitJson;
    using Newtonsoft.Json;

	public class MailManager : Singleton<MailManager>
	{
		/// <summary>
		/// The open mailbox view, set by UI_MailBox on enable and cleared on disable. It is null
		/// while the view is closed, so LoadNetData skips the refresh then.
		/// </summary>
		private UI_MailBox ui_script = null;
		/// <summary>
		/// Id of the mail whose reward claim is in flight. ItemGetAndRemove_CB reads it, so only
		/// one claim may be pending for the callback to remove the right mail.
		/// </summary>
		private long cur_mailId;

		public long					mailGenId { get; protected set; }
		public bool					bLoadData { get; protected set; }
		public MailBoxInven			mailInven { get; private set; }
		/// <summary>
		/// Total mail count last reported by the server. UI_MailBox compares it with the local
		/// count to decide whether to refetch.
		/// </summary>
		public int					netMailCount  { get; private set; }

		public MailManager()
		{
			this.mailGenId = 0L;
			this.bLoadData = false;
			this.mailInven = new MailBoxInven();
			this.netMailCount = 0;
			this.ui_script = null;
		}

		public void SetUIScript( UI_MailBox _script )
		{
			this.ui_script = _script;
		}

		public void ClearData()
		{
			this.mailInven.Clear();

			this.bLoadData = false;
		}

		/// <summary>
		/// Stamps the current data version, empties the list and writes the empty list to prefs.
		/// SaveData with type 0 stays local, so no server packet is sent.
		/// </summary>
		public void SetDefaultData( bool _serverUpdate )
		{
			VersionManager.Instance.Save( "mail_data_ver", "150409b" );

			this.mailGenId = 0;

			this.ClearData();

			this.SaveData( 0, 0 );

			this.bLoadData = true;
		}

		public void	LoadData()
		{
			// Only the first call per session reads prefs. ClearData resets the flag, so the next
			// call reloads.
			if ( IsLoadedData() )
			{
				return;
			}

			// A cache written under another version tag is discarded rather than parsed, which
			// leaves an empty list marked as loaded.
			if ( !VersionManager.Instance.Check( "mail_data_ver", "150409b" ) )
			{
				SetDefaultData( false );
				return;
			}

			this.ClearData();


			UnityEngine.Debug.Log( "LoadData - mailitem data." );

			List<MailItemData> mail_list = new List<MailItemData>();
			// SaveData writes this list with Newtonsoft and it is read back here with LitJson, so
			// MailItemData must round-trip through both. A missing key yields an empty string,
			// which leaves the list empty.
			string str_json = Crypto.GetPrefsString( "mail_data_list", string.Empty );
			if ( 0 < str_json.Length ) {
				mail_list = LitJson.JsonMapper.ToObject<List<MailItemData>>( str_json );
			}

			for( Int16 i = 0; i < mail_list.Count; ++i )
			{
				MailItemData rData = mail_list[i] as MailItemData;
                this.mailInven.AddMail( rData );
			}
			
			this.bLoadData = true;
		}



		public void SendRequestMail( int _reqType, int _startIndex, int _mailCount )
		{
			ActionParam actionParam = new ActionParam();
			actionParam["ReqType"]		= _reqType;
			actionParam["StartIndex"]	= _startIndex;
			actionParam["MailCount"]	= _mailCount;
			GameAction.Send( (int)eTransID.LOAD_MAIL, actionParam, false, PrinoNia.NetGuild.Recv_LoadMail );
		}

		/// <summary>
		/// Rebuilds the local list from a LOAD_MAIL reply; a null reply is ignored.
		/// </summary>
		public void LoadNetData( ActionResult actionResult )
		{
			if ( actionResult == null )
			{
				return;
			}

			// Loading the cache first runs the version check before the list is replaced below.
			if ( !this.IsLoadedData() )
			{
				this.LoadData();
			}

			// These unboxing casts need the exact stored types; a value boxed as another numeric
			// type throws InvalidCastException.
			int reqtype		= (int)actionResult["ReqType"];
			int totalCount	= (int)actionResult["TotalMailCount"];
			this.netMailCount = totalCount;

			ActionResult[] mailResultList = (ActionResult[])actionResult["Children_1"];

            // The whole local list is dropped, so mails the server no longer returns disappear,
            // and every mail comes back with readMail false.
            this.ClearData();


			for ( int i=0; i<mailResultList.Length; ++i )
			{
				ActionResult mailResult = mailResultList[i];

				long	uniqueId	= (long) mailResult["UniqueId"];
				int		sendType	= (int) mailResult["SendType"];
				int		mailType	= (int) mailResult["MailType"];
				string	strBody		= (string) mailResult["strBody"];
				long	receiveTime	= (long) mailResult["ReceiveTime"];
				int		rewardType	= (int) mailResult["RewardType"];
				int		itemCode	= (int) mailResult["ItemCode"];
				int     itemCount	= (int) mailResult["ItemCount"];
				long	keepTime	= (long) mailResult["KeepTime"];

				// The list was just cleared, so this only finds a mail added earlier from this
				// same reply. A repeated UniqueId therefore overwrites that entry instead of
				// adding a second one.
				MailItemData mailData = this.GetMail( uniqueId );
				if ( mailData == null )
				{
					mailData = new MailItemData();
					mailData.id					= uniqueId;

					mailData.sendType			= sendType;
					mailData.mailType			= mailType;
					mailData.strBody			= strBody;
					mailData.receiveTime		= receiveTime;
					mailData.rewardType			= rewardType;
					mailData.ItemCode			= itemCode;
					mailData.ItemCount			= itemCount;
					mailData.keepTime			= keepTime;
					mailData.readMail			= false;

					this.mailInven.AddMail( mailData );
				}
				else
				{
					mailData.sendType			= sendType;
					mailData.mailType			= mailType;
					mailData.strBody			= strBody;
					mailData.receiveTime		= receiveTime;
					mailData.rewardType			= rewardType;
					mailData.ItemCode			= itemCode;
					mailData.ItemCount			= itemCount;
					mailData.keepTime			= keepTime;
				}
			}


			this.bLoadData = true;
			// Type 0 writes the cache only; nothing is sent back to the server.
			this.SaveData( 0, 0 );


			if ( this.ui_script != null )
			{
				this.ui_script.RefreshUI();
			}
		}

		/// <summary>
		/// Serialises a copy of the current list to prefs, then passes _saveType and _mailId on to
		/// Send_SaveData, which contacts the server only for nonzero types.
		/// </summary>
		public void SaveData( int _saveType, long _mailId )
		{
			List<MailItemData> mail_list = new List<MailItemData>();
			for( Int16 i = 0; i < mailInven.mailList.Count; ++i )
			{
				var rData = this.mailInven.mailList[i] as MailItemData;
				mail_list.Add( rData );
			}

			UnityEngine.Debug.Log( "SaveData - mailitem data." );
			Crypto.SetPrefsString( "mail_data_list", Newtonsoft.Json.JsonConvert.SerializeObject( mail_list ) );


			this.Send_SaveData( _saveType, _mailId );


			this.bLoadData = true;
		}

		/// <summary>
		/// Returns false and sends nothing for type 0. Type 3 carries the single mail id, and any
		/// other nonzero type sends a packet with an empty mail list. True only means the packet
		/// was queued.
		/// </summary>
		public bool Send_SaveData( int _saveType, long _mailId )
		{
			if ( _saveType == 0 )
			{
				return false;
			}

			CMailPacket     sendData  = new CMailPacket();
			sendData._saveType = _saveType;

			if ( _saveType == 3 ) 
			{
				CMailData mailData = new CMailData();
				mailData.uID = _mailId;
				sendData.mailList.Add(mailData);
			}

			GameAction.Send( (int)eTransID.SAVE_MAIL, new ActionParam(sendData), false, PrinoNia.NetGuild.Recv_SaveMail );

			return true;
		}

		public bool IsLoadedData()
		{
			return this.bLoadData;
		}

		/// <summary>
		/// Asks GuildManager for the next MAIL id and keeps it as the last generated id.
		/// </summary>
		public long GenerateItemIndex()
		{
			this.mailGenId = GuildManager.Instance.GenerateIdKey((int)PacketModel.eIdKeyType.MAIL);
			
			return this.mailGenId;
		}

		public int GetMailCount()
		{
			return this.mailInven.GetCount();
		}

		/// <summary>
		/// Counts mails whose readMail is false; LoadNetData sets it false for every mail it
		/// receives.
		/// </summary>
		public int GetNewMailCount()
		{
			int count = 0;

			for( Int16 i = 0; i<this.GetMailCount(); ++i )
			{
				if ( !this.mailInven.mailList[i].readMail )
				{
					count++;
				}
			}

			return count;
		}

		public void SetUpdateMail()
		{
			// -1 can never equal a mail count, so the next OnStartMailUI requests the list from
			// the server.
			this.netMailCount = -1;
		}

		public MailItemData GetMail( long mailId )
		{
			MailItemData itemData = this.mailInven.Find( mailId );
			return itemData;
		}

		/// <summary>
		/// A returned id of 0 means no mail was added and nothing is saved. Saving uses type 0, so
		/// the server is not told.
		/// </summary>
		public long	NewMail( int _mailType, string _strBody, int _rewardType, int _itemCode, int _itemCount, long _keepTime, bool _save )
		{
			long mailId = this.mailInven.NewMail( _mailType, _strBody, _rewardType, _itemCode, _itemCount, _keepTime );
			
			if ( mailId != 0 && _save )
			{
				this.SaveData( 0, mailId );
			}

			return mailId;
		}

		/// <summary>
		/// Starts a reward claim for one mail and returns true once the request is made; the mail
		/// is only removed later, in ItemGetAndRemove_CB. It returns false without a request when
		/// RewardManager rejects the reward data or the inventory is full, and the full case also
		/// shows a toast.
		/// </summary>
		public bool	ItemGetAndRemove( long _mailId, bool IsSave )
		{
			// Stored before any check so the callback knows which mail to delete.
			this.cur_mailId = _mailId;

			MailItemData mailData = this.GetMail( this.cur_mailId );
			int				rewardType	= mailData.rewardType;
			int				itemCode	= mailData.ItemCode;
			int				itemCount	= mailData.ItemCount;

			if ( !RewardManager.Instance.IsValidData( rewardType, itemCode, itemCount ) )
			{
				return false;
			}

			if ( RewardManager.Instance.IsMaxInven( rewardType, itemCode, itemCount ) )
			{
                GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.TOAST, Localization.Get("errorMsg_503"), null, null, null, 0);
				return false;
			}
			

			RewardManager.Instance.SetCallbackAction(
				ItemGetAndRemove_CB
				);

			PacketModel.CUserRewardPacket sendPacket = new PacketModel.CUserRewardPacket();
			
			sendPacket.reqType = (int)PacketModel.eCUserReq.UPDATE_MAIL;
			// The mail id travels as the packet's string parameter alongside the reward itself.
			sendPacket.paramStr = _mailId.ToString();

			sendPacket.AddReward( rewardType, itemCode, itemCount, 0, string.Empty );
			
			RewardManager.Instance.Create( 
				sendPacket,
				ItemGetAndRemove_CB,
				null
				);

			return true;
		}

		/// <summary>
		/// Deletes the claimed mail without saving, then reports the result to the open mailbox so
		/// it can drop the row and let GetAllLoop continue.
		/// </summary>
		void ItemGetAndRemove_CB()
		{
			bool delResult = RemoveMail( this.cur_mailId, false );

			if ( this.ui_script != null )
			{
				this.ui_script.GetMailCB( delResult  );
			}
		}

		/// <summary>
		/// DelMail reports whether the id was present. Only a successful delete with IsSave writes
		/// the cache and sends a type 3 save for that single mail.
		/// </summary>
		public bool RemoveMail( long mailId, bool IsSave )
		{
			bool result = false;
			
			result = this.mailInven.DelMail( mailId );
			if ( result && IsSave )
			{
				this.SaveData( 3, mailId );
			}

			return result;
		}
	}
}
