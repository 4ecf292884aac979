namespace Modules.App.Services.Analytics
{
    /// <summary>
    /// Step of the start-up that is reported to analytics.
    /// </summary>
    public enum LoadingStepType
    {
        LoadingStarted,
        LoadingProgress,
        LoadingFinished,
        ViberConnectionScreen,
        FirstTutorialStep
    }
}
