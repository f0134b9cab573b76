/*
 * Reply with game records grouped under string keys, overall statistics, a theme code and map IDs,
 * plus an ErrorInfo.
 */
using System.Collections.Generic;
using Shared;
using Shared_Global;

namespace GARVEDEX
{
    public class SC_GetRecordDetail : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public Dictionary<string, List<Global_GameRecord>> records = new Dictionary<string, List<Global_GameRecord>>();
        public PlayerRecordStatistics statistics = new PlayerRecordStatistics();
        /// <summary>
        /// Stays 110000 when the sender leaves it unset.
        /// </summary>
        public int themeCode = 110000;
        public List<int> mapIDs = new List<int>();

        public SC_GetRecordDetail()
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor, then sets the sequence.
        /// </summary>
        public SC_GetRecordDetail(long _seq) :
           this()
        {
            this.packet_sequence = _seq;
        }
    }
}
