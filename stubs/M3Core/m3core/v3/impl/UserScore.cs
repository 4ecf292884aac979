// Stand-in for the match-3 core (m3core): the score the player has collected on a target.
namespace m3core.v3.impl
{
    public class UserScore
    {
        public int collected;
    }
}
