/*
 * Level identity: its number and its config number.
 */
namespace Modules.App.Data.Levels
{
    public class LevelDescription
    {
        public int Number;
        public int ConfigNumber;
    }
}
