// Stand-in for the match-3 core (m3core): sets up the core for one level from its level data.
using m3core.v3.game.cmp;
using m3core.v3.impl;

namespace m3core.v3.game
{
    public class CoreConfigurator
    {
        public GameCore core = new GameCore();

        /// <summary>
        /// The core's own settings (board, elements) have no counterpart in the stand-in, which has
        /// no board; the level data come from LoaderLevelDataFromResource.
        /// </summary>
        public void loadPointerToConfig(string path)
        {
        }

        /// <summary>
        /// The level's tutorial is played only when the app asks for tutorials.
        /// </summary>
        public void loadLevelConfig(LevelConfig levelConfig, bool isNeedTutorial)
        {
            core.target = new Target(levelConfig);
            core.tutorial = isNeedTutorial ? levelConfig.tutorial : new SGTutorial[0];
        }
    }
}
