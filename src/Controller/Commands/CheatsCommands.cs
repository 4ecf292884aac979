/*
 * Cheat actions that set player resources, powerups and level progress on the server through the
 * ServerCommands Cheat_ calls, then announce the changes through the app's signals. Each resource
 * cheat works out a new absolute value from the current player and sends it. Its success callback
 * dispatches the matching changed signal, its error callback logs, and the local player is saved
 * afterwards. Level cheats build a LevelItem array with CreateLevelsProgress and, on success only,
 * save, refresh lobby panels through CheckHardTutorial and dispatch PlayerUpdateLevelsSignal.
 * IsCheatsAvailable is the availability test; the action methods do not call it themselves.
 */
using System;
using System.Collections.Generic;
using Common.Utils;
using Modules.App.Controller.Commands.Base;
using Modules.App.Data.Levels;
using Modules.App.Data.Powerups;
using Modules.App.Data.Users;
using Modules.App.Services.Network.Data;

namespace Modules.App.Controller.Commands
{
	public class CheatsCommands : CommandsBase
	{
		/// <summary>
		/// Reads the player from PlayerModel on every access, so callbacks that run later see
		/// whichever player object is current then, not one captured when the request was made.
		/// </summary>
		private Player _currentPlayer { get { return _appInject.PlayerModel.CurrentPlayer; } }


		/// <summary>
		/// Routes messages to the Cheats debug group. Error callbacks below only log and leave
		/// local values as they were, except in AddSocialPoint, which also rolls back.
		/// </summary>
		private void DebugLog(string log) { DebugUtils.Log(log, DebugGroup.Cheats); }

		public CheatsCommands() {}

		public bool IsCheatsAvailable()
		{
			// All three must hold: the build's testing configuration enables cheats, a current
			// player exists, and that player is flagged as a tester. The && order makes the null
			// test run before isTester is read.
			bool isCheatsAvailable = _appInject.AppModel.Settings.BuildEnvironment.TestingConfiguration.IsCheatsEnabled 
			                         && _currentPlayer != null && _currentPlayer.isTester;

			return isCheatsAvailable;
		}

		public void AddLifes(int numberLifes)
		{
			// Lives are capped at 5. Nothing is sent when already full, and the sum is clamped, so
			// with 3 lives adding 4 gives 7 and sends 5.
			if (_currentPlayer.Lifes == 5) return;
			var newLifes = _currentPlayer.Lifes + numberLifes;
			_appInject.ServerCommands.Cheat_SetLifes(newLifes < 5 ? newLifes : 5, 
				() => 
				{
					// Dispatches the player's Lifes as read when the callback runs, not the
					// clamped value that was sent.
					_appInject.PlayerLifesChangedSignal.Dispatch(_currentPlayer.Lifes);
				}, 
				errorCode => 
				{
					DebugLog("Add lifes failed: " + errorCode);
				});

			// Runs as soon as Cheat_SetLifes returns, without waiting for either callback, so the
			// local save does not depend on the server's answer.
			_appInject.PlayerCommands.SaveLocalPlayer();
		}

		public void RemoveLifes(int numberLifes)
		{
			// Clamped at zero: with 2 lives, removing 3 gives -1 and sends 0. With no lives left,
			// nothing is sent.
			if (_currentPlayer.Lifes == 0) return;
			var newLifes = _currentPlayer.Lifes - numberLifes;
			_appInject.ServerCommands.Cheat_SetLifes(newLifes > 0 ? newLifes : 0, 
				() => 
				{
					_appInject.PlayerLifesChangedSignal.Dispatch(_currentPlayer.Lifes);	
				}, 
				errorCode => 
				{
					DebugLog("Remove lifes failed: " + errorCode);
				});

			_appInject.PlayerCommands.SaveLocalPlayer();
		}

		public void ResetAllLifes()
		{
			// Skipped when already at 0, so no request goes out for a reset that changes nothing.
			if (_currentPlayer.Lifes == 0) return;
			_appInject.ServerCommands.Cheat_SetLifes(0, 
				() => 
				{
					_appInject.PlayerLifesChangedSignal.Dispatch(_currentPlayer.Lifes);	
				}, 
				errorCode => 
				{
					DebugLog("Reset lifes failed: " + errorCode);
				});

			_appInject.PlayerCommands.SaveLocalPlayer();
		}

		public void AddCoins(int numberCoins)
		{
			// There is no upper bound and no early return here, unlike lives: the current coins
			// plus the argument are sent as the new total.
			_appInject.ServerCommands.Cheat_SetCoins(_currentPlayer.Coins + numberCoins, 
				() => 
				{
					_appInject.PlayerCoinsChangedSignal.Dispatch(_currentPlayer.Coins);	
				}, 
				errorCode => 
				{
					DebugLog("Add coins failed: " + errorCode);
				});

			_appInject.PlayerCommands.SaveLocalPlayer();
		}

		public void RemoveCoins(int numberCoins)
		{
			// Same zero clamp as RemoveLifes: 30 coins minus 50 sends 0.
			if (_currentPlayer.Coins == 0) return;
			var newCoins = _currentPlayer.Coins - numberCoins;
			_appInject.ServerCommands.Cheat_SetCoins(newCoins > 0 ? newCoins : 0, 
				() => 
				{
					_appInject.PlayerCoinsChangedSignal.Dispatch(_currentPlayer.Coins);	
				}, 
				errorCode => 
				{
					DebugLog("Remove coins failed: " + errorCode);
				});

			_appInject.PlayerCommands.SaveLocalPlayer();
		}

		public void ResetAllCoins()
		{
			if (_currentPlayer.Coins == 0) return;
			_appInject.ServerCommands.Cheat_SetCoins(0, 
				() => 
				{
					_appInject.PlayerCoinsChangedSignal.Dispatch(_currentPlayer.Coins);	
				}, 
				errorCode => 
				{
					DebugLog("Reset coins failed: " + errorCode);
				});

			_appInject.PlayerCommands.SaveLocalPlayer();
		}

		public void AddSocialPoint(int numberPoints)
		{
			// Unlike the other resource cheats, this one first changes the local model through
			// SocialCommands, adding points and applying any level-up, and then sends the
			// resulting points, level and sublevel. The values saved here let the error callback
			// undo the local change.
			var previouseSocialPoint = _currentPlayer.SocialPoints;
			var previouseSocialLevel = _currentPlayer.SocialLevel;
			_appInject.SocialCommands.AddSocialPoint(numberPoints);
			_appInject.SocialCommands.CheckSocialLevelUp();
			var currentSocSublev = GetCurrentSocialSubLevel(_currentPlayer.SocialLevel, _currentPlayer.SocialPoints);
			DebugLog(string.Format("SP: {0}\n SL: {1}\n SSL: {2}",
				_currentPlayer.SocialPoints, _currentPlayer.SocialLevel, currentSocSublev));
			_appInject.ServerCommands.Cheat_SetSocialStats(_currentPlayer.SocialPoints, _currentPlayer.SocialLevel, currentSocSublev, 
				() => 
				{
					_appInject.PlayerSocialPointsChangedSignal.Dispatch(_currentPlayer.SocialPoints);	
				}, 
				errorCode => 
				{
					DebugLog("Add SP failed: " + errorCode);
					// Restores the local social level and points from before the call, because the
					// local model was already changed before the request.
					_appInject.SocialCommands.SetSocialData(previouseSocialLevel, previouseSocialPoint);
				});

			_appInject.PlayerCommands.SaveLocalPlayer();
		}

		public void RemoveSocialPoint(int numberPoints)
		{
			if (_currentPlayer.SocialPoints == 0) return;

            // The local model is not touched here. The request carries the difference clamped at
            // 0, the current social level, and a sublevel computed by GetCurrentSocialSubLevel
            // from the difference.
            var newSocialPoint = _currentPlayer.SocialPoints - numberPoints;
            var currentSocSublev = GetCurrentSocialSubLevel(_currentPlayer.SocialLevel, newSocialPoint);
            _appInject.ServerCommands.Cheat_SetSocialStats((newSocialPoint) > 0 ? newSocialPoint : 0, _currentPlayer.SocialLevel, currentSocSublev, 
				() => 
				{
					_appInject.PlayerSocialPointsChangedSignal.Dispatch(_currentPlayer.SocialPoints);	
				}, 
				errorCode => 
				{
					DebugLog("Remove SP failed: " + errorCode);
				});

			_appInject.PlayerCommands.SaveLocalPlayer();
		}

		public void ResetAllSocialPoint()
		{
			if (_currentPlayer.SocialPoints == 0) return;

			// Sends sublevel 1, the value GetCurrentSocialSubLevel returns when no threshold is
			// reached, and keeps the current social level.
			_appInject.ServerCommands.Cheat_SetSocialStats(0, _currentPlayer.SocialLevel, 1, 
				() => 
				{
					_appInject.PlayerSocialPointsChangedSignal.Dispatch(_currentPlayer.SocialPoints);	
				}, 
				errorCode => 
				{
					DebugLog("Reset SP failed: " + errorCode);
				});

			_appInject.PlayerCommands.SaveLocalPlayer();
		}

		public void AddPowerUps(int numbers)
		{
			// Every PowerUpType except None is considered, and only types that IsAllowedPowerUp
			// accepts go into the request. Each gets its current amount plus numbers.
			var powerupTypes = new List<PowerUpType>((PowerUpType[])Enum.GetValues(typeof(PowerUpType)));
			powerupTypes.RemoveAt(powerupTypes.IndexOf(PowerUpType.None));
			var changedPowerups = new List<PowerUp>();
			var numberPowerups = powerupTypes.Count;
			for (var i = 0; i < numberPowerups; i++)
			{
				var powerupType = powerupTypes[i];
				if (_appInject.PowerupsCommands.IsAllowedPowerUp(powerupType))
				{
					changedPowerups.Add(new PowerUp
					{
						Type = powerupType, 
						Amount = _appInject.PowerupsCommands.GetAmountPowerUp(powerupType) + numbers
					});
				}
			}

			_appInject.ServerCommands.Cheat_SetPowerups(changedPowerups.ToArray(), 
				() => 
				{
					// Re-checks IsAllowedPowerUp when the callback runs and reports
					// GetFullAmountPowerUp for each allowed type, rather than the amount that was
					// sent.
					var amountPowerUps = powerupTypes.Count;
					for (var i = 0; i < amountPowerUps; i++)
					{
						var powerupType = powerupTypes[i];
						if (_appInject.PowerupsCommands.IsAllowedPowerUp(powerupType))
						{
							_appInject.PlayerPowerupsChangedSignal.Dispatch(powerupTypes[i], _appInject.PowerupsCommands.GetFullAmountPowerUp(powerupType));
						}
					}
				}, 
				errorCode => 
				{
					DebugLog("Add powerups failed: " + errorCode);
				});

			_appInject.PlayerCommands.SaveLocalPlayer();
		}

		public void ResetAllPowerUps()
		{
			var powerupTypes = new List<PowerUpType>((PowerUpType[])Enum.GetValues(typeof(PowerUpType)));
			powerupTypes.RemoveAt(powerupTypes.IndexOf(PowerUpType.None));
			var changedPowerups = new List<PowerUp>();
			var numberPowerups = powerupTypes.Count;
			for (var i = 0; i < numberPowerups; i++)
			{
				var powerupType = powerupTypes[i];
				if (_appInject.PowerupsCommands.IsAllowedPowerUp(powerupType))
				{
					changedPowerups.Add(new PowerUp
					{
						Type = powerupType, 
						Amount = 0
					});
				}
			}

			_appInject.ServerCommands.Cheat_SetPowerups(changedPowerups.ToArray(), 
				() => 
				{
					var amountPowerUps = powerupTypes.Count;
					for (var i = 0; i < amountPowerUps; i++)
					{
						var powerupType = powerupTypes[i];
						if (_appInject.PowerupsCommands.IsAllowedPowerUp(powerupType))
						{
							// Reports 0 directly instead of reading the amount back, unlike
							// AddPowerUps.
							_appInject.PlayerPowerupsChangedSignal.Dispatch(powerupTypes[i], 0);
						}
					}
				}, 
				errorCode => 
				{
					DebugLog("Reset powerups failed: " + errorCode);
				});

			_appInject.PlayerCommands.SaveLocalPlayer();
		}

		public void UnlockNextLevel()
		{
			// LastUnlockedLevel is used as the entry count, so with a value of 4 the first four
			// configured levels are sent as goal reached, including the last unlocked one.
			int numberUnlockedLevels = _appInject.PlayerModel.CurrentPlayer.LastUnlockedLevel;
			LevelItem[] levelsProgress = CreateLevelsProgress(numberUnlockedLevels);
			// A null array means some level's target data could not be loaded; nothing is sent
			// then.
			if (levelsProgress == null) return;
			_appInject.ServerCommands.Cheat_SetLevelsProgress(levelsProgress, 
				() => 
				{
					// Level cheats save locally only inside the success callback, unlike the
					// resource cheats, which save right after sending.
					_appInject.PlayerCommands.SaveLocalPlayer();
					CheckHardTutorial();
					_appInject.PlayerUpdateLevelsSignal.Dispatch();
				}, 
				errorCode => 
				{
					DebugLog("Levels unlocking failed: " + errorCode);
				});
		}

		public void UnlockAllLevels()
		{
			// One entry per configured level, each marked goal reached.
			var levelsProgress = CreateLevelsProgress(_appInject.LevelModel.NumberLevels);
			if (levelsProgress == null) return;
			_appInject.ServerCommands.Cheat_SetLevelsProgress(levelsProgress, 
				() => 
				{
					_appInject.PlayerCommands.SaveLocalPlayer();
					CheckHardTutorial();
					_appInject.PlayerUpdateLevelsSignal.Dispatch();
				}, 
				errorCode => 
				{
					DebugLog("Levels unlocking failed: " + errorCode);
				});
		}

		public void ResetCurrentLevel()
		{
			int numberUnlockedLevels = _appInject.PlayerModel.CurrentPlayer.LastUnlockedLevel;
			// With level 1 as the last unlocked level there is nothing to reset.
			if (numberUnlockedLevels == 1) return;
			// Sends two fewer entries than LastUnlockedLevel, so with 5 the first three levels
			// stay complete. With 2 the count is 0, which is passed as a reset and yields one
			// zeroed entry.
			var numberLevels = numberUnlockedLevels - 2;
			if (numberLevels >= 0)
			{
				bool isZeroLevel = numberLevels == 0;
				LevelItem[] levelsProgress = CreateLevelsProgress(numberLevels, isZeroLevel);
				if (levelsProgress == null) return;
				_appInject.ServerCommands.Cheat_SetLevelsProgress(levelsProgress, 
					() => 
					{
						_appInject.PlayerCommands.SaveLocalPlayer();
						CheckHardTutorial();
						_appInject.PlayerUpdateLevelsSignal.Dispatch();
					}, 
					errorCode => 
					{
						DebugLog("Levels unlocking failed: " + errorCode);
					});
			}
		}

		public void ResetAllLevels()
		{
			// The reset flag makes CreateLevelsProgress ignore the count and return a single entry
			// for the first level, with zero score, stars and completion state.
			var levelsProgress = CreateLevelsProgress(1, true);
			if (levelsProgress == null) return;
			_appInject.ServerCommands.Cheat_SetLevelsProgress(levelsProgress, 
				() => 
				{
					_appInject.PlayerCommands.SaveLocalPlayer();
					CheckHardTutorial();
					_appInject.PlayerUpdateLevelsSignal.Dispatch();
				}, 
				errorCode => 
				{
					DebugLog("Levels reset failed: " + errorCode);
				});
		}

		public void ResetProgress()
		{
			// Asks the server to reset progress as a whole; no LevelItem array is built.
			_appInject.ServerCommands.Cheat_ResetProgress(
				() => 
				{
					_appInject.PlayerCommands.SaveLocalPlayer();
					CheckHardTutorial();
					_appInject.PlayerUpdateLevelsSignal.Dispatch();
					DebugLog("Progress reset complete");
				}, 
				errorCode => 
				{
					DebugLog("Progress reset failed: " + errorCode);
				});
		}

		/// <summary>
		/// Each of these handlers toggles one powerup type's allowed flag through
		/// ChangeAllowedPowerUp.
		/// </summary>
		public void ChangeAllowedPowerUpRemoveOne()		{ ChangeAllowedPowerUp(PowerUpType.RemoveOne); }
		public void ChangeAllowedPowerUpRemoveLine()	{ ChangeAllowedPowerUp(PowerUpType.RemoveLine); }
		public void ChangeAllowedPowerUpSwap()			{ ChangeAllowedPowerUp(PowerUpType.SwapTwo); }
		public void ChangeAllowedPowerUpRemoveRect3x3()	{ ChangeAllowedPowerUp(PowerUpType.Remove3Area3x3); }
		public void ChangeAllowedPowerUpShuffle()		{ ChangeAllowedPowerUp(PowerUpType.Shuffle); }

		/// <summary>
		/// Each of these three methods throws a new exception of the named type unconditionally;
		/// nothing here catches it.
		/// </summary>
		public void ThrowStackOverflowException()
		{
			throw new StackOverflowException();
		}

		public void ThrowIndexOutOfRangeException()
		{
			throw new IndexOutOfRangeException();
		}

		public void ThrowNullReferenceException()
		{
			throw new NullReferenceException();
		}

		/// <summary>
		/// Returns 1 plus the number of leading thresholds from GetSocialLevel that the points
		/// reach, stopping at the first threshold above them. With thresholds 100, 250, 500 and 300
		/// points, the first two are reached, giving 3. With 50 points none are, giving 1.
		/// </summary>
		private int GetCurrentSocialSubLevel(int currentLevel, int currentSP)
		{
            int currectSubLevel = 1;
            int[] socialLevel = _appInject.SocialCommands.GetSocialLevel(currentLevel);
            for (int i = 0; i < socialLevel.Length; i++)
            {
                if (socialLevel[i] <= currentSP)
                {
                    currectSubLevel = i + 2;
                }
                else
                    break;
            }
			return currectSubLevel;
		}


		private LevelItem[] CreateLevelsProgress(int lastLevelNumber, bool isReset = false)
		{
            // Reset mode always produces exactly one entry, whatever count was passed.
            if (isReset)
            {
                lastLevelNumber = 1;
            }

            LevelItem[] levelsProgress = new LevelItem[lastLevelNumber];

			int numberLevels = levelsProgress.Length;
			for (int i = 0; i < numberLevels; i++)
			{
				// Levels are read by position from index 0, so the count must not exceed the
				// number of entries in LevelModel.Levels.
				Level level = _appInject.LevelModel.Levels[i];
                int configLevelNumber = level.Number;

				levelsProgress[i] = new LevelItem();

				int score, stars, completionState;
                if (isReset)
                {
                    score = 0;
                    stars = 0;
                    completionState = 0;
                }
                else
                {
                    // Completed levels keep their recorded score and stars. Other levels get the
                    // points of the third entry in their star targets and 3 stars, so every level
                    // sent counts as fully won.
                    completionState = ConstantStatic.LevelCompletionStatGoalReached;
                    if (level.IsCompleted)
                    {
                        LevelResult result = level.Result;
                        score = result.Scores;
                        stars = result.AmountStars;
                    } 
                    else
                    {
                        var target = m3core.v3.game.LoaderLevelDataFromResource.LoadTarget(configLevelNumber);
                        // A single missing target aborts the whole array, so callers never send a
                        // partial list.
                        if (target == null) return null;
                        score = target.stars[2].numberPoints;
                        stars = 3;
                    }
                }

                // id is the array position, while level_id is the level's configured Number. moves
                // is always 0.
                levelsProgress[i].id = i;
                levelsProgress[i].level_id = configLevelNumber;
                levelsProgress[i].score = score;
                levelsProgress[i].stars = stars;
                levelsProgress[i].moves = 0;
                levelsProgress[i].completion_state = completionState;
            }

			return levelsProgress;
		}

		private void CheckHardTutorial()
		{
			// Resource, settings and social panels are shown only once the hard tutorial category
			// is complete, and hidden otherwise.
			if (_appInject.TutorialCommands.IsTutorialCompleteByCategory(Data.Tutorial.TutorialCategoryType.Hard))
			{
				_appInject.UIService.ResourcesPanel.SetupPanels(coins: true, lifes: true, social: true);
				_appInject.UIService.Show(_appInject.UIService.ResourcesPanel);
				_appInject.UIService.LobbyWindow.SetSettingsPanelActive(true);
				_appInject.UIService.LobbyWindow.SetSocialPanelActive(true);
			}
			else
			{
				_appInject.UIService.Hide(_appInject.UIService.ResourcesPanel);
				_appInject.UIService.LobbyWindow.SetSettingsPanelActive(false);
				_appInject.UIService.LobbyWindow.SetSocialPanelActive(false);
			}

			// The messages count is refreshed from the incoming gifts count in both branches.
			_appInject.UIService.LobbyWindow.SetMessagesCount(_appInject.GiftsModel.IncomingGiftsCount);
		}

		private void ChangeAllowedPowerUp(PowerUpType type)
		{
			bool isAllowed = _appInject.PowerupsCommands.IsAllowedPowerUp(type);
			// Flips the flag and saves locally; no server request or signal is sent.
			_appInject.PowerupsCommands.SetAllowedPowerUp(type, !isAllowed);

			_appInject.PlayerCommands.SaveLocalPlayer();
		}
	}
}
