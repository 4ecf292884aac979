/*
 * Shows a list of beaten friends in a popup and relays user actions outward. Data and per-item
 * updates go down into the serialized BeatedFriendsPanel, with each item addressed by a user ID
 * string. Clicks come back up as events: the panel's per-item share click is re-raised as
 * ShareButtonClicked with the same ID, and close, fader and share-all clicks enter through public
 * methods. The panel subscription is made in Initialize and removed in Release, so the two must
 * stay paired.
 */
#region USING_DIRECTIVES

using System;
using System.Collections.Generic;
using Modules.App.Data.Users;
using Modules.App.View.UI.Base;
using Modules.App.View.UI.Panels.PopupsPanels.BeatedFriends;
using UnityEngine;

#endregion

namespace Modules.App.View.UI.Popups
{
    public class BeatedFriendsPopup : UIPopupView
    {
        #region PRIVATE_VARS

        /// <summary>
        /// Assigned in the Unity inspector; every public method and the Initialize/Release pair
        /// dereference it, so leaving it unset makes them fail.
        /// </summary>
        [SerializeField]
        private BeatedFriendsPanel _beatedFriendsPanel;

        #endregion

        #region PUBLIC_METHODS
        
        public void SetBeatedFriends(List<Friend> friends)
        {
            _beatedFriendsPanel.SetData(friends);
        }

        public void ResetAllBeatedFriendsPanelItems()
        {
            _beatedFriendsPanel.ResetAllItems();
        }

        public void RemoveBeatedFriendsPanelItem(string userID)
        {
            _beatedFriendsPanel.RemovePanelItem(userID);
        }

        public void SetBeatedFriendsPanelItemShareButtonInteractable(string userID, bool isIneractable)
        {
            _beatedFriendsPanel.SetItemShareButtonInteractable(userID, isIneractable);
        }

        public void SetBeatedFriendsPanelItemAvatar(string userID, Sprite avatarIcon)
        {
            _beatedFriendsPanel.SetItemAvatar(userID, avatarIcon);
        }

        public void SetBeatedFriendsPanelItemName(string userID, string nameString)
        {
            _beatedFriendsPanel.SetItemName(userID, nameString);
        }

        #endregion

        #region EVENTS

        public event Action CloseButtonClicked;
        public event Action FaderButtonClicked;
        public event Action ShareAllButtonClicked;
        public event Action<string> ShareButtonClicked; 

        #endregion

        #region UNITY_CALLBACKS

        protected override void Initialize()
        {
            base.Initialize();

            // Subscribed after the base setup. Release removes the same handler; without that
            // removal, a released popup would stay attached to the panel and keep re-raising its
            // clicks.
            _beatedFriendsPanel.ShareButtonClicked += OnShareClicked;
        }

        protected override void Release()
        {
            // Unsubscribes before base.Release, mirroring Initialize in reverse order.
            _beatedFriendsPanel.ShareButtonClicked -= OnShareClicked;

            base.Release();
        }

        #endregion

        #region BUTTONS_METHODS

        public void OnCloseButtonClicked()
        {
            OnCloseClicked();
        }
        
        public void OnFaderButtonClicked()
        {
            OnFaderClicked();
        }

        public void OnShareAllButtonClicked()
        {
            OnShareAllClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnShareClicked(string userID)
        {
            // The null check covers the case with no subscribers, where invoking the null delegate
            // would throw a NullReferenceException; every raiser below follows the same pattern.
            if (ShareButtonClicked != null)
                ShareButtonClicked(userID);
        }

        private void OnShareAllClicked()
        {
            if (ShareAllButtonClicked != null)
                ShareAllButtonClicked();
        }

        private void OnCloseClicked()
        {
            if (CloseButtonClicked != null)
                CloseButtonClicked();
        }

        private void OnFaderClicked()
        {
            if (FaderButtonClicked != null)
                FaderButtonClicked();
        }

        #endregion
    }
}
