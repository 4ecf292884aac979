namespace Modules.App.View.UI.Windows
{
    /// <summary>
    /// How the tutorial masker darkens the in-game window: all of it, all but the highlighted part, or all but the game field.
    /// </summary>
    public enum MaskerType
    {
        Default,
        Highlight,
        GameField
    }
}
