/*
 * Shows one friend's avatar and name, and either the action button or a timer text. Raises
 * ButtonClicked with the user ID that Setup stored.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.App.View.UI.Panels.PopupsPanels.Friends
{
    /// <summary>
    /// One friend's row: avatar, name and an action button that reports the friend's user ID; while
    /// the action waits for a cooldown the button gives way to the timer text.
    /// </summary>
    public class FriendsPanelItem : MonoBehaviour
    {
        #region EVENTS

        public event Action<string> ButtonClicked;

        #endregion

        #region PRIVATE_VARS

        [SerializeField]
        private Image _avatarImage;
        [SerializeField]
        private Text _nameText;
        [SerializeField]
        private Button _button;
        [SerializeField]
        private Text _timerText;

        /// <summary>
        /// Null until Setup runs, so a click before that reports null.
        /// </summary>
        private string _userID;

        #endregion

        #region PUBLIC_METHODS

        public void Setup(string userID, string nameString, Sprite avatarIcon)
        {
            _userID = userID;
            SetName(nameString);
            SetAvatar(avatarIcon);
            // Puts a fresh row in its default state: button shown, timer hidden and empty.
            SetButtonActive(true, string.Empty);
        }

        public void SetName(string nameString)
        {
            _nameText.text = nameString;
        }

        public void SetAvatar(Sprite avatarIcon)
        {
            _avatarImage.sprite = avatarIcon;
        }

        /// <summary>
        /// Only the button's interactable flag changes, and it persists while SetButtonActive hides
        /// the button.
        /// </summary>
        public void SetButtonInteractable(bool isInteractable)
        {
            _button.interactable = isInteractable;
        }

        /// <summary>
        /// The button and the timer text are always opposite. For example, SetButtonActive(false,
        /// "04:59") hides the button and shows "04:59". The text is set even when the timer is
        /// hidden.
        /// </summary>
        public void SetButtonActive(bool isActive, string timerText)
        {
            _button.gameObject.SetActive(isActive);
            _timerText.gameObject.SetActive(!isActive);
            _timerText.text = timerText;
        }

        #endregion

        #region BUTTONS_METHODS

        public void OnButtonClicked()
        {
            OnClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnClicked()
        {
            if (ButtonClicked != null)
                ButtonClicked(_userID);
        }

        #endregion
    }
}
