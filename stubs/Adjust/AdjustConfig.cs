// Stands in for the Adjust SDK's com.adjust.sdk.AdjustConfig (the SDK is not here): the settings Adjust.start takes.
namespace com.adjust.sdk
{
    public class AdjustConfig
    {
        public AdjustConfig(string appToken, AdjustEnvironment environment)
        {
            AppToken = appToken;
            Environment = environment;
            LogLevel = AdjustLogLevel.Info;
        }

        public string AppToken { get; private set; }

        public AdjustEnvironment Environment { get; private set; }

        public AdjustLogLevel LogLevel { get; private set; }

        public bool SendInBackground { get; private set; }

        public bool EventBufferingEnabled { get; private set; }

        public void setLogLevel(AdjustLogLevel logLevel)
        {
            LogLevel = logLevel;
        }

        public void setSendInBackground(bool sendInBackground)
        {
            SendInBackground = sendInBackground;
        }

        public void setEventBufferingEnabled(bool eventBufferingEnabled)
        {
            EventBufferingEnabled = eventBufferingEnabled;
        }
    }
}
