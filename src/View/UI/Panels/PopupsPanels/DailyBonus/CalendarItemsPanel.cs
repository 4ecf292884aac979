/*
 * Creates, numbers and removes the days of the daily bonus calendar, keyed by day number in
 * _items. AddPanelItem clones the hidden template and gives it the next number from
 * _lastDayNumber. The remove and setup methods look days up by that number and ignore numbers that
 * are not present.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Modules.App.View.UI.Panels.PopupsPanels.DailyBonus
{
    /// <summary>
    /// The calendar's days, made from the day template and numbered 1, 2, 3... in the order they
    /// are added since the last reset.
    /// </summary>
    public class CalendarItemsPanel : MonoBehaviour
    {
        #region PRIVATE_VARS

        [SerializeField]
        private CalendarItem _itemTemplate;

        private int _lastDayNumber;

        private readonly Dictionary<int, CalendarItem> _items = new Dictionary<int, CalendarItem>();

        #endregion

        #region PUBLIC_METHODS

        public CalendarItem AddPanelItem(CalendarItemType calendarItemType, RewardTypes rewardType)
        {
            CalendarItem item = Instantiate(_itemTemplate);
            // Assigning parent keeps the copy's world position, rotation and scale, and adjusts
            // its local values to match.
            item.transform.parent = transform;
            // The template is inactive after Awake, so the copy starts inactive too and has to be
            // switched on.
            item.gameObject.SetActive(true);

            // Numbers only grow until ResetAllItems. After days 1, 2 and 3, removing day 2 and
            // adding again gives day 4, leaving a gap at 2.
            _lastDayNumber++;
            item.Setup(_lastDayNumber, calendarItemType, rewardType);
            _items[_lastDayNumber] = item;

            return item;
        }

        public void ResetAllItems()
        {
            // The keys are copied first because RemovePanelItem changes _items, and a Dictionary
            // cannot be changed while it is being enumerated.
            foreach (int dayNumber in new List<int>(_items.Keys))
            {
                RemovePanelItem(dayNumber);
            }

            _lastDayNumber = 0;
        }

        public void RemovePanelItem(int dayNumber)
        {
            CalendarItem item;
            if (!_items.TryGetValue(dayNumber, out item))
                return;

            _items.Remove(dayNumber);
            Destroy(item.gameObject);
        }

        public void SetupItem(int dayNumber, CalendarItemType calendarItemType)
        {
            CalendarItem item;
            if (_items.TryGetValue(dayNumber, out item))
                item.SetType(calendarItemType);
        }

        public void SetItemRewardType(int dayNumber, RewardTypes rewardType)
        {
            CalendarItem item;
            if (_items.TryGetValue(dayNumber, out item))
                item.SetRewardType(rewardType);
        }

        #endregion

        #region UNITY_CALLBACKS

        /// <summary>
        /// The template itself is never a day; days are active copies of it.
        /// </summary>
        private void Awake()
        {
            _itemTemplate.gameObject.SetActive(false);
        }

        #endregion
    }
}
