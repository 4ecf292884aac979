// Stand-in for the match-3 core (m3core): one star of a target and the score that earns it.
namespace m3core.v3.impl
{
    public class Star
    {
        public int numberPoints;
    }
}
