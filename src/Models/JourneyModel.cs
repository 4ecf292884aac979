using System.Collections.Generic;
using Modules.App.Data.Journeys;
using Modules.App.Models.Base;

namespace Modules.App.Models
{
    /// <summary>
    /// Holds the journeys (map locations) built from static data, each with its levels.
    /// </summary>
    public class JourneyModel : ModelBase
    {
        private List<Journey> _journeys;

        public JourneyModel()
        {
            _journeys = new List<Journey>();
        }

        public List<Journey> Journeys
        {
            get
            {
                return _journeys;
            }
            set
            {
                _journeys = value;
            }
        }

        /// <summary>
        /// The journey that holds the level with that number, or null when no journey has it.
        /// </summary>
        public Journey GetJourney(int levelNumber)
        {
            for (int i = 0, cache = _journeys.Count; i < cache; i++)
            {
                Journey journey = _journeys[i];
                for (int j = 0; j < journey.Levels.Length; j++)
                {
                    if (journey.Levels[j].Number == levelNumber)
                    {
                        return journey;
                    }
                }
            }
            return null;
        }
    }
}
