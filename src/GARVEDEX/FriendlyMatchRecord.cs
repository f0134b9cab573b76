namespace GARVEDEX
{
    /// <summary>
    /// One game of a friendly match streak: curWin above 0 is a win (the streak count), 0 a hold,
    /// -1 a loss.
    /// </summary>
    public class FriendlyMatchRecord
    {
        public int curWin;
        public int gameOrder;
        public int resultGrade;
    }
}
