/*
 * Drives a daily bonus popup made of a calendar of day items and a panel describing today's prize.
 * Calendar operations go to the serialized CalendarItemsPanel, where existing items are looked up
 * by day number, and prize details go to the TodayPrizeInfoPanel. The claim click starts inside
 * the prize panel and is re-raised here as ClaimPrizeButtonClicked once Initialize has subscribed.
 * Close and fader clicks arrive through public methods, so owners need only listen to this popup's
 * events.
 */
using System;
using Modules.App.View.UI.Base;
using Modules.App.View.UI.Panels.PopupsPanels.DailyBonus;
using UnityEngine;

namespace Modules.App.View.UI.Popups
{
    public class DailyBonusPopup : UIPopupView
    {
        #region EVENTS

        public event Action CloseButtonClicked;
        public event Action FaderButtonClicked;
        public event Action ClaimPrizeButtonClicked;
        
        #endregion
        #region PRIVATE_VARS

        [SerializeField]
        private CalendarItemsPanel _calendarItemsPanel;
        [SerializeField]
        private TodayPrizeInfoPanel _todayPrizeInfoPanel;

        #endregion

        #region PUBLIC_METHODS

        /// <summary>
        /// Returns the item that the panel's AddPanelItem produces, so the caller can keep working
        /// with it; the other calendar methods instead address items by dayNumber.
        /// </summary>
        public CalendarItem AddCalendarPanelItem(CalendarItemType calendarItemType, RewardTypes rewardType)
        {
            return _calendarItemsPanel.AddPanelItem(calendarItemType, rewardType);
        }

        public void ResetAllCalendarPanelItems()
        {
            _calendarItemsPanel.ResetAllItems();
        }

        public void RemoveCalendarPanelItem(int dayNumber)
        {
            _calendarItemsPanel.RemovePanelItem(dayNumber);
        }

        public void SetupCalendarItem(int dayNumber, CalendarItemType calendarItemType)
        {
            _calendarItemsPanel.SetupItem(dayNumber, calendarItemType);
        }

        public void SetCalendarItemRewardType(int dayNumber, RewardTypes rewardType)
        {
            _calendarItemsPanel.SetItemRewardType(dayNumber, rewardType);
        }

        /// <summary>
        /// Sets reward type, amount and name in one call; each of the three setters below changes
        /// just one of these values.
        /// </summary>
        public void SetupTodayPrizeInfoPanel(RewardTypes rewardType, int amount, string name)
        {
            _todayPrizeInfoPanel.Setup(rewardType, amount, name);
        }

        public void SetTodayRewardIcon(RewardTypes rewardType)
        {
            _todayPrizeInfoPanel.SetRewardIcon(rewardType);
        }

        public void SetTodayRewaradItemAmount(int amount)
        {
            _todayPrizeInfoPanel.SetRewaradItemAmount(amount);
        }

        public void SetTodayRewaradItemName(string name)
        {
            _todayPrizeInfoPanel.SetRewaradItemName(name);
        }

        public void SetTodayPrizeInfoPanelMessage(string message)
        {
            _todayPrizeInfoPanel.SetMessage(message);
        }

        public void SetTodayPrizeInfoPanelClaimPrizeButtonText(string buttonText)
        {
            _todayPrizeInfoPanel.SetClaimPrizeButtonText(buttonText);
        }

        public void SetTodayPrizeInfoPanelClaimPrizeButtonEnabled(bool isEnable)
        {
            _todayPrizeInfoPanel.SetClaimPrizeButtonEnabled(isEnable);
        }
        
        #endregion

        #region UNITY_CALLBACKS

        protected override void Initialize()
        {
            base.Initialize();
            
            // Subscribed after base.Initialize and removed in Release before base.Release. Keep
            // both sides in step so the popup does not stay attached to the panel after release.
            _todayPrizeInfoPanel.ClaimPrizeButtonClicked += OnClaimPrizeClicked;
        }

        protected override void Release()
        {
            
            _todayPrizeInfoPanel.ClaimPrizeButtonClicked -= OnClaimPrizeClicked;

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

        /// <summary>
        /// Each raiser checks for subscribers first, since invoking a null delegate throws a
        /// NullReferenceException.
        /// </summary>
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
        /// Reached only through the prize panel's event, not through a public button method as
        /// close and fader are.
        /// </summary>
        private void OnClaimPrizeClicked()
        {
            if (ClaimPrizeButtonClicked != null)
                ClaimPrizeButtonClicked();
        }

        #endregion
    }
}
