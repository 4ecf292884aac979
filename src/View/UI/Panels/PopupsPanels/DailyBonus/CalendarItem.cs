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

        #endregion

        #region PUBLIC_METHODS

        public void Setup(int dayNumber, CalendarItemType calendarItemType, RewardTypes rewardType)
        {
            _dayNumberText.text = dayNumber.ToString();
        }

        /// <summary>
        /// The day's type and reward pick its art, which the port does not draw.
        /// </summary>
        public void SetType(CalendarItemType calendarItemType)
        {
        }

        public void SetRewardType(RewardTypes rewardType)
        {
        }

        #endregion
    }
}
