/*
 * Fills a new-record popup with a score and three caller-made texts, and turns its close and share
 * buttons into CloseButtonClicked and ShareButtonClicked. Clicks pass from the public button
 * methods through private callbacks. Each callback raises its event only when the event has
 * subscribers, and the popup takes no action of its own on either button.
 */
using System;
using Modules.App.View.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.App.View.UI.Popups
{
    /// <summary>
    /// Tells of a new best score on the level and the friends it beat, and offers to share it.
    /// </summary>
    public class NewRecordPopup : UIPopupView
    {
        #region EVENTS

        public event Action CloseButtonClicked;
        public event Action ShareButtonClicked;

        #endregion

        #region PRIVATE_VARS

        [SerializeField]
        private Text _scoreText;
        [SerializeField]
        private Text _youBeatedText;
        [SerializeField]
        private Text _beatedFriendsText;
        [SerializeField]
        private Text _topFriendsText;

        #endregion

        #region PUBLIC_METHODS

        /// <summary>
        /// Sets all four labels at once. The score goes through int.ToString, so 1250 shows "1250",
        /// and the three strings are shown as given.
        /// </summary>
        public void Setup(int score, string youBeatedText, string beatedFriendsNames, string topFriendsText)
        {
            _scoreText.text = score.ToString();
            _youBeatedText.text = youBeatedText;
            _beatedFriendsText.text = beatedFriendsNames;
            _topFriendsText.text = topFriendsText;
        }

        #endregion

        #region BUTTONS_METHODS

        public void OnCloseButtonClicked()
        {
            OnCloseClicked();
        }

        public void OnShareButtonClicked()
        {
            OnShareClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnCloseClicked()
        {
            if (CloseButtonClicked != null)
                CloseButtonClicked();
        }

        private void OnShareClicked()
        {
            if (ShareButtonClicked != null)
                ShareButtonClicked();
        }

        #endregion
    }
}
