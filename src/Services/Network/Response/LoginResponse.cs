using Modules.App.Services.Network.Data;

namespace Modules.App.Services.Network.Response
{
    /// <summary>
    /// Answer to the login commands: the key for later requests and the whole game state.
    /// </summary>
    public class LoginResponse
    {
        public string auth_key;
        public long timestamp;
        public GameState gamestate;
    }
}
