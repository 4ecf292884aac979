// Stand-in for the match-3 core (m3core): a level's target as the app reads it.
using m3core.v3.impl;
using m3core.v3.type;

namespace m3core.v3.api
{
    public interface ITarget
    {
        TypeTarget type { get; }
        bool complete { get; }
        Limitation limitation { get; }
        UserScore userScore { get; }

        int getStarsCount();
        float calculateProgress();
    }
}
