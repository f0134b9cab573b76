namespace Shared
{
    /// <summary>
    /// The condition of one PvP mission as its formula text gives it; nothing in the client checks
    /// it yet, the table only keeps it by mission id.
    /// </summary>
    public class PVPMissionConditionGroup
    {
        public string formula;

        public PVPMissionConditionGroup(string _formula)
        {
            formula = _formula.Trim();
        }
    }

    public static class PVPMissionConditionFactory
    {
        // 공식이 비어 있으면 조건 없음 (null)
        public static PVPMissionConditionGroup Generate(string formula)
        {
            if (string.IsNullOrEmpty(formula) || formula.Trim().Length == 0)
                return null;
            return new PVPMissionConditionGroup(formula);
        }
    }
}
