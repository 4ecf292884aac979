/*
 * Shows one gift's sender avatar and name. Raises AcceptButtonClicked with the gift ID stored by
 * Setup when the accept button is pressed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.App.View.UI.Panels.PopupsPanels.Inbox
{
    /// <summary>
    /// One received gift's row: the sender's avatar and name and an accept button that reports the
    /// gift ID.
    /// </summary>
    public class InboxMessagesPanelItem : MonoBehaviour
    {
        #region EVENTS

        public event Action<string> AcceptButtonClicked;

        #endregion

        #region PRIVATE_VARS

        [SerializeField]
        private Image _avatarImage;
        [SerializeField]
        private Text _nameText;
        [SerializeField]
        private Button _acceptButton;

        /// <summary>
        /// Set by Setup; a click before that reports null.
        /// </summary>
        private string _giftID;

        #endregion

        #region PUBLIC_METHODS

        /// <summary>
        /// Setup leaves the accept button's interactable state as copied from the template; call
        /// SetAcceptButtonInteractable to change it.
        /// </summary>
        public void Setup(string giftID, string nameString, Sprite avatarIcon)
        {
            _giftID = giftID;
            SetName(nameString);
            SetAvatar(avatarIcon);
        }

        public void SetName(string nameString)
        {
            _nameText.text = nameString;
        }

        public void SetAvatar(Sprite avatarIcon)
        {
            _avatarImage.sprite = avatarIcon;
        }

        public void SetAcceptButtonInteractable(bool isInteractable)
        {
            _acceptButton.interactable = isInteractable;
        }

        #endregion

        #region BUTTONS_METHODS

        public void OnAcceptButtonClicked()
        {
            OnAcceptClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnAcceptClicked()
        {
            // The null check avoids the exception from raising an event that nobody subscribed to.
            if (AcceptButtonClicked != null)
                AcceptButtonClicked(_giftID);
        }

        #endregion
    }
}
