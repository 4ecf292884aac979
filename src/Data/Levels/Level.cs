/*
 * Pairs a level's fixed description with an optional play result and exposes both through flat
 * properties. Reads of result values fall back to 0 or false while Result is null, which is also
 * its starting value.
 */
namespace Modules.App.Data.Levels
{
    public class Level
    {
        private LevelDescription _description;
        private LevelResult _result;

        public bool IsCurrent;

        /// <summary>
        /// Starts with an empty description, so Number and ConfigNumber work at once, and with no
        /// result.
        /// </summary>
        public Level()
        {
            _description = new LevelDescription();
            _result = null;
        }

        public LevelDescription Description {
            get {
                return _description; 
            }
            set {
                _description = value;
            }
        }

        public LevelResult Result {
            get {
                return _result; 
            }
            set {
                _result = value;
            }
        }

        /// <summary>
        /// Number and ConfigNumber live on the description, so replacing Description changes both.
        /// </summary>
        public int Number {
            get {
                return _description.Number; 
            }
            set {
                _description.Number = value;
            }
        }

        public int ConfigNumber {
            get {
                return _description.ConfigNumber; 
            }
            set {
                _description.ConfigNumber = value;
            }
        }

        /// <summary>
        /// Getters return 0 without a result, but setters write straight into Result, so Result
        /// must be assigned before this or any other result-backed counter is set.
        /// </summary>
        public int AmountStars {
            get {
                return _result == null ? 0 : _result.AmountStars; 
            }
            set {
                _result.AmountStars = value;
            }
        }
        
        public int Scores {
            get {
                return _result == null ? 0 : _result.Scores; 
            }
            set {
                _result.Scores = value;
            }
        }
        
        public int PlayedTimes {
            get {
                return _result == null ? 0 : _result.PlayedTimes; 
            }
            set {
                _result.PlayedTimes = value;
            }
        }

        public int NumberOfWins {
            get {
                return _result == null ? 0 : _result.NumberOfWins; 
            }
            set {
                _result.NumberOfWins = value;
            }
        }
        
        public int NumberOfWinsWith3Stars {
            get {
                return _result == null ? 0 : _result.NumberOfWinsWith3Stars; 
            }
            set {
                _result.NumberOfWinsWith3Stars = value;
            }
        }
        
        public int NumberOfLose {
            get {
                return _result == null ? 0 : _result.NumberOfLose; 
            }
            set {
                _result.NumberOfLose = value;
            }
        }

        /// <summary>
        /// Derived from a positive score, not from the result's own IsCompleted field; a result
        /// with Scores 0 counts as not completed.
        /// </summary>
        public bool IsCompleted {
            get {
                return _result != null && _result.Scores > 0; 
            }
        }

        public bool IsNewRecord {
            get {
                return _result != null && _result.IsNewRecord; 
            }
        }
    }
}
