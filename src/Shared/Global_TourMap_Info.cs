namespace Shared
{
    /// <summary>
    /// One row of Global_TourMap.txt: hole hole_no of map pattern map_pattern (hole holes long) is
    /// played on map.
    /// </summary>
    public class Global_TourMap_Info
    {
        public int unique_key;
        public int map_pattern;
        public int hole;
        public int hole_no;
        public int map;
    }
}
