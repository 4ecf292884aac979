namespace Modules.App.View.UI.Panels.PopupsPanels.Tutorial
{
    /// <summary>
    /// The side of its target on which the tutorial arrow is placed.
    /// </summary>
    public enum ArrowPositioningType
    {
        OnTheLeft,
        OnTheRight,
        OnTheTop,
        OnTheBottom
    }
}
