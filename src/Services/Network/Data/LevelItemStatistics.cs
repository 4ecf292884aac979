/*
 * Total, win, lose and three-star counts for a level.
 */
namespace Modules.App.Services.Network.Data
{
    public class LevelItemStatistics
    {
        public int total_count;
        public int win_count;
        public int lose_count;
        public int three_stars_count;
    }
}
