/*
 * Costume browser popup that poses the player character in front of the camera beside a wrap list
 * of costumes filtered by clothes kind and sorted by rating. InitPopup builds the list, selects
 * the TOP tab, loads the character with InitCharacter as the callback and keeps the current
 * character detail in preCharacterDetail. Back and close both restore that saved detail, undoing
 * changes made while browsing; back reloads the character, while close hides it and the popup.
 */
using UnityEngine;

public class Popup_CostumeList : MonoBehaviour {

	public UIWrapContent_CostumeList Wrap_CostumeList;
	public GameObject ButtonGroup_Costume;
	public RadioButton ButtonGroup;
	public UISprite Sprite_Arrow;

	Character m_character;
	Shared.CharacterInstanceDetail preCharacterDetail;
	/// <summary>
	/// Placement and facing per character: DEFAULT_GUY uses the Man values, any other code the Girl
	/// values.
	/// </summary>
	Vector3 startPos_Girl = new Vector3(-1.47f, -0.93f, 2.05f);
	Vector3 startPos_Man = new Vector3(-1.57f, -0.93f, 2.05f);

	Vector3 startRotate_Girl = new Vector3(0, 175, 0);
	Vector3 startRotate_Man = new Vector3(0, 180, 0);

	//true = 강한거부터, false = 약한거부터
	bool isUp = true;

	public void InitPopup()
	{
		// The arrow and the list order both follow isUp, so they start in step.
		SetRatingArrow();

		Wrap_CostumeList.MakeCostumeList(true);
		Wrap_CostumeList.UpdateList((int)Shared.eGlobal_ClothesKindCode.TOP);

		ButtonGroup.SetButton((int)Shared.eGlobal_ClothesKindCode.TOP);
		ButtonGroup_Costume.SetActive(true);

		CharacterManager.LoadCharacter(InitCharacter);
		// Saved detail that back and close restore.
		preCharacterDetail = CommonDataCenter.GetCharacterDetail();
	}

	private void InitCharacter()
	{
		// Runs as the LoadCharacter callback; does nothing if no character is available.
		m_character = CharacterManager.GetCharacter();
		if (m_character != null)
		{
			if(CommonDataCenter.m_characterCustomize.char_cd == Shared.CharacterCode.DEFAULT_GUY)
			{
				m_character.transform.localPosition = startPos_Man;
				m_character.transform.eulerAngles = startRotate_Man;
				// Camera size and position differ per character, and CameraRectChange below is
				// refreshed with the new size.
				Camera.mainCamera.orthographicSize = 1.5f;
				Camera.mainCamera.transform.localPosition = new Vector3(0, 0, -800);
			}
			else
			{
				m_character.transform.localPosition = startPos_Girl;
				m_character.transform.eulerAngles = startRotate_Girl;
				Camera.mainCamera.orthographicSize = 1.41f;
				Camera.mainCamera.transform.localPosition = new Vector3(-33, -6, -800);
			}

			CameraRectChange rectchange = Camera.mainCamera.GetComponent<CameraRectChange>();
			if( rectchange != null)
			{
				rectchange.UpdateCameraSize(Camera.mainCamera, Camera.mainCamera.orthographicSize, rectchange.m_width, rectchange.m_height);
			}

			// Index 0 leaves skin color and factor unchanged; otherwise both come from the beauty
			// table for that index.
			if (CommonDataCenter.m_currentCharacterInstance.skin.index != 0)
			{
				m_character.SetSkinColor(TypeCast.Cast(Shared.Global_BeautyItemTable.GetSkinColor(CommonDataCenter.m_currentCharacterInstance.skin.index)));
				m_character.SetFactor(Shared.Global_BeautyItemTable.GetSkinFactor(CommonDataCenter.m_currentCharacterInstance.skin.index));
			}

			// The body is applied only for a nonzero body index.
			if (CommonDataCenter.m_currentCharacterInstance.body.index != 0)
			{
				m_character.SetBody(CommonDataCenter.m_currentCharacterInstance.character.index, CommonDataCenter.m_currentCharacterInstance.body.index);
			}

			// The offset is read after the position is set above, so it records the final
			// placement.
			m_character.MainChar.SetOffsetPosition(m_character.transform.position);
			// Only the character is shown; club and bag are hidden while browsing costumes.
			CharacterManager.SetActiveClub(false);
			CharacterManager.SetActiveBag(false);
			CharacterManager.SetActiveCharacter(true);

			m_character.PlayAnimation(Shared.eAnimation.CHARACTER_CREATE_IDLE_1, false);
		}
	}

	private void SetRatingArrow()
	{
		// Sprite chosen by sort direction.
		if (isUp)
		{
			Sprite_Arrow.spriteName = "ob_24";
			Sprite_Arrow.MakePixelPerfect();
		}
		else
		{
			Sprite_Arrow.spriteName = "ob_25";
			Sprite_Arrow.MakePixelPerfect();
		}
	}

	public void OnBtn_Costumes()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		Wrap_CostumeList.UpdateList((int)Shared.eGlobal_ClothesKindCode.TOP);
		ButtonGroup.SetButton((int)Shared.eGlobal_ClothesKindCode.TOP);
		ButtonGroup_Costume.SetActive(true);
	}

	public void OnBtn_Accessory()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		// The accessory tab shows the HAND list and hides the costume sub-tabs; OnBtn_Costumes
		// brings them back on TOP.
		ButtonGroup.SetButton((int)Shared.eGlobal_ClothesKindCode.HAND);
		Wrap_CostumeList.UpdateList((int)Shared.eGlobal_ClothesKindCode.HAND);

		ButtonGroup_Costume.SetActive(false);
	}

	public void OnBtn_All()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		Wrap_CostumeList.UpdateList((int)Shared.eGlobal_ClothesKindCode.ALL);
	}

	public void OnBtn_OnePiece()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		Wrap_CostumeList.UpdateList((int)Shared.eGlobal_ClothesKindCode.ONEPIECE);
	}

	public void OnBtn_Top()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		Wrap_CostumeList.UpdateList((int)Shared.eGlobal_ClothesKindCode.TOP);
	}

	public void OnBtn_Bottom()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		Wrap_CostumeList.UpdateList((int)Shared.eGlobal_ClothesKindCode.BOTTOM);
	}

	public void OnBtn_Hand()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		Wrap_CostumeList.UpdateList((int)Shared.eGlobal_ClothesKindCode.HAND);
	}

	public void OnBtn_Foot()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		Wrap_CostumeList.UpdateList((int)Shared.eGlobal_ClothesKindCode.FOOT);
	}

	public void OnBtn_BackAgain()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		CommonDataCenter.SetCharacterInstanceDetail(preCharacterDetail);
		CharacterManager.LoadCharacter(InitCharacter);
	}

	public void OnBtn_Rating()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		isUp = !isUp;

		// Rebuilds in the new order, then refreshes whatever kind is selected, so the tab doesn't
		// change.
		Wrap_CostumeList.MakeCostumeList(isUp);
		Wrap_CostumeList.UpdateCurrentList();
		SetRatingArrow();
	}

	public void OnClick_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		// Restores the saved detail before hiding, undoing changes made since InitPopup.
		CommonDataCenter.SetCharacterInstanceDetail(preCharacterDetail);
		CharacterManager.SetActiveCharacter(false);
		gameObject.SetActive(false);
	}
}
