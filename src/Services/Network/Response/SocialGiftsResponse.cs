using Modules.App.Services.Network.Data;

namespace Modules.App.Services.Network.Response
{
    /// <summary>
    /// Answer to social_gift_list: the gifts waiting for the player.
    /// </summary>
    public class SocialGiftsResponse
    {
        public SocialGift[] social_gifts;
    }
}
