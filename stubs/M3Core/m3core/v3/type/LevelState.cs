// Stand-in for the match-3 core (m3core): the state a level's target reports when the game ends.
namespace m3core.v3.type
{
    public enum LevelState
    {
        NO_STATE,
        FIREWORK,
        COMPLETE,
        FAIL,
        NO_MORE_MOVES
    }
}
