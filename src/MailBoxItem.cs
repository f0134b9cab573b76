/*
 * Fills one mail row in the mailbox list from a MailInfo and lets the player collapse or expand
 * long notice text. InitItem records the layout defaults, set_item uses them to rebuild the row,
 * and OnBtn_Arrow resizes from them. The mail type picks the sprites, the title, the body text,
 * the OK label and whether an expiry time is shown. Both button handlers call back into the owning
 * Panel_MailBox: the arrow button has the table laid out again, and OK either removes a notice or
 * sends the take-mail request.
 */
using UnityEngine;
using Shared;

public class MailBoxItem : MonoBehaviour {

    public UISprite Sprite_Bg;
    public UISprite Sprite_Bg_time;
    public UISprite Sprite_Icon;
    public UIButton Button_Arrow;
    public UILabel Label_Title;
    public UILabel Label_Content;
    public UILabel Label_Time;
    public UILabel Label_Ok;
    public GameObject Btn_OK;

    // item
    private Panel_MailBox parent = null;
    /// <summary>
    /// Stored by set_item and read by OnBtn_OK, so OK must not be pressed before set_item has run.
    /// </summary>
    private MailInfo mail_info = null;
    private int item_index = -1;

    // local
    private float default_bg_y;
    /// <summary>
    /// Starts at 110 but InitItem replaces it with the prefab's real background height.
    /// </summary>
    private int default_bg_height = 110;
    /// <summary>
    /// Full height of the notice text, saved in set_item before clamping so OnBtn_Arrow can restore
    /// it.
    /// </summary>
    private int default_label_height;
    private float default_arrow_y;
    /// <summary>
    /// Notice text taller than this is clamped to this height and gets the expand arrow.
    /// </summary>
    private readonly int INT_LIMIT_DESC_HEIGHT = 28;
    /// <summary>
    /// True while expanded; OnBtn_Arrow flips it on each press.
    /// </summary>
    private bool is_toggled_arrow = false;
    /// <summary>
    /// This array and the two below are indexed directly by info.mailType, so a mailType outside 0
    /// to 2 throws in set_item.
    /// </summary>
    private readonly string[] bg_list = new string[] { "box_10", 
                                                       "box_23",     // reward
                                                       "box_22" };   // vip
    private readonly string[] bg_time_list = new string[] { "box_10_1",
                                                       "box_25",     // reward
                                                       "box_24" };   // vip
    private readonly string[] icon_list = new string[] { "icon_notice", 
                                                       "icon_gift",     // reward
                                                       "facebook_noimage" };   // vip

    /// <summary>
    /// Call before set_item, because set_item and OnBtn_Arrow put the background and arrow back to
    /// the values captured here.
    /// </summary>
    public void InitItem()
    {
        default_bg_y = this.Sprite_Bg.transform.localPosition.y;
        default_bg_height = this.Sprite_Bg.height;
        default_arrow_y = this.Button_Arrow.transform.localPosition.y;
    }

    public void set_item(MailInfo info, int index, Panel_MailBox parent)
	{
        this.parent = parent;
        
        this.mail_info = info;
		this.item_index = index;
	
        Sprite_Bg.spriteName = bg_list[info.mailType];
        Sprite_Bg_time.spriteName = bg_time_list[info.mailType];
        Sprite_Icon.spriteName = icon_list[info.mailType];
		
        string title_prefix = string.Empty;
        string content = string.Empty;
        switch ((eMailType)info.mailType)
        {
            case eMailType.NOTICE:
                title_prefix = Localization.Get("MAIL_BOX_NOTICE");
                               
                // The notice body comes from the shared notice list, matched on seqMailID; if no
                // notice matches, the content stays empty.
                NoticeInfo ntc_info = CommonDataCenter.m_NoticeList.Find(x=>x.seqNoticeID==info.seqMailID);
                if (ntc_info != null)
                {
                    content = ntc_info.contents;
                }
                            
                Label_Ok.text = Localization.Get("MAIL_BOX_OK");
                break;
            case eMailType.GIFTBOX:
                title_prefix = Localization.Get("MAIL_BOX_REWARD");
                switch( (eGlobal_ItemType)info.itemIndex ) {
                    case eGlobal_ItemType.CASH:
                        content = Localization.Get("ALL_NAME_GEM");
                        break;
                    case eGlobal_ItemType.GOLD:
                        content = Localization.Get("ALL_NAME_GOLD");
                        break; 
                    case eGlobal_ItemType.PLAY_TOKEN:
                        content = Localization.Get("ALL_NAME_TEEPEG");
                        break;
		            case eGlobal_ItemType.CLOTHES_DRAW:   // 의상 보상에 바우쳐 항목이 추가됨
                        content = Localization.Get("ALL_NAME_VOUCHER_COSTUME_ALL");
                        break;
                    case eGlobal_ItemType.CLUB_MATERIAL_DRAW:  // 장비제작 보상에 바우쳐 항목이 추가됨
                        content = Localization.Get("ALL_NAME_VOUCHER_EQUIP_MATERIAL_ALL");
                        break;
                    default:    // item
                        // Any item type not handled above is looked up in the global item table
                        // and shown by its localized name.
                        ItemInfo item_info = Global_ItemTable.GetItemInfo(info.itemIndex);
                        content = Localization.Get(item_info.item_name);
                        break; 
                }
                // For example, a gold reward becomes the gold name, a space, then the
                // reward-notice format filled with itemQty.
                content += " ";
                content += string.Format(Localization.Get("MAIL_BOX_GET_REWARD_NOTICE"),info.itemQty);
                Label_Ok.text = Localization.Get("MAIL_BOX_GET_REWARD");
                break;
            case eMailType.SOCIAL:
                title_prefix = Localization.Get("MAIL_BOX_FRIEND");

                Label_Ok.text = Localization.Get("MAIL_BOX_GET_FRIEND");
                break;
        }

        // With no parameter the key is localized as is; otherwise a few keys are formatted with
        // the parameter.
        if (string.IsNullOrEmpty(info.postStringParam))
        {
            Label_Title.text = Localization.Get(info.postStringKey);
        }
        else
        {
            string param = info.postStringParam;

            // For stage-reward keys the parameter must be a stage ID in decimal digits, because
            // int.Parse throws on anything else.
            if (info.postStringKey.StartsWith("ALL_NAME_MAIL_STAGE_REWARD_"))
            {
                int getStageID = int.Parse(param);
                // The theme is found from the THEME digits of the stage ID; the license and step
                // numbers come from other digits of the same ID.
                StageThemeInfo getThemeInfo = ThreadSafeSingleton<Global_StageTable>.Instance.GetThemeInfo(
                    GlobalStageModeData.transfer_gameidx(getStageID, GlobalStageModeData.StageGameDigit.THEME));
                // If the theme lookup returns null, Label_Title is not set here.
                if (getThemeInfo != null)
                {
                    Label_Title.text = string.Format(Localization.Get(info.postStringKey),
                                        Localization.Get(getThemeInfo.name_key),                  // 테마 명
                                        GlobalStageModeData.get_gameidx_number(getStageID, GlobalStageModeData.StageGameDigit.LICENSE),   // 라이센스 차수
                                        GlobalStageModeData.get_gameidx_number(getStageID, GlobalStageModeData.StageGameDigit.STEP));     // 스테이지 차수
                }
            }
            else    // else if
            {
                // The level-up reward key takes the parameter as its only format argument.
                if ("ALL_NAME_MAIL_REWARD_EVENT_LEVELUP" == info.postStringKey)
                {
                    if ("" == param)
                    {
                        param = "-";
                    }

                    Label_Title.text = string.Format(Localization.Get(info.postStringKey), param); // 유저 레벨                 
                }
                else
                {
                    Label_Title.text = Localization.Get(info.postStringKey);
                }
            }
        }

        // The label resizes to fit the new text, and the collapse check below reads that height.
        Label_Content.overflowMethod = UILabel.Overflow.ResizeHeight;
        Label_Content.text = content;
        
        // Mail type 0 shows the OK button and hides the expiry time; all other types show the
        // remaining time.
        if (info.mailType == 0)
        {
            Btn_OK.gameObject.SetActive(true);
            Sprite_Bg_time.gameObject.SetActive(false);
            Label_Time.gameObject.SetActive(false);
        }
        else
        {
            // Time left is the expiry minus server time, and a past expiry gives zero or negative
            // parts.
            System.TimeSpan expireMail = info.expireTime - Time_Handler.ServerTime;
			// For example, 45 days uses the REMAINMAX text with 45, 3 days 5 hours uses REMAINDAYS
			// with 3, and 5 hours 20 minutes uses REMAINHOURS with 5 and 20.
			if (expireMail.Days > 0)
			{
                if (30 <= expireMail.Days)
                {
                    Label_Time.text = string.Format(Localization.Get( "MAIL_BOX_REMAINMAX" ), expireMail.Days);
                }
                else
                {
				    Label_Time.text = string.Format(Localization.Get( "MAIL_BOX_REMAINDAYS" ), expireMail.Days);
                }
			}
			else
			{
				Label_Time.text = string.Format(Localization.Get( "MAIL_BOX_REMAINHOURS" ), expireMail.Hours, expireMail.Minutes);
			}                	
        }

		// Only type-0 mail taller than the limit is collapsed: its full height is saved, the text
		// is clamped, and the arrow appears with the collapsed sprite.
		if (info.mailType == 0 &&
            this.INT_LIMIT_DESC_HEIGHT < Label_Content.height)
        {
            this.default_label_height = Label_Content.height;
			
			this.Button_Arrow.gameObject.SetActive( true );
            Label_Content.overflowMethod = UILabel.Overflow.ClampContent;
            Label_Content.height = this.INT_LIMIT_DESC_HEIGHT;
            this.Button_Arrow.normalSprite = "message_01";
        }
		else
		{
            this.Button_Arrow.gameObject.SetActive( false );
            Label_Content.overflowMethod = UILabel.Overflow.ResizeHeight;
		}
		// The background and arrow go back to their recorded defaults on every set_item, so the
		// row starts collapsed.
		this.Sprite_Bg.transform.localPosition = new Vector3(this.Sprite_Bg.transform.localPosition.x,
															this.default_bg_y,
															this.Sprite_Bg.transform.localPosition.z );
		this.Sprite_Bg.height = this.default_bg_height;
		this.Button_Arrow.transform.localPosition = new Vector3(this.Button_Arrow.transform.localPosition.x,
																this.default_arrow_y,
																this.Button_Arrow.transform.localPosition.z );
	}

    public void OnBtn_Arrow()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        // Expanding grows everything by the full text height minus the limit. For example, a full
        // height of 88 gives addHeight 60: the background moves down 30 (integer half) and gets 60
        // taller, and the arrow moves down 60.
        this.is_toggled_arrow = !this.is_toggled_arrow;
        if ( this.is_toggled_arrow == true )
        {
            this.Button_Arrow.normalSprite = "message_02";
            this.Label_Content.height = this.default_label_height;
            int addHeight = default_label_height - this.INT_LIMIT_DESC_HEIGHT;
            this.Sprite_Bg.transform.localPosition = new Vector3(this.Sprite_Bg.transform.localPosition.x,
                                                                this.default_bg_y - addHeight / 2,
                                                                this.Sprite_Bg.transform.localPosition.z );
            this.Sprite_Bg.height = this.default_bg_height + addHeight;
            this.Button_Arrow.transform.localPosition = new Vector3(this.Button_Arrow.transform.localPosition.x,
                                                                    this.default_arrow_y - addHeight,
                                                                    this.Button_Arrow.transform.localPosition.z );
        }
        else
        {
            // Collapsing puts back the clamped height and the recorded defaults.
            this.Button_Arrow.normalSprite = "message_01";
            this.Label_Content.height = this.INT_LIMIT_DESC_HEIGHT;
            this.Sprite_Bg.transform.localPosition = new Vector3(this.Sprite_Bg.transform.localPosition.x,
                                                                this.default_bg_y,
                                                                this.Sprite_Bg.transform.localPosition.z );
            this.Sprite_Bg.height = this.default_bg_height;
			this.Button_Arrow.transform.localPosition = new Vector3(this.Button_Arrow.transform.localPosition.x,
																	this.default_arrow_y,
																	this.Button_Arrow.transform.localPosition.z );
        }

        // The row's height has changed, so the parent table is asked to lay its rows out again.
        this.parent.TableReposition();
    }

    public void OnBtn_OK()
	{
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        // Type 0 is removed locally by sequence ID; any other type sends a take-mail packet with
        // the whole MailInfo.
        if (mail_info.mailType == 0) // 공지확인버튼
        {
            parent.REMOVE_NOTICE_MAIL(mail_info.seqMailID);
        }
        else
        {
            parent.SEND_TAKEMAIL_PACKET(mail_info);
        }
    }
}
