using Modules.App.Models.Base;

namespace Modules.App.Models
{
    /// <summary>
    /// Model for the player's messages. The scope creates and drops it; it holds nothing yet.
    /// </summary>
    public class MessageModel : ModelBase
    {
        public MessageModel()
        {
        }
    }
}
