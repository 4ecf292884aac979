using System.Collections.Generic;
using Modules.App.Data.Levels;
using Modules.App.Models.Base;

namespace Modules.App.Models
{
    /// <summary>
    /// Holds the levels built from static data and the number of levels on the map, which is
    /// given to the constructor and does not follow the length of Levels.
    /// </summary>
    public class LevelModel : ModelBase
    {
        private readonly int _numberLevels;
        private Level[] _levels;

        /// <summary>
        /// Levels stays empty until static data is applied.
        /// </summary>
        public LevelModel(int numberLevels)
        {
            _numberLevels = numberLevels;
            _levels = new Level[0];
        }

        public int NumberLevels
        {
            get
            {
                return _numberLevels;
            }
        }

        public Level[] Levels
        {
            get
            {
                return _levels;
            }
            set
            {
                _levels = value;
            }
        }

        /// <summary>
        /// The level with that number, or null when static data has no such level.
        /// </summary>
        public Level GetLevel(int number)
        {
            for (int i = 0, cache = _levels.Length; i < cache; i++)
            {
                Level level = _levels[i];
                if (level.Number == number)
                {
                    return level;
                }
            }
            return null;
        }

        /// <summary>
        /// The levels numbered from begin to end, both included, in the order of Levels.
        /// </summary>
        public List<Level> GetLevels(int begin, int end)
        {
            List<Level> levels = new List<Level>();
            for (int i = 0, cache = _levels.Length; i < cache; i++)
            {
                Level level = _levels[i];
                if (level.Number >= begin && level.Number <= end)
                {
                    levels.Add(level);
                }
            }
            return levels;
        }

        /// <summary>
        /// Marks the level with that number as the current one and clears the mark on every other
        /// level.
        /// </summary>
        public void SetActiveLevel(int number)
        {
            for (int i = 0, cache = _levels.Length; i < cache; i++)
            {
                Level level = _levels[i];
                level.IsCurrent = level.Number == number;
            }
        }
    }
}
