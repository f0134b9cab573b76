/*
 * Plays the end-of-tour result screen. SetData totals each player's shots and points over the
 * holes played, ranks them and fills up to five leaderboard rows around the player. It also
 * prepares the prize and grade displays, poses the character and then sets state to PrizeMoney.
 * From there Update steps a state machine once per frame: the prize counts into the running total,
 * an optional grade-up effect plays, the rank refreshes, the player's row animates, and finally
 * the level result production starts. deltaTime is the shared timer of the timed stages; each
 * treats 0 as its first frame, and it is reset to 0 whenever one of them hands over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Shared;
using GARVEDEX;

public class InGameUI_TourResult : MonoBehaviour {
    public UISprite sprite_Title;

    public UISprite sprite_ResultGrade;
    public UILabel text_MyRank;
    public UISprite sprite_MyRank;
    public UISprite sprite_MyGrade;
    public UISprite sprite_MyGradeLevel;
    public UILabel text_PrizeMoney;
    public UILabel text_WholeMoney;
    /// <summary>
    /// OnEnable and Update also use index 2 for social games and index 3 for one-hole games, so the
    /// array needs four entries.
    /// </summary>
    public GameObject[] holeEffectObjs; // 0 : 3홀이펙트, 1 : 9홀 이펙트
    public GameObject prizeMoneyEffectObj;
    public GameObject wholeMoneyEffectObj;
    public InGameUI_TourUserRank[] ranks;
    public InGameUI_ResultLevelProduction resultLevel;

    public UnityEngine.GameObject Obj_GradeUp;
    public UILabel label_GradeUp;
    public UISprite Sprite_GradeUp_Medal;
    public UISprite Sprite_GradeUp_MedalLevel;
    public UnityEngine.GameObject Obj_GradeUp_EF;

    public UnityEngine.GameObject detailRecordObject;
    public UILabel[] text_DetailRecords;
    // 로컬라이징 기본처리
    public UILabel[] labelTexts;

    /// <summary>
    /// Stages of the result animation run by Update in the order PrizeMoney, GradeChange (only when
    /// the grade changed), RankingChange, UserRankChange; Nothing means idle.
    /// </summary>
    public enum eResultProduction : int
    {
        Nothing,
        PrizeMoney,
        GradeChange,
        RankingChange,
        UserRankChange
    };

    private eResultProduction state = eResultProduction.Nothing;
    private Shared.PlayerRecordStatistics statistics = null;

    // [Ranking]
    private int myIndex_Prev = -1; // user_rank 출력 배열에서 이전 내 순위 인덱스
    /// <summary>
    /// Is -1 until SetData finds the player among the displayed rows; every use checks the range
    /// first.
    /// </summary>
    private int myIndex_Deciede = -1; // 최종 결정된 내 순위 인덱스
    private int changeIndex = -1; // user_rank 출력 배열에서의 역동적 순위변경 인덱스 
    private int[] rankIndexs = new int[5];

    /// <summary>
    /// currentRank is the player's rank from prize_rank and myRank is the rank in the displayed
    /// leaderboard; RankingChange only redraws the rank when the two differ.
    /// </summary>
    private int currentRank = 1;
    private int myRank = 1;

    private readonly int DISPLAY_RANK_NUM = 5; // 표시되는 랭킹 개수

    // [Prize money]
    private int getPrize;
    /// <summary>
    /// beforePrize starts at the total before this game and climbs as getPrize counts down to 0;
    /// changePrize is the step applied per frame, and afterPrize is the final total.
    /// </summary>
    private int beforePrize;
    private int afterPrize;
    private int changePrize;
    /// <summary>
    /// Title sprites picked by mode: 0 for three holes, 1 for nine, 2 for social games and 3 for
    /// one hole.
    /// </summary>
    private readonly string[] pvpSpriteNames = { "score_02", "score_03", "score_04", "score_07" };

    // [Grade]
    private int[] before_Grade;
    /// <summary>
    /// Grade pair from NSUtils.GetGrade: element 0 indexes gradeIconNames and element 1 indexes
    /// gradeLevelNames.
    /// </summary>
    private int[] myGrade;

    private float deltaTime;

    private readonly Vector3[] rankPositions = { new Vector3(0, 0, 0), new Vector3(0, -40, 0), new Vector3(0, -80, 0), new Vector3(0, -120, 0), new Vector3(0, -160, 0) };

    /// <summary>
    /// 1-based place of the player among the users sorted in SetData; it picks the ceremony
    /// animation.
    /// </summary>
    private int myGameRank;

    
    /// <summary>
    /// Labels are relocalized only when the language differs from the one last applied here.
    /// </summary>
    private string currentLanguage = string.Empty; // 로컬라이징 체크

    void OnEnable()
    {
        // 로컬라이징 기본처리
        if (Localization.language.CompareTo(currentLanguage) != 0)
        {
            currentLanguage = Localization.language;

            // 라벨 텍스트 셋팅(Localization)
            string[] labelStrings = new string[] {                
                Localization.Get("SCOREBOARD_TITLE_DETAIL_RECORD"),
                Localization.Get("SCOREBOARD_BUTTON_NEXT"),  
                Localization.Get("PVP_TITLE_BUTTON_TOUR_GAME_REAL") + Localization.Get("PVP_RANKING_TITLE"),
                Localization.Get("PVP_RESULT_MY_GRADE"), 
                Localization.Get("PVP_RESULT_PRIZE_MONEY"), 
                Localization.Get("PVP_RESULT_WHOLE_MONEY"), 
                Localization.Get("SCOREBOARD_STATBOX_NICESHOT"), 
                Localization.Get("SCOREBOARD_STATBOX_PERFECTSHOT"),
                Localization.Get("SCOREBOARD_STATBOX_PARSAVE"), 
                Localization.Get("SCOREBOARD_STATBOX_PAR_BRAKE"), 
                Localization.Get("SCOREBOARD_STATBOX_FAIRWAY_HIT"),
                Localization.Get("SCOREBOARD_STATBOX_PUTTING_AVERAGE"),
                Localization.Get("SCOREBOARD_TITLE_DETAIL_RECORD"),
            };

            for (int i = 0; i < labelTexts.Length; i++)
            {
                labelTexts[i].text = labelStrings[i];
            }
        }

        // -- 홀 이펙트 초기화
        for (int i = 0; i < holeEffectObjs.Length; i++)
        {
            holeEffectObjs[i].SetActive(false);
        }
        // At most one hole effect is turned on. Social games take priority over the hole count,
        // and hole counts other than 1, 3 and 9 leave every effect off.
        if (CommonDataCenter.m_BattleGameType == BattleGameType.SOCIAL)
            holeEffectObjs[2].SetActive(true);
        else if (CommonDataCenter.Provider.TotalHoleCount == 3)
            holeEffectObjs[0].SetActive(true);
        else if (CommonDataCenter.Provider.TotalHoleCount == 9)
            holeEffectObjs[1].SetActive(true);
        else if (CommonDataCenter.Provider.TotalHoleCount == 1)
            holeEffectObjs[3].SetActive(true);

        // The title and the detail record panel start hidden; the title is shown when the prize
        // count-up ends.
        sprite_Title.gameObject.SetActive(false);
        detailRecordObject.SetActive(false);
    }

    // Use this for initialization
    void Start() {
    
    }

    // Update is called once per frame
    void Update()
    {
        if (state == eResultProduction.Nothing) return;
        switch (state)
        {            
            case eResultProduction.PrizeMoney:
            #region changePrize 설정
            // While getPrize is positive the step never exceeds it, so the count lands on 0.
            // Example: 123 goes to 73, 23, 13, 3, 2, 1 and then 0 over seven frames, and
            // beforePrize rises by the same total.
            if (getPrize > 0)
            {
                if (getPrize >= 50) changePrize = 50;
                else if (getPrize >= 10) changePrize = 10;
                else if (getPrize >= 1) changePrize = 1;
            }
            #endregion
            getPrize -= changePrize;
            if (getPrize <= 0) getPrize = 0;
            beforePrize += changePrize;

            text_PrizeMoney.text = string.Format("+{0:n0}", getPrize);
            text_WholeMoney.text = string.Format("{0:n0}", beforePrize);

            if (getPrize == 0)
            {
                wholeMoneyEffectObj.SetActive(true);
                // The stored tournament prize is updated only once the count-up finishes, and the
                // previous stored value is kept to test for a grade change.
                int oldGold = CommonDataCenter.m_userInfo.golfTournament.prizeMoney;
                CommonDataCenter.m_userInfo.golfTournament.prizeMoney = afterPrize;

                // The title sprite and the hole effect to hide follow the same mode order as
                // OnEnable.
                if (CommonDataCenter.m_BattleGameType == BattleGameType.SOCIAL)
                {
                    sprite_Title.spriteName = pvpSpriteNames[2];
                    holeEffectObjs[2].SetActive(false);
                }
                else if (CommonDataCenter.Provider.TotalHoleCount == 3)
                {
                    sprite_Title.spriteName = pvpSpriteNames[0];
                    holeEffectObjs[0].SetActive(false);
                }
                else if (CommonDataCenter.Provider.TotalHoleCount == 9)
                {
                    sprite_Title.spriteName = pvpSpriteNames[1];
                    holeEffectObjs[1].SetActive(false);
                }
                else if (CommonDataCenter.Provider.TotalHoleCount == 1)
                {
                    sprite_Title.spriteName = pvpSpriteNames[3];
                    holeEffectObjs[3].SetActive(false);
                }
                sprite_Title.gameObject.SetActive(true);

                // A grade change inserts the GradeChange stage; otherwise the sequence goes
                // straight to the rank update.
                bool isChangeGrade = NSUtils.CheckChangeGrade(oldGold, afterPrize);
                if (isChangeGrade)
                    state = eResultProduction.GradeChange;
                else
                    state = eResultProduction.RankingChange;
            }
            break;

            case eResultProduction.GradeChange:
            {
                if (deltaTime == 0.0f)
                {
                    // By this point beforePrize has finished counting up, so the grade read here
                    // is the one after this game's prize.
                    myGrade = NSUtils.GetGrade(beforePrize);
                    sprite_MyGrade.spriteName = CommonDataCenter.gradeIconNames[myGrade[0]];
                    sprite_MyGradeLevel.spriteName = CommonDataCenter.gradeLevelNames[myGrade[1]];

                    Obj_GradeUp.SetActive(true);
                    // Started once on the first frame of this state; after 3 s it moves the state
                    // to RankingChange and resets deltaTime.
                    StartCoroutine("InactiveGradeUpObject");

                    Shared.GradeRangeItem gradeRangeItem = Shared.BattleGradeRange.GetGradeByPrizeMoney(beforePrize);
                    label_GradeUp.text = string.Format(Localization.Get("INGAME_GRADE_UP_MESSAGE"), Localization.Get(gradeRangeItem.gradeName), gradeRangeItem.gradeLevel);

                    Manager_EventNotify.Instance.Check_Event(eEventNoti_Type.Gradeup, null);
                    if (resultLevel.is_LevelUP() == false)
                        Manager_EventNotify.Instance.Show_Noti();                   
                }
                // This state never leaves by itself. The timer shows the effect after 0.2 s and
                // sets the medal sprites from 1.7 s on, repeating every frame; the coroutine ends
                // the state at 3 s.
                deltaTime += UnityEngine.Time.deltaTime;

                if (deltaTime >= 1.7f)
                {
                    Sprite_GradeUp_Medal.spriteName = CommonDataCenter.gradeIconNames[myGrade[0]];
                    Sprite_GradeUp_MedalLevel.spriteName = CommonDataCenter.gradeLevelNames[myGrade[1]];
                }                
                else if (deltaTime >= 0.2f)
                {
                    Obj_GradeUp_EF.gameObject.SetActive(true);
                }

            }
            break;

            case eResultProduction.RankingChange:
            {
                // When the rank did not change there is nothing to redraw, so the next frame goes
                // straight to the row animation.
                if (currentRank == myRank)
                {
                    deltaTime = 0.0f;
                    state = eResultProduction.UserRankChange;
                    return;
                }

                if (deltaTime == 0.0f)
                {
                    // Ranks 1 to 3 use a medal sprite from strSpriteNameRanks, and higher ranks
                    // fall back to text; for example, myRank 12 shows "12th".
                    if (myRank > 3)
                    {
                        text_MyRank.gameObject.SetActive(true);
                        sprite_MyRank.gameObject.SetActive(false);
                        text_MyRank.text = string.Format("{0:N0}th", myRank);
                    }
                    else
                    {
                        text_MyRank.gameObject.SetActive(false);
                        sprite_MyRank.gameObject.SetActive(true);
                        sprite_MyRank.spriteName = CommonDataCenter.strSpriteNameRanks[myRank - 1];

                    }
                }


                deltaTime += UnityEngine.Time.deltaTime;
                if (deltaTime >= 0.2f)
                {
                    deltaTime = 0.0f;
                    state = eResultProduction.UserRankChange;
                }
            }
            break;

            case eResultProduction.UserRankChange:
            {
                // The player's row animation starts once. If the player has no displayed row, this
                // state only waits out its second.
                if (deltaTime == 0.0f)
                {
                    if (myIndex_Deciede >= 0 && myIndex_Deciede < ranks.Length)
                    {
                        ranks[myIndex_Deciede].ProductionStart(0.2f);
                    }
                }
                
                deltaTime += UnityEngine.Time.deltaTime;
                // After one second the level production takes over and the sequence goes idle.
                if (deltaTime >= 1.0f)
                {
                    deltaTime = 0.0f;

                    resultLevel.ProductionStart();

                    state = eResultProduction.Nothing;                    
                }
            }
            break;
        }        
    }
    
    /// <summary>
    /// PVP 결과 데이터 세팅
    /// </summary>
    public void SetData()
    {
        // If either the shot result or the new rank list is missing, the method returns at once
        // and nothing is set up.
        GARVEDEX.SC_ShotResult shotResult = GameManager.GetShotResult();
        List<Shared.Global_TourRankData> newTRDatasList = CommonDataCenter.m_TourModeData.newTRDatasList;
        if (newTRDatasList == null || shotResult == null)
            return;

        GARVEDEX.SC_TourShotResult score_data = shotResult as GARVEDEX.SC_TourShotResult;
        Global_TourRankData myPVPInfo = null;

        // 개인 스코어 합산 하기
        List<RoomUserInfo> usersInfo = new List<RoomUserInfo>();
        // Per-hole score and shot lists are rebuilt from scratch on every call.
        for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
        {
            PVPUserInfoUI_Item playerUIInfo = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
            playerUIInfo.score.Clear();
            playerUIInfo.count.Clear();
        }
        // Each entry of m_BotDataList holds one hole's users, and holes 0 through maplist_idx are
        // summed.
        for (int i = 0; i < CommonDataCenter.m_BotDataList.Count; i++)
        {
            // 현재까지 게임한 홀 수 까지만 계산해서 보여줌
            if (i > CommonDataCenter.m_TourModeData.maplist_idx) break;

            List<RoomUserInfo> the_userInfoList = CommonDataCenter.m_BotDataList[i];
            // The first hole creates the usersInfo entries. Later holes are matched to them by
            // position j, so every hole's list must keep the same user order.
            if (usersInfo.Count == 0)
            {
                for (int j = 0; j < the_userInfoList.Count; ++j)
                {
                    RoomUserInfo data = the_userInfoList[j];
                    RoomUserInfo new_data = data.Clone() as RoomUserInfo;

                    PVPUserInfoUI_Item playerUIInfo = GetPVPUserInfoByNickName(new_data.nick);
                    // The player's totals and per-hole entries come from the shot result's score
                    // list rather than from the hole data.
                    if (new_data.self)
                    {
                        new_data.sumshotcount = 0;
                        new_data.sumscore = 0;

                        for (int k = 0; k < score_data.globalScore.scores.Count; k++)
                        {
                            Global_TourScore score = score_data.globalScore.scores[k];
                            playerUIInfo.count.Add(score.shotCount);
                            playerUIInfo.score.Add(score.point);

                            new_data.sumshotcount += score.shotCount;
                            new_data.sumscore += score.point;
                        }
                    }
                    else
                    {
                        playerUIInfo.count.Add(new_data.sumshotcount);
                        playerUIInfo.score.Add(new_data.sumscore);
                    }

                    usersInfo.Add(new_data);
                }
            }
            else
            {
                for (int j = 0; j < the_userInfoList.Count; ++j)
                {
                    RoomUserInfo roomUserInfo = usersInfo[j];
                    RoomUserInfo data = the_userInfoList[j];

                    // Only bots add hole by hole; the player's totals were already filled in from
                    // the full score list on the first pass.
                    if (roomUserInfo.bot)
                    {
                        PVPUserInfoUI_Item playerUIInfo = GetPVPUserInfoByNickName(roomUserInfo.nick);
                        playerUIInfo.count.Add(data.sumshotcount);
                        playerUIInfo.score.Add(data.sumscore);

                        roomUserInfo.sumshotcount += data.sumshotcount;
                        roomUserInfo.sumscore += data.sumscore;
                    }

                }
            }
        }

        // Fewer shots rank first, and ties go to the higher score. Example: A (70 shots, 500), B
        // (70, 800) and C (68, 100) sort as C, B, A.
        usersInfo.Sort((RoomUserInfo info1, RoomUserInfo info2) =>
        {
            if (info2.sumshotcount.CompareTo(info1.sumshotcount) == 0)
                return info2.sumscore.CompareTo(info1.sumscore);
            else
                return info1.sumshotcount.CompareTo(info2.sumshotcount);
        });

        for (int j = 0; j < usersInfo.Count; ++j)
        {
            RoomUserInfo roomUserInfo = usersInfo[j];
            if (roomUserInfo != null)
            {
                // j is 0-based, so the rank sprite index equals j and myGameRank is j + 1.
                if (CommonDataCenter.m_Main.user_info.gameNick.Equals(roomUserInfo.nick))
                {
                    sprite_ResultGrade.spriteName = CommonDataCenter.strSpriteNameRanks[j];
                    myGameRank = j + 1;
                }
            }
        }

        statistics = null;
        for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
        {
            PVPUserInfoUI_Item userInfo = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
            if (userInfo != null)
            {
                bool isMe = CommonDataCenter.m_Main.user_info.gameNick.Equals(userInfo.userNickname);
                if (isMe)
                {
                    // Only the player's statistics feed the detail record panel; statistics stays
                    // null if no entry matches.
                    statistics = userInfo.statistics_handler.GetStatistics();
                    resultLevel.SetData(userInfo.userNickname, CommonDataCenter.m_TourModeData.acquiredExp);
                    break;
                }
            }
        }

        List<Global_TourRankData> disPlayUserRanks = new List<Global_TourRankData>();
        // With fewer entries than DISPLAY_RANK_NUM all of them are shown; otherwise a window of
        // five rows is cut around the player.
        if (CommonDataCenter.m_TourModeData.newTRDatasList.Count < DISPLAY_RANK_NUM)
        {
            disPlayUserRanks.AddRange(CommonDataCenter.m_TourModeData.newTRDatasList);
        }
        else
        {
            int showStart_Index = 0;
            for (int i = 0; i < CommonDataCenter.m_TourModeData.newTRDatasList.Count; i++)
            {
                Global_TourRankData tr_Data = CommonDataCenter.m_TourModeData.newTRDatasList[i];
                bool isMe = CommonDataCenter.m_userInfo.gameNick.Equals(tr_Data.nick_name);
                if (isMe)
                {
                    // The player sits second in the window when possible. Example with 20 entries:
                    // index 7 shows rows 6 to 10, index 17 shows rows 15 to 19, and index 0 shows
                    // rows 0 to 4.
                    if (i == 0) showStart_Index = 0;
                    else if (i >= CommonDataCenter.m_TourModeData.newTRDatasList.Count - DISPLAY_RANK_NUM) showStart_Index = CommonDataCenter.m_TourModeData.newTRDatasList.Count - DISPLAY_RANK_NUM;
                    else showStart_Index = i - 1;
                }
            }

            // If the player is not in the list, showStart_Index stays 0 and the first five
            // entries are shown.
            for (int i = showStart_Index; i < showStart_Index + DISPLAY_RANK_NUM; i++)
            {
                if (i >= CommonDataCenter.m_TourModeData.newTRDatasList.Count)
                {
                    break;
                }

                Global_TourRankData tr_Data = CommonDataCenter.m_TourModeData.newTRDatasList[i];
                disPlayUserRanks.Add(tr_Data);
            }
        }

        // ranks needs at least DISPLAY_RANK_NUM rows; unused rows are hidden.
        for (int i = 0; i < DISPLAY_RANK_NUM; i++)
        {
            if (i >= disPlayUserRanks.Count)
            {
                ranks[i].gameObject.SetActive(false);
            }
            else
            {
                Global_TourRankData tr_Data = disPlayUserRanks[i];
                bool isMe = CommonDataCenter.m_userInfo.gameNick.Equals(tr_Data.nick_name);
                if (isMe)
                {
                    myPVPInfo = tr_Data;
                    myRank = tr_Data.rank;
                    myIndex_Deciede = i;
                }

                ranks[i].gameObject.SetActive(true);
                ranks[i].SetData(tr_Data.rank, tr_Data.country_code, tr_Data.nick_name, tr_Data.rank_score, isMe);
            }
        }

        // Without a displayed row for the player, SetData stops before the prize values, the
        // staging and the state change, so no animation starts.
        if (myPVPInfo == null)
        {
            return;
        }

        currentRank = myPVPInfo.prize_rank.rank;
        // A rank of 0 or less shows a dash.
        if (currentRank <= 0)
        {
            text_MyRank.gameObject.SetActive(true);
            sprite_MyRank.gameObject.SetActive(false);
            text_MyRank.text = "-";
        }
        else if (currentRank > 3)
        {
            text_MyRank.gameObject.SetActive(true);
            sprite_MyRank.gameObject.SetActive(false);
            text_MyRank.text = currentRank.ToString();
        }
        else
        {
            text_MyRank.gameObject.SetActive(false);
            sprite_MyRank.gameObject.SetActive(true);
            sprite_MyRank.spriteName = CommonDataCenter.strSpriteNameRanks[currentRank - 1];
        }

        // Example: rankValue 12000 with acquiredGold 3000 starts the total at 9000 and counts
        // +3000 into it.
        beforePrize = myPVPInfo.prize_rank.rankValue - CommonDataCenter.m_TourModeData.acquiredGold;
        afterPrize = myPVPInfo.prize_rank.rankValue;

        // The grade panel and the grade-up medal both start at the grade before this game's prize.
        myGrade = NSUtils.GetGrade(beforePrize);
        sprite_MyGrade.spriteName = CommonDataCenter.gradeIconNames[myGrade[0]];
        sprite_MyGradeLevel.spriteName = CommonDataCenter.gradeLevelNames[myGrade[1]];

        Sprite_GradeUp_Medal.spriteName = CommonDataCenter.gradeIconNames[myGrade[0]];
        Sprite_GradeUp_MedalLevel.spriteName = CommonDataCenter.gradeLevelNames[myGrade[1]];

        getPrize = CommonDataCenter.m_TourModeData.acquiredGold;

        text_PrizeMoney.text = string.Format("+{0:n0}", getPrize);
        text_WholeMoney.text = string.Format("{0:n0}", beforePrize);

        if (statistics != null)
        {
            // NGUI color tags show the count in yellow and the rest in white. The entries are, in
            // order: nice shot, perfect shot, par save, par break, fairway hit and average putts.
            text_DetailRecords[0].text = string.Format("[ffff00]{0}[FFFFFF]/{1}({2}%)", statistics.niceshot_cnt, statistics.shot_cnt, statistics.NiceShotRatio());
            text_DetailRecords[1].text = string.Format("[ffff00]{0}[FFFFFF]/{1}({2}%)", statistics.perfectshot_cnt, statistics.shot_cnt, statistics.PerfectShotRatio());
            text_DetailRecords[2].text = string.Format("[ffff00]{0}[FFFFFF]/{1}({2}%)", statistics.parsave_cnt, statistics.hole_cnt, statistics.ParSaveRatio());
            text_DetailRecords[3].text = string.Format("[ffff00]{0}[FFFFFF]/{1}({2}%)", statistics.parbreak_cnt, statistics.hole_cnt, statistics.ParBreakRatio());
            text_DetailRecords[4].text = string.Format("[ffff00]{0}[FFFFFF]/{1}({2}%)", statistics.fairway_hit_cnt, statistics.fairway_try_cnt, statistics.FairwayHitRatio());
            text_DetailRecords[5].text = string.Format("[ffff00]{0:F2}", statistics.AvgPuttCnt());
        }


        // [연출]
        PanelManager.GetPanel("InGame_Black").GetComponent<Panel_Black>().FadeInAndOut();


        GameManager.instance.ShotPredictor.Deactivate(false);

        // 캐릭터 위치 초기화
        Vector3 posChar = GameManager.hole_start_pos;
        // The character returns to the hole start, lifted by the height offset for its body index.
        // It faces the current angle, converted from radians to degrees and negated about the up
        // axis.
        posChar.y += GameManager.CorrectionValueDict[GameManager.mainChar.body_index].fHeight;
        GameManager.character.transform.position = posChar;
        GameManager.character.transform.localEulerAngles = -Vector3.up * GameManager.current_angle * Mathf.Rad2Deg;

        // 캐릭터 설정
        GameManager.character.PlayAnimation(Shared.eAnimation.CHARACTER_CREATE_IDLE_1, false);
        GameManager.mainChar.DeactiveTool();
        CameraManager.StaticSendMessage(eCameraMessage.Transit_Character_Result_View);

        // Places 1 and 2 share the first ceremony; any place outside 1 to 4 keeps the idle
        // animation played above.
        switch (myGameRank)
        {
            case 1:
            case 2:
            GameManager.character.PlayAnimation(Shared.eAnimation.CEREMONY_RESULT_1, false);
            GameManager.character.face.face_type = FaceMaker.Face.SMILE;
            break;

            case 3:
            GameManager.character.PlayAnimation(Shared.eAnimation.CEREMONY_RESULT_2, false);
            GameManager.character.face.face_type = FaceMaker.Face.ANGRY;
            break;

            case 4:
            GameManager.character.PlayAnimation(Shared.eAnimation.CEREMONY_RESULT_3, false);
            GameManager.character.face.face_type = FaceMaker.Face.ANGRY;
            break;
        }        

        prizeMoneyEffectObj.SetActive(true);

        // 등급 변화가 일어났으면, 공지 전송.
        int before_grade = BattleGradeRange.GetGradeByPrizeMoney(beforePrize).Key;
        int after_grade = BattleGradeRange.GetGradeByPrizeMoney(afterPrize).Key;

        if(before_grade != after_grade)
        {
            ChatConnector.Instance.SendCS_UserNotify_Item(eNotifyType.PVP_GRADE_UP, eClothesGrade.A_GRADE, string.Empty, 0, string.Empty, after_grade);
        }

        // Starts the Update sequence with the prize count-up.
        state = eResultProduction.PrizeMoney;
    }

    /// <summary>
    /// Started by name in GradeChange, so the string there must match this method's name.
    /// </summary>
    private IEnumerator InactiveGradeUpObject()
    {
        yield return new WaitForSeconds(3.0f);
        deltaTime = 0.0f;
        Obj_GradeUp.SetActive(false);

        state = eResultProduction.RankingChange;
    }

    /// <summary>
    /// 닉네임으로 찾는다
    /// </summary>
    private PVPUserInfoUI_Item GetPVPUserInfoByNickName(string nick_name)
    {
        // Linear search over the UI items; returns the first nickname match, or null when none
        // matches.
        PVPUserInfoUI_Item searched_playerUIInfo = null;
        for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
        {
            PVPUserInfoUI_Item playerUIInfo = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
            if (playerUIInfo.userNickname.Equals(nick_name))
            {
                searched_playerUIInfo = playerUIInfo;
                break;
            }
        }
        return searched_playerUIInfo;
    }

    #region OnClick
    public void OnClick_MyRecord()
    {
        // SE 처리
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        detailRecordObject.SetActive(true);
        // myIndex_Deciede is -1 if the player was not in the displayed rows, and then no row
        // changes.
        if (myIndex_Deciede >= 0 && myIndex_Deciede < ranks.Length)
            ranks[myIndex_Deciede].SetMyRankingEffect(false);
    }

    public void OnClick_OK()
    {
        // SE 처리
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        // Experience is settled before the panel closes.
        resultLevel.CalcExp();
        gameObject.SetActive(false);
    }

    public void OnClick_RecordClose()
    {
        // SE 처리
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        // Restores the player's row effect that OnClick_MyRecord turned off while the panel was
        // open.
        detailRecordObject.SetActive(false);
        if (myIndex_Deciede >= 0 && myIndex_Deciede < ranks.Length)
            ranks[myIndex_Deciede].SetMyRankingEffect(true);
    }
    #endregion // OnClick
}
