using Modules.App.Services.Network.Data;

namespace Modules.App.Services.Network.Response
{
    /// <summary>
    /// Answer to a verified store purchase.
    /// </summary>
    public class InAppResponse
    {
        public UserModel user_model;
        public string product_id;
        public int is_test;
    }
}
