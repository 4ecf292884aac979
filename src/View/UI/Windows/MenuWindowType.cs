namespace Modules.App.View.UI.Windows
{
    /// <summary>
    /// The start screen's loading bar, or its connection menu for choosing how to sign in.
    /// </summary>
    public enum MenuWindowType
    {
        Loading,
        ConnectionMenu
    }
}
