using Modules.App.Services.Network.Data;

namespace Modules.App.Services.Network.Response
{
    /// <summary>
    /// Answer to the social rating commands; each fills one of the two arrays.
    /// </summary>
    public class FriendsMapResponse
    {
        public FriendProgress[] friends_progress;
        public FriendProgress[] level_progress;
    }
}
