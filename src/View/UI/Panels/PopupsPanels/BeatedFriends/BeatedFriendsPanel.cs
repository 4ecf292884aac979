/*
 * Renames the friends list's row-button members for sharing. Both members forward to the base
 * event and setter and add no state or behaviour of their own.
 */
using System;
using Modules.App.View.UI.Panels.PopupsPanels.Friends;

namespace Modules.App.View.UI.Panels.PopupsPanels.BeatedFriends
{
    /// <summary>
    /// List of beaten friends: a friends list whose row button shares.
    /// </summary>
    public class BeatedFriendsPanel : FriendsPanel
    {
        #region EVENTS

        /// <summary>
        /// There is no backing field: handlers added here become ItemButtonClicked handlers.
        /// </summary>
        public event Action<string> ShareButtonClicked
        {
            add { ItemButtonClicked += value; }
            remove { ItemButtonClicked -= value; }
        }

        #endregion

        #region PUBLIC_METHODS

        public void SetItemShareButtonInteractable(string userID, bool isInteractable)
        {
            SetItemButtonInteractable(userID, isInteractable);
        }

        #endregion
    }
}
