// Stand-in for the match-3 core (m3core): what the configurator sets up for one level, the target
// and the tutorial steps to play.
using m3core.v3.game.cmp;
using m3core.v3.impl;

namespace m3core.v3.game
{
    public class GameCore
    {
        public Target target;
        public SGTutorial[] tutorial = new SGTutorial[0];
    }
}
