/*
 * Puts friends in a FriendsPanel and passes calls through to it by user ID. A row's button click
 * becomes AskButtonClicked, and the close button becomes CloseButtonClicked. The row subscription
 * is added in Initialize and removed in Release, so ask clicks reach listeners only between those
 * two calls.
 */
using System;
using System.Collections.Generic;
using Modules.App.Data.Users;
using Modules.App.View.UI.Base;
using Modules.App.View.UI.Panels.PopupsPanels.Friends;
using UnityEngine;

namespace Modules.App.View.UI.Popups
{
    /// <summary>
    /// Lists friends to ask for help, one ask button per friend.
    /// </summary>
    public class AskFriendsPopup : UIPopupView
    {
        #region EVENTS

        public event Action CloseButtonClicked;
        public event Action<string> AskButtonClicked;

        #endregion
        #region PRIVATE_VARS

        [SerializeField]
        private FriendsPanel _askFriendsPanel;

        #endregion

        #region PUBLIC_METHODS

        public void SetAskFriends(List<Friend> friends)
        {
            // Rows are appended to any already shown; call ResetAllPanelItems first to replace the
            // list.
            _askFriendsPanel.SetData(friends);
        }

        public void ResetAllPanelItems()
        {
            _askFriendsPanel.ResetAllItems();
        }

        public void RemovePanelItem(string userId)
        {
            _askFriendsPanel.RemovePanelItem(userId);
        }

        /// <summary>
        /// The panel ignores unknown IDs, so this can target a row that was already removed.
        /// </summary>
        public void SetAskFriendsPanelItemButtonInteractable(string userId, bool state)
        {
            _askFriendsPanel.SetItemButtonInteractable(userId, state);
        }

        #endregion

        #region UNITY_CALLBACKS

        protected override void Initialize()
        {
            base.Initialize();

            _askFriendsPanel.ItemButtonClicked += OnAskClicked;
        }

        protected override void Release()
        {
            // Unsubscribing before base.Release mirrors Initialize, which subscribes after
            // base.Initialize.
            _askFriendsPanel.ItemButtonClicked -= OnAskClicked;

            base.Release();
        }

        #endregion

        #region BUTTONS_METHODS

        public void OnCloseButtonClicked()
        {
            OnCloseClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnCloseClicked()
        {
            if (CloseButtonClicked != null)
                CloseButtonClicked();
        }

        private void OnAskClicked(string userId)
        {
            if (AskButtonClicked != null)
                AskButtonClicked(userId);
        }

        #endregion
    }
}
