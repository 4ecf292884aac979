namespace Modules.App.View.UI.Panels.PopupsPanels.DailyBonus
{
    /// <summary>
    /// What a day of the daily bonus calendar gives. No code names a member yet: the calendar has
    /// no opener (DailyBonusPopup is shown by nothing).
    /// </summary>
    public enum RewardTypes
    {
    }
}
