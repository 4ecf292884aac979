/*
 * Wraps an inbox popup that lists gift messages inside a serialized InboxContentPanel. Every
 * content method passes straight through to that panel, and single messages are addressed by gift
 * ID. Accept and connect clicks start inside the panel and are re-raised here once Initialize has
 * subscribed, with accept carrying the gift ID. Close and fader clicks come in through public
 * methods.
 */
using System;
using System.Collections.Generic;
using Modules.App.Data.Gifts;
using Modules.App.View.UI.Base;
using Modules.App.View.UI.Panels.PopupsPanels.Inbox;
using UnityEngine;

namespace Modules.App.View.UI.Popups
{
    public class InboxMessagesPopup : UIPopupView
    {
        #region EVENTS

        public event Action CloseButtonClicked;
        public event Action FaderButtonClicked;
        public event Action<string> AcceptButtonClicked;
        public event Action ConnectButtonClicked;

        #endregion
        #region PRIVATE_VARS

        [SerializeField]
        private InboxContentPanel _inboxContentPanel;

        #endregion

        #region PUBLIC_METHODS

        public void SetInboxContentPanelType(InboxPanelType inboxPanelType)
        {
            _inboxContentPanel.SetType(inboxPanelType);
        }

        public void SetupInboxContentPanel()
        {
            _inboxContentPanel.Setup();
        }

        public void SetMessagesItems(List<Gift> gifts)
        {
            _inboxContentPanel.SetMessagesItems(gifts);
        }

        public void ResetAllMessagesPanelItems()
        {
            _inboxContentPanel.ResetAllMessagesPanelItems();
        }

        /// <summary>
        /// The per-item methods keep no item state in the popup itself; finding the item for a gift
        /// ID happens in the panel.
        /// </summary>
        public void RemoveMessagesPanelItem(string giftID)
        {
            _inboxContentPanel.RemoveMessagesPanelItem(giftID);
        }

        public void SetItemAcceptButtonInteractable(string giftID, bool isInteractable)
        {
            _inboxContentPanel.SetItemAcceptButtonInteractable(giftID, isInteractable);
        }

        public void SetMessagesPanelItemAvatar(string giftID, Sprite avatarIcon)
        {
            _inboxContentPanel.SetMessagesPanelItemAvatar(giftID, avatarIcon);
        }

        public void SetMessagesPanelItemName(string giftID, string nameString)
        {
            _inboxContentPanel.SetMessagesPanelItemName(giftID, nameString);
        }

        #endregion

        #region UNITY_CALLBACKS

        protected override void Initialize()
        {
            base.Initialize();

            // Both panel events are subscribed after base.Initialize and removed in Release before
            // base.Release; any handler added here needs a matching removal there.
            _inboxContentPanel.AcceptButtonClicked += OnAcceptClicked;
            _inboxContentPanel.ConnectButtonClicked += OnConnectClicked;
        }

        protected override void Release()
        {
            _inboxContentPanel.AcceptButtonClicked -= OnAcceptClicked;
            _inboxContentPanel.ConnectButtonClicked -= OnConnectClicked;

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
        
        #endregion

        #region EVENT_CALLBACKS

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

        /// <summary>
        /// Forwards the gift ID unchanged so a listener can tell which message was accepted. It is
        /// skipped when nothing is subscribed, since invoking a null delegate throws.
        /// </summary>
        private void OnAcceptClicked(string giftID)
        {
            if (AcceptButtonClicked != null)
                AcceptButtonClicked(giftID);
        }

        /// <summary>
        /// Takes no parameters, unlike accept: the connect click is not tied to a message.
        /// </summary>
        private void OnConnectClicked()
        {
            if (ConnectButtonClicked != null)
                ConnectButtonClicked();
        }

        #endregion
    }
}
