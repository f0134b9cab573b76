/*
 * Fills one player card in a friendly-match room and handles that card's chat and kick actions.
 * Init picks the background for the local player, derives rank icons from prize money and sets the
 * flag. Depending on the match state, it then shows either grade text or a room-status sprite,
 * with a chat box only on the player's own card. SetReady and SetMaster later change the status
 * without re-running Init. Chat is sent as "nick > message" and split again before the text is
 * filtered and sent through PVPConnector.
 */
using UnityEngine;
using System.Text;
using Shared;

public class PVP_FriendlyUserInfo : MonoBehaviour
{
	public GameObject winInfoObj;
	public GameObject closeObj;
	
	public UISprite sprite_InfoBG;
	public UISprite sprite_Grade;
	public UISprite Sprite_GradeLevel;
	public UISprite sprite_Info;
	public UISprite sprite_Flag;
	public UILabel text_Info;
	public UILabel text_Level;
	public UILabel text_NickName;
	public UILabel text_GradeInfo;
	public UILabel text_WinCount;
	
	public UIInput chattingInput;
	public GameObject masterBox_EF;
	
	public bool isLoaded;
	
	private int slotNumber;
	private StringBuilder sb = new StringBuilder();
	
	/// <summary>
	/// Indexed by the RoomStatusTextType value in Init. SetMaster uses entry 0, and SetReady uses
	/// entries 1 and 2.
	/// </summary>
	private readonly string[] roomStatusImageNames = new string[]
	{
		"bt_15", "bt_02", "bt_03", "bt_02"
	};
	
	void Awake()
	{
		
	}

	void OnDisable()
    {
		if(masterBox_EF != null)
			masterBox_EF.SetActive(false);
	}

	void Update() 
	{
	
	}
	
	public void Init(eFriendlyMatchState matchState, int slot, bool isMe, string name, string countryCode, int level, int prize, int winCount, Shared.RoomStatusTextType type)
	{
		if(isMe)
			sprite_InfoBG.spriteName = "fm_24";
		else
			sprite_InfoBG.spriteName = "box_07";
			
		slotNumber = slot;
		text_NickName.text = name;
		text_Level.text = string.Format("Level.{0}", level);

		//rank
        GradeRangeItem item = Shared.BattleGradeRange.GetGradeByPrizeMoney(prize);
        if (item != null)
        {
            // gradeCode is scaled to a zero-based icon index, so a gradeCode of 30 gives 3 - 1 =
            // 2. If no range matches the prize, the grade sprites and text keep their previous
            // values.
            int gradeIndex = ((int)(item.gradeCode * 0.1f)) - 1;
            int gradeLevel = item.gradeLevel;
            
            sprite_Grade.spriteName = CommonDataCenter.gradeIconNames[gradeIndex];
            Sprite_GradeLevel.spriteName = CommonDataCenter.gradeLevelNames[gradeLevel];
            
            text_GradeInfo.text = string.Format("{0} {1}", Localization.Get(item.gradeName), gradeLevel);
        }
		
		//win count
		if(winCount >= 1)
		{
			winInfoObj.SetActive(true);
			text_WinCount.text = winCount.ToString();
		}
		else
		{
			winInfoObj.SetActive(false);
		}
		
		closeObj.SetActive(false);

		//flag
		Global_CountryInfo cInfo = ThreadSafeSingleton<Global_CountryInfoTable>.Instance.GetInfo(countryCode.ToLower());

		if (cInfo != null)
        {
            sprite_Flag.spriteName = cInfo.countryRes;
        }
		// In these two states the card shows only grade text. In all other states it shows the
		// status sprite and, for the local player, the chat input.
		if(matchState == eFriendlyMatchState.MatchInfo ||
			matchState == eFriendlyMatchState.WithChallengers)
		{
			text_GradeInfo.gameObject.SetActive(true);
			sprite_Info.gameObject.SetActive(false);
			chattingInput.gameObject.SetActive(false);
		}
		else
		{
			text_GradeInfo.gameObject.SetActive(false);
			
			if(isMe)
				chattingInput.gameObject.SetActive(true);
			else
				chattingInput.gameObject.SetActive(false);
				
			sprite_Info.gameObject.SetActive(true);
			sprite_Info.spriteName = roomStatusImageNames[(int)type];
			
			if(type == Shared.RoomStatusTextType.MASTER)
			{
				if(masterBox_EF != null)
					masterBox_EF.SetActive(true);
				
				// The enum name is printed inside an NGUI colour tag: yellow for the master and
				// white otherwise.
				text_Info.text = string.Format("[FFFF00]{0}", type);
			}
			else
			{
				if(masterBox_EF != null)
					masterBox_EF.SetActive(false);
				
				text_Info.text = string.Format("[FFFFFF]{0}", type);	
			}
		}
	}
	
	public void SetReady(bool isReady)
	{
		if(isReady == true)
		{
			sprite_Info.spriteName = roomStatusImageNames[2];
			text_Info.text = string.Format("[FFFFFF]{0}", Shared.RoomStatusTextType.READY);
		}
		else
		{
			sprite_Info.spriteName = roomStatusImageNames[1];
			text_Info.text = string.Format("[FFFFFF]{0}", Shared.RoomStatusTextType.WAITING);
		}
	}
	
	public void SetMaster()
	{
		sprite_Info.spriteName = roomStatusImageNames[0];
		text_Info.text = string.Format("[FFFF00]{0}", Shared.RoomStatusTextType.MASTER);
		masterBox_EF.SetActive(true);
	}
	
	public void SetCloseObject(bool isEnable)
	{
		closeObj.gameObject.SetActive(isEnable);
	}
	
	private void SendChattingFromInput(string message = null)
	{
		if (message != string.Empty)
        {
			// Splits at the first '>' only, so any '>' inside the message is kept. The text after
			// the split keeps the leading space added by OnClick_Submit.
			string[] msg = message.Split(new char[] { '>' }, 2);
            string nickName = msg[0];
            string filteredString = ProhibitChatWordTable.GetFilteredString(msg[1]);
                
			sb.Length = 0;
			sb.AppendFormat( "[CHAT]\t{0}", filteredString);
            PVPConnector.Instance.SendChat(sb.ToString());
		}
	}
	
	public void OnSubmit()
	{
		OnClick_Submit();
	}

	public void OnSubmit_ChatInput()
	{
		OnClick_Submit();
	}
	
	public void OnClick_Submit()
	{
		string message = chattingInput.value;
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
		if (!string.IsNullOrEmpty(message))
        {
			sb.Length = 0;
			sb.AppendFormat( "{0} > {1}", CommonDataCenter.m_userInfo.gameNick, message);
			
			SendChattingFromInput(sb.ToString());
		}
		
		// The input is cleared even when nothing was sent.
		chattingInput.value = string.Empty;
	}
	
	public void OnClick_Kick()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		// Uses the slot number stored by Init.
		PVPConnector.Instance.SendKickUser(slotNumber);	
	}
}
