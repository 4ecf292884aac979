/*
 * Message record with an action type, a gift type and a user id.
 */
namespace Modules.App.Data.Messages
{
    public class Message
    {
        public MessageActionType ActionType;
        public MessageGiftType GiftType;
        public string UserId;
    }
}
