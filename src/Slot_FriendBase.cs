/*
 * Base friend cell: SetCellInfoFromSeq stores the info for subclasses and fills the localized
 * level and nickname labels; a cell click only plays a sound.
 */
using UnityEngine;

public class Slot_FriendBase : MonoBehaviour {

	public UILabel Label_Level;
	public UILabel Label_Nickname;
	
	protected Shared.FriendInfoBase m_info = null;
	
	public virtual void SetCellInfoFromSeq(Shared.FriendInfoBase info)
	{ 
		m_info = info;
		Label_Level.text = string.Format(Localization.Get("MAIN_DESC_LEVEL"), info.gameLevel.ToString());
		Label_Nickname.text = info.nickName;
	}	
	
	public virtual void OnClick_Cell()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
	}
}
