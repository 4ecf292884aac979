using Modules.App.Services.State.Types;
using Modules.App.View.UI.Popups;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the window, strip and popup mediators carry, on the real game run by the player
/// stand-in: the menu's guest button, the no-possible-moves strip, the map's inbox button and the
/// level target popup's Play before a level.
/// </summary>
public class MediatorsTests : GameTest
{
    [Fact]
    public void MenuGuestButtonSignsInAsGuest()
    {
        StartAsNewGuest();

        Assert.Equal(1, App.InGameModel.LevelNumber);
    }

    [Fact]
    public void NoMovesStripClosesToTheResultAndTheMapPlaysTheChosenLevel()
    {
        StartAsNewGuest();
        WaitFor(() => App.UIService.GoalReinforcementStrip.IsVisible());
        WaitFor(() => !App.UIService.GoalReinforcementStrip.IsVisible(), 5);

        Run("nomoves");
        Assert.True(App.UIService.InGameMessageStrip.IsVisible());
        WaitFor(() => !App.UIService.InGameMessageStrip.IsVisible(), 5);
        LevelTargetPopup levelTargetPopup = App.UIService.LevelTargetPopup;
        Assert.True(levelTargetPopup.IsVisible());

        Run("tap LevelTargetPopup OnCloseButtonClicked");
        WaitFor(() => IsIn(StateType.Lobby), 30);
        Engine.RunFor(1f);

        Run("tap LobbyWindow OnInboxButtonClicked");
        Assert.True(App.UIService.InboxMessagesPopup.IsVisible());
        Run("tap InboxMessagesPopup OnCloseButtonClicked");

        Run("tap NodeController OnClick");
        WaitFor(() => levelTargetPopup.IsVisible(), 5);
        Assert.Equal(LevelTargetPopupType.PreLevel, levelTargetPopup.LevelTargetPopupType);
        Run("tap LevelTargetPopup OnCloseButtonClicked");
        Assert.False(levelTargetPopup.IsVisible());

        Run("tap NodeController OnClick");
        WaitFor(() => levelTargetPopup.IsVisible(), 5);
        Run("tap LevelTargetPopup OnNextButtonClicked");
        WaitFor(() => IsIn(StateType.InGame), 30);
        Assert.Equal(1, App.InGameModel.LevelNumber);
    }
}
