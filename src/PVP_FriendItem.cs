/*
 * Shows one row of the friend-invite list that PVP_Friendly builds from the friend-list response.
 * SetData fills in the grade icons, the nickname and the online sprite, then sets the invite
 * button from the friend's status. OnClick_Invite checks the nickname, sends the invite through
 * PVPConnector and switches this row to its inviting look. It then tells PVP_Friendly which row
 * and slot were used, and PVP_Friendly disables the other rows that are not already inviting.
 * InviteError shows a localized message for the error codes it knows, disables the button, and
 * after three seconds a coroutine puts the row back into its lobby state.
 */
using UnityEngine;
using System.Collections;
using Shared;
using System.Text.RegularExpressions;

public class PVP_FriendItem : MonoBehaviour
{
    public UISprite sprite_ConnectState;

    public UISprite sprite_Grade;
    public UISprite sprite_GradeLevel;

    public UILabel text_NickName;

    public UISprite sprite_InviteButton;
    public UILabel text_InviteDesc;

    public UILabel text_ErrorMessage;

    public GameObject invitingObj;

    private UIButton inviteButton;
    /// <summary>
    /// Both stay -1 until SetData runs; OnClick_Invite does nothing while inviteSlot is still -1.
    /// </summary>
    private int inviteSlot = -1;
    private int inviteIndex = -1;

    private int buttonIndex;

    /// <summary>
    /// Public so that PVP_Friendly.SetInviteIndex can skip rows whose invite is already in
    /// progress.
    /// </summary>
    public Shared.USER_STATUS user_invite_status;

    void Awake()
    {
        inviteButton = sprite_InviteButton.gameObject.GetComponent<UIButton>();

		inviteIndex = -1;
		inviteSlot = -1;
    }

    void Start()
    {

    }

    public void SetData(int index, int slot, Shared.ePVPRank pvpRank, string nickName, Shared.USER_STATUS userState)
    {
        inviteIndex = index;

        inviteSlot = slot;

        if (pvpRank != ePVPRank.NONE)
        {
            // The rank value holds the grade group in its tens digit and the level in its ones
            // digit. For example, a value of 23 gives group 2, which selects gradeIconNames[1],
            // and level 3, which selects gradeLevelNames[3].
            int gradeGroup = (int)pvpRank / 10;
            int gradeLevel = (int)pvpRank % 10;

            // When the rank is NONE, both grade sprites keep whatever they already showed.
            sprite_Grade.spriteName = CommonDataCenter.gradeIconNames[gradeGroup - 1];
            sprite_GradeLevel.spriteName = CommonDataCenter.gradeLevelNames[gradeLevel];
        }
        else
        { 
        }
        
        text_NickName.text = nickName;

        // An offline friend (US_NONE) gets one connection sprite, and every other status gets the
        // other.
        sprite_ConnectState.spriteName = (userState == USER_STATUS.US_NONE) ? "ob_31" : "ob_30";

        ChangeButtonState(userState);
    }

    public void ChangeButtonState(Shared.USER_STATUS userState)
    {
        user_invite_status = userState;

        switch (userState)
        { 
            case USER_STATUS.US_NONE:
            case USER_STATUS.US_LOBBY:

                // Offline and lobby friends share the idle invite look, but only lobby friends get
                // a clickable button. The gray disabled color is what dims the offline rows.
                if (userState == USER_STATUS.US_NONE)
                {
                    inviteButton.isEnabled = false;
                }
                else
                {
                    inviteButton.isEnabled = true;
                }
                inviteButton.disabledColor = new Color(128 / 255.0f, 128 / 255.0f, 128 / 255.0f);
				
				sprite_InviteButton.spriteName = "bt_19";
				text_InviteDesc.text = "INVITE";
                text_InviteDesc.gameObject.SetActive(true);

                invitingObj.SetActive(false);
                break;
            case USER_STATUS.US_INVITE:
                // While inviting, the button is disabled with a white tint, so the inviting sprite
                // shows at full color; the label is hidden and invitingObj is shown.
                inviteButton.isEnabled = false;
                inviteButton.disabledColor = Color.white;

                sprite_InviteButton.spriteName = "bt_18";
                text_InviteDesc.gameObject.SetActive(false);

                invitingObj.SetActive(true);
                break;
            
            // Any other status is stored in user_invite_status, but the visuals stay as they were.
            default:
                break;
        }
    }

    public void InviteError(string errMessage)
    {
        // Only the listed codes show a localized message. Any other code still disables the button
        // and starts the reset below, but shows no text.
        switch (errMessage)
        { 
            case "ERR_ROOM_ENTER_ALREADY":
            case "ERR_ROOM_USERLOGOUTED":
            case "ERR_ROOM_COULD_NOT_INVITE_BUSY":
            case "ERR_ROOM_SLOT_FULL":
            case "ERR_COULD_NOT_FOUND_USER":
            case "ERR_ROOM_NOTMASTER":
            case "ERR_INCORRECT_PARAM":
            case "ERR_STATE_NOT_ALLOW":
                text_ErrorMessage.text = Localization.Get(errMessage);
                text_ErrorMessage.gameObject.SetActive(true);
                break;
			default:
				break;
        }
        inviteButton.isEnabled = false;
        // After three seconds the coroutine sets the row to US_LOBBY, which enables the button
        // again whatever state the row was in before the error.
        StartCoroutine("_InviteError");
    }

    IEnumerator _InviteError()
    {
        yield return new WaitForSeconds(3.0f);
        ChangeButtonState(USER_STATUS.US_LOBBY);
    }

    public void OnClick_Invite()
    {
        string nickName = text_NickName.text;
        // The nickname must be 2 to 14 characters long; this is checked before the slot and the
        // character check.
        if (nickName.Length < 2 || nickName.Length > 14)
        {
            PopupManager.ViewPopup1(Localization.Get("POPUP1Ex_01"), null, PopupColorType.Yellow);
            return;
        }

        if (inviteSlot == -1)
        {
            return;
        }
        

        // Only ASCII letters, digits and Hangul syllables pass. The length check above already
        // rules out an empty name, even though the pattern's * would match one.
        bool isMatch = Regex.IsMatch(nickName, @"^[a-zA-Z0-9가-힣]*$");
        if (isMatch)
        { 
            //Send Invite Packet
            PVPConnector.Instance.SendFriendInvite(nickName, inviteSlot);
            // This row becomes US_INVITE before SetInviteIndex runs, so SetInviteIndex skips it
            // while setting every other non-inviting row to US_NONE (disabled).
            ChangeButtonState(USER_STATUS.US_INVITE);
            //PVP_Friendly 의 이벤트를 Clear 하고 현재 버튼을 uncheck 한다.
            PVP_Friendly.instance.SetInviteIndex(inviteIndex, inviteSlot);
        }
        else
		{
            PopupManager.ViewPopup1(Localization.Get("POPUP1Ex_03"), null, PopupColorType.Yellow);
        }
    }
}
