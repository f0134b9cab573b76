/*
 * Shows the end-of-match PVP result panel and plays its reveal as a state machine in Update.
 * SetData reads the end-game notification and shared data in CommonDataCenter, fills the
 * leaderboard rows, stats and rank and grade labels, stages the character's result pose and
 * camera, and then starts the PrizeMoney state. Update counts the prize gain down frame by frame,
 * writes the new gold and prize money back to the user data, then steps through grade, ranking and
 * row effects before handing over to resultLevel. OnEnable refreshes texts and hole-count effects
 * each time the panel is shown, and the button handlers toggle the detail record view or close the
 * panel.
 */
using UnityEngine;
using Shared;
using PVPServer;
using static FaceMaker;

public class InGameUI_PVPResult : MonoBehaviour
{
    /// <summary>
    /// Update runs these states in this order; GradeChange is skipped when the grade did not
    /// change, and Nothing stops Update.
    /// </summary>
    public enum eResultProduction
    {
        Nothing,
        PrizeMoney,
        GradeChange,
        RankingChange,
        UserRankChange,
    };

    public UISprite sprite_Title;
    public UISprite sprite_ResultGrade;
    public UILabel text_MyRank;
    public UISprite sprite_MyRank;
    public UISprite sprite_MyGrade;
    public UISprite sprite_MyGradeLevel;
    public UILabel text_PrizeMoney;
    public UILabel text_WholeMoney;

    public GameObject[] holeEffectObjs;
    public GameObject prizeMoneyEffectObj;
    public GameObject wholeMoneyEffectObj;

    /// <summary>
    /// Visible leaderboard rows, filled from a window of the rank list in SetData.
    /// </summary>
    public InGameUI_PVPUserRank[] ranks;
    public InGameUI_ResultLevelProduction resultLevel;

    public GameObject detailRecordObject;
    public UILabel[] text_DetailRecords;

    public UILabel[] labelTexts;

    private eResultProduction state;
    private PlayerRecordStatistics statistics;

    private int myIndex_Prev = -1;
    /// <summary>
    /// Row in ranks that holds this player, or -1 when no shown row matches.
    /// </summary>
    private int myIndex_Deciede = -1;
    private int changeIndex = -1;

    /// <summary>
    /// myPrize starts at the stored prize money and rises during the count-down; calcPrize is the
    /// gain still to show; wantPrize is the final prize money from the server; myGold is the gold
    /// balance applied once counting ends.
    /// </summary>
    private int myPrize;
    private int calcPrize;
    private int wantPrize;
    private int myGold;

    /// <summary>
    /// This match's finishing place, which picks the ceremony animation.
    /// </summary>
    private int myGameRank;
    private int[] rankIndexs = new int[5];
    /// <summary>
    /// prevRank is the leaderboard rank before this match and myRank the one after; RankingChange
    /// shows something only when they differ.
    /// </summary>
    private int prevRank = 1;
    private int myRank = 1;

    /// <summary>
    /// Amount taken off calcPrize per frame; it keeps its last value between frames.
    /// </summary>
    private int changePrize;
    private int[] myGrade;

    /// <summary>
    /// Timer for GradeChange, RankingChange and UserRankChange; exactly 0 marks a state's first
    /// frame, so each transition resets it.
    /// </summary>
    private float deltaTime;

    /// <summary>
    /// Title sprites: index 0 for 3-hole matches, 1 for 9-hole matches, 2 for social matches.
    /// </summary>
    private readonly string[] pvpSpriteNames =
    {
        "score_02",
        "score_03",
        "score_04",
    };

    private readonly Vector3[] rankPositions =
    {
        new Vector3(0, 0, 0),
        new Vector3(0, -40, 0),
        new Vector3(0, -80, 0),
        new Vector3(0, -120, 0),
        new Vector3(0, -160, 0),
    };

    /// <summary>
    /// Language the labels were last filled for; labels are rebuilt only when Localization.language
    /// differs from it.
    /// </summary>
    private string currentLanguage = string.Empty;

    void OnEnable()
    {
        if (Localization.language.CompareTo(currentLanguage) != 0)
        {
            currentLanguage = Localization.language;

            // 레이블 텍스트 설정
            string[] localStrings =
            {
                Localization.Get("SCOREBOARD_TITLE_DETAIL_RECORD"), // 나의 경기 기록
                Localization.Get("SCOREBOARD_BUTTON_NEXT"),         // 다음
                Localization.Get("PVP_RESULT_MY_RANKING"),          // 나의 순위
                Localization.Get("PVP_RESULT_MY_GRADE"),            // 나의 등급
                Localization.Get("PVP_RESULT_PRIZE_MONEY"),         // 상금
                Localization.Get("PVP_RESULT_WHOLE_MONEY"),         // 보유 상금
                Localization.Get("SCOREBOARD_STATBOX_NICESHOT"),    // 나이스샷율
                Localization.Get("SCOREBOARD_STATBOX_PERFECTSHOT"),// 퍼펙트샷율
                Localization.Get("SCOREBOARD_STATBOX_PARSAVE"),     // 파세이브율
                Localization.Get("SCOREBOARD_STATBOX_PAR_BRAKE"),   // 파브레이크율
                Localization.Get("SCOREBOARD_STATBOX_FAIRWAY_HIT"), // 페어웨이 안착율
                Localization.Get("SCOREBOARD_STATBOX_PUTTING_AVERAGE"),// 퍼팅율
                Localization.Get("SCOREBOARD_TITLE_DETAIL_RECORD"),// 나의 경기 기록
            };

            // labelTexts is matched to localStrings by position, so it may hold at most 13 labels.
            for (int i = 0; i < labelTexts.Length; ++i)
            {
                labelTexts[i].text = localStrings[i];
            }
        }

        // All hole effects are hidden first, then at most one is shown: index 2 for social
        // matches, 0 for 3 holes, 1 for 9 holes; other hole counts show none.
        for (int i = 0; i < holeEffectObjs.Length; i++)
            holeEffectObjs[i].SetActive(false);

		if (CommonDataCenter.m_BattleGameType == BattleGameType.SOCIAL)
		{
			holeEffectObjs[2].SetActive(true);
		}
		else
		{
	        switch (CommonDataCenter.m_TotalHoleCount)
	        {
	            case 3:
	                holeEffectObjs[0].SetActive(true);
	                break;
	            case 9:
	                holeEffectObjs[1].SetActive(true);
	                break;
	        }
		}

        // The title stays hidden until the prize count-down ends, and the detail record until its
        // button is pressed.
        sprite_Title.gameObject.SetActive(false);
        detailRecordObject.SetActive(false);
    }

    void Start()
    {
    }

    void Update()
    {
        if (eResultProduction.Nothing == state)
            return;

        switch (this.state)
        {
            case eResultProduction.PrizeMoney:
                {
                    // Counts 10 per frame while at least 10 remain, then 1 per frame; a gain of 25
                    // goes 15, 5, 4, 3, 2, 1, 0 over seven frames while myPrize rises by the same
                    // steps. A gain of 0 or less reaches the end on the first frame.
                    if (calcPrize > 0)
                        changePrize = calcPrize >= 10 ? 10 : 1;

                    calcPrize -= changePrize;

                    if (calcPrize <= 0)
                        calcPrize = 0;

                    myPrize += changePrize;

                    text_PrizeMoney.text = string.Format("+{0:n0}", calcPrize);
                    text_WholeMoney.text = string.Format("{0:n0}", myPrize);

                    if (calcPrize == 0)
                    {
                        wholeMoneyEffectObj.SetActive(true);

                        // The stored prize money is read before it is overwritten, so the grade
                        // check below compares the old value with the counted-up myPrize.
                        int prevPrize = CommonDataCenter.m_userInfo.golfTournament.prizeMoney;
                        // Gold and prize money are written back only here, after the count-down,
                        // using values worked out in SetData.
                        CommonDataCenter.SetGOLD(myGold);
                        CommonDataCenter.m_userInfo.golfTournament.prizeMoney = wantPrize;

                        if (CommonDataCenter.m_BattleGameType == BattleGameType.SOCIAL)
                        {
                        	this.sprite_Title.spriteName = this.pvpSpriteNames[2];
                        	this.holeEffectObjs[2].SetActive(false);
                        }
						else
						{
                        switch (CommonDataCenter.m_TotalHoleCount)
                        {
                            case 3:
                                this.sprite_Title.spriteName = this.pvpSpriteNames[0];
                                this.holeEffectObjs[0].SetActive(false);
                                break;
                            case 9:
                                this.sprite_Title.spriteName = this.pvpSpriteNames[1];
                                this.holeEffectObjs[1].SetActive(false);
                                break;
                        }
                     	}

                        this.sprite_Title.gameObject.SetActive(true);

                        // GradeChange runs only when the grade changed; otherwise the panel goes
                        // straight to RankingChange.
                        bool isChange = NSUtils.CheckChangeGrade(prevPrize, myPrize);
                        if (isChange)
                        {
                            this.state = eResultProduction.GradeChange;
                        }
                        else
                            this.state = eResultProduction.RankingChange;
                    }
                }
                break;

            case eResultProduction.GradeChange:
                // On the state's first frame the icons are refreshed from the new prize money;
                // GetGrade's result holds the icon index first and the level index second.
                if (deltaTime == 0)
                {
                    myGrade = NSUtils.GetGrade(myPrize);
                    sprite_MyGrade.spriteName = CommonDataCenter.gradeIconNames[myGrade[0]];
                    sprite_MyGradeLevel.spriteName = CommonDataCenter.gradeLevelNames[myGrade[1]];
                }

                deltaTime += Time.deltaTime;
                if (deltaTime >= 0.2f)
                {
                    deltaTime = 0;
                    state = eResultProduction.RankingChange;
                }
                break;

            case eResultProduction.RankingChange:
                // An unchanged rank skips the 0.2 second display, and the rank labels keep what
                // SetData set.
                if (prevRank == myRank)
                {
                    deltaTime = 0;
                    state = eResultProduction.UserRankChange;
                }
                else
                {
                    if (deltaTime == 0)
                    {
                        // Ranks 1 to 3 use a sprite indexed by rank minus one; higher ranks are
                        // shown as text.
                        if (myRank > 3)
                        {
                            text_MyRank.gameObject.SetActive(true);
                            sprite_MyRank.gameObject.SetActive(false);
                            text_MyRank.text = myRank.ToString();
                        }
                        else
                        {
                            text_MyRank.gameObject.SetActive(false);
                            sprite_MyRank.gameObject.SetActive(true);
                            sprite_MyRank.spriteName = CommonDataCenter.strSpriteNameRanks[myRank - 1];
                        }
                    }

                    deltaTime += Time.deltaTime;
                    if (deltaTime >= 0.2f)
                    {
                        deltaTime = 0;
                        state = eResultProduction.UserRankChange;
                    }
                }
                break;

            case eResultProduction.UserRankChange:
                if (deltaTime == 0)
                {
                    // The own row's effect starts only if this player is among the shown rows.
                    if (myIndex_Deciede >= 0 && myIndex_Deciede < ranks.Length)
                        ranks[myIndex_Deciede].ProductionStart(0.2f);
                }

                deltaTime += Time.deltaTime;
                if (deltaTime >= 1.0f)
                {
                    deltaTime = 0;
                    // After one second, control passes to resultLevel and this panel's reveal
                    // ends.
                    resultLevel.ProductionStart();
                    state = eResultProduction.Nothing;
                }
                break;
        }
    }

    /// <summary>
    /// Needs the end-game notification already stored in CommonDataCenter; with none it returns and
    /// the panel stays idle.
    /// </summary>
    public void SetData()
    {
        SC_EndGameNotiAll endGameNoti = CommonDataCenter.m_PVPEndGame;

        if (null == endGameNoti)
            return;

        for (int j = 0; j < endGameNoti.m_ListGameResults.Count; j++)
        {
            if (j >= endGameNoti.m_ListGameResults.Count)
                break;

            UserGameResult result = endGameNoti.m_ListGameResults[j];
            if (result == null)
                continue;

            // The own entry is found by nickname; its finishing place sets the result sprite and
            // later the ceremony.
            if (CommonDataCenter.m_Main.user_info.gameNick.Equals(result.m_UserNick))
            {
            	this.sprite_ResultGrade.spriteName = CommonDataCenter.strSpriteNameRanks[result.m_Rank - 1];
                myGameRank = result.m_Rank;
            }
        }

        statistics = null;
        for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
        {
            PVPUserInfoUI_Item result = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
            if (result == null)
                continue;

            bool isMe = CommonDataCenter.m_Main.user_info.gameNick.Equals(result.userNickname);
            if (isMe)
            {
                statistics = result.statistics_handler.GetStatistics();

                // The experience gained is the result's exp minus the currently stored EXP.
                resultLevel.SetData(CommonDataCenter.m_PVPEndGame.m_PrevRank.nickName, result.exp - CommonDataCenter.GetEXP());
                break;
            }
        }

        int myPrevIndex = 0;
        // Counts rows ranked better than the previous rank until it finds this player's previous
        // entry. Starting at 0 gives a 0-based index, so three better rows give 3.
        for (int j = 0; j < endGameNoti.m_RankList.Count; j++)
        {
            Global_RankData rankData = endGameNoti.m_RankList[j];
            if (rankData == null)
                continue;

            if (rankData.nickName == endGameNoti.m_PrevRank.nickName)
            {
                break;
            }
            else
            {
                if (rankData.rank < endGameNoti.m_PrevRank.rank)
                    myPrevIndex++;
                else break;
            }
        }

        int myIndex = -1;
        // Picks the first leaderboard row to show. If the previous index is under 4 and at least
        // three rows follow it, the window starts there; otherwise it starts four rows earlier,
        // clamped to 0. Index 2 in a list of 10 starts at 2, index 7 starts at 3, and index 2 in a
        // list of 5 gives -2 and starts at 0.
        if (myPrevIndex < 4 && endGameNoti.m_RankList.Count > myPrevIndex + 3)
        {
            myIndex = myPrevIndex;
        }
        else
        {
            myIndex = myPrevIndex - 4;
        }

        if (myIndex <= -1)
            myIndex = 0;

        // The previous rank is the fallback when this player is not in the list.
        myRank = endGameNoti.m_PrevRank.rank;
        for (int j = 0; j < endGameNoti.m_RankList.Count; j++)
        {
            Global_RankData rankData = endGameNoti.m_RankList[j];
            if (rankData != null && CommonDataCenter.m_userInfo.gameNick.Equals(rankData.nickName))
            {
                myRank = rankData.rank;
                break;
            }
        }

        // Fills rows until ranks or the list runs out; a match inside the window also sets myRank
        // and records which row is this player's.
        for (int j = 0; j < ranks.Length; j++)
        {
            if (myIndex + j >= endGameNoti.m_RankList.Count)
                break;

            Global_RankData rankData = endGameNoti.m_RankList[myIndex + j];

            bool isMe = CommonDataCenter.m_userInfo.gameNick.Equals(rankData.nickName);

            if (isMe)
            {
                myRank = rankData.rank;
                myIndex_Deciede = j;
            }

            ranks[j].SetData(rankData.rank, rankData.rankValue, rankData.countryCd, rankData.nickName, isMe);
        }

        prevRank = endGameNoti.m_PrevRank.rank;

        // A previous rank of 0 or below means there was none, and a dash is shown.
        if (prevRank <= 0)
        {
            text_MyRank.gameObject.SetActive(true);
            sprite_MyRank.gameObject.SetActive(false);
            text_MyRank.text = "-";
        }
        else if (prevRank > 3)
        {
            text_MyRank.gameObject.SetActive(true);
            sprite_MyRank.gameObject.SetActive(false);
            text_MyRank.text = prevRank.ToString();
        }
        else
        {
            text_MyRank.gameObject.SetActive(false);
            sprite_MyRank.gameObject.SetActive(true);
            sprite_MyRank.spriteName = CommonDataCenter.strSpriteNameRanks[prevRank - 1];
        }

        // The count-down runs from the stored prize money to the server's value; a stored 1,200
        // and a new 1,450 give a gain of 250, and gold rises by 250 when counting ends.
        GolfTournament tournament = CommonDataCenter.m_userInfo.golfTournament;
        myPrize = tournament.prizeMoney;
        wantPrize = endGameNoti.m_PrizeMoney;

        // The grade icons start at the old prize money; GradeChange updates them after counting if
        // the grade changed.
        myGrade = NSUtils.GetGrade(myPrize);
        sprite_MyGrade.spriteName = CommonDataCenter.gradeIconNames[myGrade[0]];
        sprite_MyGradeLevel.spriteName = CommonDataCenter.gradeLevelNames[myGrade[1]];

        calcPrize = wantPrize - myPrize;
        myGold = CommonDataCenter.GetGOLD() + calcPrize;

        text_PrizeMoney.text = string.Format("+{0:n0}", calcPrize);
        text_WholeMoney.text = string.Format("{0:n0}", myPrize);

        if (statistics != null)
        {
            // Counts are drawn in yellow, totals and ratios in white, using NGUI color tags; the
            // putting line shows the average with two decimals.
            text_DetailRecords[0].text = string.Format("[ffff00]{0}[FFFFFF]/{1}({2}%)", statistics.niceshot_cnt, statistics.shot_cnt, statistics.NiceShotRatio());
            text_DetailRecords[1].text = string.Format("[ffff00]{0}[FFFFFF]/{1}({2}%)", statistics.perfectshot_cnt, statistics.shot_cnt, statistics.PerfectShotRatio());
            text_DetailRecords[2].text = string.Format("[ffff00]{0}[FFFFFF]/{1}({2}%)", statistics.parsave_cnt, statistics.hole_cnt, statistics.ParSaveRatio());
            text_DetailRecords[3].text = string.Format("[ffff00]{0}[FFFFFF]/{1}({2}%)", statistics.parbreak_cnt, statistics.hole_cnt, statistics.ParBreakRatio());
            text_DetailRecords[4].text = string.Format("[ffff00]{0}[FFFFFF]/{1}({2}%)", statistics.fairway_hit_cnt, statistics.fairway_try_cnt, statistics.FairwayHitRatio());
            text_DetailRecords[5].text = string.Format("[ffff00]{0:F2}", statistics.AvgPuttCnt());
        }

        UIPanel panel = PanelManager.GetPanel("InGame_Black");

        Panel_Black panelBlack = panel.GetComponent<Panel_Black>();
        panelBlack.FadeInAndOut();

        // 숏 예측 선 OFF
        GameManager.instance.ShotPredictor.Deactivate(false);

        // The character is put back at the hole start, raised by the height correction for its
        // body type, and turned to the current angle converted from radians to degrees.
        Vector3 vecPosition = GameManager.hole_start_pos;
        vecPosition.y += GameManager.CorrectionValueDict[GameManager.mainChar.body_index].fHeight;
        GameManager.character.transform.position = vecPosition;
        GameManager.character.transform.localEulerAngles = -Vector3.up * GameManager.current_angle * (180 / Mathf.PI);
        GameManager.character.PlayAnimation(eAnimation.CHARACTER_CREATE_IDLE_1, false);

        //클럽 비활성화
        GameManager.mainChar.DeactiveTool();

        CameraManager.StaticSendMessage(eCameraMessage.Transit_Character_Result_View);
        // Places 1 and 2 play the first ceremony with a smile, and 3 and 4 the second and third
        // with an angry face; any other place keeps the idle pose.
        switch (myGameRank)
        {
            case 1:
            case 2:
                GameManager.character.PlayAnimation(eAnimation.CEREMONY_RESULT_1, false);
                GameManager.character.face.face_type = Face.SMILE;
                break;
            case 3:
                GameManager.character.PlayAnimation(eAnimation.CEREMONY_RESULT_2, false);
                GameManager.character.face.face_type = Face.ANGRY;
                break;
            case 4:
                GameManager.character.PlayAnimation(eAnimation.CEREMONY_RESULT_3, false);
                GameManager.character.face.face_type = Face.ANGRY;
                break;
        }

        prizeMoneyEffectObj.SetActive(true);

        // Update starts the reveal from the next frame.
        this.state = eResultProduction.PrizeMoney;
    }

    /// <summary>
    /// Opens the detail record and turns off the own row's highlight while it is open;
    /// OnClick_RecordClose turns it back on.
    /// </summary>
    public void OnClick_MyRecord()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        detailRecordObject.SetActive(true);
        // myIndex_Deciede is -1 when this player is not among the shown rows, and then no row
        // changes.
        if (myIndex_Deciede >= 0 && myIndex_Deciede < ranks.Length)
            ranks[myIndex_Deciede].SetMyRankingEffect(false);
    }

    /// <summary>
    /// Applies the experience through resultLevel and closes the panel; the next OnEnable resets
    /// the hole effects and title.
    /// </summary>
    public void OnClick_OK()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        resultLevel.CalcExp();
        gameObject.SetActive(false);
    }

    public void OnClick_RecordClose()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        detailRecordObject.SetActive(false);
        if (myIndex_Deciede >= 0 && myIndex_Deciede < ranks.Length)
            ranks[myIndex_Deciede].SetMyRankingEffect(true);
    }
}
