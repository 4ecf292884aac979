/*
 * Listens to the game core's event signals during one level and turns each one into a one-shot
 * sound effect through the sound service. Initialize must run first: it takes the sound service
 * and the event scope from the injected context and adds every handler. Release removes the same
 * six handlers and clears both references. The handlers keep no state beyond those two fields.
 * Each plays at most one sound per event, except the star handler, which plays one sound for each
 * star reached.
 */
using System.Collections.Generic;
using m3core.v3.api;
using m3core.v3.type;
using Modules.App.Context.Inject;
using Modules.App.Services.Audio;
using Modules.App.Services.Audio.Const;
using Modules.Game.Core.Context.Scope.Signals;

namespace Modules.App.Controller.States.InGame
{
    /// <summary>
    /// Plays the sounds of game events for the length of a level: its start, each star reached,
    /// a power-up switched on or off, the move hint and the level's win or loss.
    /// </summary>
    public class InGameSoundMediator
    {
        /// <summary>
        /// Indexed by the star index the core reports, so indexes must be 0 to 2: index 0 plays the
        /// first sound and index 2 the third.
        /// </summary>
        private static readonly string[] StarSounds =
        {
            AppSounds.StarAppearance1,
            AppSounds.StarAppearance2,
            AppSounds.StarAppearance3
        };

        private EventSignalScope _gameEventsScope;
        private SoundService _soundService;

        public InGameSoundMediator()
        {
        }

        public void Initialize(AppContextInject appContextInject)
        {
            _soundService = appContextInject.SoundService;
            _gameEventsScope = appContextInject.GameController.GameEventScope;

            // Each listener added here has a matching RemoveListener in Release, so a new signal
            // needs both lines or its handler keeps firing after the level ends.
            _gameEventsScope.GameStartedSignal.AddListener(Game_GameStarted);
            _gameEventsScope.GameTargetCompletedSignal.AddListener(Game_GameTargetCompleted);
            _gameEventsScope.GameTargetFailedSignal.AddListener(Game_GameTargetFailed);
            _gameEventsScope.PlayerScoresCountChangedSignal.AddListener(Game_PlayerScoresCountChanged);
            _gameEventsScope.PowerUpActivationSuccessSignal.AddListener(Game_PowerUpActivationSuccess);
            _gameEventsScope.MatchHintHandlingStartedSignal.AddListener(Game_MatchHintHandlingStarted);
        }

        public void Release()
        {
            _gameEventsScope.GameStartedSignal.RemoveListener(Game_GameStarted);
            _gameEventsScope.GameTargetCompletedSignal.RemoveListener(Game_GameTargetCompleted);
            _gameEventsScope.GameTargetFailedSignal.RemoveListener(Game_GameTargetFailed);
            _gameEventsScope.PlayerScoresCountChangedSignal.RemoveListener(Game_PlayerScoresCountChanged);
            _gameEventsScope.PowerUpActivationSuccessSignal.RemoveListener(Game_PowerUpActivationSuccess);
            _gameEventsScope.MatchHintHandlingStartedSignal.RemoveListener(Game_MatchHintHandlingStarted);

            _gameEventsScope = null;
            _soundService = null;
        }

        #region Handlers

        /// <summary>
        /// A play that goes on after bought moves is no new start.
        /// </summary>
        private void Game_GameStarted(ITarget target, bool isContinue)
        {
            if (!isContinue)
            {
                _soundService.PlaySfx(AppSounds.LevelStart);
            }
        }

        /// <summary>
        /// The bonus phase (FIREWORK) comes before the win itself.
        /// </summary>
        private void Game_GameTargetCompleted(ITarget target, LevelState targetState)
        {
            if (targetState == LevelState.COMPLETE)
            {
                _soundService.PlaySfx(AppSounds.LevelWin);
            }
        }

        private void Game_GameTargetFailed(ITarget target, LevelState targetState)
        {
            // Plays for any failed state, without the state check that the completed handler
            // makes.
            _soundService.PlaySfx(AppSounds.LevelLose);
        }

        private void Game_PlayerScoresCountChanged(int scores, bool starsWasChecked, List<int> starsCheckedIndexes, bool starsSuccess)
        {
            foreach (int starIndex in starsCheckedIndexes)
            {
                // One sound per star crossed in this score change: an empty list plays nothing,
                // and two stars crossed at once play two sounds in list order.
                _soundService.PlaySfx(StarSounds[starIndex]);
            }
        }

        private void Game_PowerUpActivationSuccess(TypePower powerUp, bool isActivated, bool needValidate)
        {
            // Switching a power-up on and switching it off arrive on the same signal, and
            // isActivated picks which of the two sounds plays.
            _soundService.PlaySfx(isActivated ? AppSounds.PowerupEnabled : AppSounds.PowerupCanceled);
        }

        private void Game_MatchHintHandlingStarted(int turnHintNumber)
        {
            _soundService.PlaySfx(AppSounds.PossibleMatchHint);
        }

        #endregion
    }
}
