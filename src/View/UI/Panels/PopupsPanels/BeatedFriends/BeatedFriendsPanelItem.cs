using System;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.App.View.UI.Panels.PopupsPanels.BeatedFriends
{
    /// <summary>
    /// One beaten friend's row: avatar, name and a share button that reports the friend's user ID.
    /// </summary>
    public class BeatedFriendsPanelItem : MonoBehaviour
    {
        #region EVENTS

        public event Action<string> ShareButtonClicked;

        #endregion

        #region PRIVATE_VARS

        [SerializeField]
        private Image _avatarImage;
        [SerializeField]
        private Text _nameText;
        [SerializeField]
        private Button _shareButton;

        private string _userID;

        #endregion

        #region PUBLIC_METHODS

        public void Setup(string userID, string nameString, Sprite avatarIcon)
        {
            _userID = userID;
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

        public void SetShareButtonInteractable(bool isInteractable)
        {
            _shareButton.interactable = isInteractable;
        }

        #endregion

        #region BUTTONS_METHODS

        public void OnShareButtonClicked()
        {
            OnShareClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnShareClicked()
        {
            if (ShareButtonClicked != null)
                ShareButtonClicked(_userID);
        }

        #endregion
    }
}
