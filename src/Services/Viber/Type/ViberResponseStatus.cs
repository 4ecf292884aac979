namespace Modules.App.Services.Viber.Type
{
    /// <summary>
    /// Error codes that ViberService reports: -1 and -2 are its own, 0 to 12 are the status field
    /// of the messenger API's answers, and any other code is an HTTP status.
    /// </summary>
    public static class ViberResponseStatus
    {
        public const int RequestException = -2;
        public const int NoInternetConnection = -1;
        public const int Ok = 0;
        public const int InvalidUrl = 1;
        public const int InvalidAuthToken = 2;
        public const int BadData = 3;
        public const int MissingData = 4;
        public const int ReceiverNotRegistered = 5;
        public const int ReceiverNotSubscribed = 6;
        public const int AppBlocked = 7;
        public const int AppNotFound = 8;
        public const int AppSuspended = 9;
        public const int WebhookNotSet = 10;
        public const int ReceiverNoSuitableDevice = 11;
        public const int TooManyRequests = 12;

        /// <summary>
        /// Readable name of a code for the log, e.g. 2 gives "InvalidAuthToken" and 404 gives
        /// "HTTP 404".
        /// </summary>
        public static string GetErrorNameByCode(int code)
        {
            switch (code)
            {
                case RequestException: return "RequestException";
                case NoInternetConnection: return "NoInternetConnection";
                case Ok: return "Ok";
                case InvalidUrl: return "InvalidUrl";
                case InvalidAuthToken: return "InvalidAuthToken";
                case BadData: return "BadData";
                case MissingData: return "MissingData";
                case ReceiverNotRegistered: return "ReceiverNotRegistered";
                case ReceiverNotSubscribed: return "ReceiverNotSubscribed";
                case AppBlocked: return "AppBlocked";
                case AppNotFound: return "AppNotFound";
                case AppSuspended: return "AppSuspended";
                case WebhookNotSet: return "WebhookNotSet";
                case ReceiverNoSuitableDevice: return "ReceiverNoSuitableDevice";
                case TooManyRequests: return "TooManyRequests";
                default: return "HTTP " + code;
            }
        }
    }
}
