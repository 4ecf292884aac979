namespace Modules.App.View.UI.Popups
{
    /// <summary>
    /// The level target popup before a level and after a won or lost one.
    /// </summary>
    public enum LevelTargetPopupType
    {
        PreLevel,
        AfterLevelWin,
        AfterLevelLose
    }
}
