/*
 * Runs the locker room scene. It switches between costume mode, which shows the costume panel and
 * the 3D character, and equip mode, which shows the equip panel and hides the character. Start
 * loads and places the character, turns on "new" badges from stored byte flags, and opens equip
 * mode if SetEquipManageMode was called beforehand, or costume mode otherwise. Entering a mode
 * clears and saves that mode's badge flags. The back, home and shop buttons move through
 * SceneChanger's scene stack.
 */
using UnityEngine;

public class Panel_MainLockerRoom : MonoBehaviour
{
	public GameObject GameObject_MainCostume;
	public Panel_MainEquip GameObject_MainEquip;

	public UIButton Button_Equip;
	public UIButton Button_Costume;

	public UISprite Sprite_NewIcon_Equip;
	public UISprite Sprite_NewIcon_Costume;
	
	/// <summary>
	/// Only COSTUME and EQUIP are used as modes; MAX is never assigned.
	/// </summary>
	enum eLockerRoomMode 
	{
		COSTUME = 0,
		EQUIP,
		MAX
	};
	private eLockerRoomMode currentMode = eLockerRoomMode.COSTUME;

	private Character m_character = null;	
	/// <summary>
	/// DEFAULT_GUY uses the Man position and rotation; any other character code uses the Girl
	/// values.
	/// </summary>
	private Vector3 startPos_Man = new Vector3(-1.2f, -0.99f, 1.44f);
	private Vector3 startPos_Girl = new Vector3(-1.09f, -0.95f, 1.44f);
	private Vector3 startRotate_Man = new Vector3(0f, 180f, 0f);
	private Vector3 startRotate_Girl = new Vector3(0f, 175f, 0f);

	public static readonly string KEY_NEW_EQUIP_BASE_CLUB = "new_equip_key_base_club";
	public static readonly string KEY_NEW_EQUIP_CLUB_SKIN = "new_equip_key_club_skin";
	public static readonly string KEY_NEW_EQUIP_BALL = "new_equip_key_ball";
	public static readonly string KEY_NEW_COSTUME = "new_costume_key";

	/// <summary>
	/// Static, so it can be set by SetEquipManageMode before this scene starts; GoToEquipManage
	/// resets it, so it affects one entry only.
	/// </summary>
	private static bool isGoToEquipManage = false;

	public static void SetEquipManageMode()
	{
		isGoToEquipManage = true;
	}

	private void InitLoadedCharacter()
	{
		if(m_character == null)
		{
			return;
		}

		// Besides placement, the two branches differ only in orthographic size, 1.4 against 1.3.
		if(CommonDataCenter.m_characterCustomize.char_cd == Shared.CharacterCode.DEFAULT_GUY)
		{
			m_character.transform.localPosition = startPos_Man;
			m_character.transform.eulerAngles = startRotate_Man;
			Camera.main.orthographicSize = 1.4f;
			Camera.main.transform.localPosition = new Vector3(0, 0, -800);
		}
		else
		{
			m_character.transform.localPosition = startPos_Girl;
			m_character.transform.eulerAngles = startRotate_Girl;
			Camera.main.orthographicSize = 1.3f;
			Camera.main.transform.localPosition = new Vector3(0, 0, -800);
		}

		CameraRectChange cameraRectChangeScript = Camera.main.GetComponent<CameraRectChange>();
		if(cameraRectChangeScript != null)
		{
			// Re-applies the camera rect sizing after the orthographic size has changed.
			cameraRectChangeScript.UpdateCameraSize(Camera.main, Camera.main.orthographicSize, cameraRectChangeScript.m_width, cameraRectChangeScript.m_height);
		}
		
		// Skin colour and factor are applied only for a nonzero skin index; body likewise only for
		// a nonzero body index.
		if(CommonDataCenter.m_currentCharacterInstance.skin.index != 0)
		{
            m_character.SetSkinColor(TypeCast.Cast(Shared.Global_BeautyItemTable.GetSkinColor(CommonDataCenter.m_currentCharacterInstance.skin.index)));
            m_character.SetFactor(Shared.Global_BeautyItemTable.GetSkinFactor(CommonDataCenter.m_currentCharacterInstance.skin.index));
		}

		if(CommonDataCenter.m_currentCharacterInstance.body.index != 0)
		{
            m_character.SetBody(CommonDataCenter.m_currentCharacterInstance.character.index, CommonDataCenter.m_currentCharacterInstance.body.index);
		}

        // Must follow the position assignment above, because it reads the transform's final world
        // position.
        m_character.MainChar.SetOffsetPosition(m_character.transform.position);

		ShadowReceiveBox.SetActive(false);
		ShadowReceiveBox.SetPosition(new Vector3(0f, -0.88f, 0f));
		// The club is hidden in both modes, and the character is visible only in costume mode.
		CharacterManager.SetActiveClub(false);

		if(currentMode == eLockerRoomMode.COSTUME)
		{
			CharacterManager.SetActiveCharacter(true);
		}
		else
		{
			CharacterManager.SetActiveCharacter(false);
		}
		m_character.PlayAnimation(Shared.eAnimation.CHARACTER_CREATE_IDLE_1, false);
	}

	private void OnLoaded_Character()
	{
		m_character = CharacterManager.GetCharacter();
		InitLoadedCharacter();
	}

	/// <summary>
	/// Both branches end in InitLoadedCharacter. When no character exists yet, OnLoaded_Character
	/// first fetches the reference after loading.
	/// </summary>
	void InitCharacter()
	{
		m_character = CharacterManager.GetCharacter();
		if(m_character == null)
		{
			CharacterManager.LoadCharacter(OnLoaded_Character);
		}
		else
		{
			CharacterManager.LoadCharacter(InitLoadedCharacter);
		}
	}

	void Start()
	{
		InitCharacter();

		bool isNewEquip = false;
		// Any of the three equipment flags being nonzero lights the equip badge.
		if(DataManager.GetData_Byte(KEY_NEW_EQUIP_BASE_CLUB, 0) != 0 ||
			DataManager.GetData_Byte(KEY_NEW_EQUIP_CLUB_SKIN, 0) != 0 ||
			DataManager.GetData_Byte(KEY_NEW_EQUIP_BALL, 0) != 0 )
		{
			isNewEquip = true;
		}
		bool isNewCostume = (DataManager.GetData_Byte(KEY_NEW_COSTUME, 0) == 0) ? false : true;

		Sprite_NewIcon_Equip.gameObject.SetActive(isNewEquip);
		Sprite_NewIcon_Costume.gameObject.SetActive(isNewCostume);

		// The mode switch runs after the badges are shown, so the badge for the opening mode is
		// hidden and its flags cleared at once. On a default entry only the equip badge can stay
		// visible.
		if(isGoToEquipManage)
		{
			GoToEquipManage();
		}
		else
		{
			ActiveObjectByCurrentMode();
		}
	}

	void OnDisable()
	{
		// Restores the shadow box, resets the character scale to one and hides the character when
		// leaving.
		ShadowReceiveBox.SetActive(true);
		CharacterManager.SetCharacterScale(Vector3.one);	
		CharacterManager.SetActiveCharacter(false);
	}

	private void GoToEquipManage()
	{
		// Reset first so that the next entry opens in costume mode unless it is requested again.
		isGoToEquipManage = false;
		currentMode = eLockerRoomMode.EQUIP;
		ActiveObjectByCurrentMode();
	}

	public void ActiveObjectByCurrentMode()
	{
		if(currentMode == eLockerRoomMode.COSTUME)
		{
			GameObject_MainCostume.SetActive(true);
			GameObject_MainEquip.gameObject.SetActive(false);
			CharacterManager.SetActiveCharacter(true);
			if(m_character != null)
			{
				m_character.PlayAnimation(Shared.eAnimation.CHARACTER_CREATE_IDLE_1, false);
			}

			// The current mode's button is disabled and the other one enabled.
			Button_Costume.isEnabled = false;
			Button_Equip.isEnabled = true;

			// Opening costume mode clears and saves its badge flag; equip mode clears all three
			// equipment flags together.
			DataManager.PutData_Byte(KEY_NEW_COSTUME, 0);
			DataManager.Save();

			Sprite_NewIcon_Costume.gameObject.SetActive(false);
		}
		else
		{
			GameObject_MainCostume.SetActive(false);
			GameObject_MainEquip.gameObject.SetActive(true);
			CharacterManager.SetActiveCharacter(false);
			Button_Costume.isEnabled = true;
			Button_Equip.isEnabled = false;

			DataManager.PutData_Byte(KEY_NEW_EQUIP_BASE_CLUB, 0);
			DataManager.PutData_Byte(KEY_NEW_EQUIP_CLUB_SKIN, 0);
			DataManager.PutData_Byte(KEY_NEW_EQUIP_BALL, 0);
			DataManager.Save();

			Sprite_NewIcon_Equip.gameObject.SetActive(false);
		}
	}

	public void OnClick_Costume()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		currentMode = eLockerRoomMode.COSTUME;
		ActiveObjectByCurrentMode();
	}

	public void OnClick_Equip()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		currentMode = eLockerRoomMode.EQUIP;
		ActiveObjectByCurrentMode();
	}

	public void OnClick_BackButton()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        string parentScene = SceneChanger.instance.GetLatestStackPushedLevel();
		// A null result means nothing was pushed, so the main scene loads directly; otherwise the
		// previous scene is restored.
		if(parentScene == null)
        {
            SceneChanger.instance.LoadLevel("Scene_MainGlobal");
        }
        else
        {
            SceneChanger.instance.LoadBeforeScene();
        }
	}

	public void OnClick_HomeButton()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		// The stack is emptied before loading the destination.
		SceneChanger.instance.PopAllScene();

        SceneChanger.instance.LoadLevel("Scene_MainGlobal");
	}

	public void OnClick_ShopButton()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		SceneChanger.instance.PopAllScene();

        SceneChanger.instance.LoadLevelAndPushStack("Scene_ShopGlobal");
	}

	public void OnClick_Tutorial()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		if(currentMode == eLockerRoomMode.COSTUME)
		{
			// No second callback is passed here, so neither choice writes a tutorial completion
			// flag.
			PopupManager.ViewAskTutorial(Localization.Get("POPUP_ASKTUTORIAL_COSTUME_EQUIP"), StartCostumeTutorial, null);
		}
		else
		{
			PopupManager.ViewAskTutorial(Localization.Get("POPUP_ASKTUTORIAL_CLUB_UPGRADE"), StartClubUpgradeTutorial, null);
		}
	}

	private void StartCostumeTutorial()
	{
		// The costume panel's script is taken from its GameObject; the equip panel field is
		// already typed, and GetComponent returns the component on that same object.
		var scr = GameObject_MainCostume.GetComponent<Panel_MainCostume>();
		scr.StartTutorial();
	}
	
	private void StartClubUpgradeTutorial()
	{
		var scr = GameObject_MainEquip.GetComponent<Panel_MainEquip>();
		scr.StartTutorial();
	}
}
