/*
 * Empty base class for the app's models; it adds no state.
 */
namespace Modules.App.Models.Base
{
    public class ModelBase
    {
        public ModelBase()
        {
        }
    }
}
