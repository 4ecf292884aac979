namespace Modules.App.View.UI.Panels
{
    /// <summary>
    /// The goal panel for a level target: elements to collect, or a score to reach.
    /// </summary>
    public enum GoalPanelType
    {
        None,
        ElementsGoal,
        ScoreGoal
    }
}
