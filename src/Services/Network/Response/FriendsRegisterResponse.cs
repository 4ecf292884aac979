using Modules.App.Services.Network.Data;

namespace Modules.App.Services.Network.Response
{
    /// <summary>
    /// Answer to social_friends_register: the friendships the server knows.
    /// </summary>
    public class FriendsRegisterResponse
    {
        public long timestamp;
        public FriendItem[] user_friends;
    }
}
