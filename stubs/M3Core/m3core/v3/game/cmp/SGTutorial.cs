// Stand-in for the match-3 core (m3core): one step of a level's tutorial.
using m3core.v3.type;

namespace m3core.v3.game.cmp
{
    public class SGTutorial
    {
        public TypeTutorial type;
        /// <summary>
        /// Index of the step in the level's tutorial, from 0.
        /// </summary>
        public int numberStep;
        public TypePower activePowerUp;
    }
}
