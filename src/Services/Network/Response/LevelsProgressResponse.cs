using Modules.App.Services.Network.Data;

namespace Modules.App.Services.Network.Response
{
    /// <summary>
    /// Answer to the level cheat: the whole progress after the change.
    /// </summary>
    public class LevelsProgressResponse
    {
        public LevelItem[] user_levels;
        public TutorialItem[] user_tutorial;
        public UserPowerUpItem[] user_powerups;
    }
}
