namespace Modules.App.View.UI.Panels
{
    /// <summary>
    /// The element shown in an elements goal.
    /// </summary>
    public enum GoalElementType
    {
        None,
        BlueElement,
        GreenElement,
        OrangeElement,
        PinkElement,
        RedElement,
        YellowElement,
        BottomRowElement
    }
}
