// Stand-in for the match-3 core (m3core): one level's data as read from its level file
// (Resources/Levels/<level>): moves, star scores, target type and tutorial steps.
using m3core.v3.game.cmp;
using m3core.v3.type;

namespace m3core.v3.impl
{
    public class LevelConfig
    {
        public int number;
        public int moves;
        public int[] stars;
        public TypeTarget type;
        public SGTutorial[] tutorial = new SGTutorial[0];
    }
}
