/*
 * Drives the social popup's two tabs, each a FriendsPanel, plus a message, a value and a social
 * points progress label. The shown tab is kept in _socialActivityPopupType: SwitchPanels sets it
 * and activates the matching panel, and Setup re-applies it. Friend rows are filled, reset and
 * updated through per-user calls that pass straight to the panels. Row clicks come up from the
 * panels, which are wired in Initialize and unwired in Release, and they leave as
 * SendGiftButtonClicked or InviteButtonClicked with the user id.
 */
using System;
using System.Collections.Generic;
using Modules.App.Data.Users;
using Modules.App.View.UI.Base;
using Modules.App.View.UI.Panels.PopupsPanels.Friends;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.App.View.UI.Popups
{
    /// <summary>
    /// The social popup: a gift tab for friends who play and an invite tab for friends who do not,
    /// with the points an action earns and the player's progress to the next social level.
    /// </summary>
    public class SocialActivityPopup : UIPopupView
    {
        #region EVENTS

        public event Action CloseButtonClicked;
        public event Action<string> InviteButtonClicked;
        public event Action<string> SendGiftButtonClicked;
        public event Action<SocialActivityPopupType> SwitchPopupTypeButtonClicked;

        #endregion
        #region PRIVATE_VARS

        [SerializeField]
        private FriendsPanel _giftPanel;
        [SerializeField]
        private FriendsPanel _invitePanel;
        [SerializeField]
        private Text _messageText;
        [SerializeField]
        private Text _messageValueText;
        [SerializeField]
        private Text _socialPointsText;

        /// <summary>
        /// Starts as GiftPopup, the enum's first member, so calling Setup before any switch shows
        /// the gift tab.
        /// </summary>
        private SocialActivityPopupType _socialActivityPopupType;

        #endregion

        #region GETTERS_SETTERS

        public SocialActivityPopupType SocialActivityPopupType
        {
            get { return _socialActivityPopupType; }
        }

        #endregion

        #region PUBLIC_METHODS

        /// <summary>
        /// Shows the tab the popup was last switched to.
        /// </summary>
        public void Setup()
        {
            SwitchPanels(_socialActivityPopupType);
        }

        public void SwitchPanels(SocialActivityPopupType socialActivityPopupType)
        {
            // Stored before the panels change, so a later Setup shows this same tab.
            _socialActivityPopupType = socialActivityPopupType;
            _giftPanel.gameObject.SetActive(socialActivityPopupType == SocialActivityPopupType.GiftPopup);
            _invitePanel.gameObject.SetActive(socialActivityPopupType == SocialActivityPopupType.InvitePopup);
        }

        public void SetMessageText(string message)
        {
            _messageText.text = message;
        }

        public void SetMessageValue(int value)
        {
            _messageValueText.text = value.ToString();
        }

        /// <summary>
        /// Shows the points against the first threshold not reached yet, or against the last one
        /// once all are reached: points 120 of thresholds 100, 250, 500 show "120/250".
        /// </summary>
        public void SetupSocialPointsProgressBarPanel(int[] levelThresholds, int socialPoints)
        {
            // The last threshold is the fallback once every threshold is reached, and 0 is the
            // fallback for an empty array. Points 600 with 100, 250, 500 show "600/500"; points
            // 120 with no thresholds show "120/0".
            int goal = levelThresholds.Length > 0 ? levelThresholds[levelThresholds.Length - 1] : 0;
            foreach (int threshold in levelThresholds)
            {
                // The test is strictly greater, so a threshold equal to the points counts as
                // passed: points 250 with 100, 250, 500 aim at 500. The first larger value in
                // array order wins, so the thresholds are expected in ascending order.
                if (threshold > socialPoints)
                {
                    goal = threshold;
                    break;
                }
            }
            _socialPointsText.text = socialPoints + "/" + goal;
        }

        public void SetGiftFriends(List<Friend> friends)
        {
            _giftPanel.SetData(friends);
        }

        public void SetInviteFriends(List<Friend> friends)
        {
            _invitePanel.SetData(friends);
        }

        public void ResetAllGiftPanelItems()
        {
            _giftPanel.ResetAllItems();
        }

        public void ResetAllInvitePanelItems()
        {
            _invitePanel.ResetAllItems();
        }

        public void SetGiftPanelItemAvatar(string userID, Sprite avatarIcon)
        {
            _giftPanel.SetItemAvatar(userID, avatarIcon);
        }

        public void SetInvitePanelItemAvatar(string userID, Sprite avatarIcon)
        {
            _invitePanel.SetItemAvatar(userID, avatarIcon);
        }

        public void SetInvitePanelItemButtonEnable(string userID, bool isEnabled)
        {
            _invitePanel.SetItemButtonInteractable(userID, isEnabled);
        }

        /// <summary>
        /// Blocks the send button while a gift request is in flight.
        /// </summary>
        public void SetItemSendGiftButtonEnable(string userID, bool isEnabled)
        {
            _giftPanel.SetItemButtonInteractable(userID, isEnabled);
        }

        /// <summary>
        /// While gifts to the friend wait for their cooldown, the send button gives way to the time
        /// left, as a time of day: 90 seconds left show "00:01:30".
        /// </summary>
        public void SwitchGiftPanelItemSendGiftEnabled(string userID, bool isEnabled, DateTime timeLeft = default(DateTime))
        {
            // When enabled, the label is empty and timeLeft is ignored; when disabled without a
            // timeLeft, the default DateTime shows "00:00:00". Only hours, minutes and seconds are
            // formatted, so any date part of timeLeft is dropped.
            _giftPanel.SetItemButtonActive(userID, isEnabled, isEnabled ? string.Empty : timeLeft.ToString("HH:mm:ss"));
        }

        #endregion

        #region UNITY_CALLBACKS

        protected override void Initialize()
        {
            base.Initialize();

            // Subscribed after base.Initialize. Both panels raise their row clicks with the user
            // id, and each tab's clicks go out through its own event.
            _giftPanel.ItemButtonClicked += OnSendGiftClicked;
            _invitePanel.ItemButtonClicked += OnInviteClicked;
        }

        protected override void Release()
        {
            // Unsubscribed before base.Release, mirroring Initialize, so the panels stop calling
            // into this popup.
            _giftPanel.ItemButtonClicked -= OnSendGiftClicked;
            _invitePanel.ItemButtonClicked -= OnInviteClicked;

            base.Release();
        }

        #endregion

        #region BUTTONS_METHODS

        public void OnCloseButtonClicked()
        {
            OnCloseClicked();
        }

        public void OnGiftTabButtonClicked()
        {
            // The tab buttons only raise SwitchPopupTypeButtonClicked; the visible tab changes
            // only when a listener calls SwitchPanels.
            OnSwitchPopupTypeClicked(SocialActivityPopupType.GiftPopup);
        }

        public void OnInviteTabButtonClicked()
        {
            OnSwitchPopupTypeClicked(SocialActivityPopupType.InvitePopup);
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnCloseClicked()
        {
            if (CloseButtonClicked != null)
                CloseButtonClicked();
        }

        private void OnSendGiftClicked(string userID)
        {
            if (SendGiftButtonClicked != null)
                SendGiftButtonClicked(userID);
        }

        private void OnInviteClicked(string userID)
        {
            if (InviteButtonClicked != null)
                InviteButtonClicked(userID);
        }

        /// <summary>
        /// Carries the requested tab without checking it against the current one, so clicking the
        /// tab that is already open still raises the event.
        /// </summary>
        private void OnSwitchPopupTypeClicked(SocialActivityPopupType socialActivityPopupType)
        {
            if (SwitchPopupTypeButtonClicked != null)
                SwitchPopupTypeButtonClicked(socialActivityPopupType);
        }

        #endregion
    }
}
