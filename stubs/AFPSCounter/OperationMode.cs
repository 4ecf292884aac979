// Stands in for Advanced FPS Counter's CodeStage.AdvancedFPSCounter.OperationMode (the plug-in is not here).
namespace CodeStage.AdvancedFPSCounter
{
    public enum OperationMode
    {
        /// <summary>
        /// Counts nothing.
        /// </summary>
        Disabled,
        /// <summary>
        /// Counts without showing the counters.
        /// </summary>
        Background,
        /// <summary>
        /// Counts and shows the counters (nothing is drawn here).
        /// </summary>
        Normal
    }
}
