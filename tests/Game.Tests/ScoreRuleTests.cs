/*
 * Pins NSUtils' hole-result and shot-timing rules with worked cases at their boundaries.
 */
using Shared;
using Xunit;

// NSUtils: its rules that the in-game round scores and times shots by.
public class ScoreRuleTests
{
    [Fact]
    public void HoleResultsFollowTheStrokesAgainstPar()
    {
        Assert.Equal(eHoleResultType.HOLE_IN_ONE, NSUtils.CalcHoleResult(3, 1, eShotResultType.HOLE_IN));
        Assert.Equal(eHoleResultType.EAGLE, NSUtils.CalcHoleResult(5, 3, eShotResultType.HOLE_IN));
        // Par 4 holed in 8 is +4 and still counts as a result, P4, while the same 8 strokes
        // without holing out is a give-up.
        Assert.Equal(eHoleResultType.P4, NSUtils.CalcHoleResult(4, 8, eShotResultType.HOLE_IN));       // holed at twice par
        Assert.Equal(eHoleResultType.GIVE_UP, NSUtils.CalcHoleResult(4, 8, eShotResultType.FAIRWAY));  // twice par, not holed
        Assert.Equal(eHoleResultType.GIVE_UP, NSUtils.CalcHoleResult(5, 11, eShotResultType.HOLE_IN)); // beyond +5
    }

    [Fact]
    public void NiceShotTimingAndPowerMeetAtTheSameBound()
    {
        Assert.True(NSUtils.IsNiceShotTiming(-1f));
        Assert.False(NSUtils.IsNiceShotTiming(1.01f));
        Assert.Equal(0.98f, NSUtils.CalcPowerFactorByTimingValue(0f), 4);
        // Just past -1 the factor drops to about 0.93, while -1 itself is still a nice-shot
        // timing.
        Assert.Equal(0.93f, NSUtils.CalcPowerFactorByTimingValue(-1.0001f), 3);
        Assert.Equal(0.80f, NSUtils.CalcPowerFactorByTimingValue(2f), 4);
    }
}
