// Stand-in for the match-3 core (m3core): one element a goal asks for (its kind and colour 1..6).
using m3core.v3.type;

namespace m3core.v3.cmp
{
    public class TrComponent
    {
        public TypeElement typeElement;
        public int color;
    }
}
