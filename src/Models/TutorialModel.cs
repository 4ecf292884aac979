using System.Collections.Generic;
using m3core.v3.type;
using Modules.App.Data.Tutorial;
using Modules.App.Models.Base;

namespace Modules.App.Models
{
    /// <summary>
    /// Holds the tutorial levels from static data and the tutorial state of the session: whether
    /// tutorials are wanted, whether the in-game tutorial runs and which kind of step it is on.
    /// TutorialLevels is null until static data is applied.
    /// </summary>
    public class TutorialModel : ModelBase
    {
        private TutorialLevel[] _tutorialLevels;
        private TypeTutorial _typeTutorial;
        private bool _isNeedTutorial;
        private bool _isGameTutorialEnabled;
        private bool _isNeedTutorialArrowAfterLevel;
        private bool _isHardTutorialComplete;
        private bool _isSoftTutorialComplete;

        public TutorialModel()
        {
            _typeTutorial = TypeTutorial.NO_TYPE;
        }

        public TutorialLevel[] TutorialLevels
        {
            get
            {
                return _tutorialLevels;
            }
            set
            {
                _tutorialLevels = value;
            }
        }

        /// <summary>
        /// The kind of the tutorial step on show; NO_TYPE outside the in-game tutorial.
        /// </summary>
        public TypeTutorial TypeTutorial
        {
            get
            {
                return _typeTutorial;
            }
            set
            {
                _typeTutorial = value;
            }
        }

        /// <summary>
        /// Whether levels are loaded with their tutorials.
        /// </summary>
        public bool IsNeedTutorial
        {
            get
            {
                return _isNeedTutorial;
            }
            set
            {
                _isNeedTutorial = value;
            }
        }

        /// <summary>
        /// True from the start to the end of the in-game tutorial.
        /// </summary>
        public bool IsGameTutorialEnabled
        {
            get
            {
                return _isGameTutorialEnabled;
            }
            set
            {
                _isGameTutorialEnabled = value;
            }
        }

        /// <summary>
        /// True while the in-game tutorial leads the player through the UI outside the board: the
        /// POWER_UP_BUY step, which goes through the power-up purchase popups. It ends when the
        /// tutorial moves on to its next step.
        /// </summary>
        public bool IsUITutorialEnabled
        {
            get
            {
                return _typeTutorial == TypeTutorial.POWER_UP_BUY;
            }
        }

        public bool IsNeedTutorialArrowAfterLevel
        {
            get
            {
                return _isNeedTutorialArrowAfterLevel;
            }
            set
            {
                _isNeedTutorialArrowAfterLevel = value;
            }
        }

        public bool IsHardTutorialComplete
        {
            get
            {
                return _isHardTutorialComplete;
            }
            set
            {
                _isHardTutorialComplete = value;
            }
        }

        public bool IsSoftTutorialComplete
        {
            get
            {
                return _isSoftTutorialComplete;
            }
            set
            {
                _isSoftTutorialComplete = value;
            }
        }

        /// <summary>
        /// True when the tutorial step on show is of that kind.
        /// </summary>
        public bool IsNeedTutorialByType(TypeTutorial typeTutorial)
        {
            return _typeTutorial == typeTutorial;
        }

        /// <summary>
        /// The tutorial of the level with that number, or null when the level has none.
        /// </summary>
        public TutorialLevel GetTutorialLevel(int numberLevel)
        {
            if (_tutorialLevels == null)
                return null;

            for (int i = 0, cache = _tutorialLevels.Length; i < cache; i++)
            {
                TutorialLevel tutorialLevel = _tutorialLevels[i];
                if (tutorialLevel.Number == numberLevel)
                {
                    return tutorialLevel;
                }
            }
            return null;
        }

        /// <summary>
        /// The tutorial with that static id, or null.
        /// </summary>
        public TutorialLevel GetTutorialById(int id)
        {
            if (_tutorialLevels == null)
                return null;

            for (int i = 0, cache = _tutorialLevels.Length; i < cache; i++)
            {
                TutorialLevel tutorialLevel = _tutorialLevels[i];
                if (tutorialLevel.Id == id)
                {
                    return tutorialLevel;
                }
            }
            return null;
        }

        /// <summary>
        /// The tutorials of that category in static order; null before static data is applied.
        /// </summary>
        public List<TutorialLevel> GetTutorialLevelsByCategory(TutorialCategoryType category)
        {
            if (_tutorialLevels == null)
                return null;

            List<TutorialLevel> tutorialLevels = new List<TutorialLevel>();
            for (int i = 0, cache = _tutorialLevels.Length; i < cache; i++)
            {
                TutorialLevel tutorialLevel = _tutorialLevels[i];
                if (tutorialLevel.CategoryType == category)
                {
                    tutorialLevels.Add(tutorialLevel);
                }
            }
            return tutorialLevels;
        }
    }
}
