/*
 * Connects the daily-bonus popup view to the sound and UI services. Showing and hiding play the
 * open and close sounds, close hides the popup, and claim-prize only plays a click. The four
 * subscriptions made in Activation are removed in Deactivation before the view reference is
 * cleared.
 */
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Popups;

namespace Modules.App.View.Mediators.Popups
{
    public class DailyBonusPopupMediator : PopupViewMediator
    {
        #region Private properties

        /// <summary>
        /// Typed view cast from _view in Activation; it is null after Deactivation.
        /// </summary>
        private DailyBonusPopup _dailyBonusPopup;

        #endregion

        #region Methods

        protected override void Activation()
        {
            _dailyBonusPopup = (DailyBonusPopup)_view;

            _dailyBonusPopup.Showing += DailyBonusPopup_Showing;
            _dailyBonusPopup.Hiding += DailyBonusPopup_Hiding;
            _dailyBonusPopup.CloseButtonClicked += DailyBonusPopup_CloseClicked;
            _dailyBonusPopup.ClaimPrizeButtonClicked += DailyBonusPopup_ClaimPrizeClicked;
        }

        protected override void Deactivation()
        {
            _dailyBonusPopup.Showing -= DailyBonusPopup_Showing;
            _dailyBonusPopup.Hiding -= DailyBonusPopup_Hiding;
            _dailyBonusPopup.CloseButtonClicked -= DailyBonusPopup_CloseClicked;
            _dailyBonusPopup.ClaimPrizeButtonClicked -= DailyBonusPopup_ClaimPrizeClicked;

            _dailyBonusPopup = null;
        }

        #region Event methods

        private void DailyBonusPopup_Showing()
        {
            _appInject.SoundService.PlayOpenPopupSfx();
        }

        private void DailyBonusPopup_Hiding()
        {
            _appInject.SoundService.PlayClosePopupSfx();
        }

        private void DailyBonusPopup_CloseClicked()
        {
            _appInject.SoundService.PlayCloseClickSfx();

            _appInject.UIService.Hide(_dailyBonusPopup);
        }

        /// <summary>
        /// Plays the click sound only; no prize is granted here, and the popup stays open.
        /// </summary>
        private void DailyBonusPopup_ClaimPrizeClicked()
        {
            _appInject.SoundService.PlayClickSfx();
        }

        #endregion

        #endregion
    }
}
