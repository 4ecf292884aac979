using Modules.App.Services.Network.Data;

namespace Modules.App.Services.Network.Response
{
    /// <summary>
    /// Answer to the cheats that set gold, lives or social progress.
    /// </summary>
    public class CheatResourceResponse
    {
        public long timestamp;
        public UserModel user_model;
    }
}
