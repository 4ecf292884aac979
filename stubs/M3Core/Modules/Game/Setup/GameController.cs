// Stand-in for the match-3 core (Modules.Game): the game controller of the App scene. It has no board:
// the player's moves add score and use moves, power-ups wait for the app's approval, and the core's
// events go out through GameEventScope. Move, ActivatePowerUp, AddMoves and NoPossibleMoves are the
// entry points that the game's own board and UI would call.
using System.Collections.Generic;
using m3core.v3.game;
using m3core.v3.game.cmp;
using m3core.v3.impl;
using m3core.v3.type;
using Modules.Game.Core.Context.Scope.Signals;
using Modules.Game.Core.Data.Types.Enum.Input;
using UnityEngine;

namespace Modules.Game.Setup
{
    public class GameController : MonoBehaviour
    {
        /// <summary>
        /// Width of the game field in world units.
        /// </summary>
        private const float GameFieldMaxSize = 6f;
        private const int NoTutorialStep = -1;

        private EventSignalScope _gameEventScope;
        private Transform _gameField;
        private GameCore _core;
        /// <summary>
        /// True from the start of a play until its end; moves and power-ups are taken only then.
        /// </summary>
        private bool _isPlaying;
        private int _turnNumber;
        private int _tutorialStepIndex = NoTutorialStep;
        /// <summary>
        /// Input waiting for ApproveInput, None when there is none; a move keeps its points in
        /// _awaitingPoints, a power-up is _activePowerUp.
        /// </summary>
        private CoreInputType _awaitingInput;
        private int _awaitingPoints;
        private TypePower _activePowerUp;

        public EventSignalScope GameEventScope
        {
            get { return _gameEventScope; }
        }

        public Transform GameField
        {
            get { return _gameField; }
        }

        private bool HasTutorial
        {
            get { return _core.tutorial.Length > 0; }
        }

        private void Awake()
        {
            _gameEventScope = new EventSignalScope();
            _gameField = new GameObject("GameField").transform;
            _gameField.parent = transform;
        }

        #region Game

        public void Setup(CoreConfigurator configurator)
        {
            _core = configurator.core;
            _isPlaying = false;
        }

        public void InitializeGame()
        {
            _gameEventScope.GameInitializedSignal.Dispatch();
        }

        public void StartGame()
        {
            BeginGame();
        }

        /// <summary>
        /// Plays the level again with the same target, reset.
        /// </summary>
        public void RestartGame()
        {
            BeginGame();
        }

        public void Clear()
        {
            _core = null;
            _isPlaying = false;
            _tutorialStepIndex = NoTutorialStep;
            _awaitingInput = CoreInputType.None;
            _activePowerUp = TypePower.NO_POWER;
        }

        public float GetGameFieldMaxSize()
        {
            return GameFieldMaxSize;
        }

        private void BeginGame()
        {
            Target target = _core.target;
            target.reset();
            _turnNumber = 1;
            _tutorialStepIndex = NoTutorialStep;
            _awaitingInput = CoreInputType.None;
            _activePowerUp = TypePower.NO_POWER;
            _isPlaying = true;

            _gameEventScope.GameStartedSignal.Dispatch(target, false);
            _gameEventScope.PlayerTurnStartedSignal.Dispatch(_turnNumber, HasTutorial);
        }

        /// <summary>
        /// The score reaching the first star wins, the moves running out loses; either ends the play.
        /// </summary>
        private bool FinishIfEnded()
        {
            Target target = _core.target;
            if (target.userScore.collected >= target.stars[0].numberPoints)
            {
                _isPlaying = false;
                target.complete = true;
                // The bonus phase, which plays out the moves left, comes first when there are any.
                if (target.limitation.currentValue > 0)
                {
                    _gameEventScope.GameTargetCompletedSignal.Dispatch(target, LevelState.FIREWORK);
                }
                _gameEventScope.GameTargetCompletedSignal.Dispatch(target, LevelState.COMPLETE);
                _gameEventScope.GameFinishedSignal.Dispatch(target);
                return true;
            }

            if (target.limitation.currentValue == 0)
            {
                _isPlaying = false;
                _gameEventScope.GameTargetFailedSignal.Dispatch(target, LevelState.FAIL);
                _gameEventScope.GameFinishedSignal.Dispatch(target);
                return true;
            }

            return false;
        }

        #endregion

        #region Player

        /// <summary>
        /// A move that scores the given points, made once the app approves it.
        /// </summary>
        public void Move(int points)
        {
            if (!_isPlaying || _awaitingInput != CoreInputType.None)
            {
                return;
            }

            _awaitingInput = CoreInputType.Swap;
            _awaitingPoints = points;
            _gameEventScope.InputApprovingAwaitingSignal.Dispatch(CoreInputType.Swap);
        }

        /// <summary>
        /// Activates a power-up and sets it on the field; it is used once the app approves it, or
        /// switched off by DeactivatePowerUp.
        /// </summary>
        public void ActivatePowerUp(TypePower power)
        {
            if (!_isPlaying || _awaitingInput != CoreInputType.None)
            {
                return;
            }

            CoreInputType inputType = GetInputType(power);
            _activePowerUp = power;
            _awaitingInput = inputType;
            _gameEventScope.PowerUpActivationSuccessSignal.Dispatch(power, true, true);
            _gameEventScope.InputApprovingAwaitingSignal.Dispatch(inputType);
        }

        public void ApproveInput()
        {
            CoreInputType inputType = _awaitingInput;
            if (inputType == CoreInputType.None)
            {
                return;
            }

            _awaitingInput = CoreInputType.None;
            if (inputType == CoreInputType.Swap)
            {
                MakeMove(_awaitingPoints);
            }
            else
            {
                // With no board a used power-up changes nothing but is switched off.
                SwitchOffPowerUp();
            }
        }

        public void DeactivatePowerUp()
        {
            if (_activePowerUp == TypePower.NO_POWER)
            {
                return;
            }

            _awaitingInput = CoreInputType.None;
            SwitchOffPowerUp();
        }

        /// <summary>
        /// Bought moves: the play goes on.
        /// </summary>
        public void AddMoves(int count)
        {
            Target target = _core.target;
            target.limitation.addSteps(count);
            _isPlaying = true;
            _gameEventScope.GameStartedSignal.Dispatch(target, true);
        }

        /// <summary>
        /// The field has no possible move left: the play ends.
        /// </summary>
        public void NoPossibleMoves()
        {
            if (!_isPlaying)
            {
                return;
            }

            _isPlaying = false;
            Target target = _core.target;
            _gameEventScope.GameTargetFailedSignal.Dispatch(target, LevelState.NO_MORE_MOVES);
            _gameEventScope.GameFinishedSignal.Dispatch(target);
        }

        private void MakeMove(int points)
        {
            Target target = _core.target;
            int starsCountBefore = target.getStarsCount();
            target.limitation.takeStep();
            target.userScore.collected += points;

            int starsCount = target.getStarsCount();
            List<int> reachedStarsIndexes = new List<int>();
            for (int i = starsCountBefore; i < starsCount; i++)
            {
                reachedStarsIndexes.Add(i);
            }
            _gameEventScope.PlayerScoresCountChangedSignal.Dispatch(target.userScore.collected,
                reachedStarsIndexes.Count > 0, reachedStarsIndexes, starsCount > 0);

            // A match-set tutorial step ends with the move it asks for.
            if (_tutorialStepIndex != NoTutorialStep && _core.tutorial[_tutorialStepIndex].type == TypeTutorial.MATCH_SET)
            {
                ChangeTutorialStep();
            }

            if (FinishIfEnded())
            {
                return;
            }

            _turnNumber++;
            _gameEventScope.PlayerTurnStartedSignal.Dispatch(_turnNumber, HasTutorial);
        }

        private void SwitchOffPowerUp()
        {
            TypePower power = _activePowerUp;
            _activePowerUp = TypePower.NO_POWER;
            _gameEventScope.PowerUpDeactivationSuccessSignal.Dispatch(power);
        }

        private static CoreInputType GetInputType(TypePower power)
        {
            switch (power)
            {
                case TypePower.POWER_UP_LINE:
                    return CoreInputType.PowerupRemoveLine;
                case TypePower.POWER_UP_AREA_3:
                    return CoreInputType.PowerupRemove3Group3x3;
                case TypePower.POWER_UP_REMOVE_ONE:
                    return CoreInputType.PowerupRemoveOne;
                case TypePower.POWER_UP_SWAP:
                    return CoreInputType.PowerupSwapTwo;
                case TypePower.POWER_UP_SHUFFLE:
                    return CoreInputType.PowerupShuffle;
                default:
                    return CoreInputType.None;
            }
        }

        #endregion

        #region Tutorial

        /// <summary>
        /// Does nothing when the level has no tutorial steps.
        /// </summary>
        public void StartTutorial(int stepIndex)
        {
            SGTutorial[] steps = _core.tutorial;
            if (steps.Length == 0)
            {
                return;
            }

            _tutorialStepIndex = stepIndex;
            _gameEventScope.TutorialStartedSignal.Dispatch(_turnNumber);
            _gameEventScope.TutorialStepStartedSignal.Dispatch(_turnNumber, steps[stepIndex], stepIndex == 0);
        }

        /// <summary>
        /// Ends the current step and starts the next one, or ends the tutorial after the last step.
        /// Does nothing when no tutorial is running.
        /// </summary>
        public void ChangeTutorialStep()
        {
            if (_tutorialStepIndex == NoTutorialStep)
            {
                return;
            }

            SGTutorial[] steps = _core.tutorial;
            int stepIndex = _tutorialStepIndex;
            bool isLastStep = stepIndex == steps.Length - 1;
            // Set before the events, whose listeners may change the step again.
            _tutorialStepIndex = isLastStep ? NoTutorialStep : stepIndex + 1;

            _gameEventScope.TutorialStepEndedSignal.Dispatch(_turnNumber, steps[stepIndex], isLastStep);
            if (isLastStep)
            {
                _gameEventScope.TutorialEndedSignal.Dispatch(_turnNumber);
            }
            else
            {
                _gameEventScope.TutorialStepStartedSignal.Dispatch(_turnNumber, steps[stepIndex + 1], false);
            }
        }

        #endregion
    }
}
