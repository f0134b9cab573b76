/*
 * Shows one achievement entry in a scrolling list and claims its reward.
 * SetCellInfoFromAchievementInfo fills the texts, the progress gauge, the reward icon and the
 * claim-button look, and keeps the entry in targetInfo. OnClick_GetReward then sends a claim for
 * that entry to the progress-mission or game-mission endpoint, chosen by type. The matching
 * response coroutine shows a result popup, records the reward and asks the parent
 * Panel_AchievementList to reload with OnReloadedMission as callback. That callback redraws the
 * list and applies the reward locally or requests updated item lists.
 */
using UnityEngine;
using System.Collections;
using Shared;
using LitJson;
using GARVEDEX;
using BelmeLia;

public class UIWrapContentCell_Achievement : MonoBehaviour {

    #region UIComponents

    public UISprite Sprite_IsCleared;
    public UISprite Sprite_Background;
    public UISprite Sprite_Icon;
    public UISprite Sprite_IconBackground;

    public UILabel Label_Title;
    public UILabel Label_Description;
    public UISlider Slider_Gauge;
    public UILabel Label_ProgressCount;

    public UISprite Sprite_RewardType;
    public UILabel Label_RewardPrice;

    public UIButton Button_GetReward;
    public UILabel Label_GetReward;

    #endregion


    /// <summary>
    /// Holds the Panel_AchievementList and is looked up once in Start, so it must be assigned
    /// before then for the reward responses and OnReloadedMission to reach the list.
    /// </summary>
    public GameObject parent;
    protected AchievementInfo targetInfo; 
    private Panel_AchievementList achivementList;

    /// <summary>
    /// Reward of the last successful claim. A response coroutine stores it just before requesting
    /// the reload, and OnReloadedMission reads it once the reload finishes.
    /// </summary>
    private Shared.eGlobal_ItemType m_RewardedItemType = eGlobal_ItemType.BALL;
    private int m_RewardedItemQty = -1;

    #region Initialization

    void Start ()
    {
        if (parent != null)
        {
            achivementList = parent.GetComponent<Panel_AchievementList>();
        }
    }

    #endregion


    #region SetAchievementCellInfo

    public void SetCellInfoFromAchievementInfo(AchievementInfo info)
    {
        targetInfo = info;

        Label_Title.text = Localization.Get(targetInfo.title);
        Label_Description.text = Localization.Get(targetInfo.description);
        // Float division gives the filled fraction, so 3 of 4 is 0.75. Min keeps it at 1 when
        // progress overshoots, as with 7 of 5.
        Slider_Gauge.value = Mathf.Min(1.0f, targetInfo.progressCount / (float)targetInfo.goalCount);
        // NGUI colour tag: only the progress count is tinted, and [-] restores the label colour
        // before the goal.
        Label_ProgressCount.text = string.Format("[FEF100]{0}[-] / {1}", targetInfo.progressCount.ToString(), targetInfo.goalCount.ToString());

        // The icon comes from casting the raw reward index to the item enum; any value other than
        // ball, gold or cash shows the club icon.
        switch ((eGlobal_ItemType)targetInfo.rewardItemIndex)
        {
            case eGlobal_ItemType.BALL: Sprite_RewardType.spriteName = "ball"; break;
            case eGlobal_ItemType.GOLD: Sprite_RewardType.spriteName = "gold"; break;
            case eGlobal_ItemType.CASH: Sprite_RewardType.spriteName = "trophy"; break;
            default: Sprite_RewardType.spriteName = "icon_club_s"; break;
        }

        Label_RewardPrice.text = targetInfo.rewardItemQty.ToString();
        
        // Only a cleared entry whose reward has not been taken gets an enabled button with a
        // white, shadowed caption. Cleared-and-rewarded entries and uncleared entries both get a
        // disabled button with a plain black caption; they differ only in the background sprite
        // and the cleared marker.
        if ( targetInfo.isCleared )
        {
            Sprite_IsCleared.enabled = true;
            Sprite_Background.spriteName = "box_11";
            Sprite_IconBackground.spriteName = "box_21";

            if ( targetInfo.isRewarded )
            {
                Button_GetReward.isEnabled = false;
                Label_GetReward.color = new Color( 0f, 0f, 0f );                
                Label_GetReward.effectStyle = UILabel.Effect.None;
            }
            else
            {
                Button_GetReward.isEnabled = true;
                Label_GetReward.color = new Color( 1f, 1f, 1f );
                Label_GetReward.effectStyle = UILabel.Effect.Shadow;
            }
        }
        else
        {
            Sprite_IsCleared.enabled = false;
            Sprite_Background.spriteName = "box_10";
            Sprite_IconBackground.spriteName = "box_21";

            Button_GetReward.isEnabled = false;
            Label_GetReward.color = new Color( 0f, 0f, 0f );
            Label_GetReward.effectStyle = UILabel.Effect.None;
        }
        
        Sprite_Icon.spriteName = targetInfo.iconName;
    }

    #endregion

    /// <summary>
    /// Opens the shared reward-detail popup for one item with quantity 1. If this object carries a
    /// UIPanel, the popup is set ten depth steps above it so it draws on top; otherwise its depth
    /// is left unchanged.
    /// </summary>
    private void ShowRewardItemPopup(int item_index)
    {
        UIPanel popup_panel = PanelManager.GetPanel("Popup_RewardDetail");
        if (popup_panel != null)
        {
            UIPanel panel = this.gameObject.GetComponent<UIPanel>();
            if (panel != null)
            {
                popup_panel.depth = panel.depth + 10;
            }

            Popup_RewardDetail popup_reward = popup_panel.GetComponent<Popup_RewardDetail>();
            if (popup_reward != null)
            {
                popup_reward.InitPopup(item_index, 1, false);
                popup_reward.Show();
            }
        }
    }

    /// <summary>
    /// Cash, gold and play tokens are added to the locally stored counts, so 500 gold plus 100
    /// becomes 600, with cash and tokens cast back to short. Item rewards instead ask the server
    /// for the matching item list, other types change nothing, and the top menu is redrawn in every
    /// case.
    /// </summary>
    private void UpdateRewardQty( Shared.eGlobal_ItemType type, int qty )
    {
        switch ( type )
        {
            case eGlobal_ItemType.CASH:
                {
                    short cash = CommonDataCenter.GetCASH();
                    CommonDataCenter.SetCASH( (short)( cash + qty ) );
                }
                break;

            case eGlobal_ItemType.GOLD:
                {
                    int gold = CommonDataCenter.GetGOLD();
                    CommonDataCenter.SetGOLD( gold + qty );
                }
                break;

            case eGlobal_ItemType.PLAY_TOKEN:
                {
                    int teepeg = CommonDataCenter.GetTEEPEG();
                    CommonDataCenter.SetTEEPEG( (short)( teepeg + qty ) );
                }
                break;

            case eGlobal_ItemType.BASE_CLUB:
                {
                    CommonDataCenter.SendPKGetUserBaseClubItemList();
                }
                break;

                case eGlobal_ItemType.BEAUTY:
                {
                    CommonDataCenter.SendPKGetUserBeautyItemList();
                }
                break;

            case eGlobal_ItemType.CLOTHES:
                {
                    CommonDataCenter.SendPKGetUserClothesItemList(null);
                }
                break;

            case eGlobal_ItemType.ENCHANT_STONE:
                {
                    CommonDataCenter.SendPKGetUserEnchantStoneItemList(-1);
                }
                break;

            default: break;
        }
        CommonTopMenuGlobal.UpdateTopMenu();
    }

    /// <summary>
    /// Refreshes the list first, then applies the reward saved by the response coroutine, so it
    /// relies on m_RewardedItemType and m_RewardedItemQty being set before the reload was
    /// requested.
    /// </summary>
    private void OnReloadedMission()
    {
        achivementList.refreshAchievementList();
        UpdateRewardQty( m_RewardedItemType, m_RewardedItemQty );
    }

    /// <summary>
    /// Waits for the game-mission claim reply; a transport error leaves everything untouched. A
    /// server error is reported, and three overflow codes also get an explanatory popup, while
    /// other codes show nothing.
    /// </summary>
    private IEnumerator MDRewardGetResponseFunc( WWW www )
    {
        yield return www;
        if ( www.error == null )
        {
            SC_GameMissionRewardGet packet = JsonMapper.ToPacketObject<SC_GameMissionRewardGet>( www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true );
            if ( packet.error_info.error_code != Shared.eErrorCode.ERR_SUCCEED ) 
            {
                PacketManager.Instance.SendErrorReport( packet.error_info );

                switch (packet.error_info.error_code)
                {
                    case Shared.eErrorCode.ERR_TROPHY_ITEM_COUNT_HAS_EXCEEDED:
                        PopupManager.ViewPopup1(Localization.Get("POPUP1_101"), GetMDRewardAfter, PopupColorType.Blue, false);
                        break;

                    case Shared.eErrorCode.ERR_GOLD_AMOUNT_HAS_EXCEEDED:
                        PopupManager.ViewPopup1(Localization.Get("POPUP1_100"), GetMDRewardAfter, PopupColorType.Blue, false);
                        break;
                    case Shared.eErrorCode.ERR_PLAY_TOKEN_COUNT_OVERFLOW:
                        PopupManager.ViewPopup1(Localization.Get("POPUP1_99"), GetMDRewardAfter, PopupColorType.Blue, false);
                        break;
                }
            }
            else
            {
                if( targetInfo != null )
                {
                    // A base club reward opens the item detail popup; every other type gets a text
                    // popup built from the localized template with the type name and quantity.
                    eGlobal_ItemType rewardItemType = NSUtils.GetItemTypeFromIndex( targetInfo.rewardItemIndex );
                    switch ( rewardItemType )
                    {
                        case eGlobal_ItemType.BASE_CLUB:
                            ShowRewardItemPopup( targetInfo.rewardItemIndex );
                            break;

                        default:
                            string rewardTypeStr = NSUtils.ToStringItemType( rewardItemType );
                            string popupInfoStr = string.Format(Localization.Get("MAIN_ACHIEVEMENT_DESC_REWARD"), rewardTypeStr, targetInfo.rewardItemQty.ToString());
                            PopupManager.ViewPopup1( popupInfoStr, GetMDRewardAfter, PopupColorType.Blue, false );
                            break;
                    }

                    // Saved before the reload so OnReloadedMission can apply the reward once fresh
                    // mission data arrives.
                    m_RewardedItemType = rewardItemType;
                    m_RewardedItemQty = targetInfo.rewardItemQty;

                    // Drops the cached game-mission data, then reloads it with OnReloadedMission
                    // run on completion.
                    achivementList.clearGameMissionInfo();
                    achivementList.refreshGameMissionInfo( OnReloadedMission );

                    LOG_MISSION_MISSION logbody = new LOG_MISSION_MISSION();
                    logbody.Level = CommonDataCenter.GetLevel();
                    logbody.Grade = CommonDataCenter.m_userInfo.GetGrade();
                    logbody.ClearTime = packet.clearTime;
                    // Log mission type code is 1 for daily, 2 for weekly and 3 for anything else.
                    if (targetInfo.type == eMissionType.DAILY)
                        logbody.MissionType = 1;
                    else if (targetInfo.type == eMissionType.WEEKLY)
                        logbody.MissionType = 2;
                    else
                        logbody.MissionType = 3;

                    logbody.TopClear = CommonDataCenter.m_slog_TopClear;
                    logbody.RecentlyStage = CommonDataCenter.m_slog_RecentlyStage;
                    logbody.RStageResult = CommonDataCenter.m_slog_RStageResult;
                    logbody.TotalPlayCnt = CommonDataCenter.m_slog_TotalPlayCnt;
                    logbody.MissionIDX = targetInfo.id;
                    BelmeLiaManager.Instance.SendLog_MISSION_MISSION(logbody);

                    // Forwards the cleared_missions list from the reply to AppManager.
                    AppManager.Instance.ReportClearedAchievements(packet.cleared_missions);
                }
            }
        }
    }

    /// <summary>
    /// Same flow as MDRewardGetResponseFunc, but it parses the progress-mission reply and clears
    /// and reloads the progress-mission data instead.
    /// </summary>
    private IEnumerator MPRewardGetResponseFunc(WWW www)
    {
        yield return www;
        if (www.error == null)
        {
            SC_ProgressMissionRewardGet packet = JsonMapper.ToPacketObject<SC_ProgressMissionRewardGet>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
            if (packet.error_info.error_code != Shared.eErrorCode.ERR_SUCCEED)
            {
                PacketManager.Instance.SendErrorReport(packet.error_info);

                switch (packet.error_info.error_code)
                {
                    case Shared.eErrorCode.ERR_TROPHY_ITEM_COUNT_HAS_EXCEEDED:
                        PopupManager.ViewPopup1(Localization.Get("POPUP1_101"), GetMPRewardAfter, PopupColorType.Blue, false);
                        break;

                    case Shared.eErrorCode.ERR_GOLD_AMOUNT_HAS_EXCEEDED:
                        PopupManager.ViewPopup1(Localization.Get("POPUP1_100"), GetMPRewardAfter, PopupColorType.Blue, false);
                        break;
                    case Shared.eErrorCode.ERR_PLAY_TOKEN_COUNT_OVERFLOW:
                        PopupManager.ViewPopup1(Localization.Get("POPUP1_99"), GetMPRewardAfter, PopupColorType.Blue, false);
                        break;
                }
            }
            else
            {
                if (targetInfo != null)
                {
                    eGlobal_ItemType rewardItemType = NSUtils.GetItemTypeFromIndex(targetInfo.rewardItemIndex);
                    switch (rewardItemType)
                    {
                        case eGlobal_ItemType.BASE_CLUB:
                            ShowRewardItemPopup(targetInfo.rewardItemIndex);
                            break;

                        default:
                            string rewardTypeStr = NSUtils.ToStringItemType(rewardItemType);
                            string popupInfoStr = string.Format(Localization.Get("MAIN_ACHIEVEMENT_DESC_REWARD"), rewardTypeStr, targetInfo.rewardItemQty.ToString());
                            PopupManager.ViewPopup1(popupInfoStr, GetMPRewardAfter, PopupColorType.Blue, false);
                            break;
                    }

                    m_RewardedItemType = rewardItemType;
                    m_RewardedItemQty = targetInfo.rewardItemQty;

                    achivementList.clearProgressMissionInfo();
                    achivementList.refreshProgressMissionInfo( OnReloadedMission );

                    LOG_MISSION_MISSION logbody = new LOG_MISSION_MISSION();
                    logbody.Level = CommonDataCenter.GetLevel();
                    logbody.Grade = CommonDataCenter.m_userInfo.GetGrade();
                    logbody.ClearTime = packet.clearTime;
                    if (targetInfo.type == eMissionType.DAILY)
                        logbody.MissionType = 1;
                    else if (targetInfo.type == eMissionType.WEEKLY)
                        logbody.MissionType = 2;
                    else
                        logbody.MissionType = 3;

                    logbody.TopClear = CommonDataCenter.m_slog_TopClear;
                    logbody.RecentlyStage = CommonDataCenter.m_slog_RecentlyStage;
                    logbody.RStageResult = CommonDataCenter.m_slog_RStageResult;
                    logbody.TotalPlayCnt = CommonDataCenter.m_slog_TotalPlayCnt;
                    logbody.MissionIDX = targetInfo.id;
                    BelmeLiaManager.Instance.SendLog_MISSION_MISSION(logbody);

                    AppManager.Instance.ReportClearedAchievements(packet.cleared_missions);
                }
            }
        }
    }

    /// <summary>
    /// Empty close actions for the result popups, so dismissing a popup triggers nothing further.
    /// </summary>
    private void GetMDRewardAfter()
    {
    }

    private void GetMPRewardAfter()
    {
    }

    #region OnClick
    /// <summary>
    /// Needs targetInfo set by SetCellInfoFromAchievementInfo. PROGRESS entries send only their id
    /// to the progress-mission endpoint, while every other type also sends its type as a byte to
    /// the game-mission endpoint. Each request names the coroutine that parses its reply.
    /// </summary>
    public void OnClick_GetReward()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);

        if ( targetInfo.type != eMissionType.PROGRESS )
        {
            CS_GameMissionRewardGet packet = new CS_GameMissionRewardGet();
            packet.mission_key = targetInfo.id;
            packet.mtype = (byte)targetInfo.type;

            string message = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
            PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "MISSION/GameMissionRewardGet.aspx", message, MDRewardGetResponseFunc, true, false);
        }
        else
        {
            CS_ProgressMissionRewardGet packet = new CS_ProgressMissionRewardGet();
            packet.seqMissionID = targetInfo.id;            

            string message = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
            PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "MISSION/ProgressMissionRewardGet.aspx", message, MPRewardGetResponseFunc, true, false);
        }
    }
    #endregion
}
