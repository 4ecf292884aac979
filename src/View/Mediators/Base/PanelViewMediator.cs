/*
 * A MediatorBase subtype that adds no members of its own.
 */
namespace Modules.App.View.Mediators.Base
{
    public class PanelViewMediator : MediatorBase
    {
    }
}
