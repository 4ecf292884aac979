/*
 * Answers questions about tutorial levels and records when they are completed. Tutorial
 * definitions come from TutorialModel, while completion is stored by level number through the SQL
 * game service. Completing a power-up tutorial first makes its free power-ups permanent and allows
 * that power-up. It then logs an analytics event, saves locally and sends the record to the
 * server. The category check compares stored completion marks with the category's levels and
 * caches the result in TutorialModel.
 */
using Modules.App.Controller.Commands.Base;
using Modules.App.Data.Powerups;
using Modules.App.Data.Rewards;
using Modules.App.Data.Tutorial;

namespace Modules.App.Controller.Commands
{
    public class TutorialCommands : CommandsBase
    {
        public TutorialCommands()
        {
        }

        /// <summary>
        /// Matches on reward Id and skips tutorial levels that have no reward. Returns the first
        /// match, or null if none matches.
        /// </summary>
        public TutorialLevel FindTutorialLevelByRward(Reward reward)
        {
            foreach (TutorialLevel level in _appInject.TutorialModel.TutorialLevels)
            {
                if (level.Reward == null)
                {
                    continue;
                }

                if(level.Reward.Id == reward.Id)
                {
                    return level;
                }
            }
            return null;
        }

        public bool HasTutorialCompleted(int numberLevel)
        {
            return _appInject.SQLGameService.HasTutorialLevel(numberLevel);
        }

        public void SetTutorialCompleted(int numberLevel)
        {
            // The number must belong to a tutorial level known to TutorialModel, because the
            // result is used without a null check.
            TutorialLevel level = _appInject.TutorialModel.GetTutorialLevel(numberLevel);

            // 1. if it is powerup transfer free to permanent
            if (level.Type == TutorialLevelType.Powerup)
            {
                // Only TutorialPowerupLevel instances get the Powerup type in StaticCommands, so
                // this cast holds for levels built there.
                TutorialPowerupLevel level_pl = (TutorialPowerupLevel)level;

                // The free copies become permanent before the power-up is marked as allowed.
                _appInject.PowerupsCommands.TransferFreeToPermanentPowerUp(level_pl.PowerUpType);
                _appInject.PowerupsCommands.SetAllowedPowerUp(level_pl.PowerUpType, true);
            }

            _appInject.AnalyticsService.LogDDNATutorialEvents("tutorialCompleted");

            //	save locally
            _appInject.SQLGameService.SetTutorialCompleted(level.Id, numberLevel);

            //	send in server
            _appInject.ServerCommands.TutorialCompletedRecord(level, null, null);

        }

        /// <summary>
        /// Returns null, not an empty array, when nothing is stored. Each mark holds only the level
        /// number.
        /// </summary>
        public TutorialMark[] GetAllTutorialCompleted()
        {
            var gameService = _appInject.SQLGameService;
            var tutorials = gameService.GetAllTutorials();

            if (tutorials.Count == 0)
            {
                return null;
            }

            TutorialMark[] marks = new TutorialMark[tutorials.Count];
            for (int index = 0; index < marks.Length; index++)
            {
                marks[index] = new TutorialMark();
                marks[index].NumberLevel = tutorials[index].numberLevel;
            }
            return marks;
        }

        public bool IsTutorialCompleteByCategory(TutorialCategoryType category)
        {
            var list = _appInject.TutorialModel.GetTutorialLevelsByCategory(category);
            if (list == null)
            {
                return false;
            }
            
            // With no stored marks the category is reported incomplete, and the cached flag is
            // left unchanged.
            TutorialMark[] marks = GetAllTutorialCompleted();
            if (marks == null)
            {
                return false;
            }

            // Counts category levels that have at least one mark; the break makes duplicate marks
            // count once. Example: 3 Hard levels with marks for 2 of them gives 2, so the result
            // is false. An empty category list gives 0 == 0, so the result is true.
            int count = 0;
            for (int i = 0, totalList = list.Count; i < totalList; i++)
            {
                for (int j = 0, totalMarks = marks.Length; j < totalMarks; j++)
                {
                    if (list[i].Number == marks[j].NumberLevel)
                    {
                        count++;
                        break;
                    }
                }
            }
            bool isComplete = count == list.Count;
            // Only Hard and Soft have cached flags; any other category just returns the result.
            if (category == TutorialCategoryType.Hard)
            {
                _appInject.TutorialModel.IsHardTutorialComplete = isComplete;
            }
            else if (category == TutorialCategoryType.Soft)
            {
                _appInject.TutorialModel.IsSoftTutorialComplete = isComplete;
            }
            return isComplete;
        }

        public bool CheckTutorialArrowAfterLevel(int levelNumber)
        {
            // The arrow is needed when the level has been played exactly once or its tutorial is
            // not marked completed. The flag is stored on TutorialModel and also returned.
            _appInject.TutorialModel.IsNeedTutorialArrowAfterLevel = _appInject.LevelsCommands.GetLevel(levelNumber).PlayedTimes == 1  || 
                                                                     !_appInject.TutorialCommands.HasTutorialCompleted(levelNumber);

            return _appInject.TutorialModel.IsNeedTutorialArrowAfterLevel;
        }

        public bool CheckLevelOnTutorialCategory(TutorialCategoryType category, int levelNumber)
        {
            TutorialLevel level = _appInject.TutorialModel.GetTutorialLevel(levelNumber);
            return level != null && level.CategoryType == category;
        }

        public TutorialCategoryType GetTutorialLevelCategory(int levelNumber)
        {
            TutorialLevel level = _appInject.TutorialModel.GetTutorialLevel(levelNumber);
            // Levels without a tutorial map to None.
            return level == null ? TutorialCategoryType.None : level.CategoryType;
        }

        /// <summary>
        /// Returns None both for levels without a tutorial and for general tutorial levels.
        /// </summary>
        public PowerUpType CheckPowerUpTutorialLevel(int levelNumber)
        {
            TutorialLevel level = _appInject.TutorialModel.GetTutorialLevel(levelNumber);
            if (level != null && level.Type == TutorialLevelType.Powerup)
            {
                return ((TutorialPowerupLevel)level).PowerUpType;
            }
            return PowerUpType.None;
        }

        /// <summary>
        /// Runs the same test as above, but compares the level's power-up with the one given.
        /// </summary>
        public bool CheckPowerUpTutorialLevel(int levelNumber, PowerUpType power)
        {
            TutorialLevel level = _appInject.TutorialModel.GetTutorialLevel(levelNumber);
            return level != null && 
                   level.Type == TutorialLevelType.Powerup && 
                   ((TutorialPowerupLevel)level).PowerUpType == power;
        }

        public bool CheckIsTutorialLevel(int levelNumber)
        {
            TutorialLevel level = _appInject.TutorialModel.GetTutorialLevel(levelNumber);
            return level != null;
        }
    }
}
