/*
 * Drives the character creation screen: picking a girl or guy rolls random hair, face and skin
 * presets for that character, and each ChangeXxx writes into m_custom and puts it straight on the
 * loaded model. Opening an option menu copies m_custom into m_backup, so cancel or the back key
 * can roll back to it, while confirm drops the copy. Create trims and checks the nickname, then
 * sends m_custom with the caddie and language. On success it stores the look and nickname in
 * CommonDataCenter before changing scene, and Update keeps retrying the apply while the model is
 * still loading.
 */
using System.Collections;
using UnityEngine;
using Shared;
using GARVEDEX;

/// <summary>
/// 캐릭터 생성 화면(CreateCharacter_Main 패널): 캐릭터(남/여) 고르기, 헤어/얼굴/피부/체형 꾸미기,
/// 캐디 고르기, 닉네임 입력 후 서버에 새 플레이어를 만든다.
/// 꾸미기 메뉴(CreateCharacter_SelectOption)에서 고른 값은 ChangeXxx 로 바로 캐릭터에 입혀 보이고,
/// 취소하면 메뉴를 열기 전 값으로 돌아간다.
/// </summary>
public class CreateCharacterGlobal_Main : MonoBehaviour
{
	public GameObject Obj_MainMenu;
	public GameObject Obj_SelectOption;
	public CreateCharacter_SelectOption SelectOption;
	public CreateCharacter_Caddie Caddie;
	public UIInput Input_Nickname;

	/// <summary>
	/// Working customization shown on the model; it is replaced, not edited, when the character
	/// changes or a menu is cancelled.
	/// </summary>
	CharacterCustomize m_custom = new CharacterCustomize();
	/// <summary>
	/// Copy taken when an option menu opens; null when no menu is open or after confirm, so Restore
	/// then only returns to the main menu.
	/// </summary>
	CharacterCustomize m_backup;
	/// <summary>
	/// True from send until the response arrives, so repeated Create taps send one request.
	/// </summary>
	bool m_isSending;
	/// <summary>
	/// Set when ApplyCustom found no model yet; Update polls until one exists and applies again.
	/// </summary>
	bool m_isWaitingCharacter;

	void Start()
	{
		if (Caddie != null)
			Caddie.InitSelectCaddie();
		SetCharacter(CharacterCode.DEFAULT_GIRL);
	}

	// 캐릭터를 바꾸면 꾸미기 값은 그 캐릭터의 것 중에서 무작위로 정한다
	void SetCharacter(CharacterCode char_cd)
	{
		// A fresh object means body_preset returns to its default instead of keeping the previous
		// character's value.
		m_custom = new CharacterCustomize();
		m_custom.char_cd = char_cd;
		if (SelectOption != null)
		{
			// char_cd is set first because the random presets are picked for the chosen character.
			m_custom.hair_preset = SelectOption.GetRandomHairPreset(m_custom);
			m_custom.face_preset = SelectOption.GetRandomFacePreset(m_custom);
			m_custom.skin_preset = SelectOption.GetRandomSkinPreset(m_custom);
		}
		CharacterManager.LoadCharacter((int)char_cd);
		// The load may not finish at once, and ApplyCustom then leaves m_isWaitingCharacter set
		// for Update.
		ApplyCustom();
		SetMainMenu();
	}

	// 모델을 받는 중이면 캐릭터가 생긴 뒤(Update) 입힌다
	void ApplyCustom()
	{
		Character character = CharacterManager.GetCharacter();
		m_isWaitingCharacter = character == null;
		if (character != null)
			character.SetCustom(m_custom);
	}

	void Update()
	{
		if (m_isWaitingCharacter && CharacterManager.GetCharacter() != null)
			ApplyCustom();
	}

	#region 꾸미기

	public void ChangeHair(byte preset)
	{
		m_custom.hair_preset = preset;
		ApplyCustom();
	}

	public void ChangeFace(byte preset)
	{
		m_custom.face_preset = preset;
		ApplyCustom();
	}

	public void ChangeSkin(byte preset)
	{
		m_custom.skin_preset = preset;
		ApplyCustom();
	}

	public void ChangeBodyStyle(byte preset)
	{
		m_custom.body_preset = preset;
		ApplyCustom();
	}

	#endregion

	#region 메뉴

	public void SetMainMenu()
	{
		if (Obj_MainMenu != null)
			Obj_MainMenu.SetActive(true);
		if (Obj_SelectOption != null)
			Obj_SelectOption.SetActive(false);
	}

	void OpenOption(eCreateChracterOption option)
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);

		// The copy must be taken before the menu gets m_custom, since ChangeXxx edits m_custom in
		// place while browsing.
		m_backup = m_custom.Copy();
		if (Obj_MainMenu != null)
			Obj_MainMenu.SetActive(false);
		if (Obj_SelectOption != null)
			Obj_SelectOption.SetActive(true);
		SelectOption.SetCharacterCustomize(m_custom);
		SelectOption.SetSelectOptionMenu(option);
	}

	public void OnBtn_Hair() { OpenOption(eCreateChracterOption.HAIR); }
	public void OnBtn_Face() { OpenOption(eCreateChracterOption.FACE); }
	public void OnBtn_Skin() { OpenOption(eCreateChracterOption.SKIN); }
	public void OnBtn_Body() { OpenOption(eCreateChracterOption.BODY); }

	public void OnBtn_Girl()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);
		// Tapping the character already shown does nothing, so its current look is not rerolled.
		if (m_custom.char_cd != CharacterCode.DEFAULT_GIRL)
			SetCharacter(CharacterCode.DEFAULT_GIRL);
	}

	public void OnBtn_Guy()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);
		if (m_custom.char_cd != CharacterCode.DEFAULT_GUY)
			SetCharacter(CharacterCode.DEFAULT_GUY);
	}

	// 헤어/얼굴 메뉴 취소: 메뉴를 열기 전 값으로 되돌린다
	public void OnBtn_Cancel()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);
		Restore();
	}

	// 피부/체형 메뉴 취소
	public void OnBtn_Cancel2()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);
		Restore();
	}

	// 헤어/얼굴 메뉴 확인: 고른 값을 그대로 둔다
	public void OnBtn_Complete()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);
		m_backup = null;
		SetMainMenu();
	}

	// 피부/체형 메뉴 확인
	public void OnBtn_Complete2()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);
		m_backup = null;
		SetMainMenu();
	}

	void Restore()
	{
		if (m_backup != null)
		{
			m_custom = m_backup;
			m_backup = null;
			ApplyCustom();
		}
		SetMainMenu();
	}

	// 백키: 꾸미기 메뉴가 열려 있으면 취소하고 true, 아니면 false(종료 팝업)
	public bool OnBackKeyFunc()
	{
		if (Obj_SelectOption != null && Obj_SelectOption.activeSelf)
		{
			Restore();
			return true;
		}
		return false;
	}

	#endregion

	#region 생성

	public void OnBtn_Create()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);

		if (m_isSending)
			return;

		// Missing or whitespace-only input trims to empty and is ignored without a message.
		string nickname = Input_Nickname != null ? Input_Nickname.value.Trim() : string.Empty;
		if (string.IsNullOrEmpty(nickname))
			return;
		if (ProhibitWordTable.IsFound(nickname))
		{
			PopupManager.ViewPopup1(Localization.Get(eErrorCode.ERR_PROHIBITED_NICKNAME.ToString()), null);
			return;
		}

		CS_CreateNewPlayer packet = new CS_CreateNewPlayer();
		packet.gameNickname = nickname;
		packet.customize = m_custom.Copy();
		// Without a caddie picker the WOMEN caddie is sent.
		packet.caddieCode = Caddie != null ? Caddie.GetCaddieCode() : eCaddieCode.WOMEN;
		packet.langCd = CommonDataCenter.m_LangCd;

		m_isSending = true;
		LoadingPanelManager.ShowTransparent("CreateCharacter_Main");
		string s_packet = LitJson.JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "LOGIN/CreateNewPlayer.aspx", s_packet, CreateNewPlayerResponseFunc);
	}

	IEnumerator CreateNewPlayerResponseFunc(WWW www)
	{
		yield return www;

		LoadingPanelManager.HideTransparent("CreateCharacter_Main");
		// Cleared before any error check, so every outcome, including a network error that ends
		// silently, lets Create be tapped again.
		m_isSending = false;

		if (www.error != null)
			yield break;

		SC_CreateNewPlayer spacket = LitJson.JsonMapper.ToPacketObject<SC_CreateNewPlayer>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
		// A cache error gets its own popup and is not reported, while other failures show the
		// localized code and send an error report.
		if (spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
		{
			PacketManager.Instance.ShowMemcachedErrorPopup();
			yield break;
		}
		if (spacket.error_info.error_code != eErrorCode.ERR_SUCCEED)
		{
			PopupManager.ViewPopup1(Localization.Get(spacket.error_info.error_code.ToString()), null);
			PacketManager.Instance.SendErrorReport(spacket.error_info);
			yield break;
		}

		// Only after success do the chosen look and the nickname, read again from the input, go
		// into CommonDataCenter for the next scene.
		CommonDataCenter.m_characterCustomize = m_custom.Copy();
		CommonDataCenter.m_userInfo.gameNick = Input_Nickname.value.Trim();
		CommonDataCenter.SendTransitScene();
	}

	#endregion
}
