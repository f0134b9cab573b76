/*
 * Drives a mail box panel: it asks the game server for the player's mail list, sorts the mails
 * into category tabs, adds local entries for unread notices, and lets the player claim one mail or
 * every claimable mail in the current tab. Server replies arrive in coroutines (RECEIVE_MAILLIST,
 * TAKE_MAIL, TAKEAll_MAIL). These update mail_list, the per-category lists in mail_tap_items and
 * the locally held currency and inventory, then call make_mail_list to rebuild the view. cur_list
 * is one of the dictionary's lists rather than a copy, so removing from it also removes from that
 * tab. Notices use pooled rows under Table_Notice, while the other tabs hand cur_list to
 * WrapContent_MailBox. Read notice IDs are stored under a saved key so they are not offered again.
 */
using UnityEngine;
using System.Collections;

using Shared;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using GARVEDEX;
using LitJson;

public class Panel_MailBox : MonoBehaviour 
{	
	/// <summary>
	/// Shown only when the current tab's list is empty; its text is set again on every refresh.
	/// </summary>
	public UILabel label_empty;
	/// <summary>
	/// Prefab cloned by MakeMoreMailObj to add notice rows under Table_Notice when there are more
	/// notices than rows.
	/// </summary>
	public MailBoxItem MailBox_Item;

	public UITable Table_Notice;
	public UIWrapContent_MailBox WrapContent_MailBox;

	/// <summary>
	/// Tab currently shown; its integer value also indexes Tap_List and picks a list out of
	/// mail_tap_items.
	/// </summary>
	private eMailCategory selected_tap = eMailCategory.PICK_TICKET;

	/// <summary>
	/// Indexed by the integer value of eMailCategory, so the array order has to follow the enum
	/// values.
	/// </summary>
	public UIButton[] Tap_List;
	/// <summary>
	/// One indicator per category value 0 to 3; SetNewMailCategoryStatus reads all four slots, so
	/// the array needs at least four entries.
	/// </summary>
	public UISprite[] Sprite_CategoryNewMail;
	public UIButton Btn_GetAll;
	public UILabel Text_GetAll;

	/// <summary>
	/// Near-black label colour used while the take-all button is disabled.
	/// </summary>
	Color Color_TextGetAll = new Color(0.019607844f, 0.019607844f, 0.019607844f);

	/// <summary>
	/// Set by OnBtn_Close so that FinishTweenScale hides the panel only after a closing tween,
	/// never after the opening one.
	/// </summary>
	private bool isExit = false;

	/// <summary>
	/// Per-category mail lists; null means not built yet, which Devide_MailType and OnBtn_Mail_Tap
	/// treat as the cue to rebuild or to fetch from the server.
	/// </summary>
	private Dictionary<eMailCategory, List<MailInfo>> mail_tap_items;
	/// <summary>
	/// Points at the selected tab's list inside mail_tap_items, so removing from it shrinks that
	/// tab as well.
	/// </summary>
	private List<MailInfo> cur_list;
	/// <summary>
	/// Mail being claimed; TAKE_MAIL uses it to find what to remove, and SendGetPlayerInfo and
	/// ShowCardPackResult read its itemIndex, so it holds only the most recent claim.
	/// </summary>
	private MailInfo get_mail_info;
	/// <summary>
	/// Server mails plus the notice entries that MakeNoticeMail inserts at the front.
	/// </summary>
	private List<MailInfo> mail_list = new List<MailInfo>();

	/// <summary>
	/// Saved string of read notice IDs joined by commas, for example "12,15".
	/// </summary>
	readonly string KEY_ALREADY_READ_NOTICE = "KEY_ALREADY_READ_NOTICE";
	

	/// <summary>
	/// Restarts both opening tweens from their beginning each time the panel is shown, and clears
	/// any pending close.
	/// </summary>
	void OnEnable()
	{
		isExit = false;
		
		this.gameObject.GetComponent<TweenScale>().PlayForward();
		this.gameObject.GetComponent<TweenAlpha>().PlayForward();


		this.gameObject.GetComponent<TweenScale>().enabled = true;
		this.gameObject.GetComponent<TweenAlpha>().enabled = true;

		this.gameObject.GetComponent<TweenScale>().ResetToBeginning();
		this.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
		
	}
	void OnDisable()
	{
		// Cleared here too, so a later enable never starts out marked as closing.
		isExit = false;
	}

    // Use this for initialization
	void Start ()
    {
	    
	}

	public void TableReposition()
	{
		Table_Notice.Reposition();
	}

	#region Packet Func

	/// <summary>
	/// Requests the full mail list; the reply goes to RECEIVE_MAILLIST, which rebuilds every tab.
	/// </summary>
	private void SEND_MAILLIST_PACKET()
	{
		GARVEDEX.CS_MailList packet = new GARVEDEX.CS_MailList();
		
		// Packet Instance to JSon!!
		string jsonData = JsonMapper.ToPacketJson( packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true );
		// Send JSon Packet
		PacketManager.Instance.SendMsgAndWaitResponse (GameServerInfo.ServerAddress + ("MAIL/GetMailList.aspx"), jsonData, RECEIVE_MAILLIST, true, false);
	}

	private IEnumerator RECEIVE_MAILLIST(WWW www)
	{
		// Waits for the request to finish; on a transport error the coroutine ends without
		// changing anything.
		yield return www;
		
		if (www.error == null)
		{
			GARVEDEX.SC_MailList spacket = JsonMapper.ToPacketObject<GARVEDEX.SC_MailList>( www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true );
			
			if(spacket != null)
			{
				// On a cache error the popup is shown and the coroutine stops, leaving the current
				// lists as they were.
				if(spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
				{
					PacketManager.Instance.ShowMemcachedErrorPopup();
					yield break;
				}

				if(spacket.error_info.error_code == eErrorCode.ERR_SUCCEED)
				{
					Time_Handler.ServerTime = spacket.server_time;

					// Replaces the whole list with the server's, which drops any notice entries
					// made earlier; make_mail_list(true) then adds the unread ones back.
					mail_list.Clear();
					mail_list = spacket.mails;

					// Counts server mails only; SetMailObj later overwrites this with a count that
					// includes notice entries.
					CommonDataCenter.mail_count = mail_list.Count;

					// If the panel was hidden before the reply arrived, the data is kept but not
					// drawn.
					if( gameObject.activeSelf )
					{
						make_mail_list(true);
					}
				}
				else
				{
					PacketManager.Instance.SendErrorReport( spacket.error_info );
				}
			}
			else
			{
				// A null packet means the reply could not be decoded; the player gets a network
				// error popup whose callback closes the mail box.
				PopupManager.ViewPopup1( Localization.Get("ERR_NETWORK_FAIL"), HideMailBox, PopupColorType.Blue, false );
			}
		}
	}

	#endregion

	#region UI

	/// <summary>
	/// Sends the request before activating the panel; the reply comes back later through the
	/// coroutine.
	/// </summary>
	public void ShowMailBox()
	{
		SEND_MAILLIST_PACKET();

		gameObject.SetActive(true);
	}

	public void HideMailBox()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Order matters: the tabs must exist before MakeMoreMailObj picks cur_list, and cur_list must
	/// be set before CheckMailBoxEmpty and SetMailObj read it. With is_force false the existing
	/// dictionary and notice tab are reused and only the view is refreshed.
	/// </summary>
	void make_mail_list( bool is_force = false )
	{
		if( is_force ) 
			Reset_Tap();
		
		Devide_MailType();
		SetNewMailCategoryStatus();		
		SetTakeAllButton();
		MakeNoticeMail();
		MakeMoreMailObj();
		CheckMailBoxEmpty();
		SetMailObj();
		TableReposition();
	}

	/// <summary>
	/// Drops every per-tab list and cur_list so the next Devide_MailType and MakeMoreMailObj
	/// rebuild from mail_list; the lists themselves are cleared too, so any other holder of one
	/// sees it empty.
	/// </summary>
	void Reset_Tap()
	{
		if( mail_tap_items == null )
			return;

		for( int i = 0 ; i < 4; i++ )
		{
			List<MailInfo> list;
			if( mail_tap_items.TryGetValue( (eMailCategory)i, out list ) )
			{
				list.Clear();
			}
		}

		mail_tap_items.Clear();
		mail_tap_items = null;
		cur_list = null;
	}

	/// <summary>
	/// Runs only when mail_tap_items is null; after that the tabs are kept in step by removals
	/// rather than rebuilt. Mails whose category matches none of the three cases land in no tab.
	/// </summary>
	void Devide_MailType ()
	{
		if ( mail_tap_items != null )
			return;
		
		mail_tap_items = new Dictionary<eMailCategory, List<MailInfo>>();
		
		List<MailInfo> Tab_Ticket_List = new List<MailInfo>();
		List<MailInfo> Tab_Tee_List = new List<MailInfo>();
		List<MailInfo> Tab_Gift_List = new List<MailInfo>();
		
		for( int i = 0 ; i < mail_list.Count ; i ++ )
		{
			MailInfo info = mail_list[i];
			
			switch( (eMailCategory)info.mailCategory )
			{
			case eMailCategory.PICK_TICKET: Tab_Ticket_List.Add(info); break;
			case eMailCategory.TEE: Tab_Tee_List.Add(info); break;
			case eMailCategory.GIFT: Tab_Gift_List.Add(info); break;
			}//end switch
		}//end for
		
		//+text::서버에 전송된 순서를 보장받을 수 없기 때문에 받은 리스트를 일일이 분배 시킴
		mail_tap_items.Add( eMailCategory.PICK_TICKET, Tab_Ticket_List );
		mail_tap_items.Add( eMailCategory.TEE, Tab_Tee_List );
		mail_tap_items.Add( eMailCategory.GIFT, Tab_Gift_List );
	}
	
	/// <summary>
	/// A category's indicator is shown when its list holds at least one mail; a category with no
	/// entry in the dictionary counts as empty.
	/// </summary>
	void SetNewMailCategoryStatus()
	{
		for( int i = 0; i < 4; i++ )
		{
			eMailCategory category = (eMailCategory)i;
			UISprite new_sprite = Sprite_CategoryNewMail[i];

			List<MailInfo> list = null;
			if( mail_tap_items.TryGetValue( category, out list ) )
			{
				if( list.Count > 0 )
				{
					new_sprite.gameObject.SetActive(true);
				}
				else
				{
					new_sprite.gameObject.SetActive(false);
				}
			}
			else
			{
				new_sprite.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Hidden on the ticket and notice tabs; on the tee and gift tabs it is either enabled with
	/// sprite bt_01 and white shadowed text, or disabled with bt_04 and plain dark text.
	/// </summary>
	void SetTakeAllButton()
	{
		switch( selected_tap )
		{
		case eMailCategory.PICK_TICKET: 
			{
				Btn_GetAll.gameObject.SetActive(false);
			}
			break;
		case eMailCategory.TEE: 
			{
				Btn_GetAll.gameObject.SetActive(true);
					
				// The tee tab enables the button whenever it holds any mail.
				if( mail_tap_items[eMailCategory.TEE].Count > 0 )
				{
					Btn_GetAll.isEnabled = true;
					Btn_GetAll.normalSprite = "bt_01";

					Text_GetAll.effectStyle = UILabel.Effect.Shadow;
					Text_GetAll.effectDistance = new Vector2(0,-0.5f);

					Text_GetAll.color = Color.white;
				}
				else
				{
					Btn_GetAll.isEnabled = false;
					Btn_GetAll.normalSprite = "bt_04";

					Text_GetAll.effectStyle = UILabel.Effect.None;
					Text_GetAll.color = Color_TextGetAll;
				}
			}
			break;
		case eMailCategory.GIFT: 
			{
				Btn_GetAll.gameObject.SetActive(true);

				#region //+text::선물하기는 아이템 카드뽑기가 있기 때문에 전체 받기 버튼을 처리하기 위해 카드뽑기 아이템인지 검사해야함
				// A gift tab whose items all have types outside this list leaves this false, so
				// the button stays disabled even though the tab is not empty.
				bool hasTakeAllGift = false;

				for( int i = 0 ; i < mail_tap_items[eMailCategory.GIFT].Count ; i ++ )
				{
					MailInfo info = mail_tap_items[eMailCategory.GIFT][i];
					
					if( null == info )
						continue;

					eGlobal_ItemType type = NSUtils.GetItemTypeFromIndex(info.itemIndex);
					if( type == eGlobal_ItemType.BUFF || type == eGlobal_ItemType.CASH || type == eGlobal_ItemType.GOLD ||
					    type == eGlobal_ItemType.PLAY_TOKEN || type == eGlobal_ItemType.ENCHANT_STONE || type == eGlobal_ItemType.CLOTHE_PACK )
					{
						hasTakeAllGift = true;
						break;
					}
				}
				#endregion
				
				if( mail_tap_items[eMailCategory.GIFT].Count > 0 && hasTakeAllGift )
				{
					Btn_GetAll.isEnabled = true;
					Btn_GetAll.normalSprite = "bt_01";

					Text_GetAll.effectStyle = UILabel.Effect.Shadow;
					Text_GetAll.effectDistance = new Vector2(0,-0.5f);

					Text_GetAll.color = Color.white;
				}
				else
				{
					Btn_GetAll.isEnabled = false;
					Btn_GetAll.normalSprite = "bt_04";

					Text_GetAll.effectStyle = UILabel.Effect.None;
					Text_GetAll.color = Color_TextGetAll;
				}
			}
			break;
		case eMailCategory.NOTICE: 
			{
				Btn_GetAll.gameObject.SetActive(false);
			}
			break;
		}//end switch
	}

	/// <summary>
	/// Builds the notice tab once per dictionary and returns early if it already exists, so notices
	/// are only re-evaluated after Reset_Tap. Each notice in CommonDataCenter.m_NoticeList that is
	/// neither already in mail_list nor recorded as read becomes a MailInfo with mailType 0 and the
	/// notice's end time as expiry.
	/// </summary>
	void MakeNoticeMail()
	{
		if( mail_tap_items == null )
		{
			return;
		}

		if( mail_tap_items.ContainsKey( eMailCategory.NOTICE ) )
		{
			return;
		}

		#region 기존에 읽었던 공지 번호 리스트 구하기
		List<long> already_read_seq_list = new List<long>();

		string already_read_notice = DataManager.GetData_String(KEY_ALREADY_READ_NOTICE, null);

		if(string.IsNullOrEmpty(already_read_notice) == false)
		{
			// long.MaxValue marks no value, so a parsed ID equal to it is skipped; empty pieces
			// from a string like "12,,15" fail TryParse and are dropped too.
			long tmp_seq_notice_id = long.MaxValue;

			char[] delimiter = { ',' };
			string[] str_idx_array = already_read_notice.Split(delimiter);

			for(int i = 0; i < str_idx_array.Length; i++)
			{
				bool result = long.TryParse( str_idx_array[i], out tmp_seq_notice_id );
				if(result == true && tmp_seq_notice_id != long.MaxValue)
				{
					already_read_seq_list.Add( tmp_seq_notice_id );
				}
			}
		}
		#endregion

		List<MailInfo> new_notice_list = new List<MailInfo>();
		foreach( NoticeInfo info in CommonDataCenter.m_NoticeList )
		{
			bool already_read_flag = false;

			for( int i = 0 ; i < already_read_seq_list.Count ; ++i )
			{
				long already_read_seq = already_read_seq_list[i];
				
				if( info.seqNoticeID == already_read_seq )
				{
					already_read_flag = true;
					break;
				}
			}
			
			// 공지에 대한 메일이 없을 경우 추가
			if( !mail_list.Exists( (x)=> ( x.seqMailID == info.seqNoticeID ) ) && !already_read_flag )
			{
				MailInfo mail_info = new MailInfo();
				mail_info.seqMailID = info.seqNoticeID;
				mail_info.mailType = 0;
				mail_info.expireTime = info.publishEndTime;

				// Inserted at index 0, so notice entries come before server mails in mail_list.
				mail_list.Insert(0, mail_info );
				
				new_notice_list.Add( mail_info );	
			}
		}

		mail_tap_items.Add( Shared.eMailCategory.NOTICE, new_notice_list );
	}

	/// <summary>
	/// For the notice tab it clones MailBox_Item until the table has one row per notice. Rows are
	/// never destroyed here: with 5 notices and 3 rows it adds 2, and with 2 notices and 3 rows it
	/// adds none and SetMailObj hides the extra row.
	/// </summary>
	void MakeMoreMailObj()
	{
		if( cur_list == null )
			cur_list = mail_tap_items[selected_tap];

		if( selected_tap == Shared.eMailCategory.NOTICE ) //+text::현재 보여지는 탭이 공지라면
		{
			List<Transform> real_obj_list = Table_Notice.GetChildList();
			int need_size = cur_list.Count - real_obj_list.Count;
			for( int i = 0 ; i < need_size ; i++ )
			{
				MailBoxItem obj = Instantiate(MailBox_Item) as MailBoxItem;
				obj.transform.parent = Table_Notice.transform;
				obj.transform.localScale = Vector3.one;
				obj.InitItem();
			}
		}//end if
	}

	/// <summary>
	/// Reads cur_list.Count, so it must run after MakeMoreMailObj has set cur_list.
	/// </summary>
	void CheckMailBoxEmpty()
	{
		int max_size = cur_list.Count;
		
		label_empty.gameObject.SetActive( max_size == 0 );
		label_empty.text = Localization.Get("MAIL_BOX_EMPTY");
	}

	/// <summary>
	/// Notice rows are matched to cur_list by position, so row i shows notice i; the other tabs
	/// pass the list to the wrap content, which manages its own cells.
	/// </summary>
	void SetMailObj()
	{
		if( selected_tap == Shared.eMailCategory.NOTICE ) //+text::현재 보여지는 탭이 공지라면
		{
			List<Transform> real_obj_list = Table_Notice.GetChildList();
			
			for( int i = 0 ; i < real_obj_list.Count ; ++i )
			{
				MailBoxItem obj = real_obj_list[i].GetComponent<MailBoxItem>();
				
				if( i < cur_list.Count ) //+text::조작하려는 재사용 셀의 인덱스가 유효하다면
				{
					obj.gameObject.SetActive(true);
					obj.set_item( cur_list[i], i, this );
				}
				else //+text::조작하려는 재사용 셀의 인덱스가 유효하지 않다면
				{
					obj.gameObject.SetActive(false);
				}
			}//end for
		}//end if
		else //+text::현재 보여지는 탭이 공지가 아니라면
		{
			WrapContent_MailBox.SetParent(this);
			WrapContent_MailBox.UpdateInfosList( cur_list );

		}
		
		// Includes locally made notice entries in the count.
		CommonDataCenter.mail_count = mail_list.Count;
	}

	#endregion

	#region BtnEvent	
	/// <summary>
	/// Pressing the active tab only scrolls back to the start. Switching tabs swaps the tab
	/// sprites, shows either the notice table or the wrap content, and then either fetches mails if
	/// none are loaded or points cur_list at the new tab and refreshes without rebuilding.
	/// </summary>
	void OnBtn_Mail_Tap( eMailCategory sel_type )
	{
		if( selected_tap == sel_type ) //+text::이미 선택 된 탭을 다시 눌렀을 때
		{
			if( sel_type == eMailCategory.NOTICE )
			{
				TableReposition();
			}
			else
			{
				WrapContent_MailBox.mScroll.ResetPosition();
			}
			
			return;
		}

		// The old tab's sprite is reset before selected_tap changes, since both lines index
		// Tap_List with it.
		Tap_List[(int)selected_tap].normalSprite = "bt_04";
		selected_tap = sel_type;
		Tap_List[(int)selected_tap].normalSprite = "bt_01";

		if( sel_type == eMailCategory.NOTICE ) //+text::탭이 공지일 때
		{
			WrapContent_MailBox.gameObject.SetActive(false);
			Table_Notice.gameObject.SetActive(true);
		}
		else //+text::탭이 다른 탭일 때
		{
			WrapContent_MailBox.gameObject.SetActive(true);
			Table_Notice.gameObject.SetActive(false);
		}

		if( mail_tap_items == null ) //+text::현재 보유중인 메일리스트가 없다면 서버로 메일리스트 요청
		{
			SEND_MAILLIST_PACKET();
		}
		else //+text::현재 보유중인 메일리스트가 있다면
		{
			// Set here because MakeMoreMailObj only fills cur_list when it is null.
			cur_list = mail_tap_items[selected_tap];
			make_mail_list( false );
		}//end if
	}

	public void OnBtn_PickTap(){ OnBtn_Mail_Tap( Shared.eMailCategory.PICK_TICKET ); }
	public void OnBtn_TeeTap(){ OnBtn_Mail_Tap( Shared.eMailCategory.TEE ); }
	public void OnBtn_GiftTap(){ OnBtn_Mail_Tap( Shared.eMailCategory.GIFT ); }
	public void OnBtn_NoticeTap(){ OnBtn_Mail_Tap(Shared.eMailCategory.NOTICE); }

	/// <summary>
	/// Stores info before sending, because the reply handler and the methods it calls read
	/// get_mail_info when the reply arrives.
	/// </summary>
	public void SEND_TAKEMAIL_PACKET( MailInfo info )
	{
		get_mail_info = info;
		GARVEDEX.CS_TakeMailOne packet = new GARVEDEX.CS_TakeMailOne();
		packet.seqMailID = info.seqMailID;
		
		string jsonData = JsonMapper.ToPacketJson( packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true );
		
		PacketManager.Instance.SendMsgAndWaitResponse (GameServerInfo.ServerAddress + ("MAIL/TakeMailOne.aspx"), jsonData, TAKE_MAIL, true, false);
	}

	/// <summary>
	/// On success it credits the item locally, removes the mail from mail_list and from its
	/// category tab, reports cleared achievements and sends a log record. On any other server error
	/// it shows the error text. Both outcomes end with a refresh.
	/// </summary>
	IEnumerator TAKE_MAIL(WWW www)
	{
		yield return www;
		
		if (www.error == null)
		{
			GARVEDEX.SC_TakeMailOne spacket = JsonMapper.ToPacketObject<GARVEDEX.SC_TakeMailOne>( www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true );
			
			if(spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
				yield break;
			}

			if( spacket.error_info.error_code == eErrorCode.ERR_SUCCEED )
			{
				#region //+text::BelmeLia
				BelmeLia.LOG_MAIL_MAILBOX nm_log = new BelmeLia.LOG_MAIL_MAILBOX();
				#endregion

				// Only gift box mails change currency or inventory here; mails of other types are
				// just removed.
				if( spacket.mailItem.mailType == (byte)eMailType.GIFTBOX ) //+text::메일타입이 아이템일경우 UI갱신
				{
					//+text::메일타입이 아이템일때 돈/금액 구분을 위해 플레이(테이프) 의 인덱스 체크가 필요 / 10.25
					Shared.eGlobal_ItemType item_type = NSUtils.GetItemTypeFromIndex( spacket.mailItem.itemIndex );
					
					switch( item_type )
					{
					case Shared.eGlobal_ItemType.GOLD: 
						PopupManager.ViewPopup1( string.Format( Localization.Get("MAIL_BOX_GETALL_MESSAGE"), Localization.Get("ALL_NAME_GOLD"), spacket.mailItem.itemQty ), null, PopupColorType.Blue, false );

						// Adds the granted quantity to the locally held gold so the top menu shows
						// the new total without another request.
						int plus_gold = spacket.mailItem.itemQty + CommonDataCenter.GetGOLD();
						CommonDataCenter.SetGOLD( plus_gold );

						nm_log.GetGold = spacket.mailItem.itemQty; //+text::BelmeLia
						break;
					case Shared.eGlobal_ItemType.CASH: 
						PopupManager.ViewPopup1( string.Format( Localization.Get("MAIL_BOX_GETALL_MESSAGE"), Localization.Get("ALL_NAME_GEM"), spacket.mailItem.itemQty ), null, PopupColorType.Blue, false );

						int plus_cash = spacket.mailItem.itemQty + CommonDataCenter.GetCASH();
						// Cash and tee totals are held as short, so the sum is cast back to short.
						CommonDataCenter.SetCASH( (short)plus_cash );

						nm_log.GetCash = spacket.mailItem.itemQty; //+text::BelmeLia
						break;
					case Shared.eGlobal_ItemType.PLAY_TOKEN: 
						PopupManager.ViewPopup1( string.Format( Localization.Get("MAIL_BOX_GETALL_MESSAGE"), Localization.Get("ALL_NAME_TEEPEG"), spacket.mailItem.itemQty ), null, PopupColorType.Blue, false );

						int plus_ball = spacket.mailItem.itemQty + CommonDataCenter.GetTEEPEG();
						CommonDataCenter.SetTEEPEG( (short)plus_ball );

						nm_log.GetTee = spacket.mailItem.itemQty; //+text::BelmeLia
						break;
					case Shared.eGlobal_ItemType.ENCHANT_STONE:
						PopupManager.ViewPopup1( string.Format( Localization.Get("MAIL_BOX_GETALL_MESSAGE"), Localization.Get("ALL_NAME_ENCHANT_STONE"), spacket.mailItem.itemQty ), null, PopupColorType.Blue, false );

						// Reuses the stack with this seq if the inventory already has one,
						// otherwise builds a new instance; in both cases the quantity is added on
						// top.
						ItemInstance tmpInstance = CommonDataCenter.m_Inventory.GetEnchantStone( spacket.mailItem.itemSeq );
						if( tmpInstance == null )
						{
							tmpInstance = new ItemInstance();
							tmpInstance.item_index = spacket.mailItem.itemIndex;
							tmpInstance.item_seq = spacket.mailItem.itemSeq;
						}
						tmpInstance.remain_count += spacket.mailItem.itemQty;
						CommonDataCenter.m_Inventory.AddEnchantStoneFromInstance( tmpInstance, true );

						nm_log.GetStoneLv1 = spacket.mailItem.itemQty; //+text::BelmeLia
						break;
					default:
						// Any other item type refreshes the matching inventory list from the
						// server and marks a new-item icon.
						SendGetPlayerInfo( spacket.mailItem.itemIndex, spacket.mailItem.itemSeq, 0 );
						SetNewIcon( spacket.mailItem.itemIndex );
						break;
					}

					CommonTopMenuGlobal.UpdateTopMenu();
				}

				#region //+text::지급 받은 메일을 리스트에서 날림
				// Finds the claimed mail by ID and removes it from the tab named by its category
				// as well, because make_mail_list(false) does not rebuild the tab lists.
				int mail_idx = 0;
				while( mail_idx < mail_list.Count )
				{
					MailInfo info = mail_list[mail_idx];
					
					if( info.seqMailID == get_mail_info.seqMailID )
					{
						List<MailInfo> tap_list = mail_tap_items[ (eMailCategory)(int)get_mail_info.mailCategory ];
						int tap_idx = 0;

						while( tap_idx < tap_list.Count )
						{
							if( tap_list[tap_idx].seqMailID == get_mail_info.seqMailID )
							{
								tap_list.RemoveAt( tap_idx ); //+text::받은 메일을 지우고 루프 종료
								break;
							}

							++tap_idx;
						}

						mail_list.RemoveAt( mail_idx ); //+text::받은 메일을 지우고 루프 종료
						break;
					}

					++mail_idx;
				}
				#endregion

				//+text::업적관련
				AppManager.Instance.ReportClearedAchievements( spacket.cleared_missions );

				#region //+text::BelmeLia
				nm_log.Level = CommonDataCenter.m_userInfo.GetLevel();
				nm_log.Grade = CommonDataCenter.m_userInfo.GetGrade();
				nm_log.MailType = spacket.mailItem.mailType;
				nm_log.GetItemIDX = string.Format("{0}-{1}", spacket.mailItem.itemIndex, spacket.mailItem.itemQty );
				nm_log.MyTee = CommonDataCenter.GetTEEPEG();
				nm_log.MyGold = CommonDataCenter.GetGOLD();
				nm_log.MyCash = CommonDataCenter.GetCASH();
				nm_log.MyStoneLv1 = NSUtils.GetRemainEnchantStoneCount();
				nm_log.TopClear = CommonDataCenter.m_slog_TopClear;
				nm_log.RecentlyStage = CommonDataCenter.m_slog_RecentlyStage;
				nm_log.RStageResult = CommonDataCenter.m_slog_RStageResult;
				nm_log.TotalPlayCnt = CommonDataCenter.m_slog_TotalPlayCnt;
				BelmeLiaManager.Instance.SendLog_MAIL_MAILBOX(nm_log);
				#endregion
				
			}
			else
			{
				PopupManager.ViewPopup1( Localization.Get( spacket.error_info.error_code.ToString() ), null, PopupColorType.Blue, false );
				PacketManager.Instance.SendErrorReport( spacket.error_info );
			}//end if
			
			TableReposition();
			// Runs even after a server error, so the view always reflects the lists as they stand.
			make_mail_list( false );
		}
	}

	/// <summary>
	/// Claims every mail of the selected category in one request; the server receives the tab value
	/// as a byte.
	/// </summary>
	public void OnBtn_TakeAll()
	{
		GARVEDEX.CS_TakeMailAll packet = new GARVEDEX.CS_TakeMailAll();
		packet.category = (byte)selected_tap;

		string jsonData = JsonMapper.ToPacketJson( packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true );
		
		PacketManager.Instance.SendMsgAndWaitResponse (GameServerInfo.ServerAddress + ("/MAIL/TakeMailAll.aspx"), jsonData, TAKEAll_MAIL, true, false);
	}

	IEnumerator TAKEAll_MAIL(WWW www)
	{
		yield return www;
		
		if (www.error == null)
		{
			GARVEDEX.SC_TakeMailAll spacket = JsonMapper.ToPacketObject<GARVEDEX.SC_TakeMailAll>( www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true );
			
			if(spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
				yield break;
			}

			if( spacket.error_info.error_code == eErrorCode.ERR_SUCCEED )
			{
				#region //+text::BelmeLia
				BelmeLia.LOG_MAIL_MAILBOX nm_log = new BelmeLia.LOG_MAIL_MAILBOX();
				#endregion
				StringBuilder str = new StringBuilder();
				StringBuilder str_log = new StringBuilder();

				//+text::SC_MailReward로 받은 값들을 아이템 인덱스별로 통합
				Dictionary<int, MailRewardSummaryInfo> rewardDict = new Dictionary<int, MailRewardSummaryInfo>();
				List<MailRewardInfo> itemRewardList = new List<MailRewardInfo>();
				// Every reward is summed per item index, and rewards with a seq above 0 are also
				// queued for per-instance inventory updates below. For example, two rewards for
				// index 11 with qty 10 and 5 give one summary entry of 15.
				for(int i = 0; i < spacket.rewards.Count; i++)
				{
					MailRewardInfo rewardInfo = spacket.rewards[i];

					if( 0 < rewardInfo.seq ) //+text::seq정보를 가지고 있는 아이템은 따로 처리 해야함
					{
						itemRewardList.Add(rewardInfo);
					}

					MailRewardSummaryInfo summaryInfo = null;
					if( false == rewardDict.TryGetValue(rewardInfo.index, out summaryInfo) )
					{
						summaryInfo = new MailRewardSummaryInfo();
						summaryInfo.item_index = rewardInfo.index;

						rewardDict.Add(rewardInfo.index, summaryInfo);
					}

					summaryInfo.sum_of_qty += rewardInfo.qty;
				}

				//+text::seq정보를 가지고 있는 아이템에 대한 처리
				for(int i = 0; i < itemRewardList.Count; i++)
				{
					// Applies each seq-bearing reward to its own inventory instance, creating one
					// when the inventory has none.
					MailRewardInfo rewardInfo = itemRewardList[i];

					eGlobal_ItemType rewardItemType = NSUtils.GetItemTypeFromIndex(rewardInfo.index);
					switch(rewardItemType)
					{
					case eGlobal_ItemType.ENCHANT_STONE:
						{
							ItemInstance tmpInstance = CommonDataCenter.m_Inventory.GetEnchantStone( rewardInfo.seq );
							if( tmpInstance == null )
							{
								tmpInstance = new ItemInstance();
								tmpInstance.item_index = rewardInfo.index;
								tmpInstance.item_seq = rewardInfo.seq;
							}
							tmpInstance.remain_count += rewardInfo.qty;
							CommonDataCenter.m_Inventory.AddEnchantStoneFromInstance( tmpInstance, true );
						}
						break;

					case eGlobal_ItemType.CLOTHE_PACK: // 팩 아이템
						{
							InventoryItem<Global_ClothesPackItemInfo,ItemInstance> inven = CommonDataCenter.m_Inventory.GetClothesPackItem( rewardInfo.seq );
							
							ItemInstance packInst;

							if( inven != null && inven.instance != null)
							{
								packInst = inven.instance;
							}
							else
							{
								packInst = new ItemInstance();
								packInst.item_index = rewardInfo.index;
								packInst.item_seq = rewardInfo.seq;
							}

							packInst.remain_count += rewardInfo.qty; 

							CommonDataCenter.m_Inventory.AddClothesPackItemFromInstance( packInst, true );
						}

						break;

					case eGlobal_ItemType.BUFF:
						{
							// Buff items are looked up by item index rather than by seq.
							InventoryItem<BuffItemInfo,ItemInstance> inven_buff = CommonDataCenter.m_Inventory.GetBuffItem( rewardInfo.index );

							ItemInstance buff_Inst;

							if( inven_buff != null && inven_buff.instance != null)
							{
								buff_Inst = inven_buff.instance;
							}
							else
							{
								buff_Inst = new ItemInstance();
								buff_Inst.item_index = rewardInfo.index;
								buff_Inst.item_seq = rewardInfo.seq;
							}

							buff_Inst.remain_count += rewardInfo.qty;

							CommonDataCenter.m_Inventory.AddBuffItemFromInstance( buff_Inst, true );
						}
						break;
					}
				}
				
				//+text::일괄 처리된 데이터 셋 구하기
				Dictionary<int, MailRewardSummaryInfo>.ValueCollection rewards = rewardDict.Values;

				// For each summed item, currencies are added to the local totals and each listed
				// type gets a message line; enchant stones, packs and buffs were already applied
				// above, so here they only add a message. Item types outside the switch are still
				// logged.
				Dictionary<int, MailRewardSummaryInfo>.ValueCollection.Enumerator enumerator_rewards = rewards.GetEnumerator();
				while( enumerator_rewards.MoveNext() )
				{
					// Entries are written as index-qty, with a comma placed before each entry
					// after the first.
					if( str_log.Length != 0 )
						str_log.Append(",");

					MailRewardSummaryInfo reward_info = enumerator_rewards.Current;

					switch( NSUtils.GetItemTypeFromIndex(reward_info.item_index) )
					{
					case eGlobal_ItemType.PLAY_TOKEN:
						short cur_tee = CommonDataCenter.GetTEEPEG();
						CommonDataCenter.SetTEEPEG( (short)(cur_tee+reward_info.sum_of_qty) );
						
						str.AppendLine( string.Format( Localization.Get("MAIL_BOX_GETALL_MESSAGE"), Localization.Get("ALL_NAME_TEEPEG"), reward_info.sum_of_qty ) );

						nm_log.GetTee = reward_info.sum_of_qty; //+text::BelmeLia
						break;
					case Shared.eGlobal_ItemType.GOLD:
						int cur_gold = CommonDataCenter.GetGOLD();
						CommonDataCenter.SetGOLD( cur_gold+reward_info.sum_of_qty );
					
						str.AppendLine( string.Format( Localization.Get("MAIL_BOX_GETALL_MESSAGE"), Localization.Get("ALL_NAME_GOLD"), reward_info.sum_of_qty ) );

						nm_log.GetGold = reward_info.sum_of_qty; //+text::BelmeLia
						break;
					case Shared.eGlobal_ItemType.CASH:
						short cur_cash = CommonDataCenter.GetCASH();
						CommonDataCenter.SetCASH( (short)(cur_cash+reward_info.sum_of_qty) );
						
						str.AppendLine( string.Format( Localization.Get("MAIL_BOX_GETALL_MESSAGE"), Localization.Get("ALL_NAME_GEM"), reward_info.sum_of_qty ) );

						nm_log.GetCash = reward_info.sum_of_qty; //+text::BelmeLia
						break;
					case eGlobal_ItemType.BUFF:
						//+text::이름으로 출력
						BuffItemInfo buff_info = Global_BuffItemTable.GetBuffItemInfo( reward_info.item_index );
						// A buff missing from the table gets no message line but is still logged.
						if( buff_info == null )
							break;

						str.AppendLine( string.Format( Localization.Get("MAIL_BOX_GETALL_MESSAGE"), Localization.Get(buff_info.name_key), reward_info.sum_of_qty ) );
						break;
					case Shared.eGlobal_ItemType.ENCHANT_STONE:
						str.AppendLine( string.Format( Localization.Get("MAIL_BOX_GETALL_MESSAGE"), Localization.Get("ALL_NAME_ENCHANT_STONE"), reward_info.sum_of_qty ) );
					
						nm_log.GetStoneLv1 = reward_info.sum_of_qty; //+text::BelmeLia
						break;
					case Shared.eGlobal_ItemType.CLOTHE_PACK: // 팩 아이템
						str.AppendLine( string.Format( Localization.Get("MAIL_BOX_GETALL_MESSAGE"), Localization.Get("ALL_NAME_COSTUME_PACK_NORMAL"), reward_info.sum_of_qty ) );
						break;
					}//end switch
					
					str_log.AppendLine( string.Format("{0}-{1}", reward_info.item_index, reward_info.sum_of_qty) );
				}

				CommonTopMenuGlobal.UpdateTopMenu();

				PopupManager.ViewPopup1( str.ToString(), null, PopupColorType.Blue, false );

				#region //+text::한번에 지급 받은 메일을 리스트에서 날림
				// Indices are pushed in rising order and popped in falling order, so removing one
				// never shifts another that is still waiting; targets 1 and 3 are removed as 3,
				// then 1.
				Stack<int> del_target = new Stack<int>();
				for(int i = 0; i < cur_list.Count; i++ )  //+text::타겟팅
				{
					MailInfo info = cur_list[i];
					
					eGlobal_ItemType targetItemType = NSUtils.GetItemTypeFromIndex(info.itemIndex);
					// Mails whose item type is not in Check_TakeAll_Remove stay in the tab even if
					// the server listed them.
					if( false == Check_TakeAll_Remove( targetItemType ) )
						continue;

					// Only mails the server reported as rewarded are removed.
					if( spacket.rewards.FindIndex((x)=>(x.seqMailID == info.seqMailID)) < 0 ) //+text::전체 받기에 대한 필터링
						continue;

					// mail_list is searched by ID, so it can be trimmed right away without index
					// bookkeeping.
					int mail_idx = mail_list.FindIndex((x)=>(x.seqMailID == info.seqMailID)); //+text::삭제 타겟 찾기
					if( mail_idx >= 0 )
					{
						mail_list.RemoveAt( mail_idx );
					}

					del_target.Push(i);
				}

				int del_target_count = del_target.Count;
				for(int i = 0; i < del_target_count; i++ ) //+text::타겟의 인덱스를 통해 메일 리스트에서 삭제
				{
					int del_idx = del_target.Pop();

					cur_list.RemoveAt( del_idx );
				}
				#endregion

				//+text::업적관련
				AppManager.Instance.ReportClearedAchievements( spacket.cleared_missions );

				#region //+text::BelmeLia
				nm_log.Level = CommonDataCenter.m_userInfo.GetLevel();
				nm_log.Grade = CommonDataCenter.m_userInfo.GetGrade();
				nm_log.MailType = (int)eMailType.GIFTBOX; //+text::메일 타입은 아이템 타입으로 고정 됨으로
				nm_log.GetItemIDX = str_log.ToString();
				nm_log.MyTee = CommonDataCenter.GetTEEPEG();
				nm_log.MyGold = CommonDataCenter.GetGOLD();
				nm_log.MyCash = CommonDataCenter.GetCASH();
				nm_log.MyStoneLv1 = NSUtils.GetRemainEnchantStoneCount();
				nm_log.TopClear = CommonDataCenter.m_slog_TopClear;
				nm_log.RecentlyStage = CommonDataCenter.m_slog_RecentlyStage;
				nm_log.RStageResult = CommonDataCenter.m_slog_RStageResult;
				nm_log.TotalPlayCnt = CommonDataCenter.m_slog_TotalPlayCnt;
				BelmeLiaManager.Instance.SendLog_MAIL_MAILBOX(nm_log);
				#endregion
			}
			else
			{
				PopupManager.ViewPopup1( Localization.Get( spacket.error_info.error_code.ToString() ), null, PopupColorType.Blue, false );
				PacketManager.Instance.SendErrorReport( spacket.error_info );
			}//end if
			
			TableReposition();
			// Runs after both success and error, so the view and take-all button match the trimmed
			// lists.
			make_mail_list( false );
		}
	}

	/// <summary>
	/// Item types whose mails are taken out of the tab after a take-all.
	/// </summary>
	private bool Check_TakeAll_Remove( eGlobal_ItemType type ) //+text::전체받기에서 제거할 타입들
	{
		return type == eGlobal_ItemType.GOLD 
			|| type == eGlobal_ItemType.CASH 
			|| type == eGlobal_ItemType.PLAY_TOKEN
			|| type == eGlobal_ItemType.BUFF
			|| type == eGlobal_ItemType.ENCHANT_STONE
			|| type == eGlobal_ItemType.CLOTHE_PACK
			|| type == eGlobal_ItemType.BUFF;
	}
	
	
	
	/// <summary>
	/// Stores item_seq for ShowCardPackResult and asks the server to refresh the inventory list for
	/// the item's type. It then either handles a consumable or shows the reward detail popup. It
	/// reads get_mail_info, so it must run while that still refers to the claimed mail.
	/// </summary>
	void SendGetPlayerInfo( int item_index, long item_seq = 0, int totalPlayCnt = 0 )
	{
		this.item_seq = item_seq;
		
		Shared.eGlobal_ItemType itemType = NSUtils.GetItemTypeFromIndex(item_index);
		switch( itemType )
		{
		case eGlobal_ItemType.CLOTHES_DRAW:
			CommonDataCenter.SendPKGetUserClothesDrawItemList();
			break;
		case eGlobal_ItemType.CLOTHE_PACK:
			CommonDataCenter.SendPKGetUserClothesPackItemList();
			break;
		case eGlobal_ItemType.BEAUTY:
			CommonDataCenter.SendPKGetUserBeautyItemList();
			break;
		// When the claimed mail's item index is from 0 to 149, ShowCardPackResult is passed as the
		// callback for when the clothes list arrives.
		case eGlobal_ItemType.CLOTHES:

			// 카드팩이면, CardPackResult 팝업 처리를 위해 콜백 추가 
			
			if( 0 <= get_mail_info.itemIndex && get_mail_info.itemIndex < 150 ) // #CARD_PACK::
				CommonDataCenter.SendPKGetUserClothesItemList( ShowCardPackResult );
			else
				CommonDataCenter.SendPKGetUserClothesItemList( null );
			break;
		case eGlobal_ItemType.BUFF:
			CommonDataCenter.SendPKGetUserBuffItemList();
			break;
		case eGlobal_ItemType.BALL:
			CommonDataCenter.SendPKGetUserBallItemList();
			break;
		case eGlobal_ItemType.CLUB_BAG:
			break;
		case eGlobal_ItemType.BASE_CLUB:
			CommonDataCenter.SendPKGetUserBaseClubItemList();
			break;
		case eGlobal_ItemType.CLUB_SKIN:
			CommonDataCenter.SendPKGetUserClubSkinItemList();
			break;
		}

		IndexSystem.eIndexType type = IndexSystem.GetType ( get_mail_info.itemIndex );
		// Consumables in the 0 to 149 index range only produce a lottery log; other consumables
		// refresh the clothes pack list and show a card pack message.
		if( type == IndexSystem.eIndexType.CONSUMING )
		{
			if( 0 <= get_mail_info.itemIndex && get_mail_info.itemIndex < 150 ) // #CARD_PACK::
			{
				//+text::BelmeLia
                BelmeLia.LOG_ITEM_ITEMLOTTERY nm_log = new BelmeLia.LOG_ITEM_ITEMLOTTERY();
				
				int gold = CommonDataCenter.GetGOLD();
				short cash = CommonDataCenter.GetCASH();
				
				nm_log.Level = CommonDataCenter.m_userInfo.GetLevel();
				nm_log.Grade = CommonDataCenter.m_userInfo.GetGrade();
				nm_log.GetItemIDX = item_index.ToString();
				nm_log.UseItem = get_mail_info.itemIndex;
				nm_log.UseGold = 0;
				nm_log.UseCash = 0;
				nm_log.MyGold = CommonDataCenter.GetGOLD();
				nm_log.MyCash = CommonDataCenter.GetCASH();
				nm_log.TotalPlayCnt = totalPlayCnt;
                nm_log.TopClear = CommonDataCenter.m_slog_TopClear;
                nm_log.RecentlyStage = CommonDataCenter.m_slog_RecentlyStage;
                nm_log.RStageResult = CommonDataCenter.m_slog_RStageResult;
				nm_log.TotalPlayCnt = CommonDataCenter.m_slog_TotalPlayCnt;
				
				BelmeLiaManager.Instance.SendLog_ITEM_ITEMLOTTERY( nm_log );
			}
			else
			{
				CommonDataCenter.SendPKGetUserClothesPackItemList();

				PopupManager.ViewPopup1( Localization.Get("MAIL_BOX_GET_CARDPACK"), null, PopupColorType.Blue, false );
			}
		}
		else
		{
			ShowItemPopup( item_index );
		}
	}


	/// <summary>
	/// Seq of the last item passed to SendGetPlayerInfo; -1 until then.
	/// </summary>
	private long item_seq = -1;

	/// <summary>
	/// For clothes, base clubs, balls and club skins, it flags a new-item icon on the main and
	/// stage panels when they exist and stores a per-type flag for the locker room.
	/// DataManager.Save runs for every type, even when nothing was stored.
	/// </summary>
	void SetNewIcon(int item_index)
	{
		Shared.eGlobal_ItemType itemType = NSUtils.GetItemTypeFromIndex(item_index);

		switch( itemType )
		{
		case eGlobal_ItemType.CLOTHES:
		case eGlobal_ItemType.BASE_CLUB:
		case eGlobal_ItemType.BALL:
		case eGlobal_ItemType.CLUB_SKIN:
				{
					UIPanel cPanelMain = PanelManager.GetPanel("Main_Main");
					if( cPanelMain != null )
					{
						Panel_MainGlobal cPanelMainGlobal = cPanelMain.GetComponent<Panel_MainGlobal>();
						if( cPanelMainGlobal != null )
						{
							cPanelMainGlobal.ShowNewLockerIcon( true, itemType );
						}
					}
					

					UIPanel cPanelGlobal = PanelManager.GetPanel("Panel_StageGlobal_Main");
					if( cPanelGlobal != null )
					{
						StageGlobal_Main cPanelStage = cPanelGlobal.GetComponent<StageGlobal_Main>();
						if( cPanelStage != null )
						{
							cPanelStage.ShowNewLockerIcon( true, itemType );
						}
					}


					if( itemType == eGlobal_ItemType.BALL )
					{
						DataManager.PutData_Byte( Panel_MainLockerRoom.KEY_NEW_EQUIP_BALL, 1 );
					}
					else if( itemType == eGlobal_ItemType.BASE_CLUB )
					{
						DataManager.PutData_Byte( Panel_MainLockerRoom.KEY_NEW_EQUIP_BASE_CLUB, 1 );
					}
					else if( itemType == eGlobal_ItemType.CLUB_SKIN )
					{
						DataManager.PutData_Byte( Panel_MainLockerRoom.KEY_NEW_EQUIP_CLUB_SKIN, 1 );
					}
					else if( itemType == eGlobal_ItemType.CLOTHES )
					{
						DataManager.PutData_Byte( Panel_MainLockerRoom.KEY_NEW_COSTUME, 1 );
					}
				}
                break;
		}

        DataManager.Save();
	}

	void ShowItemPopup(int item_index)
    {
		// Looks the popup up by panel name and does nothing if that panel is not found.
		UIPanel showPanel = PanelManager.GetPanel ("Popup_RewardDetail");
		if( showPanel != null )
		{
			UIPanel list = this.gameObject.GetComponent<UIPanel>();
			if( list != null )
			{
                // Places the popup 10 depth levels above the mail box so it draws over it; a mail
                // box at depth 5 gives 15.
                showPanel.depth = list.depth + 10;
            }
			
			Popup_RewardDetail potionPopup = showPanel.GetComponent<Popup_RewardDetail>();
			if( potionPopup != null )
			{
				// The quantity passed to the popup is always 1.
				potionPopup.InitPopup( item_index, 1, false );
				potionPopup.Show ();
			}
		}        
    }

	/// <summary>
	/// Looks up the clothes by the saved item_seq and returns quietly if they are not in the
	/// inventory yet; the pack grade comes from the claimed mail's item index.
	/// </summary>
	void ShowCardPackResult() //+text::CD 팩에서 디자인을 받으면 이벤트에 호출됨
	{
		//#CD_PACK_NEW::카드팩 획득 결과 창 띄우기

		InventoryItem<Global_ClothesItemInfo,Global_ClothesItemInstance> inventory = CommonDataCenter.m_Inventory.GetClothesItem( item_seq );
		if( inventory == null )
			return;
		
		UIPanel showPanel = PanelManager.GetPanel ("Popup_CardPackResult");
		if( showPanel != null )
		{		
			Popup_CardPackResult popup = showPanel.GetComponent<Popup_CardPackResult>();
			if( popup != null )
			{
				int target_idx = get_mail_info.itemIndex;
				int pack_lv = NSUtils.GetCardPackGrade( target_idx );
				popup.InitCardPack( inventory.instance , pack_lv );
			}
		}
	}

	/// <summary>
	/// Its ID is appended to the saved read list ("12" plus 15 gives "12,15"), and the notice is
	/// taken out of CommonDataCenter.m_NoticeList so MakeNoticeMail will not add it again. Only the
	/// first mail with that ID is handled.
	/// </summary>
	public void REMOVE_NOTICE_MAIL( long mail_idx )
	{
		for( int i = 0 ; i < mail_list.Count ; ++i )
		{
			MailInfo info = mail_list[i];
			if( info.seqMailID == mail_idx )
			{
				#region 읽은 공지에 대한 보관 (읽은 공지는 메일 리스트는 공지 표시 되지 않도록 하기 위함)
				for( int j = 0 ; j < CommonDataCenter.m_NoticeList.Count ; ++j ) //+text::리스트에서 공지를 찾아서 날림
				{
					NoticeInfo notice_info = CommonDataCenter.m_NoticeList[j];
					if( notice_info.seqNoticeID == info.seqMailID )
					{
						string already_read_notice = DataManager.GetData_String(KEY_ALREADY_READ_NOTICE, null);
						string str_notice_idx = string.Empty;

						if( string.IsNullOrEmpty(already_read_notice) == true )
						{
							str_notice_idx = notice_info.seqNoticeID.ToString();
						}
						else
						{
							str_notice_idx = string.Format("{0},{1}", already_read_notice, notice_info.seqNoticeID.ToString());
						}

						DataManager.PutData_String( KEY_ALREADY_READ_NOTICE, str_notice_idx );
						// Written out straight after each read notice, not batched.
						DataManager.Save();

						CommonDataCenter.m_NoticeList.RemoveAt(j);

						break;
					}
				}
				#endregion

				mail_list.RemoveAt( i );

				List<MailInfo> notice_tab_list;
				// Skipped when the tabs have not been built yet.
				if( mail_tap_items != null && mail_tap_items.TryGetValue( eMailCategory.NOTICE, out notice_tab_list ) )
					notice_tab_list.RemoveAll( (x)=> ( x.seqMailID == mail_idx ) );
				break;
			}
		}

		// The notice is gone from the notice tab's list too (cur_list on that tab), so the views
		// refreshed here no longer show it.
		SetMailObj(); //+test::UI 갱신
		TableReposition();
	}
	
	/// <summary>
	/// Plays the opening tweens backwards; FinishTweenScale hides the panel once it sees isExit.
	/// </summary>
	public void OnBtn_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);
		isExit = true;
		this.gameObject.GetComponent<TweenScale>().PlayReverse();
		this.gameObject.GetComponent<TweenAlpha>().PlayReverse();
	}

	/// <summary>
	/// Deactivates only when a close was requested, then clears the flag so the next opening tween
	/// does not hide it.
	/// </summary>
	public void FinishTweenScale()
	{
		if (isExit)
		{
			this.gameObject.SetActive(false);
			isExit = false;
		}
	}

	#endregion

	#region //+test::메일박스 테스트

	/// <summary>
	/// Asks the server to add one mail with a random type from 0 to 2, since the int form of
	/// Random.Range excludes the upper bound, item index 11 and quantity 10.
	/// </summary>
	public void SEND_MAILADD_PACKET()
	{
		CS_Test_Mail_Add packet = new CS_Test_Mail_Add();

		packet.mailType = (short)Random.Range(0, 3);
		packet.itemIndex = 11;
		packet.itemQty = 10;

		string jsonData = JsonMapper.ToPacketJson( packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true );
		
		PacketManager.Instance.SendMsgAndWaitResponse (GameServerInfo.ServerAddress + "MAIL/AddMailOne.aspx", jsonData, SEND_MAIL, true, false);
	}

	IEnumerator SEND_MAIL(WWW www)
	{
		yield return www;
		
		if (www.error == null)
		{
			SC_Test_Mail_Add spacket = JsonMapper.ToPacketObject<SC_Test_Mail_Add>( www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true );
			
			if(spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
				yield break;
			}

			// On success the whole list is fetched again so the new mail appears.
			if( spacket.error_info.error_code == eErrorCode.ERR_SUCCEED )
			{
				SEND_MAILLIST_PACKET();
			}
			else
			{
				PacketManager.Instance.SendErrorReport( spacket.error_info );
			}
		}
	}
	#endregion
}
