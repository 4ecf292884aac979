using System;
using System.Collections.Generic;
using Modules.App.Data.Users;
using UnityEngine;

namespace Modules.App.View.UI.Panels.PopupsPanels.BeatedFriends
{
    /// <summary>
    /// List of beaten friends, one row per friend made from the row template and keyed by user ID.
    /// </summary>
    public class BeatedFriendsPanel : MonoBehaviour
    {
        #region EVENTS

        public event Action<string> ShareButtonClicked;

        #endregion

        #region PRIVATE_VARS

        [SerializeField]
        private BeatedFriendsPanelItem _itemTemplate;

        private readonly Dictionary<string, BeatedFriendsPanelItem> _items = new Dictionary<string, BeatedFriendsPanelItem>();

        #endregion

        #region PUBLIC_METHODS

        /// <summary>
        /// Adds a row per friend to the rows already there.
        /// </summary>
        public void SetData(List<Friend> friends)
        {
            foreach (Friend friend in friends)
            {
                BeatedFriendsPanelItem item = Instantiate(_itemTemplate);
                item.transform.parent = transform;
                item.gameObject.SetActive(true);
                item.Setup(friend.Id, friend.Name, friend.Avatar);
                item.ShareButtonClicked += OnShareClicked;

                _items[friend.Id] = item;
            }
        }

        public void ResetAllItems()
        {
            foreach (string userID in new List<string>(_items.Keys))
            {
                RemovePanelItem(userID);
            }
        }

        public void RemovePanelItem(string userID)
        {
            BeatedFriendsPanelItem item;
            if (!_items.TryGetValue(userID, out item))
                return;

            item.ShareButtonClicked -= OnShareClicked;
            _items.Remove(userID);
            Destroy(item.gameObject);
        }

        public void SetItemShareButtonInteractable(string userID, bool isInteractable)
        {
            BeatedFriendsPanelItem item;
            if (_items.TryGetValue(userID, out item))
                item.SetShareButtonInteractable(isInteractable);
        }

        public void SetItemAvatar(string userID, Sprite avatarIcon)
        {
            BeatedFriendsPanelItem item;
            if (_items.TryGetValue(userID, out item))
                item.SetAvatar(avatarIcon);
        }

        public void SetItemName(string userID, string nameString)
        {
            BeatedFriendsPanelItem item;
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

        private void OnShareClicked(string userID)
        {
            if (ShareButtonClicked != null)
                ShareButtonClicked(userID);
        }

        #endregion
    }
}
