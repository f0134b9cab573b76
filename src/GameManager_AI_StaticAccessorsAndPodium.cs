/*
 * Ranks PVP players when the podium state is entered, puts the top three characters on podium
 * spots with name labels, and hides everyone else. A large set of static accessors reads or writes
 * shot, club, wind, course, camera and state data through the singleton `instance`, so they need a
 * live GameManager_AI. Distance and gauge values are recomputed from the selected club, abilities
 * and CommonDataCenter bonus values on every read, and shot_max_distance_full and
 * shot_max_distance build on shot_max_distance_base. ApplyShotInfo swaps in new shot progress and,
 * when rewinding, restores last-shot data, land type and the matching ready state. StaticExitGame
 * chooses the next scene from game mode and hole.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public partial class GameManager_AI : StateMachine<InGameState, InGameMessage>
{
    /// <summary>
    /// Each player's rank is 1 plus the number of opponents who beat them. For two active players
    /// with counts 4 and 5, the player with 5 gets one increment (5 &gt; 4) and ends at rank 2. The
    /// player with 4 gets none and stays at rank 1. Players who tie on every criterion get the same
    /// rank.
    /// </summary>
    private void OnEnter_PVP_PODIUM()
    {
        // The six arrays run parallel to m_PVPUserInfoUI_ItemList, so index i refers to the same
        // player in each of them.
        int[] pvp_ranking = new int[CommonDataCenter.m_PVPUserInfoUI_ItemList.Count];
        int[] pvp_score = new int[CommonDataCenter.m_PVPUserInfoUI_ItemList.Count];
        int[] pvp_count = new int[CommonDataCenter.m_PVPUserInfoUI_ItemList.Count];
        bool[] pvp_boolean = new bool[CommonDataCenter.m_PVPUserInfoUI_ItemList.Count];

        // 남은시간, 0홀 세팅 오타가 아닙니다
        int[] pvp_time = new int[CommonDataCenter.m_PVPUserInfoUI_ItemList.Count];
        int[] pvp_userslot = new int[CommonDataCenter.m_PVPUserInfoUI_ItemList.Count];

        for (int i = 0; i < pvp_ranking.Length; ++i)
        {
            pvp_boolean[i] = CommonDataCenter.m_PVPUserInfoUI_ItemList[i].is_give_up;
            // A player who gave up starts at rank 0. Every increment below also needs
            // !pvp_boolean[i], so that rank stays 0 and the player lands in the default case of
            // the podium switch, where they are hidden.
            pvp_ranking[i] = pvp_boolean[i] ? 0 : 1;
            // A player who gave up gets score 0 and count 100. An active player's count is
            // normally below 100, so the count test never moves an active player behind a player
            // who gave up.
            pvp_score[i] = pvp_boolean[i] ? 0 : CommonDataCenter.m_PVPUserInfoUI_ItemList[i].GetTotalScore();
            pvp_count[i] = pvp_boolean[i] ? 100 : CommonDataCenter.m_PVPUserInfoUI_ItemList[i].GetTotalCount();

            // 남은시간, 0홀 세팅 오타가 아닙니다
            pvp_time[i] = CommonDataCenter.m_PVPUserInfoUI_ItemList[i].m_TotalPlayingTimeSecs;
            pvp_userslot[i] = CommonDataCenter.m_PVPUserInfoUI_ItemList[i].slotNum;
        }

        // The give-up flags are kept here, so the !pvp_boolean[i] guards below block a rank
        // increase for a player who gave up. Active players still beat them through the count
        // of 100.
        for (int i = 0; i < pvp_boolean.Length; ++i)
        {
            pvp_boolean[i] = CommonDataCenter.m_PVPUserInfoUI_ItemList[i].is_give_up;
        }

        // Tie-breaks apply in order. A higher count ranks lower. On equal count, a lower score
        // ranks lower. On equal score, a larger m_TotalPlayingTimeSecs ranks lower. On equal time,
        // a higher slotNum ranks lower, so the lower slot wins a full tie.
        for (int i = 0; i < pvp_ranking.Length; ++i)
        {
            for (int j = 0; j < pvp_ranking.Length; ++j)
            {
                // A player is never compared with themselves, so an unbeaten player stays at rank
                // 1.
                if (i != j)
                {
                    // Count is compared first, and only equal counts go on to the score check, so
                    // score never outweighs a count difference.
                    if (pvp_count[i] > pvp_count[j] && !pvp_boolean[i])
                    {
                        ++pvp_ranking[i];
                    }
                    // END 판정
                    else if (pvp_count[i] == pvp_count[j])
                    {
                        // Score 판정
                        if (pvp_score[i] < pvp_score[j] && !pvp_boolean[i])
                        {
                            // A higher score ranks ahead here. This branch only runs when both
                            // players have the same count.
                            ++pvp_ranking[i];
                        }// Score 같을때
                        else if (pvp_score[i] == pvp_score[j])
                        {
                            // 남은시간 판정
                            if (pvp_time[i] > pvp_time[j] && !pvp_boolean[i])
                            {
                                // Time only decides between players whose count and score are both
                                // equal.
                                ++pvp_ranking[i];
                            }
                            // 남은시간 같을때
                            else if (pvp_time[i] == pvp_time[j])
                            {
                                //3. PVP의 경우 방장이 우선: 모든 유저가 실패한 경우(꼴등) 이외에는 방장이 우선합니다.
                                if (pvp_userslot[i] > pvp_userslot[j] && !pvp_boolean[i])
                                {
                                    // This is the last tie-break. If slots are also equal, neither
                                    // player moves.
                                    ++pvp_ranking[i];
                                }
                            }
                        }
                    }
                }
            }
        }

        // The podium is placed at the hole-cup position. Every character offset below is measured
        // from this local position.
        Podium.gameObject.SetActive(true);
        Podium.transform.localPosition = Ground.HOLECUP_POSITION;

        // posOffset is reset from the podium position for each player inside the loop, so this
        // initial value is never used for placement.
        Vector3 posOffset = new Vector3(0,0,0);

        for (int i = 0; i < pvp_ranking.Length; ++i)
        {
            int slotNum = CommonDataCenter.m_PVPUserInfoUI_ItemList[i].slotNum;
            // The user meta is looked up by slot number, not by list order, because the PVP item
            // list and aiUserData can be in different orders.
            InGameUserMeta_AI userData = GetUserData(slotNum);
            userData.character.PvpArrangementCheck(false);

            posOffset = Podium.transform.localPosition;
            // The body-specific height correction is added before the per-rank offset, so
            // characters with different bodies stand on the podium at the right height.
            posOffset.y += CorrectionValueDict[userData.mainChar.body_index].fHeight;
            
            // Only ranks 1 to 3 have podium spots, label slots 0 to 2, and podium animations.
            // Label index equals rank minus one.
            switch (pvp_ranking[i])
            {
                case 1:
                    // The podium sound plays only when this entry belongs to the local user, so
                    // each client hears only its own result.
                    if (CommonDataCenter.m_PVPUserInfoUI_ItemList[i].userCode == PacketManager.Instance.userCode.Get())
                    {
                        SoundManager.PlayEffectSound(eEffectSound.PODIUM_SPECIAL);
                    }
                    userData.character.gameObject.SetActive(true);
                    // These are first-place spot offsets from the podium origin. Second place is
                    // offset by x +1.27785, and third place by x -1.3.
                    posOffset += new Vector3(0.0f, 1.85f, 0.66f);
                    userData.character.transform.localPosition = posOffset;
                    userData.character.transform.localEulerAngles = Vector3.zero;

                    // label
                    InGameUI.PodiumLabelObject[0].SetActive(true);
                    InGameUI.PodiumLabelText[0].text = CommonDataCenter.m_PVPUserInfoUI_ItemList[i].userNickname;

                    // This lookup uses the same slotNum as userData, so it returns the same meta
                    // object.
                    GetUserData(slotNum).character.PlayAnimation(eAnimation.PVP_PODIUM_1);
                    break;

                case 2:
                    if (CommonDataCenter.m_PVPUserInfoUI_ItemList[i].userCode == PacketManager.Instance.userCode.Get())
                    {
                        SoundManager.PlayEffectSound(eEffectSound.PODIUM_NOMAL);
                    }
                    userData.character.gameObject.SetActive(true);
                    posOffset += new Vector3(1.27785f, 1.669f, 0.3564f);
                    userData.character.transform.localPosition = posOffset;
                    userData.character.transform.localEulerAngles = Vector3.zero;

                    // label
                    InGameUI.PodiumLabelObject[1].SetActive(true);
                    InGameUI.PodiumLabelText[1].text = CommonDataCenter.m_PVPUserInfoUI_ItemList[i].userNickname;

                    GetUserData(slotNum).character.PlayAnimation(eAnimation.PVP_PODIUM_2);
                    break;

                case 3:
                    if (CommonDataCenter.m_PVPUserInfoUI_ItemList[i].userCode == PacketManager.Instance.userCode.Get())
                    {
                        SoundManager.PlayEffectSound(eEffectSound.PODIUM_NOMAL);
                    }
                    userData.character.gameObject.SetActive(true);
                    posOffset += new Vector3(-1.3f, 1.46f, 0.66f);
                    userData.character.transform.localPosition = posOffset;
                    userData.character.transform.localEulerAngles = Vector3.zero;

                    //label
                    InGameUI.PodiumLabelObject[2].SetActive(true);
                    InGameUI.PodiumLabelText[2].text = CommonDataCenter.m_PVPUserInfoUI_ItemList[i].userNickname;

                    GetUserData(slotNum).character.PlayAnimation(eAnimation.PVP_PODIUM_3);
                    break;

                // Ranks above 3 and rank 0, which belongs to players who gave up, fall here and
                // their meta is deactivated instead of placed.
                default:
                    userData.SetMetaActive(false);
                    break;
            }
        }

        // The camera and UI are switched to the podium only after every character is positioned
        // and labelled.
        CameraManager_AI.SendMessage(eCameraMessage.Transit_PVP_Podium);
        InGameUI.OnMsg_PVPPodium();
        
        // The podium scene timer restarts from zero each time this state is entered.
        pvp_scene_elapsed_time = 0;
    }

    private void OnUpdate_PVP_PODIUM()
    {
        
    }
    
    private void OnExit_PVP_PODIUM()
    {
        // Leaving the podium state hides the podium name labels set up on entry.
        InGameUI.PodiumLabel_SetActive(false);
    }

    /// <summary>
    /// The ball, mainChar, character and characterSequencer accessors read and write the fields of
    /// instance.userData, the current user's meta. Setting one replaces that field for every later
    /// reader.
    /// </summary>
    public static Ball_AI ball { get { return instance.userData.ball; } set { instance.userData.ball = value; } }

    public static GameObject ball_trail_obj { get { return instance.BallTrailObj; } }
    public static GameObject ball_trail_obj_pvp { get { return instance.BallTrailObjPvp; } }

    public static MainChar_AI mainChar { get { return instance.userData.mainChar; } set { instance.userData.mainChar = value; } }
    public static Character_AI character { get { return instance.userData.character; } set { instance.userData.character = value; } }
    public static CharacterSequencer characterSequencer { get { return instance.userData.characterSequencer; } set { instance.userData.characterSequencer = value; } }

    public static ShotPredictor_AI shotPredictor { get { return instance.ShotPredictor; } }

    /// <summary>
    /// With order false, the method returns the first aiUserData entry whose slotNum equals idx.
    /// With order true, it matches currentOrder instead. It returns null when nothing matches.
    /// </summary>
    public static InGameUserMeta_AI GetUserData(int idx, bool order = false)
    {
        for (int i = 0; i < instance.aiUserData.Count; ++i)
        {
            if(!order)
            {
                if (instance.aiUserData[i].slotNum == idx)
                {
                    return instance.aiUserData[i];
                }
            }
            else
            {
                // In order mode an idx of 0 always yields null, even if some entry has
                // currentOrder 0. The check sits inside the loop, so an empty list also returns
                // null, through the final return.
                if( idx == 0)
                {
                    return null;
                }

                if(instance.aiUserData[i].currentOrder == idx)
                {
                    return instance.aiUserData[i];
                }
            }
        }

        return null;
    }

    // hole guide cone
    public static HoleGuideCone hole_guide_cone { get { return instance.holeGuideCone; } }
    /// <summary>
    /// The guide-cone helpers forward to instance.holeGuideCone, so they need that cone to be
    /// assigned.
    /// </summary>
    public static List<Vector3> GetGuidePointList() { return instance.holeGuideCone.GetPointList(); }
    public static Vector3 GetGuideConePos() { return instance.holeGuideCone.transform.position; }
    public static Vector3 GetGuideConeCamDir() { return instance.holeGuideCone.GetCameraDirection(); }

    // bone data
    public static Vector3 bone_putter_position
    {
        get { return instance.bone_putterPosition; }
        set { instance.bone_putterPosition = value; }
    }
    public static Vector3 bone_putter_eulerAngle
    {
        get { return instance.bone_putterEulerAngle; }
        set { instance.bone_putterEulerAngle = value; }
    }
    public static Vector3 bone_putter_scale
    {
        get { return instance.bone_putterScale; }
        set { instance.bone_putterScale = value; }
    }

    public static InGameUIGlobal_AI GetInGameUI() { return instance.InGameUI; }
    public static InGameState GetCurrentState() { return instance.GetState(); }
    public static bool IsInMapView() { return instance.m_is_in_mapview; }
    public static bool IsInTopViewPutt()
    {
        // Top-view putting is a camera state, not an InGameState, so this reads CameraManager_AI
        // instead of the game state machine.
        return instance.CameraManager_AI.GetState() == eCameraState.TopViewPutt;
    }

    public static bool IsRotating() { return instance.m_is_rotating; }
    public static IGolfCourse course_info { get { return instance.CourseInfo; } }
    public static short hole_number { get { return instance.HoleNumber; } }
    public static short hole_index { get { return instance.HoleIndex; } }
    public static byte myAbility(eAbility type)
    {
        // The ability enum value is used directly as an array index into CurrentAbilities, so the
        // enum order must match the array layout.
        return instance.CurrentAbilities[(int)type];
    }
    public static GameScore_SingleGame score_list_before_this_hole { get { return instance.ScoreListBeforeThisHole; } }
    public static byte shot_number
    {
        get {
                // Shot number and shot count come from CommonDataCenter's progress hole score, not
                // from instance.ShotInfo.
                byte result = CommonDataCenter.m_progressHoleScore.shot_number;
                return result;
            }
    }
    public static byte shot_count
    {
        get { return CommonDataCenter.m_progressHoleScore.shot_count; }
    }
    public static byte mapinfo_par
    {
        get {
                // Par is read from the provider's current map info on every access.
                byte result = CommonDataCenter.Provider.CurrentMapInfo().par;
                return result;
            }
    }

    /// <summary>
    /// Each read queries the ground at the ball's x and z and compares the surface tag with
    /// "Green". The ball's height plays no part.
    /// </summary>
    public static bool is_in_green
    {
        get {
            string tag;
            Ground.IntersectPoint(Ball_AI.GetBallPos().x, Ball_AI.GetBallPos().z, out tag);
            return tag == "Green";
        }
    }

    /// <summary>
    /// The same ground test as is_in_green, but done at the shot start position instead of the
    /// ball's current position.
    /// </summary>
    public static bool is_start_green
    {
        get {
            string tag;
            Ground.IntersectPoint(shot_start_pos.x, shot_start_pos.z, out tag);
            return tag == "Green";
        }
    }

    public static Vector3 recommended_dest
    {
        get { return instance.RecommendedDestination; }
        set { instance.RecommendedDestination = value; }
    }

    /// <summary>
    /// The getter returns FinalWindDir, while the setter writes wind_dir, a different field.
    /// wind_speed follows the same pattern.
    /// </summary>
    public static eWindDir wind_dir { get { return (eWindDir)instance.ShotInfo.shot_init.FinalWindDir; } set { instance.ShotInfo.shot_init.wind_dir = (byte)value; } }
    public static byte wind_speed { get { return instance.ShotInfo.shot_init.FinalWindSpeed; } set { instance.ShotInfo.shot_init.wind_speed = value; } }
    public static byte distance_powerup { get { return instance.ShotInfo.shot_init.FinalDistancePowerUp; } }
    public static eShotLandType shot_land_type { get { return instance.ShotLandType; } }
    public static int random_skill_index { get { return instance.ShotInfo.picked_random_skill; } }
    /// <summary>
    /// Returns false when the consumable list is null. Otherwise it does a linear search for index
    /// and returns true on the first match.
    /// </summary>
    public static bool item_state(int index)
    {
        if(instance.ShotInfo.available_consumable == null)
        {
            return false;
        }

        for(int i=0; i< instance.ShotInfo.available_consumable.Count;i++)
        {
            if(index == instance.ShotInfo.available_consumable[i])
            {
                return true;
            }
        }

        return false;
    }

    // selected club on in-game club-changer UI
    public static Club selected_club
    {
        // Looks up the base club for the selected item's table index, then overwrites its stats
        // with the per-item values, which change with purchase and enchantment. Returns null if no
        // item is selected or the table has no such club.
        get
        {
            Global_BaseClubItemInfo club_info = instance.InGameUI.ClubChanger.GetSelectedToolInfo();
            if (club_info == null) return null;

            Club club = ClubListTable.GetClubByTableIndex(club_info.club_detail_kind_cd);
            if (club == null) return null;

            club.item_index = club_info.item_index;         // item_index changes when user buys another one while having one
            club.shot_max_distance = club_info.driving_distance;         // driving_distance changes when user enchants
            club.base_gauge_speed = club_info.power_gauge_speed;         // power_gauge_speed changes when user enchants
            club.base_gauge_speed_pro = club_info.landing_modify_factor; // landing_modify_factor changes when user enchants
            club.zone_area_init = club_info.nice_shot_zone_area_init;   // nice_shot_zone_area changes when user enchants

            return club;
        }
    }

    public static int selected_club_kind_detail
    {
        get
        {
            Global_BaseClubItemInfo club_info = instance.InGameUI.ClubChanger.GetSelectedToolInfo();
            // Returns -1 when the club changer has nothing selected, so callers can tell "no club"
            // apart from a real kind code.
            if (club_info == null) return -1;

            return club_info.club_detail_kind_cd;
        }
    }

    public static int select_club_group
    {
        get
        {
            Global_BaseClubItemInfo club_info = instance.InGameUI.ClubChanger.GetSelectedToolInfo();
            // Returns the club group (club_kind_cd), as opposed to the detailed kind returned by
            // selected_club_kind_detail, or -1 with no selection.
            if (club_info == null) return -1;

            return club_info.club_kind_cd;
        }
    }

    /// <summary>
    /// Off the green, this combines club distance, a power bonus with diminishing returns, a mental
    /// reduction, and flat and percentage enchant bonuses. On the green it is just club distance
    /// plus the flat distance bonus. It reads selected_club without a null check, so a club must be
    /// selected.
    /// </summary>
    public static float shot_max_distance_base
    {
        get
        {
            float distance = 0.0f;
            if (GameManager_AI.is_in_green)
            {
                distance = GameManager_AI.selected_club.shot_max_distance;
                distance += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_DISTANCE_METER);
            }
            else
            {
                byte power;
                // A nonzero TestPower replaces the ability value. Zero means "not set", so a test
                // power of 0 cannot be forced.
                if (instance != null && instance.TestPower != 0)
                {
                    power = instance.TestPower;
                }
                else
                {
                    power = GameManager_AI.myAbility(eAbility.POWER);
                }

                byte mental;
                if (instance != null && instance.TestMental != 0)
                {
                    mental = instance.TestMental;
                }
                else
                {
                    mental = GameManager_AI.myAbility(eAbility.MENTAL);
                }

                InGameStatVars vars = Global_InGameStatVarsTable.GetVars(eEnchantBonusType.GB_INC_DISTANCE_METER);

                // The power term is power × inc_value × 600 / (600 + power), which shrinks as
                // power rises. At power 600 it is exactly half of power × inc_value. Mental
                // subtracts a quarter of mental × dec_value.
                distance = GameManager_AI.selected_club.shot_max_distance + (power * vars.inc_value) * 600 / (600 + power) - mental * vars.dec_value / 4.0f;

                distance += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_DISTANCE_METER);

                // The tee-shot bonus applies on the first shot of the hole or whenever the land
                // type is TEESHOT.
                if (GameManager_AI.shot_number == 1 || instance.ShotLandType == eShotLandType.TEESHOT)
                {
                    distance += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_TEESHOT_DISTANCE);
                }

                // The percentage bonus scales everything summed so far, flat bonuses included. A
                // value of 10 multiplies the distance by 1.1.
                distance *= 1.0f + CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_DISTANCE_PERCENTAGE) * 0.01f;
            }
            return distance;
        }
    }

    public static float shot_max_distance_full
    {
        get
        {
            // Starts from the base distance and adds the theme percentage and buff, ball and
            // tee-ball bonuses, without the land-type penalty that shot_max_distance applies.
            float result = GameManager_AI.shot_max_distance_base;

            if(GameManager_AI.is_in_green)
            {
                // On the green the base value is returned unchanged, so putting distance gets none
                // of the theme, buff or ball bonuses.
                return result;
            }

            result *= 1.0f + CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_DEC_DISTANCE_THEME_PERCENTAGE) * 0.01f;

            result += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_DISTANCE_METER_BUFF);

            result += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_DISTANCE_METER_BALL);

            if(GameManager_AI.shot_number == 1 || GameManager_AI.instance.ShotLandType == eShotLandType.TEESHOT)
            {
                result += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_TEESHOT_DISTANCE_BALL);
            }

            return result;
        }
    }

    /// <summary>
    /// Same chain as shot_max_distance_full, plus the penalty multiplier from
    /// NSUtils.CalcDistPanelty, which depends on club, land type, mental and used buff. The green
    /// branch repeats the green case of shot_max_distance_base.
    /// </summary>
    public static float shot_max_distance
    {
        get
        {
            float distance = 0.0f;
            if (GameManager_AI.is_in_green)
            {
                distance = GameManager_AI.selected_club.shot_max_distance;
                distance += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_DISTANCE_METER);
            }
            else
            {
                // Mental is read again here, with the same TestMental override, only to pass it to
                // the distance penalty calculation.
                byte mental;
                if (instance != null && instance.TestMental != 0)
                {
                    mental = instance.TestMental;
                }
                else
                {
                    mental = GameManager_AI.myAbility(eAbility.MENTAL);
                }

                distance = shot_max_distance_base;
                
                distance *= 1.0f + CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_DEC_DISTANCE_THEME_PERCENTAGE) * 0.01f;

                // The penalty multiplies before the flat buff and ball bonuses are added, so those
                // bonuses are never reduced by it.
                distance *= NSUtils.CalcDistPanelty(selected_club, shot_land_type, mental, used_buff_idx);

                distance += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_DISTANCE_METER_BUFF);

                distance += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_DISTANCE_METER_BALL);

                if (GameManager_AI.shot_number == 1 || instance.ShotLandType == eShotLandType.TEESHOT)
                {
                    distance += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_TEESHOT_DISTANCE_BALL);
                }

            }
            return distance;
        }
    }

    /// <summary>
    /// Off the green, a perfect shot earns sp_per_shot_type_3 (default 20) and a nice-timing shot
    /// earns sp_per_shot_type_2 (default 10). Anything else earns 0. Perfect is checked first, so a
    /// shot that is both gets only the higher setting.
    /// </summary>
    public static int get_skillpoint
    {
        get
        {
            int skill_point = 0;
            if (!is_in_green && is_perfect_shot)
            {
                skill_point = CommonDataCenter.m_Main.game_settings.GetOptValue_Int("sp_per_shot_type_3", 20); // hard-coded
                return skill_point;
            }
            else if (!is_in_green && NSUtils.IsNiceShotTiming(timing_value))
            {
                skill_point = CommonDataCenter.m_Main.game_settings.GetOptValue_Int("sp_per_shot_type_2", 10); // hard-coded
                return skill_point;
            }
            return skill_point;
        }
    }

    public static ShotProgress_Secure shot_info
    {
        get { return instance.ShotInfo; }
        set { instance.ShotInfo = value; }
    }

    public static float current_angle
    {
        get
        {
            return instance.ShotInfo.shot_angle;
        }
    }

    /// <summary>
    /// Rotates -Vector3.forward about the Y axis by current_angle. SetReadyToShotAngle converts
    /// that angle with Rad2Deg, so it is in radians.
    /// </summary>
    public static Vector3 shot_direction { get { return NSUtils.RotateVectorYAxis(-Vector3.forward, current_angle); } }
    public static float gauge_value { get { return instance.ShotInfo.power_gauge_amount; } }
    public static float timing_value { get { return instance.ShotInfo.timing_value; } }
    public static float hit_value { get { return instance.ShotInfo.hit_value; } }
    public static float decided_shot_distance { get { return instance.ShotInfo.decided_shot_distance; } }
    /// <summary>
    /// The perfect-shot flag is stored as a number, and only a value of exactly 1 counts as
    /// perfect.
    /// </summary>
    public static bool is_perfect_shot { get { return instance.ShotInfo.is_perfect_shot == 1; } }
    /// <summary>
    /// A nice shot is judged only off the green, from the timing value. A perfect shot can also
    /// satisfy this test.
    /// </summary>
    public static bool is_nice_shot { get { return (!GameManager_AI.is_in_green && NSUtils.IsNiceShotTiming(GameManager_AI.timing_value)); } }

    /// <summary>
    /// The hit point is the local position of the shot predictor's landing-area object, not a
    /// stored shot value.
    /// </summary>
    public static Vector3 shot_hit_point { get { return GameManager_AI.instance.ShotPredictor.landingArea.transform.localPosition; } }
    public static float landing_value { get { return instance.ShotInfo.landing_area_value; } }
    public static int[] packet_result { get { return instance.PacketResult; } set { instance.PacketResult = value; } }

    /// <summary>
    /// Picks a base gauge fill time, scales it by the rough or bunker penalty and the theme
    /// percentage, then adds the ball bonus in hundredths. Skill index 510 fixes the base at 1.5
    /// and a selected putter fixes it at 1.8. Otherwise the base comes from club gauge speed, bonus
    /// and abilities.
    /// </summary>
    public static float gauge_full_time
    {
        get
        {
            float fullTime = 0.0f;
            if(used_skill_idx == 510)
            {
                fullTime = 1.5f;
            }
            else if(InGameUI_ClubChanger_AI.instance.GetSelectedClub()!=null&& InGameUI_ClubChanger_AI.instance.GetSelectedClub().model_type == eClubModelType.PUTTER)
            {
                fullTime = 1.8f;
            }
            else
            {
                InGameStatVars vars = Global_InGameStatVarsTable.GetVars(eEnchantBonusType.GB_DEC_POWER_GAUGE_SPEED);

#pragma warning disable 612,618
                // Mental adds time with the same 600 / (600 + value) diminishing curve used for
                // power in distance, while power subtracts time linearly.
                fullTime = GameManager_AI.selected_club.base_gauge_speed + CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_DEC_POWER_GAUGE_SPEED) + GameManager_AI.myAbility(eAbility.MENTAL) * vars.inc_value * 600 / (600 + GameManager_AI.myAbility(eAbility.MENTAL)) -
                           GameManager_AI.myAbility(eAbility.POWER) * vars.dec_value;
#pragma warning restore 612,618
            }


            // The shared NERF_BUNKER_ROUGH_PANELTY percentage plus the land-specific one reduce
            // the club's penalty. With power_gage 0.2 and a total nerf of 50, fullTime is
            // multiplied by 1 - 0.2 × 0.5 = 0.9.
            float nerf = CommonDataCenter.GetBonusVars(eEnchantBonusType.NERF_BUNKER_ROUGH_PANELTY);
            if (GameManager_AI.shot_land_type == Shared.eShotLandType.ROUGH)
            {
                nerf += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_DEC_ROUGH_PENALTY);
                fullTime *= 1 - (GameManager_AI.selected_club.rough_panelty.power_gage * (1 - nerf * 0.01f));
            }
            else if (GameManager_AI.shot_land_type == Shared.eShotLandType.BUNKER)
            {
                nerf += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_DEC_BUNKER_PENALTY);
                fullTime *= 1 - (GameManager_AI.selected_club.bunker_panelty.power_gage * (1 - nerf * 0.01f));
            }

            fullTime *= 1.0f + CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_POWER_GAUGE_SPEED_THEME_PERCENTAGE) * 0.01f;

            // Unlike the other percentage bonuses, this value is scaled by 0.01 and added, not
            // multiplied.
            fullTime += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_DEC_POWER_GAUGE_SPEED_BALL) * 0.01f;

            return fullTime;
        }
    }

    public static short skill_gauge_value { get { return instance.ShotInfo.shot_init.skill_gauge_amount; } }
    public static int used_skill_idx { get { return instance.ShotInfo.shot_init.used_skill_idx; } }
    public static int used_buff_idx { get { return instance.ShotInfo.shot_init.used_buff_idx; } }

    public static float map_size { get { return instance.mapSize; } }
    public static Vector2 map_center { get { return instance.mapCenterPosition; } }

    // 바람 강제 제어용
    public static void SetWindControl()
    {
        // Copies the current base wind direction and speed into the prev_ fields so they can be
        // restored after a forced wind change.
        prev_wind_dir = instance.ShotInfo.shot_init.wind_dir;
        prev_wind_speed = instance.ShotInfo.shot_init.wind_speed;
    }

    /// <summary>
    /// Replaces instance.ShotInfo with info, recomputes the start height from the ground at the
    /// start x and z, and copies the wind into the game environment. Only when bRewindGame is true
    /// does it also restore last-shot data, land type and the ready state.
    /// </summary>
    public static void ApplyShotInfo(ShotProgress_Secure info, bool bRewindGame = false)
    {
        // The state is captured before SetState runs below, so the putting check at the end sees
        // the state from before the rewind.
        InGameState cur_state = instance.GetState();

        instance.ShotInfo = info;

        string tag = string.Empty;
        Vector3 landing_area = Ground.IntersectPoint(instance.ShotInfo.shot_init.start_x, instance.ShotInfo.shot_init.start_z, out tag);
        // The start height is always taken from the ground surface, so any start_y carried in info
        // is replaced.
        instance.ShotInfo.shot_init.start_y = landing_area.y;


        CommonDataCenter.game_environment.wind_dir = info.shot_init.wind_dir;
        CommonDataCenter.game_environment.wind_speed = info.shot_init.wind_speed;

        if (bRewindGame == true)
        {
            // For disable own-packet-remove.
            bRewindFlag = true;

            CommonDataCenter.m_LastShotInfo.last_shot_x = info.shot_init.start_x;
            CommonDataCenter.m_LastShotInfo.last_shot_y = landing_area.y;
            CommonDataCenter.m_LastShotInfo.last_shot_z = info.shot_init.start_z;
            CommonDataCenter.m_LastShotInfo.last_shot_result = info.shot_result;

            // 방금 적용된 내 히스토리 상태로 되돌리기
            prev_wind_dir = info.shot_init.wind_dir;
            // The prev_ wind fields are set to the rewound wind, matching what SetWindControl
            // would have saved for this shot.
            prev_wind_speed = info.shot_init.wind_speed;

            // Landing Zone 판단
            bool teeshot_zone = Ground.IsInTeeShotZone(shot_start_pos.x, shot_start_pos.z);
            // The tee-shot zone is checked before the surface tag, so a tee area wins over its
            // ground tag. An unrecognised tag leaves ShotLandType as it was.
            if (teeshot_zone == true)
            {
                instance.ShotLandType = eShotLandType.TEESHOT;
            }
            else if(tag == "Fairway")
            {
                instance.ShotLandType = eShotLandType.FAIRWAY;
            }
            else if (tag == "Rough")
            {
                instance.ShotLandType = eShotLandType.ROUGH;
            }
            else if (tag == "Bunker")
            {
                instance.ShotLandType = eShotLandType.BUNKER;
            }
            else if (tag == "Green")
            {
                instance.ShotLandType = eShotLandType.GREEN;
            }

            // 타입에 맞게 게임 상태 보정.
            if (tag != "Green")
            {
                instance.SetState(InGameState.READY_TO_SHOT);
            }
            else
            {
                instance.SetState(InGameState.READY_TO_PUTT);
            }

            // 퍼팅 중 그린을 벗어난 경우
            if (cur_state == InGameState.PUTT_STEP_1 && tag != "Green")
            {
                // Rewinding from putting to a spot off the green stops the green loop sound and
                // restarts the theme BGM, since the putting audio no longer applies.
                SoundManager.StopEffectSoundLoopFadeOut(eEffectSound.GREEN_BEFORE_BIRDIE_LOOP);
                SoundManager.StartBGM(instance.m_ThemeSound);
            }
        }
    }

    public static CharacterInstanceDetail character_info { get { return instance.characterInfo; } }

    // control value
    // "drag" button of top-left set
    public static bool is_rotbtn_pressed { get { return instance.m_drag_pressed; } set { instance.m_drag_pressed = value; } }

    /// <summary>
    /// Lets static callers post a message to the state machine of the current instance.
    /// </summary>
    public static void SendMessageStatic(InGameMessage msg)
    {
        instance.SendMessage(msg);
    }

    //Shot cam 어떤 케이스 결정
    public static InGameState DecideShotCamState()
    {
        InGameState camState = InGameState.NONE;

        // A perfect shot picks the perfect-shot camera only when used_skill_idx is below 501.
        // Otherwise a nice shot picks the nice-shot camera, and everything else uses
        // BEFORE_FLYING.
        if (GameManager_AI.is_perfect_shot && GameManager_AI.used_skill_idx < 501)
        {
            return InGameState.PERFECT_SHOT;
        }
        else if (GameManager_AI.is_nice_shot)
        {
            return InGameState.NICE_SHOT;
        }

        return InGameState.BEFORE_FLYING;
    }

    private static void StaticExitGame(string nextScene = null)
    {
        // BGM stops and the state machine goes to NONE before any scene load is requested, so no
        // in-game state keeps running during the change.
        SoundManager.StopBGM();

        instance.SetState(InGameState.NONE);

        if (nextScene == null)
        {
            if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.STAGE)
            {
                // In stage mode, hole_index is compared with the stage maximum. Before the last
                // hole, a course_index of 12345 goes to Scene_GameChoice and any other course goes
                // to Scene_HiddenMode, both with stage BGM. Otherwise the game goes to the main
                // lobby.
                if (GameManager_AI.hole_index < constants.MAX_HOLE_STAGE_GAME)
                {
                    if(CommonDataCenter.m_StageModeData.course_index == 12345)
                        SceneChanger.instance.LoadLevel("Scene_GameChoice");
                    else
                        SceneChanger.instance.LoadLevel("Scene_HiddenMode");

                    SoundManager.StartBGMStageMain();
                }
                else
                {
                    SceneChanger.instance.LoadLevel("Scene_MainGlobal");
                    SoundManager.StartBGMLobby();
                }
            }
            else
            {
                // Other modes compare hole_number, not hole_index, with the single-game maximum.
                // They go to Scene_CheckCourse before the last hole and to the lobby after it,
                // with lobby BGM either way.
                if (GameManager_AI.hole_number < constants.MAX_HOLE_SINGLE_GAME)
                {
                    SceneChanger.instance.LoadLevel("Scene_CheckCourse");
                }
                else
                {
                    SceneChanger.instance.LoadLevel("Scene_MainGlobal");
                }

                SoundManager.StartBGMLobby();
            }
        }
        else
        {
            // An explicit nextScene skips all mode and hole checks and always starts lobby BGM.
            SceneChanger.instance.LoadLevel(nextScene);

            SoundManager.StartBGMLobby();
        }
        // The sound list is reset on every exit path, after the scene load has been requested.
        SoundManager.InitSoundList();
    }

    public static void ForceState(InGameState state)
    {
        // Does nothing when no instance exists, unlike most static members here, which dereference
        // instance directly.
        if (instance != null)
        {
            instance.SetState(state);
        }
    }

    public static void SetReadyToShotAngle()
    {
        // 각도 기준, 오프셋 크기 결정.
        Vector3 charOffset_Default = GameManager_AI.CHAR_OFFSET_DEFAULT;
        Vector3 charOffset_Putt = GameManager_AI.CHAR_OFFSET_PUTT;

        // Finds the AI user whose slot equals aiUserOrder and makes that user's character the
        // static mainChar. If none matches, mainChar keeps its previous value.
        for (int i = 0; i < CommonDataCenter.m_AIUserInfoList.Count; ++i)
        {
            Shared.PVPUserInfoUI_Item itemData = CommonDataCenter.m_AIUserInfoList[i];
            InGameUserMeta_AI userData = GameManager_AI.GetUserData(itemData.slotNum);

            if (itemData.slotNum == aiUserOrder)
            {
                mainChar = userData.mainChar;
                instance.a = mainChar;

                break;
            }
        }

        Vector3 offsetPosition = Vector3.zero;
        // 각 그룹에 맞는 오프셋 보정
        if (selected_club == null)
        {
            offsetPosition = charOffset_Default;
        }
        else
        {
            offsetPosition = (selected_club.model_type == eClubModelType.PUTTER) ? charOffset_Putt : charOffset_Default;
        }


        // The offset is turned to the shot angle, then scaled by the body's distance correction
        // (the putting factor on the green) and raised by its height. The body index comes from
        // m_currentCharacterInstance, not from the AI character chosen above.
        Vector3 rotatedOffsetPos = NSUtils.RotateVectorYAxis(offsetPosition, current_angle);
        if (GameManager_AI.is_in_green)
        {
            rotatedOffsetPos *= CorrectionValueDict[CommonDataCenter.m_currentCharacterInstance.body.index].fDistance_Putting;
        }
        else
        {
            rotatedOffsetPos *= CorrectionValueDict[CommonDataCenter.m_currentCharacterInstance.body.index].fDistance;
        }
        rotatedOffsetPos.y += CorrectionValueDict[CommonDataCenter.m_currentCharacterInstance.body.index].fHeight;

        Vector3 charPos = GameManager_AI.shot_start_pos + rotatedOffsetPos;
        // The character position is snapped to the ground at its x and z, so only the horizontal
        // offset decides where the character stands.
        charPos = Ground.IntersectPoint(charPos.x, charPos.z);

        // The angle is converted from radians to degrees and offset by 90, then negated about Y,
        // so the character turns to face along the shot direction.
        mainChar.transform.localEulerAngles = -Vector3.up * ((GameManager_AI.current_angle * Mathf.Rad2Deg) + 90);

        mainChar.SetOffsetPosition(charPos);

        // The ball is shown only when m_ball_ready is set. Otherwise its active state is left
        // unchanged.
        if (instance.m_ball_ready)
        {
            ball.gameObject.SetActive(true);
        }
    }
    // 코스 값 보정 튜플
    public class CorrectionValue
    {
        public float fHeight;
        public float fDistance = 1.0f;
        public float fDistance_Putting = 1.0f;
        public float fClubScale_WD = 1.0f;
        public float fClubScale_P = 1.0f;
        public float fClubScale_I = 1.0f;
        public float fClubScale_WE = 1.0f;
        public CorrectionValue()
        {
        }
        public CorrectionValue(float fDist, float fDist_P, float fH, float fClub_WD, float fClub_WE, float fClub_I, float fClub_P)
        {
            fHeight = fH;
            fDistance = fDist;
            fDistance_Putting = fDist_P;
            fClubScale_WD = fClub_WD;
            fClubScale_P = fClub_P;
            fClubScale_I = fClub_I;
            fClubScale_WE = fClub_WE;
        }
        
    }

    // 조건추가 2017-06-09 PVP 결과 발표 후 IDLE로 이동
    private enum ePVPShotProduction
    {
        SHOT_INIT,
        SHOT_IDLE,                  // 이 턴을 가진 유저의 타격 준비
        SHOT_PLAYING,               // 이 턴을 가진 유저의 비행 단계
        SHOT_END_CAMERA,            // 이 턴을 가진 유저의 비행 끝난 뒤 카메라 이동
        SHOT_RESULT,                // 이 턴을 가진 유저의 스코어 결과
        SHOT_CEREMONY,              // 이 턴을 가진 유저의 세레머니
        NEXT,                       // 다음 순서의 유저로 넘어감. 
        ONE_PASS_END,               // n명이 끝나면 IDLE로 이동.
        PRODUCTION_END,
        MAX,
    }

    public static UnityEngine.GameObject tutorial_teeshot_sequencer { get { return instance.TutorialTeeShotSequencer; } set { instance.TutorialTeeShotSequencer = value; } }
    public static UnityEngine.GameObject tutorial_putting_sequencer { get { return instance.TutorialPuttingSequencer; } set { instance.TutorialPuttingSequencer = value; } }
    public static UnityEngine.GameObject stage01_teeshot_sequencer { get { return instance.Stage01TutorialTeeShotSequencer; } set { instance.Stage01TutorialTeeShotSequencer = value; } }

    /// <summary>
    /// in_shot_step, in_putt_step, in_flying_step and in_rolling_step each check whether the
    /// current state is one of a fixed group, calling GetState once per comparison.
    /// </summary>
    public static bool in_shot_step
    {
        get
        {
            return (instance.GetState() == InGameState.SHOT_STEP_1 ||
                    instance.GetState() == InGameState.SHOT_STEP_2 ||
                    instance.GetState() == InGameState.SHOT_STEP_3);
        }
    }

    public static bool in_putt_step
    {
        get
        {
            return (instance.GetState() == InGameState.PUTT_STEP_1 ||
                    instance.GetState() == InGameState.PUTT_STEP_2 ||
                    instance.GetState() == InGameState.PUTT_STEP_3);
        }
    }

    public static bool in_flying_step
    {
        get
        {
            return (instance.GetState() == InGameState.BEFORE_FLYING ||
                    instance.GetState() == InGameState.FLYING ||
                    instance.GetState() == InGameState.FLYING_END ||
                    instance.GetState() == InGameState.NICE_SHOT ||
                    instance.GetState() == InGameState.NICE_SHOT_FLYING ||
                    instance.GetState() == InGameState.NICE_SHOT_STOP);
        }
    }

    public static bool in_rolling_step
    {
        get
        {
            return (instance.GetState() == InGameState.BEFORE_PUTT_ROLLING ||
                    instance.GetState() == InGameState.PUTT_ROLLING ||
                    instance.GetState() == InGameState.PUTT_ROLLING_END);
        }
    }

    public static int theme_code
    {
        get
        {
            // Maps the provider's theme code to the stage table's theme index, and returns -1 when
            // the table has no entry for that code.
            int t_code = CommonDataCenter.Provider.GetThemeCode();

            Shared.StageThemeInfo table = Shared.ThreadSafeSingleton<Shared.Global_StageTable>.Instance.GetThemeInfo(t_code);

            if (table != null)
            {
                return table.index;
            }
            return -1;
        }
    }
    // delegates
    public delegate void InGameMsgFunc();
    public delegate void OnEnterFunc();
    public delegate void OnUpdateFunc();
    public delegate void OnExitFunc();
    public delegate void PacketProcessFunc(string message);

    // setting puttingguide count 초기화
    public static void SetPuttingGuideCount()
    {
        // Only clears the isPuttingGuide flag. No counter is touched.
        instance.isPuttingGuide = false;
    }


}
