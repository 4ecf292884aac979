/*
 * Holds the level number for a tutorial mark.
 */
namespace Modules.App.Data.Tutorial
{
    public class TutorialMark
    {
        public int NumberLevel;
    }
}
