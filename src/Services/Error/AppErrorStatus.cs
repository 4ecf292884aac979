namespace Modules.App.Services.Error
{
    /// <summary>
    /// Error passed to the fail callbacks of the commands; AppError maps server and messenger
    /// error codes to it.
    /// </summary>
    public enum AppErrorStatus
    {
        UnknowApplicationError,
        GeneralNoInternetConnection,
        NetworkNoConnection,
        ServerApiVersionIsNotCorrect,
        ServerStaticVersionIsNotCorrect,
        ServerCantFindUserWithSuchId,
        ServerCantSendMoreInvites,
        ViberNotAuthenticated,
        ViberInvalidData,
        ViberAppsApiAppBlocked
    }
}
