/*
 * Switches between the before-level, win and lose layouts using a single type passed to SetType,
 * which also stores that type for the LevelTargetPopupType getter. Its three buttons only raise
 * events. The Next button's rect is exposed through NextButtonRect, and the friends panel here is
 * only ever cleared, through ResetAllFriends.
 */
using System;
using Modules.App.View.UI.Base;
using Modules.App.View.UI.Panels.PopupsPanels.Friends;
using UnityEngine;

namespace Modules.App.View.UI.Popups
{
    /// <summary>
    /// The level's target before the level, and its result after it: Next after a win, Retry after
    /// a loss.
    /// </summary>
    public class LevelTargetPopup : UIPopupView
    {
        #region EVENTS

        public event Action CloseButtonClicked;
        public event Action NextButtonClicked;
        public event Action RetryButtonClicked;

        #endregion
        #region PRIVATE_VARS

        [SerializeField]
        private RectTransform _winComponents;
        [SerializeField]
        private RectTransform _loseComponents;
        [SerializeField]
        private RectTransform _nextButtonRect;
        [SerializeField]
        private RectTransform _retryButtonRect;
        [SerializeField]
        private FriendsPanel _friendsPanel;

        private LevelTargetPopupType _levelTargetPopupType;

        #endregion

        #region GETTERS_SETTERS

        public LevelTargetPopupType LevelTargetPopupType
        {
            get { return _levelTargetPopupType; }
        }

        /// <summary>
        /// Gives callers the Next button's rect; whether that button is active follows SetType.
        /// </summary>
        public RectTransform NextButtonRect
        {
            get { return _nextButtonRect; }
        }

        #endregion

        #region PUBLIC_METHODS

        public void SetType(LevelTargetPopupType levelTargetPopupType)
        {
            _levelTargetPopupType = levelTargetPopupType;
            // The win and lose components are each shown only for their own type, so any other
            // type shows neither.
            _winComponents.gameObject.SetActive(levelTargetPopupType == LevelTargetPopupType.AfterLevelWin);
            _loseComponents.gameObject.SetActive(levelTargetPopupType == LevelTargetPopupType.AfterLevelLose);
            // Next is hidden only after a loss, and Retry is shown only after a loss, so exactly
            // one of them is visible. For example, AfterLevelWin gives the win parts and Next, and
            // AfterLevelLose gives the lose parts and Retry.
            _nextButtonRect.gameObject.SetActive(levelTargetPopupType != LevelTargetPopupType.AfterLevelLose);
            _retryButtonRect.gameObject.SetActive(levelTargetPopupType == LevelTargetPopupType.AfterLevelLose);
        }

        public void ResetAllFriends()
        {
            // Only clears rows; nothing in this popup fills the panel.
            _friendsPanel.ResetAllItems();
        }

        #endregion

        #region BUTTONS_METHODS

        public void OnCloseButtonClicked()
        {
            OnCloseClicked();
        }

        /// <summary>
        /// Before the level this button plays it; after a win it goes on to the next level.
        /// </summary>
        public void OnNextButtonClicked()
        {
            OnNextClicked();
        }

        public void OnRetryButtonClicked()
        {
            OnRetryClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnCloseClicked()
        {
            if (CloseButtonClicked != null)
                CloseButtonClicked();
        }

        private void OnNextClicked()
        {
            if (NextButtonClicked != null)
                NextButtonClicked();
        }

        private void OnRetryClicked()
        {
            if (RetryButtonClicked != null)
                RetryButtonClicked();
        }

        #endregion
    }
}
