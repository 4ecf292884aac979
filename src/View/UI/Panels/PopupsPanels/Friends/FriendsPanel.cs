/*
 * Builds and keeps one row per friend under this panel, keyed by user ID, and turns each row's
 * click into ItemButtonClicked with that ID. Rows are active copies of the hidden template.
 * SetData makes them, the SetItem methods change them by ID, and RemovePanelItem or ResetAllItems
 * destroys them. A lookup with an unknown ID does nothing, so callers may update or remove a row
 * that is already gone.
 */
using System;
using System.Collections.Generic;
using Modules.App.Data.Users;
using UnityEngine;

namespace Modules.App.View.UI.Panels.PopupsPanels.Friends
{
    /// <summary>
    /// List of friends, one row per friend made from the row template and keyed by user ID; each
    /// row has one action button (ask, send a gift, invite).
    /// </summary>
    public class FriendsPanel : MonoBehaviour
    {
        #region EVENTS

        public event Action<string> ItemButtonClicked;

        #endregion

        #region PRIVATE_VARS

        [SerializeField]
        private FriendsPanelItem _itemTemplate;

        /// <summary>
        /// Owns every row SetData made; a row leaves this map only when RemovePanelItem destroys
        /// it.
        /// </summary>
        private readonly Dictionary<string, FriendsPanelItem> _items = new Dictionary<string, FriendsPanelItem>();

        #endregion

        #region PUBLIC_METHODS

        /// <summary>
        /// Adds a row per friend to the rows already there.
        /// </summary>
        public void SetData(List<Friend> friends)
        {
            foreach (Friend friend in friends)
            {
                // Copies start inactive because Awake hides the template, hence the
                // SetActive(true) two lines down.
                FriendsPanelItem item = Instantiate(_itemTemplate);
                item.transform.parent = transform;
                item.gameObject.SetActive(true);
                item.Setup(friend.Id, friend.Name, friend.Avatar);
                item.ButtonClicked += OnItemClicked;

                // A repeated ID replaces the map entry, so the earlier row stays on screen but can
                // no longer be reached or removed by ID.
                _items[friend.Id] = item;
            }
        }

        public void ResetAllItems()
        {
            // Keys are copied first because RemovePanelItem removes from the map, and changing a
            // Dictionary while enumerating it throws.
            foreach (string userID in new List<string>(_items.Keys))
            {
                RemovePanelItem(userID);
            }
        }

        public void RemovePanelItem(string userID)
        {
            FriendsPanelItem item;
            if (!_items.TryGetValue(userID, out item))
                return;

            // Unsubscribing before Destroy keeps this row's clicks from reaching the panel, since
            // Unity destroys the object only at the end of the frame.
            item.ButtonClicked -= OnItemClicked;
            _items.Remove(userID);
            Destroy(item.gameObject);
        }

        public void SetItemButtonInteractable(string userID, bool isInteractable)
        {
            FriendsPanelItem item;
            if (_items.TryGetValue(userID, out item))
                item.SetButtonInteractable(isInteractable);
        }

        public void SetItemButtonActive(string userID, bool isActive, string timerText)
        {
            FriendsPanelItem item;
            if (_items.TryGetValue(userID, out item))
                item.SetButtonActive(isActive, timerText);
        }

        public void SetItemAvatar(string userID, Sprite avatarIcon)
        {
            FriendsPanelItem item;
            if (_items.TryGetValue(userID, out item))
                item.SetAvatar(avatarIcon);
        }

        public void SetItemName(string userID, string nameString)
        {
            FriendsPanelItem item;
            if (_items.TryGetValue(userID, out item))
                item.SetName(nameString);
        }

        #endregion

        #region UNITY_CALLBACKS

        /// <summary>
        /// The template itself is never a row; rows are active copies of it.
        /// </summary>
        private void Awake()
        {
            _itemTemplate.gameObject.SetActive(false);
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnItemClicked(string userID)
        {
            // Raising an event with no subscribers would throw, hence the null check.
            if (ItemButtonClicked != null)
                ItemButtonClicked(userID);
        }

        #endregion
    }
}
