/*
 * Builds the stage progress tree. A theme holds licences and a licence holds steps, each keyed by
 * its id as a decimal string, and a step holds mission and score lists. Add inserts only when the
 * key is absent, so it keeps the first entry for a duplicate id, while Update inserts or
 * overwrites; both create the dictionary on first use.
 */
using System.Collections.Generic;

namespace Shared
{
    public class GameRecord
    {
        public GameRecord()
        {
        }
    }

    public class GlobalStageRecord
    {
        public int id;
        public bool isClear;
    }

    public class Global_StageTheme : GlobalStageRecord
    {
        public Global_StageTheme() : base()
        { }
        public Dictionary<string, Global_StageLicence> licences;

        public void Add(Global_StageLicence licence)
        {
            if (this.licences == null)
            {
                this.licences = new Dictionary<string, Global_StageLicence>();
            }
            // The ContainsKey guard keeps Dictionary.Add from throwing on a duplicate id.
            if (!this.licences.ContainsKey(licence.id.ToString()))
            {
                this.licences.Add(licence.id.ToString(), licence);
            }
        }
        public void Update(Global_StageLicence licence)
        {
            if (this.licences == null)
            {
                this.licences = new Dictionary<string, Global_StageLicence>();
            }
            this.licences[licence.id.ToString()] = licence;
        }
    }

    public class Global_StageLicence : GlobalStageRecord
    {
        public Global_StageLicence() : base()
        { }

        /// <summary>
        /// Starts at 0 here; GlobalStageModeData sets it to 1 when it creates a licence.
        /// </summary>
        public byte  progress = 0; // StageLicenseType
        public bool isReceiveAllClearReward = false;   // 올클리어 보상을 받았는지
        public Dictionary<string, Global_StageStep> steps;

        public void Add(Global_StageStep step)
        {
            if (this.steps == null)
            {
                this.steps = new Dictionary<string, Global_StageStep>();
            }
            if (!this.steps.ContainsKey(step.id.ToString()))
            {
                this.steps.Add(step.id.ToString(), step);
            }
        }
        public void Update(Global_StageStep step)
        {
            if (this.steps == null)
            {
                this.steps = new Dictionary<string, Global_StageStep>();
            }
            this.steps[step.id.ToString()] = step;
        }
    }

    public class Global_StageStep : GlobalStageRecord
    {
        public Global_StageStep() : base()
        { }

        /// <summary>
        /// Both lists start empty, so a new step can be appended to without a null check.
        /// </summary>
        public List<Global_StageMission> missions = new List<Global_StageMission>();
        public List<Global_StageScore> scores = new List<Global_StageScore>();
    }

    public class Global_StageMission : GlobalStageRecord
    {
        public Global_StageMission() : base()
        { }

        public byte star = 0;
    }

    public class Global_StageScore
    {
        public int mapId = 0;
        public byte shotCount = 0;
        public short point = 0;

        public Global_StageScore()
        { 
        }

        /// <summary>
        /// Two scores match only when map, shot count and point are all equal; the first differing
        /// field returns false.
        /// </summary>
        public bool IsSame(Global_StageScore compareScore)
        {
            if(this.mapId != compareScore.mapId)
            {
                return false;
            }
            if (this.shotCount != compareScore.shotCount)
            {
                return false;
            }
            if (this.point != compareScore.point)
            {
                return false;
            }
            return true;
        }
    }
}
