namespace Modules.App.Services.Viber.Type
{
    /// <summary>
    /// Paths of the messenger API, appended to ViberConfiguration.RequestURL (ShareHostDownloadPhoto
    /// to ShareURL), and the sign-in deep link.
    /// </summary>
    public static class ViberRequest
    {
        /// <summary>
        /// Sign-in link opened in the messenger app; {0} is the app id, {1} the requested
        /// permissions, {2} the platform key.
        /// </summary>
        public const string ViberConnect = "viber://vbconnect?app_id={0}&permissions={1}&key={2}";

        public const string GetUserProfile = "/get_user_profile";
        public const string GetFriendList = "/get_friend_list";
        public const string SendingMessages = "/send_message";
        public const string CurrentlyPlayingStatus = "/set_playing_status";

        /// <summary>
        /// {0} is the photo id of a profile or friend.
        /// </summary>
        public const string ShareHostDownloadPhoto = "/photo/{0}";
    }
}
