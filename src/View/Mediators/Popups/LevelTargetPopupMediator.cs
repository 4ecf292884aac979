using Modules.App.Services.State.Types;
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Popups;

namespace Modules.App.View.Mediators.Popups
{
    /// <summary>
    /// Mediator for the level target popup. Before a level (PreLevel, on the map) Next plays the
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
            _levelTargetPopup.CloseButtonClicked += LevelTargetPopup_CloseClicked;
            _levelTargetPopup.NextButtonClicked += LevelTargetPopup_NextClicked;
            _levelTargetPopup.RetryButtonClicked += LevelTargetPopup_RetryClicked;
        }

        protected override void Deactivation()
        {
            _levelTargetPopup.Showing -= LevelTargetPopup_Showing;
            _levelTargetPopup.Hiding -= LevelTargetPopup_Hiding;
            _levelTargetPopup.CloseButtonClicked -= LevelTargetPopup_CloseClicked;
            _levelTargetPopup.NextButtonClicked -= LevelTargetPopup_NextClicked;
            _levelTargetPopup.RetryButtonClicked -= LevelTargetPopup_RetryClicked;
            _levelTargetPopup = null;
        }

        private void LevelTargetPopup_Showing()
        {
            _appInject.SoundService.PlayOpenPopupSfx();
        }

        private void LevelTargetPopup_Hiding()
        {
            _appInject.SoundService.PlayClosePopupSfx();
        }

        private void LevelTargetPopup_CloseClicked()
        {
            _appInject.SoundService.PlayCloseClickSfx();
            if (_levelTargetPopup.LevelTargetPopupType == LevelTargetPopupType.PreLevel)
            {
                _appInject.UIService.Hide(_levelTargetPopup);
            }
        }

        /// <summary>
        /// LobbyState has already stored the level and its target in InGameModel, which the loading
        /// state reads.
        /// </summary>
        private void LevelTargetPopup_NextClicked()
        {
            _appInject.SoundService.PlayClickSfx();
            if (_levelTargetPopup.LevelTargetPopupType == LevelTargetPopupType.PreLevel)
            {
                _appInject.StateManager.Activate(StateType.LoadingInGame);
            }
        }

        private void LevelTargetPopup_RetryClicked()
        {
            _appInject.SoundService.PlayClickSfx();
        }
    }
}
