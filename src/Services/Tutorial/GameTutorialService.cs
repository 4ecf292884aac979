/*
 * Connects the game core's tutorial events to the in-game UI. Setup caches the window, popup and
 * settings panel and subscribes to game and app signals; Clear removes the same listeners and must
 * only follow Setup. A tutorial starts on turn 1 of a level not yet marked complete; each step
 * sets the masker, message and arrow, and steps advance through the Next button, matching power-up
 * activation, any power-up deactivation, or at once for BACKLIGHT. At the end the level is marked
 * complete and the UI restored.
 */
using Modules.App.Data.Powerups;
using Modules.App.Data.Tutorial;
using Modules.App.Helpers;
using Modules.App.Services.Base;
using Modules.App.Services.Const;
using Modules.App.View.UI.Panels;
using Modules.App.View.UI.Panels.PopupsPanels.Tutorial;
using Modules.App.View.UI.Popups;
using Modules.App.View.UI.Windows;
using Modules.Game.Core.Context.Scope.Signals;
using m3core.v3.type;
using UnityEngine;

namespace Modules.App.Services.Tutorial
{
	public class GameTutorialService : ServiceBase
	{
		private EventSignalScope _gameEventScope;
		private InGameWindow _inGameWindow;
		private TutorialPopup _tutorialPopup;
		private TutorialLevel _tutorialLevel;
		private SettingsPanel _settingsPanel;

		/// <summary>
		/// _inGameWindow must be set before the settings panel is read from it; _tutorialLevel is
		/// for the current level, and the power-up handler treats null as no tutorial level.
		/// </summary>
		public void Setup()
		{
			_inGameWindow = _appInject.UIService.InGameWindow;

			_tutorialPopup = _appInject.UIService.TutorialPopup;
			_tutorialPopup.NextButtonClicked += TutorialPopup_NextClicked;
			_settingsPanel = _inGameWindow.SettingsPanel;

			_gameEventScope = _appInject.GameController.GameEventScope;
			_gameEventScope.TutorialStartedSignal.AddListener(Game_TutorialStarted);
			_gameEventScope.TutorialEndedSignal.AddListener(Game_TutorialEnded);

			_gameEventScope.TutorialStepStartedSignal.AddListener(Game_TutorialStepStarted);
			_gameEventScope.TutorialStepEndedSignal.AddListener(Game_TutorialStepEnded);

			_gameEventScope.PlayerTurnStartedSignal.AddListener(Game_PlayerTurnStarted);
			_gameEventScope.PowerUpActivationSuccessSignal.AddListener(Game_PowerUpActivationSuccess);
			_gameEventScope.PowerUpDeactivationSuccessSignal.AddListener(Game_PowerUpDeactivationSuccess);

			_appInject.CharacterPowerUpAnimationStartedSignal.AddListener(App_CharacterPowerUpAnimationStarted);

			_tutorialLevel = _appInject.TutorialModel.GetTutorialLevel(_appInject.InGameModel.LevelNumber);
		}

		public void Clear()
		{
			_gameEventScope.TutorialStartedSignal.RemoveListener(Game_TutorialStarted);
			_gameEventScope.TutorialEndedSignal.RemoveListener(Game_TutorialEnded);
			_gameEventScope.TutorialStepStartedSignal.RemoveListener(Game_TutorialStepStarted);
			_gameEventScope.TutorialStepEndedSignal.RemoveListener(Game_TutorialStepEnded);
			_gameEventScope.PlayerTurnStartedSignal.RemoveListener(Game_PlayerTurnStarted);
			_gameEventScope.PowerUpActivationSuccessSignal.RemoveListener(Game_PowerUpActivationSuccess);
			_gameEventScope.PowerUpDeactivationSuccessSignal.RemoveListener(Game_PowerUpDeactivationSuccess);
			_gameEventScope = null;

			_appInject.CharacterPowerUpAnimationStartedSignal.RemoveListener(App_CharacterPowerUpAnimationStarted);

			_settingsPanel = null;

			_tutorialPopup.NextButtonClicked -= TutorialPopup_NextClicked;
 			_tutorialPopup = null;
			_inGameWindow = null;
			_tutorialLevel = null;
		}

		/// <summary>
		/// Flags the tutorial as running and makes the settings close button non-interactive until
		/// the tutorial ends.
		/// </summary>
		private void Game_TutorialStarted(int turnNumber)
		{
			_appInject.TutorialModel.IsGameTutorialEnabled = true;
			_settingsPanel.SetCloseButtonInteractale(false);
			_appInject.UIService.Show(_tutorialPopup);
		}

		/// <summary>
		/// The Next button is only shown for HINT steps that have text, so this is how those steps
		/// advance.
		/// </summary>
		private void TutorialPopup_NextClicked()
		{
			_appInject.GameController.ChangeTutorialStep();
		}

		/// <summary>
		/// Marking the level complete stops Game_PlayerTurnStarted from starting this tutorial
		/// again. The rest undoes what steps changed: masker, power-up highlight and raycasts,
		/// arrow, character and close button.
		/// </summary>
		private void Game_TutorialEnded(int turnNumber)
		{
			_appInject.TutorialModel.IsGameTutorialEnabled = false;
			_appInject.TutorialCommands.SetTutorialCompleted(_appInject.InGameModel.LevelNumber);
			_appInject.TutorialModel.TypeTutorial = TypeTutorial.NO_TYPE;
			_appInject.UIService.Hide(_tutorialPopup);
			_inGameWindow.ShowMasker(false);
			_appInject.CatCharacterController.gameObject.SetActive(true);

			_inGameWindow.HighligthPowerupItem(PowerUpType.None);
			_inGameWindow.SetEnableRaycastForPowerups(true);
			_tutorialPopup.SetArrowActive(false);
			_settingsPanel.SetCloseButtonInteractale(true);
		}

		private void Game_TutorialStepStarted(int turnNumber, m3core.v3.game.cmp.SGTutorial tutorialStep, bool isFirstTutorialStep)
		{
			int levelNumber = _appInject.InGameModel.LevelNumber;
			_inGameWindow.ShowMasker(true);

			TypeTutorial typeTutorial = tutorialStep.type;
			_appInject.TutorialModel.TypeTutorial = typeTutorial;

			// Steps are logged one-based: numberStep 0 is logged as 1, and step 0 of level 1 also
			// logs the first-tutorial-step load event.
			_appInject.AnalyticsService.LogDDNATutorialEvents("tutorialStep", tutorialStep.numberStep + 1);
			if (levelNumber == 1 && tutorialStep.numberStep == 0) {
				_appInject.AnalyticsService.LogDDNALoadStartedEvent (Analytics.LoadingStepType.FirstTutorialStep, null);
			}

			// The key uses the level and one-based step, so step 0 of level 3 is formatted with 3
			// and 1.
			string tutorialMessageKey = string.Format (AppTexts.Tutorial_KeyTemplate, levelNumber, tutorialStep.numberStep + 1);

			string tutorialMessage = _appInject.LocalizationService.Get (tutorialMessageKey);

			// NO_TEXT means no message: the dialog is hidden, the character stays visible and
			// there is no Next button.
			if (tutorialMessage != "NO_TEXT") {
				_tutorialPopup.SetDialogActive (true);
				_appInject.CatCharacterController.gameObject.SetActive (false);
				_tutorialPopup.SetMessage (tutorialMessage);
				_tutorialPopup.SetNextButtonActive (typeTutorial == TypeTutorial.HINT);
			
			} 
			else 
			{
				_tutorialPopup.SetDialogActive (false);
				_appInject.CatCharacterController.gameObject.SetActive (true);
				_tutorialPopup.SetMessage (string.Empty);
				_tutorialPopup.SetNextButtonActive (false);
			}

			PowerUpType activePowerUpType = DomainTypeConverter.GetPowerupType (tutorialStep.activePowerUp);

			HandleTutorialStepStart(typeTutorial, activePowerUpType);
		}

		/// <summary>
		/// Sets the masker and arrow by step type. Arrows are placed by a coroutine on the app
		/// context, right of the Next button for HINT and above the power-up item for POWER_UP_BUY
		/// and POWER_UP_ENABLE. POWER_UP_SET uses the game-field masker for Remove3Area3x3 and
		/// Shuffle, otherwise Highlight; BACKLIGHT advances straight to the next step.
		/// </summary>
		private void HandleTutorialStepStart(TypeTutorial tutorialType, PowerUpType activePowerupType)
		{
			switch (tutorialType)
			{
				case TypeTutorial.MATCH_SET:

					_inGameWindow.SetMaskerType (MaskerType.Highlight);

					break;
				case TypeTutorial.HINT:

					RectTransform hintButton = _tutorialPopup.NextButtonRectTransform;

					_appContext.StartCoroutine(_tutorialPopup.DelayedPositioningArrow (ArrowPositioningType.OnTheRight, hintButton, 35));

					_inGameWindow.SetMaskerType (MaskerType.Default);

					break;
				case TypeTutorial.POWER_UP_BUY:
					
					RectTransform powerupButtonRect = _inGameWindow.PowerupPanel.GetPowerupItemRect (activePowerupType);
					
					_appContext.StartCoroutine(_tutorialPopup.DelayedPositioningArrow (ArrowPositioningType.OnTheTop, powerupButtonRect, 25));
					_inGameWindow.HighligthPowerupItem (activePowerupType);

					_inGameWindow.SetMaskerType (MaskerType.Default);

					break;
				case TypeTutorial.POWER_UP_ENABLE:
						
					RectTransform powerupPanelRect = _inGameWindow.PowerupPanel.GetPowerupItemRect (activePowerupType);

					_appContext.StartCoroutine(_tutorialPopup.DelayedPositioningArrow (ArrowPositioningType.OnTheTop, powerupPanelRect, 25));
					_inGameWindow.HighligthPowerupItem (activePowerupType);

					_inGameWindow.SetMaskerType (MaskerType.Default);

					break;

				case TypeTutorial.POWER_UP_SET:
					_inGameWindow.HighligthPowerupItem (activePowerupType);
					// Power-up raycasts are turned back on only when the tutorial ends.
					_inGameWindow.SetPowerupItemEnableRaycast (activePowerupType, false);

					if (activePowerupType == PowerUpType.Remove3Area3x3) {
						_inGameWindow.SetMaskerType (MaskerType.GameField);
					} else if (activePowerupType == PowerUpType.Shuffle) {
						_inGameWindow.SetMaskerType (MaskerType.GameField);
					} else {
						_inGameWindow.SetMaskerType (MaskerType.Highlight);
					}

					break;

				case TypeTutorial.BACKLIGHT:
					_appInject.GameController.ChangeTutorialStep();
					break;

				default:
					_inGameWindow.SetMaskerType (MaskerType.Default);
					break;
			}
		}

		/// <summary>
		/// The character is shown after every step, but the masker and dialog are hidden only after
		/// MATCH_SET and POWER_UP_ACTION; other steps leave them for the next step to set.
		/// </summary>
		private void Game_TutorialStepEnded(int turnNumber, m3core.v3.game.cmp.SGTutorial tutorialStep, bool isLastTutorialStep)
		{
			_appInject.CatCharacterController.gameObject.SetActive(true);

			switch (tutorialStep.type)
			{
				case TypeTutorial.MATCH_SET:
				case TypeTutorial.POWER_UP_ACTION:
					_inGameWindow.ShowMasker(false);
					_tutorialPopup.SetDialogActive (false);
					break;
			}

			_tutorialPopup.SetArrowActive(false);
		}

		/// <summary>
		/// Starts the tutorial at step 0 only on turn 1 and only if this level is not yet marked
		/// complete.
		/// </summary>
		private void Game_PlayerTurnStarted(int turnNumber, bool isTutorial)
		{
			bool hasCompletedTutorial = _appInject.TutorialCommands.HasTutorialCompleted (_appInject.InGameModel.LevelNumber);

			if (!hasCompletedTutorial) 
			{
				if (turnNumber == 1) // First turn.
				{
					_appInject.GameController.StartTutorial (0);
				}
			}
		}

		/// <summary>
		/// Advances only on a Powerup tutorial level, when the activated power matches the level's
		/// power and isActivated is true; the cast relies on such a level being a
		/// TutorialPowerupLevel.
		/// </summary>
		private void Game_PowerUpActivationSuccess(TypePower typePower, bool isActivated, bool needValidate)
		{
			if (_tutorialLevel == null)
			{
				return;
			}

			if (_tutorialLevel.Type != TutorialLevelType.Powerup)
			{
				return;
			}

			if (typePower == DomainTypeConverter.GetPowerupType(((TutorialPowerupLevel)_tutorialLevel).PowerUpType))
			{
				if (isActivated)
				{
					_appInject.GameController.ChangeTutorialStep();
				}
			}
		}

		/// <summary>
		/// Advances on every deactivation, without the checks the activation handler applies.
		/// </summary>
		private void Game_PowerUpDeactivationSuccess(TypePower typePower)
		{
			_appInject.GameController.ChangeTutorialStep();
		}

		/// <summary>
		/// Clears tutorial overlays when a character power-up animation starts, showing the
		/// character again.
		/// </summary>
		private void App_CharacterPowerUpAnimationStarted()
		{
			_appInject.CatCharacterController.gameObject.SetActive (true);
			_inGameWindow.ShowMasker (false);
			_tutorialPopup.SetDialogActive (false);
		}
	}
}
