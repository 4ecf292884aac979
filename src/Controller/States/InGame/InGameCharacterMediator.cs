/*
 * Drives the cat character's animation state from in-game events. Initialize takes the game event
 * scope from the game controller and, when it exists, adds listeners for task, target, finish,
 * hint, score and tutorial signals, then hooks the character's tap action. Release removes the
 * same listeners and the tap hook and drops both references, so it expects Initialize to have run
 * first. Certain task labels, odd hint numbers and taps change the character's state, and
 * tutorials lock or unlock its input.
 */
using m3core.v3.type;
using Modules.App.Context.Inject;
using Modules.App.Controller.Characters;
using Modules.App.Controller.States.InGame;
using Modules.App.Services.Audio.Const;
using Modules.Game.Core.Context.Scope.Signals;
using Modules.Game.Core.Controller.Task.Base;
using Modules.Game.Setup;
using System.Collections.Generic;
using UnityEngine;
using m3core.v3.api;

namespace Modules.App.Controller.States.InGame
{
    public class InGameCharacterMediator
    {
        private EventSignalScope _gameEventsScope;
        private CatCharacterController _characterController;

        public InGameCharacterMediator()
        {
        }

        /// <summary>
        /// When the scope is null no signal listeners are added, and only the tap hook is set.
        /// </summary>
        public void Initialize(AppContextInject appContextInject, CatCharacterController characterController)
        {
            GameController gameController = appContextInject.GameController;
            _gameEventsScope = gameController.GameEventScope;

            if (_gameEventsScope != null)
            {
                _gameEventsScope.TaskRunningSignal.AddListener(Game_TaskRunning);
                _gameEventsScope.TaskCompletingSignal.AddListener(Game_TaskCompleting);
                _gameEventsScope.GameTargetCompletedSignal.AddListener(Game_GameTargetCompleted);
                _gameEventsScope.GameTargetFailedSignal.AddListener(Game_GameTargetFailed);
                _gameEventsScope.GameFinishedSignal.AddListener(Game_GameFinished);
                _gameEventsScope.MatchHintHandlingStartedSignal.AddListener(Game_MatchHintHandlingStarted);
                _gameEventsScope.PlayerScoresCountChangedSignal.AddListener(Game_PlayerScoresCountChanged);
                _gameEventsScope.TutorialStartedSignal.AddListener(LockCharacterInput);
                _gameEventsScope.TutorialEndedSignal.AddListener(UnLockCharacterInput);
            }

            _characterController = characterController;
            _characterController._actionCharacterTap += Character_Tap;
        }

        public void Release()
        {
            if (_gameEventsScope != null)
            {
                _gameEventsScope.TaskRunningSignal.RemoveListener(Game_TaskRunning);
                _gameEventsScope.TaskCompletingSignal.RemoveListener(Game_TaskCompleting);
                _gameEventsScope.GameTargetCompletedSignal.RemoveListener(Game_GameTargetCompleted);
                _gameEventsScope.GameTargetFailedSignal.RemoveListener(Game_GameTargetFailed);
                _gameEventsScope.GameFinishedSignal.RemoveListener(Game_GameFinished);
                _gameEventsScope.MatchHintHandlingStartedSignal.RemoveListener(Game_MatchHintHandlingStarted);
                _gameEventsScope.PlayerScoresCountChangedSignal.RemoveListener(Game_PlayerScoresCountChanged);
                _gameEventsScope.TutorialStartedSignal.RemoveListener(LockCharacterInput);
                _gameEventsScope.TutorialEndedSignal.RemoveListener(UnLockCharacterInput);
            }
            _characterController._actionCharacterTap -= Character_Tap;

            _gameEventsScope = null;
            _characterController = null;
        }

        #region Handlers

        /// <summary>
        /// The int from the tutorial signals is ignored: tutorial start locks character input and
        /// tutorial end unlocks it.
        /// </summary>
        private void LockCharacterInput(int value)
        {
            _characterController.LockInput(true);
        }

        private void UnLockCharacterInput(int value)
        {
            _characterController.LockInput(false);
        }

        /// <summary>
        /// Picks the state by task label: 122, 123 and 125 give Maracas; 126, 127, 129, 130, 132
        /// and 135 give HandsUp. A null task or any other label leaves the state unchanged.
        /// </summary>
        private void Game_TaskRunning(TaskBase task)
        {
            if (task == null)
            {
                return;
            }

            switch (task.Label)
            {
                case 122:
                case 123:
                case 125:
                    _characterController.ChangeState(CatCharacterState.Maracas);
                    break;

                case 126:
                case 127:
                case 129:
                case 130:
                case 132:
                case 135:
                    _characterController.ChangeState(CatCharacterState.HandsUp);
                    break;
            }
        }

        /// <summary>
        /// Taps are the only caller here that passes true as ChangeState's second argument.
        /// </summary>
        private void Character_Tap()
        {
            _characterController.ChangeState(CatCharacterState.Tap, true);
        }

        private void Game_TaskCompleting(TaskBase task)
        {
            return;
        }

        private void Game_GameTargetCompleted(ITarget target, LevelState targetState)
        {
            return;
        }

        private void Game_GameTargetFailed(ITarget target, LevelState state)
        {
            return;
        }

        private void Game_GameFinished(ITarget target)
        {
            return;
        }

        /// <summary>
        /// Only odd hint numbers switch to Suspect, for example 1 and 3 but not 2; in C#, a
        /// negative odd number gives -1 here and so does not trigger it.
        /// </summary>
        private void Game_MatchHintHandlingStarted(int turnHintNumber)
        {
            if (turnHintNumber % 2 == 1)
            {
                _characterController.ChangeState(CatCharacterState.Suspect);
            }
        }

        private void Game_PlayerScoresCountChanged(int scores, bool starsWasChecked, List<int> starsCheckedIndexes, bool starsSuccess)
        {
            return;
        }
        #endregion
    }
}
