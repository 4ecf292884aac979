// Stand-in for the match-3 core (m3core): a seed (board layout) of a level; the app only stores it.
using m3core.v3.type;

namespace m3core.v3.impl
{
    public class SeedConfig
    {
        public int id;
        public TypeSeed typeSID;
    }
}
