/*
 * A MediatorBase subtype with no members; it inherits all behavior.
 */
namespace Modules.App.View.Mediators.Base
{
    public class PopupViewMediator : MediatorBase
    {
    }
}
