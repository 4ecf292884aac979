using Modules.App.Services.Network.Data;

namespace Modules.App.Services.Network.Response
{
    /// <summary>
    /// Answer to cheat_reset: the game state after the reset.
    /// </summary>
    public class ResetProgressResponse
    {
        public long timestamp;
        public GameState gamestate;
    }
}
