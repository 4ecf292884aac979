namespace Modules.App.Data.Tutorial
{
    /// <summary>
    /// A general tutorial, or one that introduces a power-up.
    /// </summary>
    public enum TutorialLevelType
    {
        General,
        Powerup
    }
}
