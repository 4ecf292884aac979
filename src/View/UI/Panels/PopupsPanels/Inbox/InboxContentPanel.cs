/*
 * Shows one of three inbox states, chosen by SetType and applied by Setup, and keeps the gift rows
 * inside the messages part, keyed by gift ID. Gift rows are active copies of the hidden template.
 * SetMessagesItems makes them, the other item methods change them by ID, and the remove methods
 * destroy them; an unknown ID does nothing. A row's accept click becomes AcceptButtonClicked with
 * the gift ID, and the connect button becomes ConnectButtonClicked.
 */
using System;
using System.Collections.Generic;
using Modules.App.Data.Gifts;
using UnityEngine;

namespace Modules.App.View.UI.Panels.PopupsPanels.Inbox
{
    /// <summary>
    /// The inbox content: the connect offer, the gift list or the empty inbox, one at a time. Gift
    /// rows are made from the row template and keyed by gift ID.
    /// </summary>
    public class InboxContentPanel : MonoBehaviour
    {
        #region EVENTS

        public event Action<string> AcceptButtonClicked;
        public event Action ConnectButtonClicked;

        #endregion

        #region PRIVATE_VARS

        [SerializeField]
        private RectTransform _noConnectionPanel;
        [SerializeField]
        private RectTransform _messagesPanel;
        [SerializeField]
        private RectTransform _noMessagesPanel;
        [SerializeField]
        private InboxMessagesPanelItem _messageItemTemplate;

        /// <summary>
        /// Until SetType is called this holds NoConnectionPanel, the enum's first member and so its
        /// default value.
        /// </summary>
        private InboxPanelType _inboxPanelType;

        private readonly Dictionary<string, InboxMessagesPanelItem> _messagesItems = new Dictionary<string, InboxMessagesPanelItem>();

        #endregion

        #region PUBLIC_METHODS

        /// <summary>
        /// Stores the type only; Setup shows the part it names.
        /// </summary>
        public void SetType(InboxPanelType inboxPanelType)
        {
            _inboxPanelType = inboxPanelType;
        }

        /// <summary>
        /// Each of the three parts is active only when the stored type names it, so exactly one is
        /// shown. For MessagesPanel, only _messagesPanel and the gift rows inside it are visible.
        /// </summary>
        public void Setup()
        {
            _noConnectionPanel.gameObject.SetActive(_inboxPanelType == InboxPanelType.NoConnectionPanel);
            _messagesPanel.gameObject.SetActive(_inboxPanelType == InboxPanelType.MessagesPanel);
            _noMessagesPanel.gameObject.SetActive(_inboxPanelType == InboxPanelType.NoMessagesPanel);
        }

        /// <summary>
        /// Adds a row per gift, showing the friend who sent it.
        /// </summary>
        public void SetMessagesItems(List<Gift> gifts)
        {
            foreach (Gift gift in gifts)
            {
                InboxMessagesPanelItem item = Instantiate(_messageItemTemplate);
                // Rows live under the messages part, so they hide with it when another state is
                // shown.
                item.transform.parent = _messagesPanel;
                item.gameObject.SetActive(true);
                // Each gift must carry a Friend, whose name and avatar fill the row; the gift ID
                // is what an accept click reports.
                item.Setup(gift.Id, gift.Friend.Name, gift.Friend.Avatar);
                item.AcceptButtonClicked += OnAcceptClicked;

                // A repeated gift ID replaces the map entry, leaving the earlier row on screen but
                // unreachable by ID. Rows are appended, so clear them first to replace the list.
                _messagesItems[gift.Id] = item;
            }
        }

        public void ResetAllMessagesPanelItems()
        {
            // Keys are copied first because removing from the map while enumerating it throws.
            foreach (string giftID in new List<string>(_messagesItems.Keys))
            {
                RemoveMessagesPanelItem(giftID);
            }
        }

        public void RemoveMessagesPanelItem(string giftID)
        {
            InboxMessagesPanelItem item;
            if (!_messagesItems.TryGetValue(giftID, out item))
                return;

            // Unsubscribe first, because Destroy only takes effect at the end of the frame.
            item.AcceptButtonClicked -= OnAcceptClicked;
            _messagesItems.Remove(giftID);
            Destroy(item.gameObject);
        }

        public void SetItemAcceptButtonInteractable(string giftID, bool isInteractable)
        {
            InboxMessagesPanelItem item;
            if (_messagesItems.TryGetValue(giftID, out item))
                item.SetAcceptButtonInteractable(isInteractable);
        }

        public void SetMessagesPanelItemAvatar(string giftID, Sprite avatarIcon)
        {
            InboxMessagesPanelItem item;
            if (_messagesItems.TryGetValue(giftID, out item))
                item.SetAvatar(avatarIcon);
        }

        public void SetMessagesPanelItemName(string giftID, string nameString)
        {
            InboxMessagesPanelItem item;
            if (_messagesItems.TryGetValue(giftID, out item))
                item.SetName(nameString);
        }

        #endregion

        #region UNITY_CALLBACKS

        /// <summary>
        /// The template itself is never a row; rows are active copies of it.
        /// </summary>
        private void Awake()
        {
            _messageItemTemplate.gameObject.SetActive(false);
        }

        #endregion

        #region BUTTONS_METHODS

        public void OnConnectButtonClicked()
        {
            OnConnectClicked();
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnAcceptClicked(string giftID)
        {
            if (AcceptButtonClicked != null)
                AcceptButtonClicked(giftID);
        }

        private void OnConnectClicked()
        {
            if (ConnectButtonClicked != null)
                ConnectButtonClicked();
        }

        #endregion
    }
}
