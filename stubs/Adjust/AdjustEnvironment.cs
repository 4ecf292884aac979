// Stands in for the Adjust SDK's com.adjust.sdk.AdjustEnvironment (the SDK is not here).
namespace com.adjust.sdk
{
    public enum AdjustEnvironment
    {
    }
}
