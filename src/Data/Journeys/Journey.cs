/*
 * Numbered journey holding the descriptions of its levels in an array.
 */
using Modules.App.Data.Levels;

namespace Modules.App.Data.Journeys
{
    public class Journey
    {
        public int Number;
        public LevelDescription[] Levels;
    }
}
