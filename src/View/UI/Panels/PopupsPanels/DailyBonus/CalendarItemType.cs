namespace Modules.App.View.UI.Panels.PopupsPanels.DailyBonus
{
    /// <summary>
    /// The look of a day in the daily bonus calendar. No code names a member yet: the calendar has
    /// no opener (DailyBonusPopup is shown by nothing).
    /// </summary>
    public enum CalendarItemType
    {
    }
}
