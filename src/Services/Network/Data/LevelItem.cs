/*
 * A user's stored result for one level with attached statistics; user_id here is a string, not an
 * int.
 */
namespace Modules.App.Services.Network.Data
{
    public class LevelItem
    {
        public int id;
        public string user_id;
        public int level_id;
        public int stars;
        public int score;
        public int moves;
        public int completion_state;
        public LevelItemStatistics statistics;
    }
}
