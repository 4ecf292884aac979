/*
 * Holds the server time and the user model sent back after the rate-us acceptance.
 */
using Modules.App.Services.Network.Data;

namespace Modules.App.Services.Network.Response
{
    /// <summary>
    /// Answer to user_set_rate_accept.
    /// </summary>
    public class SetRateUsResponse
    {
        public long timestamp;
        public UserModel user_model;
    }
}
