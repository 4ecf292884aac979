/*
 * Presents a content lock popup whose state switches between locked and unlocked. Setup writes the
 * title itself, hands the subtitle and the locked state to the serialized MainPanel, and shows
 * exactly one of two element groups. Close, continue and unlock clicks come in through public
 * methods and leave as parameterless events.
 */
using System;
using Modules.App.View.UI.Base;
using Modules.App.View.UI.Panels.PopupsPanels.ContentLocker;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.App.View.UI.Popups
{
    public class ContentLockerPopup : UIPopupView
    {
        #region EVENTS

        public event Action CloseButtonClicked;
        public event Action ContinueButtonClicked;
        public event Action UnlockButtonClicked;

        #endregion
        #region PRIVATE_VARS

        [SerializeField]
        private Text _titleText;

        [SerializeField]
        private MainPanel _mainPanel;

        [SerializeField]
        private RectTransform _lockedElementsPanel; 

        [SerializeField]
        private RectTransform _unlockedElementsPanel; 

        #endregion

        #region PUBLIC_METHODS

        public void SetTitle(string title)
        {
            _titleText.text = title;
        }

        public void SetSubtitle(string subtitle)
        {
            _mainPanel.SetSubtitle(subtitle);
        }

        /// <summary>
        /// isUnlocked drives three things at once: the panel's SetupCat call and the two groups
        /// below. For example, true hides _lockedElementsPanel and shows _unlockedElementsPanel,
        /// and false does the reverse.
        /// </summary>
        public void Setup(string title, string subtitle, bool isUnlocked)
        {
            SetTitle(title);
            SetSubtitle(subtitle);
            _mainPanel.SetupCat(isUnlocked);

            _lockedElementsPanel.gameObject.SetActive(!isUnlocked);
            _unlockedElementsPanel.gameObject.SetActive(isUnlocked);
        }
        
        #endregion

        #region BUTTONS_METHODS

        public void OnCloseButtonClicked()
        {
            OnCloseClicked();
        }

        public void OnContinueButtonClicked()
        {
            OnContinueClicked();
        }

        public void OnUnlockButtonClicked()
        {
            OnUnlockClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        /// <summary>
        /// Raises the event only when a handler is attached, since invoking a null delegate throws.
        /// </summary>
        private void OnCloseClicked()
        {
            if (CloseButtonClicked != null)
                CloseButtonClicked();
        }

        private void OnContinueClicked()
        {
            if (ContinueButtonClicked != null)
                ContinueButtonClicked();
        }

        private void OnUnlockClicked()
        {
            if (UnlockButtonClicked != null)
                UnlockButtonClicked();
        }

        #endregion
    }
}
