/*
 * Groups three strings, pname, sec and time, as one record with no behaviour.
 */
namespace Shared {
    public class PerfHistory {
        public string pname;
        public string sec;
        public string time;
    }
}
