/*
 * GameRecordStatistics holds integer counters for a game record, each starting at zero. The shot,
 * hole and game context classes declare only empty constructors.
 */
namespace Shared
{
    public class GameRecordStatistics
    {
        public int nice = 0;
        public int perfect = 0;
        public int parsave = 0;
        public int parbreak = 0;
        public int fairtry = 0;
        public int fairhit = 0;
        public int putt = 0;
        public int holecnt = 0;
        public int shotcnt = 0;
        public GameRecordStatistics() 
        {
        }
    }

    public class ShotStatisticsContext
    {
        public ShotStatisticsContext() 
        {             
        }
    }
    public class HoleStatisticsContext 
    {
        public HoleStatisticsContext() 
        {             
        }

        public static HoleStatisticsContext Build()
        {
            return null;
        }
    }
    public class GameStatisticsContext 
    {
        public GameStatisticsContext() 
        {             
        }
    }
}
