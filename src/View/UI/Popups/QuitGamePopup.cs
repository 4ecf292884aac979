/*
 * Asks the player to stay or leave and reports the answer as PlayOnButtonClicked or
 * QuitGameButtonClicked. Each event is raised only when it has subscribers, and the popup neither
 * closes itself nor quits the game.
 */
using System;
using Modules.App.View.UI.Base;

namespace Modules.App.View.UI.Popups
{
    /// <summary>
    /// Asks whether to leave the game; Play On stays.
    /// </summary>
    public class QuitGamePopup : UIPopupView
    {
        #region EVENTS

        public event Action PlayOnButtonClicked;
        public event Action QuitGameButtonClicked;

        #endregion

        #region BUTTONS_METHODS

        public void OnPlayOnButtonClicked()
        {
            OnPlayOnClicked();
        }

        public void OnQuitGameButtonClicked()
        {
            OnQuitGameClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnPlayOnClicked()
        {
            if (PlayOnButtonClicked != null)
                PlayOnButtonClicked();
        }

        /// <summary>
        /// Leaving is the subscriber's job; with no subscriber this click has no effect.
        /// </summary>
        private void OnQuitGameClicked()
        {
            if (QuitGameButtonClicked != null)
                QuitGameButtonClicked();
        }

        #endregion
    }
}
