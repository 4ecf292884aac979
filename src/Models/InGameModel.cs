using System.Collections.Generic;
using m3core.v3.api;
using Modules.App.Data.Levels;
using Modules.App.Data.Users;
using Modules.App.Models.Base;

namespace Modules.App.Models
{
    /// <summary>
    /// Holds the level being played or about to be played: its number and target, the load
    /// times, the result and what the finish revealed (remaining moves, friends beaten).
    /// </summary>
    public class InGameModel : ModelBase
    {
        private int _levelNumber;
        private ITarget _levelTarget;
        private LevelResult _levelResult;
        private int _remainingMoves;
        private int _playerScore;
        private bool _wasTutorial;
        private List<Friend> _beatedFriends;
        private float _loadLevelStartedTime;
        private float _loadLevelFinishedTime;

        public InGameModel()
        {
        }

        public int LevelNumber
        {
            get
            {
                return _levelNumber;
            }
            set
            {
                _levelNumber = value;
            }
        }

        public ITarget LevelTarget
        {
            get
            {
                return _levelTarget;
            }
            set
            {
                _levelTarget = value;
            }
        }

        public LevelResult LevelResult
        {
            get
            {
                return _levelResult;
            }
            set
            {
                _levelResult = value;
            }
        }

        /// <summary>
        /// Moves left when the target was reached.
        /// </summary>
        public int RemainingMoves
        {
            get
            {
                return _remainingMoves;
            }
            set
            {
                _remainingMoves = value;
            }
        }

        /// <summary>
        /// The new record that beat BeatedFriends.
        /// </summary>
        public int PlayerScore
        {
            get
            {
                return _playerScore;
            }
            set
            {
                _playerScore = value;
            }
        }

        /// <summary>
        /// Whether this play started with the level's tutorial still to do.
        /// </summary>
        public bool WasTutorial
        {
            get
            {
                return _wasTutorial;
            }
            set
            {
                _wasTutorial = value;
            }
        }

        public List<Friend> BeatedFriends
        {
            get
            {
                return _beatedFriends;
            }
            set
            {
                _beatedFriends = value;
            }
        }

        /// <summary>
        /// Time.realtimeSinceStartup when loading the level began.
        /// </summary>
        public float LoadLevelStartedTime
        {
            get
            {
                return _loadLevelStartedTime;
            }
            set
            {
                _loadLevelStartedTime = value;
            }
        }

        /// <summary>
        /// Time.realtimeSinceStartup when the game reported the level initialized.
        /// </summary>
        public float LoadLevelFinishedTime
        {
            get
            {
                return _loadLevelFinishedTime;
            }
            set
            {
                _loadLevelFinishedTime = value;
            }
        }

        /// <summary>
        /// Seconds the level took to load, from the two load times.
        /// </summary>
        public float LevelLoadingTime
        {
            get
            {
                return _loadLevelFinishedTime - _loadLevelStartedTime;
            }
        }
    }
}
