/*
 * Offers three answers to a rating request, each reported by its own event: CloseButtonClicked,
 * RateUsButtonClicked and NeverButtonClicked. Every event is raised only when it has subscribers,
 * and what each answer means, such as asking again later, is left to the subscriber.
 */
using System;
using Modules.App.View.UI.Base;

namespace Modules.App.View.UI.Popups
{
    /// <summary>
    /// Asks the player to rate the game now, later (close) or never.
    /// </summary>
    public class RateUsPopup : UIPopupView
    {
        #region EVENTS

        public event Action CloseButtonClicked;
        public event Action RateUsButtonClicked;
        public event Action NeverButtonClicked;

        #endregion

        #region BUTTONS_METHODS

        public void OnCloseButtonClicked()
        {
            OnCloseClicked();
        }

        public void OnRateUsButtonClicked()
        {
            OnRateUsClicked();
        }

        public void OnNeverButtonClicked()
        {
            OnNeverClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnCloseClicked()
        {
            if (CloseButtonClicked != null)
                CloseButtonClicked();
        }

        private void OnRateUsClicked()
        {
            if (RateUsButtonClicked != null)
                RateUsButtonClicked();
        }

        /// <summary>
        /// With no subscriber the Never answer is lost, because the popup stores nothing.
        /// </summary>
        private void OnNeverClicked()
        {
            if (NeverButtonClicked != null)
                NeverButtonClicked();
        }

        #endregion
    }
}
