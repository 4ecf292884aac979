// Stand-in for the match-3 core (Modules.Game): the events the core sends to the app during a level.
using System.Collections.Generic;
using m3core.v3.api;
using m3core.v3.game.cmp;
using m3core.v3.type;
using Modules.Game.Core.Controller.Task.Base;
using Modules.Game.Core.Data.Types.Enum.Input;

namespace Modules.Game.Core.Context.Scope.Signals
{
    public class EventSignalScope
    {
        #region Game

        public GameSignal GameInitializedSignal { get; } = new GameSignal();
        /// <summary>
        /// Target and whether the play goes on (after added moves) rather than starts.
        /// </summary>
        public GameSignal<ITarget, bool> GameStartedSignal { get; } = new GameSignal<ITarget, bool>();
        public GameSignal<ITarget, LevelState> GameTargetCompletedSignal { get; } = new GameSignal<ITarget, LevelState>();
        public GameSignal<ITarget, LevelState> GameTargetFailedSignal { get; } = new GameSignal<ITarget, LevelState>();
        public GameSignal<ITarget> GameFinishedSignal { get; } = new GameSignal<ITarget>();

        #endregion

        #region Player

        /// <summary>
        /// Turn number from 1 and whether the level has a tutorial to play.
        /// </summary>
        public GameSignal<int, bool> PlayerTurnStartedSignal { get; } = new GameSignal<int, bool>();
        /// <summary>
        /// Score, whether stars were reached, the indexes of the stars reached and whether the first
        /// star is reached.
        /// </summary>
        public GameSignal<int, bool, List<int>, bool> PlayerScoresCountChangedSignal { get; } = new GameSignal<int, bool, List<int>, bool>();
        /// <summary>
        /// The input waits for ApproveInput, or for DeactivatePowerUp when it is a power-up.
        /// </summary>
        public GameSignal<CoreInputType> InputApprovingAwaitingSignal { get; } = new GameSignal<CoreInputType>();
        /// <summary>
        /// Power-up, whether it is now active and whether its use waits for approval.
        /// </summary>
        public GameSignal<TypePower, bool, bool> PowerUpActivationSuccessSignal { get; } = new GameSignal<TypePower, bool, bool>();
        public GameSignal<TypePower> PowerUpDeactivationSuccessSignal { get; } = new GameSignal<TypePower>();
        public GameSignal<int> MatchHintHandlingStartedSignal { get; } = new GameSignal<int>();

        #endregion

        #region Tutorial

        public GameSignal<int> TutorialStartedSignal { get; } = new GameSignal<int>();
        public GameSignal<int> TutorialEndedSignal { get; } = new GameSignal<int>();
        /// <summary>
        /// Turn number, the step and whether it is the first step.
        /// </summary>
        public GameSignal<int, SGTutorial, bool> TutorialStepStartedSignal { get; } = new GameSignal<int, SGTutorial, bool>();
        /// <summary>
        /// Turn number, the step and whether it was the last step.
        /// </summary>
        public GameSignal<int, SGTutorial, bool> TutorialStepEndedSignal { get; } = new GameSignal<int, SGTutorial, bool>();

        #endregion

        #region Tasks

        public GameSignal<TaskBase> TaskRunningSignal { get; } = new GameSignal<TaskBase>();
        public GameSignal<TaskBase> TaskCompletingSignal { get; } = new GameSignal<TaskBase>();

        #endregion
    }
}
