using Modules.App.Services.Viber.Type;

namespace Modules.App.Services.Error
{
    /// <summary>
    /// Maps the integer error codes of the game server and of the messenger API to AppErrorStatus.
    /// A code that is not listed gives UnknowApplicationError.
    /// </summary>
    public static class AppError
    {
        #region [] Server

        /// <summary>
        /// The request did not reach the server or got no valid answer (set by the client).
        /// </summary>
        private const int ServerNoConnection = 1;
        private const int ServerApiVersionIsNotCorrect = 102;
        private const int ServerStaticVersionIsNotCorrect = 103;
        private const int ServerCantFindUserWithSuchId = 201;

        public static AppErrorStatus GetServerErrorStatus(int errorCode)
        {
            switch (errorCode)
            {
                case ServerNoConnection:
                    return AppErrorStatus.NetworkNoConnection;

                case ServerApiVersionIsNotCorrect:
                    return AppErrorStatus.ServerApiVersionIsNotCorrect;

                case ServerStaticVersionIsNotCorrect:
                    return AppErrorStatus.ServerStaticVersionIsNotCorrect;

                case ServerCantFindUserWithSuchId:
                    return AppErrorStatus.ServerCantFindUserWithSuchId;

                default:
                    return AppErrorStatus.UnknowApplicationError;
            }
        }

        #endregion

        #region [] Viber

        public static AppErrorStatus GetViberErrorStatus(int errorCode)
        {
            switch (errorCode)
            {
                case ViberResponseStatus.NoInternetConnection:
                    return AppErrorStatus.NetworkNoConnection;

                case ViberResponseStatus.InvalidAuthToken:
                    return AppErrorStatus.ViberNotAuthenticated;

                case ViberResponseStatus.BadData:
                case ViberResponseStatus.MissingData:
                    return AppErrorStatus.ViberInvalidData;

                case ViberResponseStatus.AppBlocked:
                    return AppErrorStatus.ViberAppsApiAppBlocked;

                default:
                    return AppErrorStatus.UnknowApplicationError;
            }
        }

        #endregion
    }
}
