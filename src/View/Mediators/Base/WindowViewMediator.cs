/*
 * A MediatorBase subtype that declares nothing beyond its base.
 */
namespace Modules.App.View.Mediators.Base
{
    public class WindowViewMediator : MediatorBase
    {
    }
}
