using UnityEngine;
using UnityEngine.UI;

namespace Modules.App.View.UI.Panels.PopupsPanels.DailyBonus
{
    /// <summary>
    /// One day of the daily bonus calendar, numbered from 1 by its panel.
    /// </summary>
    public class CalendarItem : MonoBehaviour
    {
        #region PRIVATE_VARS

        [SerializeField]
        private Text _dayNumberText;

        private int _dayNumber;
        private CalendarItemType _calendarItemType;
        private RewardTypes _rewardType;

        #endregion

        #region GETTERS_SETTERS

        public int DayNumber
        {
            get { return _dayNumber; }
        }

        public CalendarItemType CalendarItemType
        {
            get { return _calendarItemType; }
        }

        public RewardTypes RewardType
        {
            get { return _rewardType; }
        }

        #endregion

        #region PUBLIC_METHODS

        public void Setup(int dayNumber, CalendarItemType calendarItemType, RewardTypes rewardType)
        {
            _dayNumber = dayNumber;
            _dayNumberText.text = dayNumber.ToString();
            SetType(calendarItemType);
            SetRewardType(rewardType);
        }

        public void SetType(CalendarItemType calendarItemType)
        {
            _calendarItemType = calendarItemType;
        }

        public void SetRewardType(RewardTypes rewardType)
        {
            _rewardType = rewardType;
        }

        #endregion
    }
}
