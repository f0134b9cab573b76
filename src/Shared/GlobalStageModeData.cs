/*
 * Tracks stage-mode play: the current map list and cursor, plus a progress tree of themes,
 * licences and steps held in theme_progress. A game index carries all three levels in its decimal
 * digits. Setting game_idx truncates it to the theme, licence and step levels in that order, and
 * each level's setter fetches or creates its node under the node of the level above and caches it.
 * set_license_info and set_step_info write replacement nodes back up the chain into
 * theme_progress. The flag properties look the full game index up in the shared stage and
 * challenge tables.
 */
using System;
using System.Collections.Generic;

namespace Shared
{    
    // 스테이지 모드 데이터: 맵 리스트, 테마, 라이센스, 스탭 정보와 현재 진행 정보.
    public class GlobalStageModeData : IGameDataSource
    {
        public Global_StageTheme m_theme_info = null;
        public Global_StageLicence m_license_info = null;
        public Global_StageStep m_step_info = null;
        public int aquired_star = 0;
        public int aquired_license = 0;
        public int reward_max = 0;
        public DateTime reward_standard_time;
        /// <summary>
        /// Null until SetMapIndices is called; until then TotalHoleCount returns -1, and
        /// CurrentMapID and GetMapIndices throw.
        /// </summary>
        public List<int> map_info = null;
        /// <summary>
        /// Keyed by the truncated theme index as a string, for example "120000"; the get_cur_
        /// methods add missing entries here.
        /// </summary>
        public Dictionary<string, Global_StageTheme> theme_progress = new Dictionary<string, Global_StageTheme>();
        public int maplist_idx = 0;
        public GlobalMapInfo m_map_info = null;
        public byte putting_succeed = 0;

        
        public override int CurrentMapID()
        {
            return this.map_id;
        }
        public override GlobalMapInfo CurrentMapInfo()
        {
            this.m_map_info = Global_MapTable.GetGlobalMapInfo(this.map_id);
            return this.m_map_info;
        }
        public override long CurrentGameID()
        {
            return game_idx;
        }

        /// <summary>
        /// Returns the truncated theme index; SetThemeCode writes the field directly, skipping the
        /// truncation and node lookup that the theme_idx setter performs.
        /// </summary>
        public override int GetThemeCode()
        {
            return m_theme_idx;
        }
        public override void SetThemeCode(int themeCode)
        {
            m_theme_idx = themeCode;
        }
        public override int GetThemeCodeIndex()
        {
            return 0;
        }
        public override void SetThemeCodeIndex(int index)
        {
        }

        /// <summary>
        /// Same slice rule as the other sources: end -1 means the rest of the list, and end is
        /// exclusive.
        /// </summary>
        public override List<int> GetMapIndices(int start, int end)
        {
            int   endIndex = ( end == -1 ? this.map_info.Count : end );
            return this.map_info.GetRange(start, endIndex - start);
        }
        public override void SetMapIndices( List<int> mapIndices )
        {
            this.map_info = mapIndices;
        }
        public override int FinishHoleCount
        {
            get
            {
                return this.maplist_idx;
            }
            set
            {
                this.maplist_idx = value;
            }

        }
        public override int CurrentHoleOrder
        {
            get
            {
                return this.maplist_idx + 1;
            }
        }
        public override int TotalHoleCount
        {
            get
            {
                if(this.map_info == null)
                {
                    return -1;
                }

                return this.map_info.Count;
            }
        }

        // 현재 진행중인 게임의 인덱스, 이 인덱스값에 의해 아래 각 변수가 설정된다
        int m_game_idx = -1;
        public int game_idx
        {
            get
            {
                return this.m_game_idx;
            }
            set
            {
                // Order matters: the licence setter needs the theme node and the step setter needs
                // the licence node, and each creates the missing parent through the cached field
                // it reads.
                if( this.m_game_idx != value )
                {
                    this.m_game_idx = value;
                    this.theme_idx = value;
                    this.license_idx = value;
                    this.step_idx = value;
                }
            }
        }
        
        int m_theme_idx = -1;
        public int theme_idx
        {
            get
            {
                return this.m_theme_idx;
            }
            set
            {
                // value is compared before truncation while the field holds the truncated index,
                // so the lookup reruns whenever the raw value is not itself the stored truncated
                // index, as with 123456 against 120000.
                if (this.m_theme_idx != value)
                {
                    // Must be stored before get_cur_theme_info runs, because that method reads
                    // theme_idx to find the key.
                    this.m_theme_idx = GlobalStageModeData.transfer_gameidx(value, StageGameDigit.THEME);
                    this.m_theme_info = this.get_cur_theme_info( true ); 
                }
            }
        }

        int m_license_idx = -1;
        public int license_idx
        {
            get
            {
                return this.m_license_idx;
            }
            set
            {
                if (this.m_license_idx != value)
                {
                    this.m_license_idx = GlobalStageModeData.transfer_gameidx(value, GlobalStageModeData.StageGameDigit.LICENSE);
                    this.m_license_info = this.get_cur_license_info(true);
                }
            }
        }

        int m_step_idx = -1;
        public int step_idx
        {
            get
            {
                return this.m_step_idx;
            }
            set
            {
                if (this.m_step_idx != value)
                {
                    this.m_step_idx = GlobalStageModeData.transfer_gameidx(value, GlobalStageModeData.StageGameDigit.STEP);
                    this.m_step_info = this.get_cur_step_info(true);
                }
            }
        }
        /// <summary>
        /// Map at the cursor; FinishHoleCount advances it, and a cursor at or past the list length
        /// throws.
        /// </summary>
        public int map_id
        {
            get
            {
                return this.map_info[this.maplist_idx];
            }
        }
        public bool isPromotion
        {
            get 
            {
                // Looks up the full game index, not a truncated one, and reports false when the
                // stage table has no entry.
                StageStepInfo stepinfo = ThreadSafeSingleton<Global_StageTable>.Instance.GetStepInfo(this.game_idx);
                if (stepinfo == null)
                {
                    return false;
                }
                return stepinfo.isPromotion;
            }
        }
        public bool isVSMode
        {
            get
            {
                StageStepInfo stepinfo = ThreadSafeSingleton<Global_StageTable>.Instance.GetStepInfo(this.game_idx);
                if (stepinfo == null)
                {
                    return false;
                }
                // Any vsMode above zero counts as versus mode.
                return stepinfo.vsMode > 0;
            }
        }
        public bool isToturial
        {
            get
            {
                StageStepInfo stepinfo = ThreadSafeSingleton<Global_StageTable>.Instance.GetStepInfo(this.game_idx);
                if (stepinfo == null)
                {
                    return false;
                }
                return stepinfo.isTutorial;
            }
        }
        // 챌린지 테이블에 레벨로 있는 게임이면 챌린지 모드
        public bool isChallengeMode
        {
            get
            {
                return ThreadSafeSingleton<Global_ChallengeTable>.Instance.GetChallengeLevelInfo(this.game_idx) != null;
            }
        }

        public enum StageGameDigit {
            MISSION = 0,
            STEP = 1,
            LICENSE = 3,
            THEME = 4,
            MAX = 6
        }

        /// <summary>
        /// Zeroes every digit below position i by integer division: for 123456, THEME gives 10000 *
        /// 12 = 120000, LICENSE gives 123000 and STEP gives 123450.
        /// </summary>
        public static int transfer_gameidx(int v, StageGameDigit i)
        {
            int dig = (int)Math.Pow(10, (int)i);
            return dig * (v / dig); 
        }
        /// <summary>
        /// Extracts the field whose lowest digit is at position i, one digit wide for MISSION and
        /// LICENSE and two for STEP and THEME: for 123456, THEME gives 123456 % 1000000 / 10000 =
        /// 12, LICENSE gives 3, STEP gives 45 and MISSION gives 6.
        /// </summary>
        public static int get_gameidx_number(int v, StageGameDigit i)
        {
            int dig = ( i == StageGameDigit.MISSION || i == StageGameDigit.LICENSE ? (int)i + 1 : (int)i + 2 );
            return ( v % (int)Math.Pow(10, dig) ) / (int)Math.Pow(10, (int)i);
        }

        /// <summary>
        /// With is_update it returns null for a negative theme index; otherwise it creates an
        /// uncleared theme with no licences on first use and caches the stored node. Without
        /// is_update it only returns the cached node, which may be null.
        /// </summary>
        public Global_StageTheme get_cur_theme_info( bool is_update = false )
        {
            if( is_update == true )
            {
                if (this.theme_idx < 0)
                {
                    return null;
                }
                if (!this.theme_progress.ContainsKey(this.theme_idx.ToString()))
                {
                    Global_StageTheme theme = new Global_StageTheme();
                    theme.id = this.theme_idx;
                    theme.isClear = false;
                    theme.licences = new Dictionary<string, Global_StageLicence>();
                    theme_progress.Add(this.theme_idx.ToString(), theme);
                }
                this.m_theme_info = this.theme_progress[this.theme_idx.ToString()];
                return this.m_theme_info;
            }
            
            if( this.m_theme_info != null )
            {
                return this.m_theme_info;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Looks up without creating; the argument may be any game index because it is truncated to
        /// the theme level first.
        /// </summary>
        public Global_StageTheme get_theme_info(int theme_index)
        {
            int _theme_idx = GlobalStageModeData.transfer_gameidx(theme_index, GlobalStageModeData.StageGameDigit.THEME);
            if (!this.theme_progress.ContainsKey(_theme_idx.ToString()))
            {
                return null;
            }
            return this.theme_progress[_theme_idx.ToString()];
        }

        /// <summary>
        /// Same pattern one level down: the licence is found or created inside the cached theme,
        /// and the theme is fetched first when none is cached; a new licence starts uncleared with
        /// progress 1 and no steps.
        /// </summary>
        public Global_StageLicence get_cur_license_info( bool is_update = false )
        {
            if( is_update == true )
            {
                if (this.license_idx < 0)
                {
                    return null;
                }
                if (this.m_theme_info == null)
                {
                    this.m_theme_info = get_cur_theme_info(true);
                }
                if (!this.m_theme_info.licences.ContainsKey(this.license_idx.ToString()))
                {
                    Global_StageLicence license = new Global_StageLicence();
                    license.id = this.license_idx;
                    license.isClear = false;
                    license.progress = 1;
                    license.steps = new Dictionary<string, Global_StageStep>();
                    this.m_theme_info.licences.Add(this.license_idx.ToString(), license);
                }
                this.m_license_info = this.m_theme_info.licences[this.license_idx.ToString()];
                return this.m_license_info;
            }
            if (this.m_license_info != null)
            {
                return this.m_license_info;
            }
            return null;
        }

        /// <summary>
        /// Only the theme key is derived here; the licence key is the argument as given, so it must
        /// already be truncated to the licence level, for example 123000, to match keys made by
        /// license_idx.
        /// </summary>
        public Global_StageLicence get_license_info(int license_index)
        {
            int _theme_idx = GlobalStageModeData.transfer_gameidx(license_index, GlobalStageModeData.StageGameDigit.THEME);
            if( !this.theme_progress.ContainsKey(_theme_idx.ToString()) )
            {
                return null;
            }
            if (!this.theme_progress[_theme_idx.ToString()].licences.ContainsKey(license_index.ToString()))
            {
                return null;
            }
            return this.theme_progress[_theme_idx.ToString()].licences[license_index.ToString()];
        }

        /// <summary>
        /// Finds or creates the step inside the cached licence, creating the licence and its theme
        /// first when they are not cached; a new step starts uncleared with empty mission and score
        /// lists.
        /// </summary>
        public Global_StageStep get_cur_step_info( bool is_update = false )
        {
            if( is_update == true )
            {
                if (this.step_idx < 0)
                {
                    return null;
                }
                if (this.m_license_info == null)
                {
                    this.m_license_info = get_cur_license_info(true);
                }
                if (!this.m_license_info.steps.ContainsKey(this.step_idx.ToString()))
                {
                    Global_StageStep step = new Global_StageStep();
                    step.id = this.step_idx;
                    step.isClear = false;
                    step.missions = new List<Global_StageMission>();
                    step.scores = new List<Global_StageScore>();
                    this.m_license_info.steps.Add(this.step_idx.ToString(), step);
                }
                this.m_step_info = this.m_license_info.steps[this.step_idx.ToString()];
                return this.m_step_info;
            }
            if (this.m_step_info != null)
            {
                return this.m_step_info;
            }
            return null;
        }

        /// <summary>
        /// Accepts a full game index and truncates it for each level itself, returning null at the
        /// first level not yet in the tree.
        /// </summary>
        public Global_StageStep get_step_info(int step_index)
        {
            int _theme_idx = GlobalStageModeData.transfer_gameidx(step_index, GlobalStageModeData.StageGameDigit.THEME);
            if (!this.theme_progress.ContainsKey(_theme_idx.ToString()))
            {
                return null;
            }
            int _license_idx = GlobalStageModeData.transfer_gameidx(step_index, GlobalStageModeData.StageGameDigit.LICENSE);
            if (!this.theme_progress[_theme_idx.ToString()].licences.ContainsKey(_license_idx.ToString()))
            {
                return null;
            }
            int _step_idx = GlobalStageModeData.transfer_gameidx(step_index, GlobalStageModeData.StageGameDigit.STEP);
            if (!this.theme_progress[_theme_idx.ToString()].licences[_license_idx.ToString()].steps.ContainsKey(_step_idx.ToString()))
            {
                return null; 
            }
            return this.theme_progress[_theme_idx.ToString()].licences[_license_idx.ToString()].steps[_step_idx.ToString()];
        }

        /// <summary>
        /// Caches the given licence and overwrites it in the cached theme under its own id. It then
        /// stores that theme back into theme_progress under the theme's id; with no cached theme, a
        /// new empty one is created before storing.
        /// </summary>
        public void set_license_info( Global_StageLicence license_info )
        {
            this.m_license_info = license_info;
            if( this.m_theme_info != null )
            {
                this.m_theme_info.Update(this.m_license_info);
            }
            if (this.theme_progress != null)
            {
                if (this.m_theme_info == null)
                {
                    this.m_theme_info = new Global_StageTheme();
                }
                this.theme_progress[this.m_theme_info.id.ToString()] = this.m_theme_info;
            }
        }

        /// <summary>
        /// Writes the step into the cached licence under the step's id, then that licence into the
        /// cached theme, and the theme into theme_progress.
        /// </summary>
        public void set_step_info( Global_StageStep step_info  )
        {
            this.m_step_info = step_info;
            if( this.m_license_info != null )
            {
                this.m_license_info.Update(step_info);
            }
            if( this.m_theme_info != null )
            {
                this.m_theme_info.Update(this.m_license_info);
            }
            if (this.theme_progress != null)
            {
                if (this.m_theme_info == null)
                {
                    this.m_theme_info = new Global_StageTheme();
                }
                this.theme_progress[this.m_theme_info.id.ToString()] = this.m_theme_info;
            }
        }
    }
}
