using Modules.App.View.Mediators.Base;

namespace Modules.App.View.Mediators.Windows
{
    /// <summary>
    /// Mediator for the loading window, which has no buttons and shows nothing that changes.
    /// </summary>
    public class LoadingWindowMediator : WindowViewMediator
    {
    }
}
