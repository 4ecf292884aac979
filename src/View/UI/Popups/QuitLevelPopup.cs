/*
 * Asks whether to leave the level and reports the answer through PlayOnButtonClicked or
 * QuitLevelButtonClicked. The life-loss warning is shown only for QuitLevelPopupType.LoseLife.
 * Setup should run before each showing, since the warning keeps whatever state the previous call
 * left.
 */
using System;
using Modules.App.View.UI.Base;
using UnityEngine;

namespace Modules.App.View.UI.Popups
{
    /// <summary>
    /// Asks whether to leave the level; for LoseLife it also warns that leaving costs a life.
    /// </summary>
    public class QuitLevelPopup : UIPopupView
    {
        #region EVENTS

        public event Action PlayOnButtonClicked;
        public event Action QuitLevelButtonClicked;

        #endregion
        #region PRIVATE_VARS

        [SerializeField]
        private RectTransform _loseLifeComponents;

        #endregion

        #region PUBLIC_METHODS

        public void Setup(QuitLevelPopupType quitLevelPopupType)
        {
            // One comparison covers both members: LoseLife shows the warning parts and
            // DontLoseLife hides them.
            _loseLifeComponents.gameObject.SetActive(quitLevelPopupType == QuitLevelPopupType.LoseLife);
        }

        #endregion

        #region BUTTONS_METHODS

        public void OnPlayOnButtonClicked()
        {
            OnPlayOnClicked();
        }

        public void OnQuitLevelButtonClicked()
        {
            OnQuitLevelClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnPlayOnClicked()
        {
            if (PlayOnButtonClicked != null)
                PlayOnButtonClicked();
        }

        /// <summary>
        /// Raised only when subscribed; no life is taken here.
        /// </summary>
        private void OnQuitLevelClicked()
        {
            if (QuitLevelButtonClicked != null)
                QuitLevelButtonClicked();
        }

        #endregion
    }
}
