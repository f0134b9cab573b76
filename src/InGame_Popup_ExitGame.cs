/*
 * Exit-game confirmation popup showing mission progress and the tee-peg cost. setCallBack stores a
 * target object and two message names, picks the tutorial or stage button group, shows the cost
 * (discounted while a ticket sale event applies) and mission state, then shows the popup. Exit and
 * Replay send the stored messages through SendMessage. Cancel and Exit run the scale and alpha
 * tweens in reverse and set isExit, so FinishTweenScale hides the popup only after a close. Update
 * puts the full cost back once the sale event ends by server time.
 */
using UnityEngine;

public class InGame_Popup_ExitGame : MonoBehaviour 
{
    public UISprite Sprite_RequiredMission;
    public UISprite Sprite_SelectedMission;
    public UILabel Text_MissionComplete;
    public UILabel Text_Teepeg;
    public GameObject ButtonGroup_Stage;
    public GameObject ButtonGroup_Tutorial;

    GameObject callbackObject = null;
    string callbackFunName = null;
    string callbackFunName2 = null;

    bool isExit=false;

    Shared.EventInfoTicketSale saleEvent = null;
    /// <summary>
    /// Undiscounted playToken for the current step, kept so Update can show it after the sale ends.
    /// </summary>
    byte TokenNum = 0;


    // -----------------------------------------------
    // name : Update
    // desc : 할인 이벤트가 끝나면 원래 티켓 수를 표시한다
    // -----------------------------------------------
    void Update () {

        // Clearing saleEvent makes the reset run only once per event.
        if (saleEvent != null && saleEvent.m_EndTime < Time_Handler.ServerTime)
        {
            saleEvent = null;
            Text_Teepeg.text = string.Format("X {0:n0}", TokenNum);
        }
    }

    void OnEnable()
    {
        isExit = false;
        gameObject.GetComponent<TweenScale>().PlayForward();
        gameObject.GetComponent<TweenAlpha>().PlayForward();
        gameObject.GetComponent<TweenScale>().enabled = true;
        gameObject.GetComponent<TweenAlpha>().enabled = true;
        // Resetting after PlayForward makes each opening start from the first frame of the tweens.
        gameObject.GetComponent<TweenScale>().ResetToBeginning();
        gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
    }
    void OnDisable()
    {
        // Clearing isExit keeps an interrupted close from hiding the popup the next time it opens.
        isExit = false;
    }

    public void setCallBack(GameObject obj, string funName, string replayFunName)
    {
        callbackObject = obj;
        callbackFunName = funName;
        callbackFunName2 = replayFunName;

        if (CommonDataCenter.m_GlobalStageModeData.isToturial)
        {
            ButtonGroup_Tutorial.SetActive(true);
            ButtonGroup_Stage.SetActive(false);
        }
        else
        {
            ButtonGroup_Tutorial.SetActive(false);
            ButtonGroup_Stage.SetActive(true);
        }

        // If the step has no info, the cost label and TokenNum keep their previous values.
        Shared.StageStepInfo stepInfo = Shared.Global_StageTable.Instance.GetStepInfo(CommonDataCenter.m_GlobalStageModeData.step_idx);
        if (stepInfo != null)
        {
            TokenNum = stepInfo.playToken;
            SetTeePin(stepInfo.playToken);
        }
        SetMissionProgress();

        gameObject.SetActive(true);        
    }

    void SetTeePin(byte TokenNum) {
        saleEvent = null;
        // Event 0 is checked before event 1, and only the first one found sets the cost. The shown
        // count is TokenNum * m_SalePercent / 100, truncated; for example 5 tokens at 70 gives 3.5
        // and shows 3.
        saleEvent = CommonDataCenter.GetTicketEvent(0);
        if (saleEvent!=null) {

            int saleToken = (int)((float)TokenNum * saleEvent.m_SalePercent / 100.0f);
            Text_Teepeg.text = string.Format("X {0:n0}", saleToken);            
        }
        else
        {
            saleEvent = CommonDataCenter.GetTicketEvent(1);
            if (saleEvent!=null)
            {
                int saleToken = (int)((float)TokenNum * saleEvent.m_SalePercent / 100.0f);
                Text_Teepeg.text = string.Format("X {0:n0}", saleToken);  
            }
            else
            {
                // With no sale event the full playToken count is shown.
                Text_Teepeg.text = string.Format("X {0:n0}", TokenNum);  
            }
        }
    }


    public void SetMissionProgress()
    {
        //미션사이즈가 달라지면 버그생김 주의

        //Required mission and Selected mission are only one.

        Text_MissionComplete.text = Localization.Get("INGAME_EXITGAME_MISSION_COMPLETE");

        Shared.StageMissionProgressList progresslist = MissionDataCenter.GetMissionProgressList();
        System.Collections.Generic.List<Shared.StageMissionUnitProgress> missionList = progresslist.missions;

        // Required missions set the first sprite and the rest set the second, so with several of
        // one kind the last one wins. Any uncleared mission switches the text to not complete.
        for (int i = 0; i < missionList.Count; i++)
        {
            Shared.StageMissionUnitProgress mission = missionList[i];
            if (mission.isEssential)
            {
                if (mission.isClear)
                    Sprite_RequiredMission.spriteName = "bt_02";
                else
                {
                    Sprite_RequiredMission.spriteName = "box_11";
                    Text_MissionComplete.text = Localization.Get("INGAME_EXITGAME_MISSION_NOT_COMPLETE");
                }
            }
            else
            {
                if (mission.isClear)
                    Sprite_SelectedMission.spriteName = "box_10";
                else
                {
                    Sprite_SelectedMission.spriteName = "box_11";
                    Text_MissionComplete.text = Localization.Get("INGAME_EXITGAME_MISSION_NOT_COMPLETE");
                }
            }
        }
    }

    public void OnBtn_Advice()
    {
        // Opens the advice popup and then closes this one through the normal cancel path.
        UIPanel panel = PanelManager.GetPanel("InGame_Popup_Advice");
        if (panel != null)
            panel.GetComponent<InGame_Popup_Advice>().Activate();

        OnBtn_Cancel();
    }

    public void Close()
    {
        // Must be set before the reverse tweens finish, since FinishTweenScale hides the popup
        // only when it is set.
        isExit = true;
        gameObject.GetComponent<TweenScale>().PlayReverse();
        gameObject.GetComponent<TweenAlpha>().PlayReverse();
    }

    public void FinishTweenScale()
    {
        // Called while isExit is false, as at the end of the opening tweens, this does nothing.
        if (isExit)
        {
            gameObject.SetActive(false);
            isExit = false;
        }
    }

    public void OnBtn_Cancel()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        // Clears the shared popup flag before the closing tween starts.
        InGameUIGlobal.onPopup = false;

        Close();
    }

    public void OnBtn_Exit()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        // DontRequireReceiver means a missing handler on callbackObject raises no error.
        callbackObject.SendMessage(callbackFunName, SendMessageOptions.DontRequireReceiver);
        InGameUIGlobal.onPopup = false;

        Close();
    }
    public void OnBtn_Replay()
    {
        InGameUIGlobal.onPopup = false;
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        // Replay shows a transparent loading panel and sets the replay flag before sending the
        // message, then hides the popup at once without the closing tween.
        LoadingPanelManager.ShowTransparent("popupExitGame");
        GameManager.on_replay_loading_panel = true;
        callbackObject.SendMessage(callbackFunName2, SendMessageOptions.DontRequireReceiver);
        gameObject.SetActive(false);
    }
}
