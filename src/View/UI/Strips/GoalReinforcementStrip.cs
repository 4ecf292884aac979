using Modules.App.View.UI.Base;

namespace Modules.App.View.UI.Strips
{
    /// <summary>
    /// Strip that reminds the player of the level's goal when the level starts.
    /// </summary>
    public class GoalReinforcementStrip : UIViewBase
    {
    }
}
