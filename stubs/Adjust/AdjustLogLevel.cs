// Stands in for the Adjust SDK's com.adjust.sdk.AdjustLogLevel (the SDK is not here).
namespace com.adjust.sdk
{
    public enum AdjustLogLevel
    {
        Info
    }
}
