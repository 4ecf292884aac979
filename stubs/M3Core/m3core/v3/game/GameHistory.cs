// Stand-in for the match-3 core (m3core): the record of a played game; the app only stores it.
namespace m3core.v3.game
{
    public class GameHistory
    {
        public int levelId;
        public int seedId;
    }
}
