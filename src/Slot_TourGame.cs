/*
 * Draws one tournament entry in the list. SetInfo stores the live tour and its mode-table entry
 * and fills the title, image and description once. Update recomputes the status every frame from
 * server time, the open flag, payment and capacity, and RefreshTimeStateUI then switches panels,
 * ribbon, button and countdown to match. The buttons open the ranking popup or the tour info
 * popup, and the info popup receives the current status.
 */
using UnityEngine;
using GARVEDEX;

public class Slot_TourGame : MonoBehaviour {

	/// <summary>
	/// MAX is used only as the starting status before the first Update; RefreshTimeStateUI's
	/// default branch draws it like LOCKED.
	/// </summary>
	public enum eTourGameStatus
	{
		AVAILABLE 	= 0,//입장 가능
		SIGNED		= 1,//신청 완료
		LOCKED,
		FINISHED,
		MAX,
	}
	
	public UILabel			Label_TourTitle;			
	public UILabel			Label_TourDesc;
	
	public UISprite			Sprite_TourImage;
	
	public UISprite 		Sprite_Ribbon;
	
	public UIButton			Button_Go;		
	public UILabel 			Label_Button_Info;
	
	//상태 별 UI 변화
	public GameObject		GameObject_Available;
	public GameObject		GameObject_Locked;
	public GameObject		GameObject_Finished;

	
	private Shared.TourLiveInfo			targetTourInfo = null;
	/// <summary>
	/// Looked up from the mode table by tour_index in SetInfo; if the lookup returns null, Update
	/// and RefreshBasicInfoUI do nothing.
	/// </summary>
	private Shared.Global_TourMode_Info	targetTableInfo = null;

	
	/// <summary>
	/// Holds MAX until the first Update that has data, so a Go click before that passes MAX to the
	/// info popup.
	/// </summary>
	eTourGameStatus curStatus = eTourGameStatus.MAX;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		if( targetTourInfo == null || targetTableInfo == null ) return;

		// At exactly open_time the tour is still LOCKED, and at exactly close_time it is already
		// FINISHED.
		if( Time_Handler.ServerTime <= targetTourInfo.open_time )
		{
			curStatus = eTourGameStatus.LOCKED;
		}
		else if( Time_Handler.ServerTime >= targetTourInfo.close_time )
		{
			curStatus = eTourGameStatus.FINISHED;
		}
		else
		{
			int maxEnterNum = 0;
			// A max_enter_num of zero or less means no cap; int.MaxValue lets any participant
			// count pass the check below.
			if( targetTableInfo.max_enter_num > 0 )
			{
				maxEnterNum = targetTableInfo.max_enter_num;
			}
			else
			{
				maxEnterNum = int.MaxValue;
			}
			
			
			if( targetTourInfo.is_open > 0 )
			{
				// A paid entry is SIGNED whatever the current participant count.
				if( targetTourInfo.is_pay > 0 )
				{
					curStatus = eTourGameStatus.SIGNED;
				}
				else
				{
					// For example, with a cap of 100, 99 participants give AVAILABLE and 100 give
					// LOCKED.
					if( targetTourInfo.current_participant < maxEnterNum)
					{
						curStatus = eTourGameStatus.AVAILABLE;
					}
					else
					{
						curStatus = eTourGameStatus.LOCKED;
					}
				}
			}
			else
			{
				curStatus = eTourGameStatus.LOCKED;
			}
		}
		
		// Runs every frame so the countdown label in the available state keeps ticking.
		RefreshTimeStateUI();		
	}

	void RefreshTimeStateUI()
	{
		switch( this.curStatus )
		{
			case eTourGameStatus.AVAILABLE:
			case eTourGameStatus.SIGNED:
				this.GameObject_Available.SetActive( true );
				this.GameObject_Finished.SetActive( false );
				this.GameObject_Locked.SetActive( false );
				
				this.Sprite_Ribbon.gameObject.SetActive( true );
				// The ribbon follows is_pay, so a SIGNED tour always gets the paid ribbon here.
				if( this.targetTourInfo.is_pay > 0 )
				{
					this.Sprite_Ribbon.spriteName = "npvp_09";
				}
				else
				{
					this.Sprite_Ribbon.spriteName = "npvp_08";
				}
				
				this.Button_Go.isEnabled = true;
				
				// Only hours, minutes and seconds are shown, so whole days are counted into the hours:
				// 1 day 2 h left shows as 26 h.
				System.TimeSpan closeTimeSpan = this.targetTourInfo.close_time - Time_Handler.ServerTime;
				this.Label_Button_Info.text = string.Format( Localization.Get("PVP_DESC_CLOSE_IN_TIME"), (int)closeTimeSpan.TotalHours, closeTimeSpan.Minutes, closeTimeSpan.Seconds );
				break;
				
			case eTourGameStatus.FINISHED:
				this.GameObject_Available.SetActive( false );
				this.GameObject_Finished.SetActive( true );
				this.GameObject_Locked.SetActive( false );
				
				this.Sprite_Ribbon.gameObject.SetActive( false );
				
				this.Button_Go.isEnabled = false;
				this.Label_Button_Info.text = Localization.Get("PVP_TOUR_TITLE_FINISHED");
				break;
				
			// Covers LOCKED and MAX: the locked panel is shown, the button is disabled and the
			// label is cleared.
			default:
				this.GameObject_Available.SetActive( false );
				this.GameObject_Finished.SetActive( false );
				this.GameObject_Locked.SetActive( true );
				
				this.Sprite_Ribbon.gameObject.SetActive( true );
				this.Sprite_Ribbon.spriteName = "npvp_07";
				
				this.Button_Go.isEnabled = false;
				this.Label_Button_Info.text = string.Empty;
				break;
		}
	}
	
	
	
	void RefreshBasicInfoUI()
	{
		if( targetTourInfo == null || targetTableInfo == null ) return;

		this.Label_TourTitle.text = Localization.Get(targetTableInfo.tour_name);
		this.Sprite_TourImage.spriteName = NSUtils.GetThemeSpriteName( (Shared.eFieldTheme)this.targetTableInfo.theme_code, true );
		
		string participantDesc = string.Empty;
		// With a cap, participants show as count/cap, for example 12/100; without a cap, only the
		// count is shown.
		if( this.targetTableInfo.max_enter_num > 0 )
		{
			participantDesc = string.Format("{0}{1}/{2}", Localization.Get("PVP_TOUR_DESC_PATICIPANTS"), this.targetTourInfo.current_participant, this.targetTableInfo.max_enter_num );			
		}
		else
		{
			participantDesc = string.Format("{0}{1}", Localization.Get("PVP_TOUR_DESC_PATICIPANTS"), this.targetTourInfo.current_participant );
		}
		
		// The description is the mode summary from NSUtils followed directly by the participant
		// text.
		this.Label_TourDesc.text = string.Format("{0}{1}", NSUtils.ToStringTourModeInfo( this.targetTableInfo ), participantDesc );
	}
	
	
	public void SetInfo( Shared.TourLiveInfo info )
	{
		this.targetTourInfo = info;
		// The table lookup comes after the tour is stored and before the static text is drawn,
		// which needs both.
		this.targetTableInfo = Shared.Global_TourModeTable.GetInfo( this.targetTourInfo.tour_index );
		
		this.RefreshBasicInfoUI();
	}
	
	
	public void OnButton_RankingInfo()
	{
		SoundManager.PlayEffectSound( eEffectSound.BASIC_BUTTON, 0 );
		
		UIPanel panel = PanelManager.GetPanel("Popup_PVPTourGameRankingInfo");
		if( panel != null )
		{
			Popup_PVPTourGameRankingInfo script = panel.GetComponent<Popup_PVPTourGameRankingInfo>();
			script.ShowPopup( this.targetTourInfo );
		}
	}
	
	
	public void OnButton_Go()
	{
		SoundManager.PlayEffectSound( eEffectSound.BASIC_BUTTON, 0 );
		
		UIPanel panel = PanelManager.GetPanel("Popup_PVPTourGameInfo");
		if( panel != null )
		{
			Popup_PVPTourGameInfo script = panel.GetComponent<Popup_PVPTourGameInfo>();
			// Passes the status from the last Update, so the info popup sees the same state the
			// slot shows.
			script.ShowPopup( this.targetTourInfo, this.curStatus );
		}
	}
}
