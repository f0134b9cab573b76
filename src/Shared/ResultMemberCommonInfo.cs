using System;

namespace Shared
{
    /// <summary>
    /// This class has no members and carries no data.
    /// </summary>
    public class DiscountInfo
    {
    }

    public class BannerInfo
    {
        /// <summary>
        /// This is a relative weight, not a percentage, so it is compared against the other
        /// banners' weights.
        /// </summary>
        public int m_Weight; // Used to calculate the probability of banner to be shown
        public string m_FileName; // The file name of banner jpeg file
        public byte m_ActionType; // Action will be performed when a user click the banner

        public string m_ActionParameter; // Argument of the action to be performed
    }
}
