/*
 * Runs the in-game menu. Awake shows the mission button or the ranking button, depending on the
 * global game mode. Each button handler plays a click sound and, during the tutorial, shows a
 * notice popup instead of acting. Otherwise the handler opens a panel that it looks up by name
 * through PanelManager. isPopupActive and ClosePopup check the same seven panels in the same
 * order, so one reports what the other would close next.
 */
using UnityEngine;

public class InGameUI_Menu : Animation_InGamePopup
{
	#region public variables
	public GameObject	Btn_Mission ;
	public GameObject	Btn_Ranking ;
	public GameObject	Btn_Help ;
	public InGameUI_MissionInfo MissionInfo;
	#endregion public variables

	#region private variables
	#endregion private variables


	#region MonoBehaviour variables
	void Awake()
	{
		// Set_Position comes from the base popup class. The two mode checks are independent, so in
		// a mode that is neither STAGE nor PVP both buttons stay hidden.
		Set_Position(true);

		//캐주얼에서 미션 메뉴 비활성화
		Btn_Mission.SetActive (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.STAGE);
		Btn_Ranking.SetActive (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.PVP);
	}
	#endregion MonoBehaviour variables

	#region public function

	public void HelpActive( bool isActive )
	{
		Btn_Help.SetActive( isActive ) ;
	}
	#endregion public function

	#region private function

	//미션 클릭
	public void OnBtn_Mission() 
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0);
		// While the tutorial runs, every handler here except a forced equip shows the same notice
		// and returns before opening anything.
		if(Tutorial_Manager.Instance.is_tutorial)
		{
			PopupManager.ViewPopup1(Localization.Get("POPUP1_196"), null, PopupColorType.Blue, false);
			return;
		}
		// PVP shows the shared Popup_ViewMission panel. Other modes call Show on the mission-info
		// popup component, which is skipped without error if the panel or component is missing.
		// Both paths hide the MissionInfo banner.
		if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.PVP) 
		{
			PanelManager.ShowPanel("Popup_ViewMission", true);
			MissionInfo.gameObject.SetActive (false);
		} 
		else 
		{

			UIPanel panel = PanelManager.GetPanel("Popup_MissionInfo");
			if(panel != null)
			{
				InGameUI_Popup_MissionInfo popup = panel.GetComponent<InGameUI_Popup_MissionInfo>();
				if(popup != null)
				{
					popup.Show();
				}
			}
			MissionInfo.gameObject.SetActive (false);
		}
	}

	//아이템 클릭
	public void OnBtn_Item() 
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0);
		if(Tutorial_Manager.Instance.is_tutorial)
		{
			PopupManager.ViewPopup1(Localization.Get("POPUP1_196"), null, PopupColorType.Blue, false);
			return;
		}
		UIPanel panel = PanelManager.GetPanel("Popup_Item");
		if(panel != null)
		{
			panel.gameObject.SetActive(true);
		}
	}
	
	//장비 클릭
	public void OnBtn_Equitp(bool is_force = false) 
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0);
		// is_force skips the tutorial block, so other code can open the equip panel during the
		// tutorial. The second sound plays only when the component is found.
		if(!is_force && Tutorial_Manager.Instance.is_tutorial)
		{
			PopupManager.ViewPopup1(Localization.Get("POPUP1_196"), null, PopupColorType.Blue, false);
			return;
		}
		InGame_Popup_Equip panel = PanelManager.GetPanel("Popup_Equip").GetComponent<InGame_Popup_Equip>();
		if(panel != null)
		{
			SoundManager.PlayEffectSound(eEffectSound.SELECT_CLUB_MENU, 0);
			panel.OnBtn_Open();	
		}
	}
	
	//명예의 전당 클릭
	public void OnBtn_Ranking()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0);
		if(Tutorial_Manager.Instance.is_tutorial)
		{
			PopupManager.ViewPopup1(Localization.Get("POPUP1_196"), null, PopupColorType.Blue, false);
			return;
		}
		InGame_Popup_PVPProgress panel = PanelManager.GetPanel("InGame_PVPProgress").GetComponent<InGame_Popup_PVPProgress>();
		if(panel != null)
		{
			// The ranking view reuses the PVP progress popup in its Btn_Ranking mode, with no data
			// argument.
			panel.Activate(null, InGame_Popup_PVPProgress.Popup_Type.Btn_Ranking);
		}
	}
	
	//도움말 클릭
	public void OnBtn_Help( ) 
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0);
		if(Tutorial_Manager.Instance.is_tutorial)
		{
			PopupManager.ViewPopup1(Localization.Get("POPUP1_196"), null, PopupColorType.Blue, false);
			return;
		}
		UIPanel panel = PanelManager.GetPanel("InGame_Popup_Advice");
		if(panel != null)
		{
			panel.GetComponent<InGame_Popup_Advice>().Activate( ) ;
		}
	}
	
	//메뉴 클릭
	public void OnBtn_Open()
	{
		// The inherited is_going_out flag is read before OnBtn_Move(null) toggles the slide, and
		// it picks the hide or show sound.
		if (is_going_out) 
		{
			SoundManager.PlayEffectSound( eEffectSound.HIDE_EXTEND_MENU, 0 );
		} 
		else 
		{
			SoundManager.PlayEffectSound( eEffectSound.SHOW_EXTEND_MENU, 0 );
		}
		OnBtn_Move(null);
	}
	
	public bool isPopupActive()
	{
		// Returns true at the first of the seven panels that is found and active. A panel that
		// PanelManager cannot find counts as closed.
		UIPanel total_help = PanelManager.GetPanel("Panel_TotalHelp");
		if(total_help != null && total_help.gameObject.activeSelf)
		{
			return true;
		}

		UIPanel wind_help = PanelManager.GetPanel("InGame_Popup_Wind"); 
		if(wind_help != null && wind_help.gameObject.activeSelf)
		{
			return true;
		}

		UIPanel advice = PanelManager.GetPanel("InGame_Popup_Advice"); 
		if(advice != null && advice.gameObject.activeSelf)
		{
			return true;
		}
		
		UIPanel rank = PanelManager.GetPanel("InGame_PVPProgress"); 
		if(rank != null && rank.gameObject.activeSelf)
		{
			return true;
		}

		UIPanel item = PanelManager.GetPanel("Popup_Item"); 
		if(item != null && item.gameObject.activeSelf)
		{
			return true;
		}

		UIPanel equip = PanelManager.GetPanel("Popup_Equip"); 
		if(equip != null && equip.gameObject.activeSelf)
		{
			return true;
		}

		UIPanel info = PanelManager.GetPanel("Popup_MissionInfo"); 
		if(info != null && info.gameObject.activeSelf)
		{
			return true;
		}
		return false;
	}

	public bool ClosePopup()
	{
		// Closes at most one popup per call, the first active one in isPopupActive's order, and
		// returns whether it closed anything. Repeated calls close the open popups one by one.
		UIPanel total_help = PanelManager.GetPanel("Panel_TotalHelp");
		if(total_help != null && total_help.gameObject.activeSelf)
		{
			total_help.gameObject.SetActive(false);
			return true;
		}

		UIPanel wind_help = PanelManager.GetPanel("InGame_Popup_Wind"); 
		if(wind_help != null && wind_help.gameObject.activeSelf)
		{
			wind_help.gameObject.SetActive(false);
			return true;
		}
		
		UIPanel advice = PanelManager.GetPanel("InGame_Popup_Advice"); 
		if(advice != null && advice.gameObject.activeSelf)
		{
			advice.gameObject.SetActive(false);
			return true;
		}
		
		UIPanel rank = PanelManager.GetPanel("InGame_PVPProgress"); 
		// The PVP progress popup is advanced with OnBtn_Next rather than hidden. If its component
		// is missing, the check falls through to the next panel.
		if(rank != null)
		{
			InGame_Popup_PVPProgress pvp = rank.GetComponent<InGame_Popup_PVPProgress>();
			if(pvp != null && rank.gameObject.activeSelf)
			{
				pvp.OnBtn_Next();
				return true;
			}
		}

		UIPanel item = PanelManager.GetPanel("Popup_Item"); 
		if(item != null && item.gameObject.activeSelf)
		{
			item.gameObject.SetActive(false);
			return true;
		}

		UIPanel equip = PanelManager.GetPanel("Popup_Equip"); 
		if(equip != null && equip.gameObject.activeSelf)
		{
			equip.gameObject.SetActive(false);
			return true;
		}

		UIPanel info = PanelManager.GetPanel("Popup_MissionInfo"); 
		if(info != null && info.gameObject.activeSelf)
		{
			info.gameObject.SetActive(false);
			return true;
		}
		return false;
	}
	#endregion private function
}
