using Modules.App.View.Mediators.Base;

namespace Modules.App.View.Mediators.Windows
{
    /// <summary>
    /// Mediator for the level screen's window. InGameState, the tutorial service and the settings
    /// panel's mediator drive the window, so nothing is left to it.
    /// </summary>
    public class InGameWindowMediator : WindowViewMediator
    {
    }
}
