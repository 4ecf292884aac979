namespace Modules.App.View.UI.Strips
{
    /// <summary>
    /// The message the in-game strip shows.
    /// </summary>
    public enum InGameMessageStripType
    {
        NoPossibleMoves
    }
}
