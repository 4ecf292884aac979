using Modules.App.Services.Network.Data;

namespace Modules.App.Services.Network.Response
{
    /// <summary>
    /// Answer to a purchase of lives or moves with coins.
    /// </summary>
    public class InternalPurchaseResponse
    {
        public long timestamp;
        public UserModel user_model;
    }
}
