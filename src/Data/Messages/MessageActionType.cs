/*
 * Declares an enum with no members, so only the default value 0 exists.
 */
namespace Modules.App.Data.Messages
{
    public enum MessageActionType
    {
    }
}
