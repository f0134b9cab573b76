/*
 * Runs the popup where the player picks a licence within a stage theme and starts it. InitMain
 * looks up the theme and plays a story script when needed. It then lays out the licence buttons
 * with SetThemeState and fills the texts and image with SetThemeInfo, which depends on the isLock
 * flag that SetThemeState sets. Each selection through SetSelectLicence redraws the entry
 * condition checkboxes and enables the start button only when every condition passes. Closing
 * plays the open tweens in reverse and sets isExit so FinishTweenScale can deactivate the object,
 * while OnBtn_Go passes the selected licence to the step selection panel.
 */
using System;
using UnityEngine;
using Shared;

// 맵(스테이지) 테마 선택 팝업 UI
public class Panel_ThemePopup : MonoBehaviour
{
	// 테마명 라벨
	public UILabel Text_Title;
	// 테마 이미지들 표시될곳
	public GameObject Obj_ThemeParent;
	// 테마 이미지
	private GameObject Obj_ThemeImage = null;
	// 테마 아이콘
	public UISprite Sprite_ThemeIcon;
	// 테마 서브 타이틀
	public UILabel Text_ThemeSubTitle;
	// 테마 설명
	public UILabel Text_ThemeDesc;
	// 테마 특성 설명
	public UILabel Text_ThemeSpecialDesc;
	// 맵 레벨 잠금 스프라이트
	public UISprite Sprite_Lock;
	// 테마 설명 스크롤
	public UIScrollView ScrollView_ThemeDesc;
	
	// 테마 버튼들
	public ThemeButton[] Btn_Theme;
	// 입장 조건 체크
	public CheckBox_EnteryCondition[] CheckBox_Condition;
	// 게이팅 버튼
	public UIButton Btn_Start;
	
	// 게이팅 연출
	public GameObject Start_EF;
	
	// 초기화 여부
	private bool isInit = false;
	// 현재 테마 인덱스
	private int theme_idx = 0;
	// 현재 선택된 면허 인덱스
	private int select_licence_idx = 0;
	// 현재 테마 잠김
	private bool isLock = false;

	private readonly Color COLOR_OPEN = new Color(1.0f, 1.0f, 1.0f);
	private readonly Color COLOR_LOCK = new Color(0.3f, 0.3f, 0.3f);
	
	// 현재 이미지 스프라이트 명
	private string pre_theme_img = string.Empty;

	/// <summary>
	/// Restarts the scale and alpha open animation from its beginning each time the object becomes
	/// active, including after a close that played them in reverse.
	/// </summary>
	private void OnEnable()
	{
		base.gameObject.GetComponent<TweenScale>().PlayForward();
		base.gameObject.GetComponent<TweenAlpha>().PlayForward();
		
		base.gameObject.GetComponent<TweenScale>().enabled = true;
		base.gameObject.GetComponent<TweenAlpha>().enabled = true;
		
		base.gameObject.GetComponent<TweenScale>().ResetToBeginning();
		base.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
	}

	/// <summary>
	/// Set only by OnBtn_Close so FinishTweenScale knows the popup is closing; it is cleared on
	/// disable and in InitMain so a later opening is not hidden.
	/// </summary>
	private bool isExit = false;
	private void OnDisable()
	{
		isExit = false;
	}
	
	/// <summary>
	/// An unknown theme index returns here before anything is laid out or the popup is activated.
	/// </summary>
	public void InitMain(int themeIndex)
	{
		theme_idx = themeIndex;
		select_licence_idx = 0;
		
		// 테마 팝업 스토리 체크
		StageThemeInfo theme_info = Global_StageTable.Instance.GetThemeInfo( themeIndex );
		if(theme_info == null)
			return;

		// 유저별로 아직 테마 팝업을 본적이 없을 경우 강제로 진행
		if (DataManager.GetData_Byte(string.Format("{0}_FIRST_THEME_POPUP_{1}", CommonDataCenter.m_userInfo.gameNick, theme_idx), 0) == 0 ||
			StoryScriptManager.Instance.isFirstVisit)
		{
			// The per-player key joins nickname and theme index, e.g. nick A and theme 3 give
			// A_FIRST_THEME_POPUP_3; a stored 0, the default when absent, means the first-visit
			// story is still due, so it is marked 1 and saved once the story starts.
			DataManager.PutData_Byte(string.Format("{0}_FIRST_THEME_POPUP_{1}", CommonDataCenter.m_userInfo.gameNick, theme_idx), 1);

			StoryScriptManager.Instance.InitStory(eStoryScriptShowType.FIRST_THEME_POPUP, theme_idx);
			StoryScriptManager.Instance.ShowStory(eStoryScriptShowType.FIRST_THEME_POPUP, theme_idx);
			DataManager.Save();
		}
		else if (StoryScriptManager.Instance.IsStoryActive() == false)
		{
			// On later openings the regular theme story plays only when no story is already
			// running, so one in progress is not replaced.
			StoryScriptManager.Instance.InitStory(eStoryScriptShowType.THEME_POPUP, theme_idx);
			StoryScriptManager.Instance.ShowStory(eStoryScriptShowType.THEME_POPUP, theme_idx);
		}

		// Must run before SetThemeInfo, because it sets isLock, which picks the tint of the theme
		// image built there.
		SetThemeState( theme_info );	// 테마 면허 버튼 정보
		SetThemeInfo( theme_info );		// 테마 정보
		
		this.gameObject.SetActive(true);

		isExit = false;
	}
	
	/// <summary>
	/// The image object is rebuilt only when its sprite name differs from the last one shown, and
	/// the old object is destroyed first; the icon and labels are refreshed on every call.
	/// </summary>
	private void SetThemeInfo(StageThemeInfo theme_info)
	{
		if (theme_info == null)
			return;

		if (pre_theme_img.CompareTo(theme_info.img) != 0)
		{
			pre_theme_img = theme_info.img;
			
			if (Obj_ThemeImage != null)
				Destroy(Obj_ThemeImage);
			if (isLock)
				Obj_ThemeImage = CDNImageDrawer.instance.MakeStageImageObject(theme_info.img, CDNImageDrawer.eStageImageDrawerType.HOLE_IMAGE, Obj_ThemeParent, COLOR_LOCK, 3);
			else
				Obj_ThemeImage = CDNImageDrawer.instance.MakeStageImageObject(theme_info.img, CDNImageDrawer.eStageImageDrawerType.HOLE_IMAGE, Obj_ThemeParent, COLOR_OPEN, 3);
		}

		Sprite_ThemeIcon.spriteName = theme_info.themeIcon;
		Sprite_ThemeIcon.transform.localScale = new Vector3(0.5f,0.5f, 1f);
		Text_Title.text = Localization.Get( theme_info.name_key );
		Text_ThemeSubTitle.text = Localization.Get( theme_info.name_key );
		Text_ThemeDesc.text = Localization.Get( theme_info.desc_key );
		Text_ThemeSpecialDesc.text = Localization.Get( theme_info.specificityDesc_key );
	}
	
	/// <summary>
	/// Fills one checkbox slot per condition, e.g. two conditions and three slots show slots 0 and
	/// 1 and hide slot 2; conditions past the slot count are not shown, and condition types other
	/// than the three handled here hide their slot.
	/// </summary>
	public void SetEnteryCondition(StageLicenceInfo license_info)
	{
		if (license_info == null)
			return;
	
		// 조건 갯수만큼 보여질뵤
		for (int i = 0; i < CheckBox_Condition.Length; i++)
		{
			// 해당 조건이 존재
			if (i < license_info.condition.Count)
			{
				StageAdmissionCondition condition = license_info.condition[i];
				CheckBox_Condition[i].gameObject.SetActive(true);
				
				// 면허 획득
				if (condition.condition == eStageCondition.HAVE_LICENCE)
				{
					string str_condition_result = string.Format(Localization.Get("STAGE_THEME_LICENSE_CHECK_1"), condition.conditionValue1);
					// 소유한 면허 갯수는 필요한 면허 갯수와 같거나 많야아함
					if (CommonDataCenter.m_GlobalStageModeData.aquired_license >= condition.conditionValue1)
						CheckBox_Condition[i].SetState(eStateCheckBox_EnteryCondition.CHECK, str_condition_result);
					else
						CheckBox_Condition[i].SetState(eStateCheckBox_EnteryCondition.UNCHECK, str_condition_result);
				}
				// 스테이지 클리어
				else if (condition.condition == eStageCondition.STEP_CLEAR)
				{
					string str_condition_result = string.Format(Localization.Get("STAGE_THEME_LICENSE_CHECK_3"), condition.conditionValue1);
					Global_StageStep step_info = CommonDataCenter.m_GlobalStageModeData.get_step_info(condition.conditionValue1);
					if (step_info != null && step_info.isClear == true)
						CheckBox_Condition[i].SetState(eStateCheckBox_EnteryCondition.CHECK, str_condition_result);
					else
						CheckBox_Condition[i].SetState(eStateCheckBox_EnteryCondition.UNCHECK, str_condition_result);
				}
				// 잠금
				else if (condition.condition == eStageCondition.UPDATE_EXPECTED)
				{
					// This condition type is never met, so its slot is shown unchecked with the
					// update notice.
					string str_condition_result = Localization.Get("STAGE_THEME_LICENSE_UPDATE");
					CheckBox_Condition[i].SetState(eStateCheckBox_EnteryCondition.UNCHECK, str_condition_result);
				}
				else
					CheckBox_Condition[i].gameObject.SetActive(false);
			}
			else
				CheckBox_Condition[i].gameObject.SetActive(false);
		}
		
		// 조건이 없을 경우 0번째 슬롯은 있으니 체크 DOT 조작
		if (license_info.condition.Count == 0)
		{
			// With no conditions, slot 0, which the loop just hid, is reused to show one checked
			// line.
			CheckBox_Condition[0].gameObject.SetActive(true);
			CheckBox_Condition[0].SetState(eStateCheckBox_EnteryCondition.CHECK, Localization.Get("STAGE_THEME_LICENSE_CHECK_2"));
		}
	}

	/// <summary>
	/// Returns true when the licence has no conditions or every one is met, and false at the first
	/// failing one; UPDATE_EXPECTED always fails, and condition types not handled here do not block
	/// entry.
	/// </summary>
	private bool CheckEntryCondition( StageLicenceInfo license_info )
	{
		if (license_info == null)
			return false;

		if( license_info.condition.Count == 0 )		// 조건이 없을 경우
		{
			return true;
		}
	
		// 조건 갯수만큼 보여질뵤
		for (int i = 0; i < license_info.condition.Count; i++)
		{
			// 해당 조건이 존재
			StageAdmissionCondition condition = license_info.condition[i];
			CheckBox_Condition[i].gameObject.SetActive(true);
			
			// 면허 획득
			if (condition.condition == eStageCondition.HAVE_LICENCE)
			{
				// 소유한 면허 갯수는 필요한 면허 갯수와 같거나 많야아함
				if (CommonDataCenter.m_GlobalStageModeData.aquired_license < condition.conditionValue1)
					return false;
			}
			// 스테이지 클리어
			else if (condition.condition == eStageCondition.STEP_CLEAR)
			{
				Global_StageStep step_info = CommonDataCenter.m_GlobalStageModeData.get_step_info(condition.conditionValue1);
				if (step_info == null || step_info.isClear == false)
					return false;
			}
			// 잠금
			else if (condition.condition == eStageCondition.UPDATE_EXPECTED)
			{
				return false;
			}
		}

		return true;
	}

	private void CheckGoBtn( StageLicenceInfo license_info )
	{
		bool result = false;
		
		// Start is allowed only with a known licence, all its conditions met and a nonzero
		// selected index; SetSelectLicence passes null when the lookup fails, which lands in the
		// disabled branch.
		result = license_info != null && this.CheckEntryCondition(license_info) && this.select_licence_idx != 0;

		if (result)
		{
			Btn_Start.normalSprite = "bt_10";
			Btn_Start.enabled = true;
			Start_EF.SetActive(true);
		}
		else
		{
			Btn_Start.normalSprite = "bt_10_g";
			Btn_Start.enabled = false;	
			Start_EF.SetActive(false);
		}		
	}

	private string GetThemeName(int stageIndex)
	{
		StageThemeInfo theme_info = Global_StageTable.Instance.GetThemeInfo( stageIndex );
		
		if (theme_info == null)
			return string.Empty;

		return Localization.Get( theme_info.name_key );
	}
	
	/// <summary>
	/// Maps the theme's licences onto buttons in the dictionary's enumeration order, each OPEN or
	/// LOCK by its entry conditions; leftover buttons become DEACTIVE with licence index 0, and
	/// licences beyond the button count get no button.
	/// </summary>
	private void SetThemeState( StageThemeInfo theme_info )
	{
		if (theme_info == null || theme_info.licence == null)
			return;

		// 테마 버튼 상태 설정
		int index = 0;
		foreach (StageLicenceInfo licence_info in theme_info.licence.Values)
		{
			if (index >= Btn_Theme.Length)
				continue;

			bool isOpen = this.CheckEntryCondition( licence_info );

			// For this one licence, the stored clear flag of another step replaces the condition
			// result, but only when that step exists in the player's data.
			if( licence_info.index == 111000 )		// 페블비치(11-1)는 1-9 클리어시 열림
			{
				Global_StageStep step_info = CommonDataCenter.m_GlobalStageModeData.get_step_info( 901010 );

				if( step_info != null )
					isOpen = step_info.isClear;
			}
			if (isOpen == true)	// 해당 맵 열림
				Btn_Theme[index].SetButtonState(this, eThemeButtonState.OPEN, licence_info.index);
			else		// 해당 맵 닫힘
				Btn_Theme[index].SetButtonState(this, eThemeButtonState.LOCK, licence_info.index);

			index++;
		}
		
		// 남은 슬롯은 비활성
		for (int i = index; i < Btn_Theme.Length; i++)
		{
			Btn_Theme[i].SetButtonState(this, eThemeButtonState.DEACTIVE, 0);
		}

		// Selecting button 0 first refreshes the checkboxes and start button even when nothing is
		// OPEN; the loop below then picks the last OPEN button, e.g. with OPEN, OPEN, LOCK the
		// second button wins.
		SetSelectLicence(Btn_Theme[0].GetLicenseIndex());	// 우선 0번째 라이센스가 선택된것처럼
		
		for (int i = Btn_Theme.Length - 1; i >= 0; i--)
		{
			if (Btn_Theme[i].GetButtonState() == eThemeButtonState.OPEN)
			{
				Btn_Theme[i].ActiveButton(true);
				
				SetSelectLicence(Btn_Theme[i].GetLicenseIndex());
				break;
			}
		}
			
		// isLock and the lock sprite stay set only when no button ended up OPEN.
		isLock = true;
		Sprite_Lock.enabled = true;
		for (int i = 0; i < Btn_Theme.Length; i++)
		{
			if (Btn_Theme[i].GetButtonState() == eThemeButtonState.OPEN)
			{
				isLock = false;
				Sprite_Lock.enabled = false;
			}
		}
	}
	
	// 현재 선택된 라이센스 설정
	public void SetSelectLicence(int licence_idx)
	{
		// The index is stored even when the table has no such licence; then only the start button
		// is refreshed, as disabled, and checkboxes and highlights keep their previous state.
		select_licence_idx = licence_idx;		

		StageLicenceInfo licence_info = Global_StageTable.Instance.GetLicenceInfo( select_licence_idx );

		if (licence_info == null)
		{
			CheckGoBtn(null);
			return;
		}
		
		SetEnteryCondition(licence_info);
		CheckGoBtn(licence_info);
		
		// 라이센스 버튼 표시 갱신
		for (int i = 0; i < Btn_Theme.Length; i++)
		{
			if (Btn_Theme[i].GetLicenseIndex() == licence_idx)
				Btn_Theme[i].ActiveButton(true);
			else
				Btn_Theme[i].ActiveButton(false);
		}
	}

	/// <summary>
	/// Deactivates the popup only when OnBtn_Close has set isExit; any other call leaves it
	/// visible.
	/// </summary>
	public void FinishTweenScale()
	{
		if (isExit)
		{
			this.gameObject.SetActive(false);
			isExit = false;
		}
	}

	public void OnBtn_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		// Hides every condition checkbox before the closing animation; SetEnteryCondition shows
		// the needed ones again on the next selection.
		for (int i = 0; i < CheckBox_Condition.Length; i++)
		{
			CheckBox_Condition[i].gameObject.SetActive(false);
		}
		isExit = true;

		this.gameObject.GetComponent<TweenScale>().PlayReverse();
		this.gameObject.GetComponent<TweenAlpha>().PlayReverse();
	}
	
	public void OnBtn_Go()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		if(select_licence_idx == 0)
			return;
		
		// Hides this popup through PanelManager and passes the selected licence index to the step
		// selection component on the classic mode panel.
		PanelManager.ShowPanel("Panel_ThemePopup", false);
		UIPanel panel = PanelManager.GetPanel("Panel_ClassicMode");
		panel.GetComponent<Panel_SelectStep>().InitMain(select_licence_idx);
	}


}
