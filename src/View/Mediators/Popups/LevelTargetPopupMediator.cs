using m3core.v3.type;
using Modules.App.Services.Const;
using Modules.App.Services.State.Types;
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Popups;

namespace Modules.App.View.Mediators.Popups
{
    /// <summary>
    /// Mediator for the level target popup. Before a level (PreLevel, on the map) Play starts the
    /// level LobbyState chose and Close hides the popup; after a level InGameState handles Close,
    /// Next and Retry.
    /// </summary>
    public class LevelTargetPopupMediator : PopupViewMediator
    {
        private LevelTargetPopup _levelTargetPopup;

        protected override void Activation()
        {
            _levelTargetPopup = (LevelTargetPopup)_view;
            _levelTargetPopup.Showing += LevelTargetPopup_Showing;
            _levelTargetPopup.Hiding += LevelTargetPopup_Hiding;
            _levelTargetPopup.PlayButtonClicked += LevelTargetPopup_PlayClicked;
            _levelTargetPopup.CloseButtonClicked += LevelTargetPopup_CloseClicked;
            _levelTargetPopup.NextButtonClicked += LevelTargetPopup_NextClicked;
            _levelTargetPopup.RetryButtonClicked += LevelTargetPopup_RetryClicked;
        }

        protected override void Deactivation()
        {
            _levelTargetPopup.Showing -= LevelTargetPopup_Showing;
            _levelTargetPopup.Hiding -= LevelTargetPopup_Hiding;
            _levelTargetPopup.PlayButtonClicked -= LevelTargetPopup_PlayClicked;
            _levelTargetPopup.CloseButtonClicked -= LevelTargetPopup_CloseClicked;
            _levelTargetPopup.NextButtonClicked -= LevelTargetPopup_NextClicked;
            _levelTargetPopup.RetryButtonClicked -= LevelTargetPopup_RetryClicked;
            _levelTargetPopup = null;
        }

        private void LevelTargetPopup_Showing()
        {
            _appInject.SoundService.PlayOpenPopupSfx();

            _levelTargetPopup.SetLevelNumber(_appInject.InGameModel.LevelNumber);
            _levelTargetPopup.SetTitle(_appInject.LocalizationService.Get(AppTexts.LevelTarget_Title));
            _levelTargetPopup.SetMessage(_appInject.LocalizationService.Get(GetMessageKey()));
        }

        private void LevelTargetPopup_Hiding()
        {
            _appInject.SoundService.PlayClosePopupSfx();
        }

        /// <summary>
        /// LobbyState has already stored the level and its target in InGameModel, which the loading
        /// state reads.
        /// </summary>
        private void LevelTargetPopup_PlayClicked()
        {
            _appInject.SoundService.PlayClickSfx();
            _appInject.StateManager.Activate(StateType.LoadingInGame);
        }

        private void LevelTargetPopup_CloseClicked()
        {
            _appInject.SoundService.PlayCloseClickSfx();
            if (_levelTargetPopup.LevelTargetPopupType == LevelTargetPopupType.PreLevel)
            {
                _appInject.UIService.Hide(_levelTargetPopup);
            }
        }

        private void LevelTargetPopup_NextClicked()
        {
            _appInject.SoundService.PlayClickSfx();
        }

        private void LevelTargetPopup_RetryClicked()
        {
            _appInject.SoundService.PlayClickSfx();
        }

        private string GetMessageKey()
        {
            switch (_levelTargetPopup.LevelTargetPopupType)
            {
                case LevelTargetPopupType.AfterLevelWin:
                    return AppTexts.LevelTargetWin_Message;
                case LevelTargetPopupType.AfterLevelLose:
                    return AppTexts.LevelTargetLose_Message;
                default:
                    return GetGoalKey(_appInject.InGameModel.LevelTarget.type);
            }
        }

        /// <summary>
        /// The special recipe is the one that brings elements down to the bottom row.
        /// </summary>
        private static string GetGoalKey(TypeTarget targetType)
        {
            switch (targetType)
            {
                case TypeTarget.CLEAR_FLOOR:
                    return AppTexts.LevelTargetGoal_ClearFloor;
                case TypeTarget.RECIPE_SPECIAL:
                    return AppTexts.LevelTargetGoal_BottomRow;
                case TypeTarget.RECIPE:
                    return AppTexts.LevelTargetGoal_Recipe;
                default:
                    return AppTexts.LevelTargetGoal_HighScore;
            }
        }
    }
}
