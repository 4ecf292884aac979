/*
 * Records level outcomes on the in-memory Level objects and the current player, then passes them
 * on to analytics, the server and SQLGameService. Loss and win paths create a LevelResult when
 * none exists, bump local counters and store the result on InGameModel. Server replies arrive
 * through UpdateLevelsResults, which replaces those counters with the server's statistics.
 * CompleteLevel also advances LastUnlockedLevel and saves the local player.
 */
using System.Collections.Generic;
using Common.Utils;
using Modules.App.Controller.Commands.Base;
using Modules.App.Data.Levels;
using Modules.App.Services.Network.Data;

namespace Modules.App.Controller.Commands
{
    public class LevelsCommands : CommandsBase
    {
        public LevelsCommands()
        {
        }

        public Level GetLevel(int numberLevel)
        {
            return _appInject.LevelModel.GetLevel(numberLevel);
        }

        public bool IsLevelComplete(int numberLevel)
        {
            Level level = GetLevel(numberLevel);
            // A level with no entry or a zero score counts as incomplete even if IsCompleted is
            // set.
            if (level == null || level.Scores == 0)
            {
                return false;
            }

            return level.IsCompleted;
        }

        public List<Level> GetLevels(int begin, int end)
        {
            return _appInject.LevelModel.GetLevels(begin, end);
        }

        public int GetScoreByLevel(int numberLevel)
        {
            Level level = _appInject.LevelModel.GetLevel(numberLevel);
            // A level with no result yet reads as 0 points.
            return level.Result == null ? 0 : level.Result.Scores;
        }

        public void NoMoreMovesLevel(int numberLevel)
        {
            Level level = _appInject.LevelModel.GetLevel(numberLevel);
            // The result is created on first play, so the counters below always have an object to
            // update.
            LevelResult levelResult = level.Result ?? new LevelResult();
            level.Result = levelResult;

            level.Result.PlayedTimes++;
            level.Result.NumberOfLose++;

            _appInject.InGameModel.LevelResult = level.Result;

            _appInject.AnalyticsService.LogDDNAMissionsEvents("missionFailed", numberLevel);

            // Same bookkeeping as LoseLevel; only the server call differs, LevelLoseRecords here
            // and LevelLeavedRecords there. No error callback is given.
            _appInject.ServerCommands.LevelLoseRecords(level, UpdateLevelsResults, null);

            _appInject.SQLGameService.SetLevelResult(level);
        }

        public void LoseLevel(int numberLevel)
        {
            Level level = _appInject.LevelModel.GetLevel(numberLevel);
            LevelResult levelResult = level.Result ?? new LevelResult();
            level.Result = levelResult;

            level.Result.PlayedTimes++;
            level.Result.NumberOfLose++;

            _appInject.InGameModel.LevelResult = level.Result;

            _appInject.AnalyticsService.LogDDNAMissionsEvents("missionFailed", numberLevel);

            _appInject.ServerCommands.LevelLeavedRecords(level, UpdateLevelsResults, null);

            _appInject.SQLGameService.SetLevelResult(level);
        }

        public void CompleteLevel(int numberLevel, int highScore, int amountStars)
        {
            Level level = _appInject.LevelModel.GetLevel(numberLevel);
            Data.Users.Player player = _appInject.PlayerModel.CurrentPlayer;

            // The stored score is replaced only by a higher one or when no result exists. With
            // 1200 recorded, a 1500 win writes 1500 and marks a new record, while a 1000 win
            // leaves score and stars as they were.
            if (level.Scores < highScore || level.Result == null)
            {
                LevelResult levelResult = level.Result ?? new LevelResult();
                levelResult.Scores = highScore;
                levelResult.AmountStars = amountStars;
                levelResult.IsNewRecord = true;

                level.Result = levelResult;
            }

            // Win counters advance only when a result exists, which the win above has made sure
            // of.
            if (level.Result != null)
            {
                if (amountStars == 3)
                {
                    level.Result.NumberOfWinsWith3Stars++;
                }

                level.Result.NumberOfWins++;
                level.Result.PlayedTimes++;
            }

            // Only winning the last unlocked level unlocks the next one; replaying an earlier
            // level leaves LastUnlockedLevel unchanged.
            if (player.LastUnlockedLevel == numberLevel)
            {
                player.LastUnlockedLevel++;

                _appInject.LevelModel.SetActiveLevel(player.LastUnlockedLevel);
            }
            // Sent before InGameModel and SQL storage are updated; the server reply may arrive
            // later and overwrite the local counters.
            SendLevelWin(level);

            _appInject.InGameModel.LevelResult = level.Result;

            _appInject.AnalyticsService.LogDDNAMissionsEvents("missionCompleted", numberLevel);

            _appInject.SQLGameService.SetLevelResult(level);

            _appInject.PlayerCommands.SaveLocalPlayer();
        }

        private void SendLevelWin(Level level)
        {
            // When offline, no server record is sent, and the first-win Adjust event is decided
            // from the local win count.
            if (_appInject.ViberCommands.HasInternet() == false)
            {
                if (level.Result.NumberOfWins == 1)
                {
                    _appInject.AnalyticsService.LogAdjustLevelCompleted(level.Number);
                }
                return;
            }

            _appInject.ServerCommands.LevelWinRecords(level, levelResults =>
            {
                UpdateLevelsResults(levelResults);
                // Checked after UpdateLevelsResults, so it sees the win count the server returned
                // for the in-game level.
                if (level.Result.NumberOfWins == 1)
                {
                    _appInject.AnalyticsService.LogAdjustLevelCompleted(level.Number);
                }
            }, null);
        }

        private void UpdateLevelsResults(LevelItem[] levelsResults)
        {
            if (levelsResults == null) return;

            // The level is looked up from InGameModel.LevelNumber, not taken from the caller.
            Level level = _appInject.LevelModel.GetLevel(_appInject.InGameModel.LevelNumber);
            LevelResult levelResult = level.Result;

            int levelItemCount = levelsResults.Length;

            int playedTimes = 0;
            int gamesWon = 0;
            int gamesLose = 0;
            int w3stars = 0;

            for (var i = 0; i < levelItemCount; i++)
            {
				LevelItem levelItem = levelsResults[i];
                // Matches the level's ConfigNumber against level_id and stops at the first match.
                if (level.ConfigNumber != levelItem.level_id) continue;
                if (levelItem.statistics != null)
                {
                    playedTimes = levelItem.statistics.total_count;
                    gamesWon = levelItem.statistics.win_count;
                    gamesLose = levelItem.statistics.lose_count;
                    w3stars = levelItem.statistics.three_stars_count;
                }
                break;
            }

			// If no entry matches, or the match has no statistics, all four counters are set to 0.
			levelResult.NumberOfWins = gamesWon;
			levelResult.PlayedTimes = playedTimes;
			levelResult.NumberOfLose = gamesLose;
			levelResult.NumberOfWinsWith3Stars = w3stars;
			
			DebugUtils.Log(string.Format("Level Statistics: PlayedTimes = {0}, NumberOfWins = {1}, NumberOfLose = {2}, NumberOfWinsWith3Stars = {3}", playedTimes, gamesWon, gamesLose, w3stars), DebugGroup.Other);	
        }
    }
}
