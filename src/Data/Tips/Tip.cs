/*
 * A tip identified only by its key string.
 */
namespace Modules.App.Data.Tips
{
    public class Tip
    {
        public string Key;
    }
}
