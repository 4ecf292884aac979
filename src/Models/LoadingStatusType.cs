namespace Modules.App.Models
{
    /// <summary>
    /// Step of the start-up and login work that the loading popup names in its text.
    /// </summary>
    public enum LoadingStatusType
    {
        CheckViberApplication,
        ConnectToViber,
        GetViberToken,
        GetPlayerProfile,
        GetFriendsProfiles,
        ConnectToServer,
        ServerRegistration,
        ViberLogin,
        ServerFriendsRegistration,
        GatheringFriendsData,
        FriendsProgressLoading
    }
}
