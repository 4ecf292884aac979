/*
 * Connects a debug cheats panel to the game's cheat commands and to live player resource readouts.
 * Activation casts the view and subscribes every panel event plus the client service's life-timer
 * event, and Deactivation undoes the same subscriptions. While the panel is shown, it listens to
 * the life, coin and social point signals so its counters follow the player model; Hided drops
 * those listeners. Almost every button handler forwards one fixed call, often with a fixed amount,
 * to the cheat commands. Two handlers act locally instead: one shows or hides the cheat list, and
 * one switches the FPS counter overlay's mode.
 */
using CodeStage.AdvancedFPSCounter;
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Panels.Cheats;
using System;

public class CheatsPanelMediator : PanelViewMediator
{
	/// <summary>
	/// Holds the view cast in Activation; every handler dereferences it, so handlers are only valid
	/// between Activation and Deactivation.
	/// </summary>
	private CheatsPanel _cheatsPanel;

	/// <summary>
	/// The cast fails with an InvalidCastException if the mediator is bound to a view that is not a
	/// CheatsPanel.
	/// </summary>
	protected override void Activation()
	{
		_cheatsPanel = (CheatsPanel)_view;
		_cheatsPanel.Showing += ResourcesPanel_Showing;
		_cheatsPanel.Hided += ResourcesPanel_Hided;
		_cheatsPanel.AddLifeButtonClicked += CheatPanel_AddLifeClicked;
		_cheatsPanel.RemoveLifeButtonClicked += CheatPanel_RemoveLifeClicked;
		_cheatsPanel.ResetAllLifeButtonClicked += CheatPanel_ResetAllLifesClicked;
		_cheatsPanel.Add1CoinsButtonClicked += CheatPanel_Add1CoinsClicked;
		_cheatsPanel.Add10CoinsButtonClicked += CheatPanel_Add10CoinsClicked;
		_cheatsPanel.Remove10CoinsButtonClicked += CheatPanel_Remove10CoinsClicked;
		_cheatsPanel.Add100CoinsButtonClicked += CheatPanel_Add100CoinsClicked;
		_cheatsPanel.Remove100CoinsButtonClicked += CheatPanel_Remove100CoinsClicked;
		_cheatsPanel.ResetAllCoinsButtonClicked += CheatPanel_ResetAllCoinsClicked;
		_cheatsPanel.Add10SPButtonClicked += CheatPanel_Add10SPClicked;
		_cheatsPanel.Remove10SPButtonClicked += CheatPanel_Remove10SPClicked;
		_cheatsPanel.Add100SPButtonClicked += CheatPanel_Add100SPClicked;
		_cheatsPanel.ResetAllSPButtonClicked += CheatPanel_ResetAllSPClicked;
		_cheatsPanel.UnlockNextLevelButtonClicked += CheatPanel_UnlockNextLevelClicked;
		_cheatsPanel.UnlockAllLevelsButtonClicked += CheatPanel_UnlockAllLevelsClicked;
		_cheatsPanel.ResetCurrentLevelButtonClicked += CheatPanel_ResetCurrentLevelClicked;
		_cheatsPanel.ResetAllLevelsButtonClicked += CheatPanel_ResetAllLevelsClicked;
		_cheatsPanel.ResetProgressButtonClicked += CheatPanel_ResetProgressClicked;
		_cheatsPanel.Add3PowerUpsButtonClicked += CheatPanel_Add3PowerUpsClicked;
		_cheatsPanel.ResetAllPowerUpsButtonClicked += CheatPanel_ResetAllPowerUpsClicked;
		_cheatsPanel.OpenCheatPanelButtonClicked += CheatPanel_OpenCheatPanelClicked;
		_cheatsPanel.CloseCheatPanelButtonClicked += CheatPanel_CloseCheatPanelClicked;
		_cheatsPanel.ToggleSystemInfoPanelButtonClicked += CheatPanel_ToggleSystemInfoPanelClicked;
		_cheatsPanel.ChangeAllowedPowerUpRemoveOneClicked += CheatPanel_PowerUpRemoveOne;
		_cheatsPanel.ChangeAllowedPowerUpRemoveLineClicked += CheatPanel_PowerUpRemoveLine;
		_cheatsPanel.ChangeAllowedPowerUpSwapClicked += CheatPanel_PowerUpSwap;
		_cheatsPanel.ChangeAllowedPowerUpRemoveRect3x3Clicked += CheatPanel_PowerUpArea3;
		_cheatsPanel.ChangeAllowedPowerUpShuffleClicked += CheatPanel_PowerUpShuffle;
		_cheatsPanel.ThrowIndexOutOfRangeException += CheatPanel_IndexOutOfRangeException;
		_cheatsPanel.ThrowNullReferenceException += CheatPanel_NullReferenceException;
		_cheatsPanel.ThrowStackOverflowException += CheatPanel_StackOverflowException;
		// This life-timer subscription lasts for the whole activation, not just while the panel is
		// shown, so the countdown label keeps updating while the panel is hidden.
		_appInject.ClientService.UpdateTimerOfLifes += UpdateTimerOfLife;
	}

	/// <summary>
	/// Each unsubscription must name the same handler method that Activation subscribed, otherwise
	/// the panel would keep a reference to this mediator. The player signal listeners are not
	/// removed here; they are removed only in ResourcesPanel_Hided.
	/// </summary>
	protected override void Deactivation()
	{
		_cheatsPanel.Showing -= ResourcesPanel_Showing;
		_cheatsPanel.Hided -= ResourcesPanel_Hided;
		_cheatsPanel.AddLifeButtonClicked -= CheatPanel_AddLifeClicked;
		_cheatsPanel.RemoveLifeButtonClicked -= CheatPanel_RemoveLifeClicked;
		_cheatsPanel.ResetAllLifeButtonClicked -= CheatPanel_ResetAllLifesClicked;
		_cheatsPanel.Add1CoinsButtonClicked -= CheatPanel_Add1CoinsClicked;
		_cheatsPanel.Add10CoinsButtonClicked -= CheatPanel_Add10CoinsClicked;
		_cheatsPanel.Remove10CoinsButtonClicked -= CheatPanel_Remove10CoinsClicked;
		_cheatsPanel.Add100CoinsButtonClicked -= CheatPanel_Add100CoinsClicked;
		_cheatsPanel.Remove100CoinsButtonClicked -= CheatPanel_Remove100CoinsClicked;
		_cheatsPanel.ResetAllCoinsButtonClicked -= CheatPanel_ResetAllCoinsClicked;
		_cheatsPanel.Add10SPButtonClicked -= CheatPanel_Add10SPClicked;
		_cheatsPanel.Remove10SPButtonClicked -= CheatPanel_Remove10SPClicked;
		_cheatsPanel.Add100SPButtonClicked -= CheatPanel_Add100SPClicked;
		_cheatsPanel.ResetAllSPButtonClicked -= CheatPanel_ResetAllSPClicked;
		_cheatsPanel.UnlockNextLevelButtonClicked -= CheatPanel_UnlockNextLevelClicked;
		_cheatsPanel.UnlockAllLevelsButtonClicked -= CheatPanel_UnlockAllLevelsClicked;
		_cheatsPanel.ResetCurrentLevelButtonClicked -= CheatPanel_ResetCurrentLevelClicked;
		_cheatsPanel.ResetAllLevelsButtonClicked -= CheatPanel_ResetAllLevelsClicked;
		_cheatsPanel.ResetProgressButtonClicked -= CheatPanel_ResetProgressClicked;
		_cheatsPanel.Add3PowerUpsButtonClicked -= CheatPanel_Add3PowerUpsClicked;
		_cheatsPanel.ResetAllPowerUpsButtonClicked -= CheatPanel_ResetAllPowerUpsClicked;
		_cheatsPanel.OpenCheatPanelButtonClicked -= CheatPanel_OpenCheatPanelClicked;
		_cheatsPanel.CloseCheatPanelButtonClicked -= CheatPanel_CloseCheatPanelClicked;
		_cheatsPanel.ToggleSystemInfoPanelButtonClicked -= CheatPanel_ToggleSystemInfoPanelClicked;
		_cheatsPanel.ChangeAllowedPowerUpRemoveOneClicked -= CheatPanel_PowerUpRemoveOne;
		_cheatsPanel.ChangeAllowedPowerUpRemoveLineClicked -= CheatPanel_PowerUpRemoveLine;
		_cheatsPanel.ChangeAllowedPowerUpSwapClicked -= CheatPanel_PowerUpSwap;
		_cheatsPanel.ChangeAllowedPowerUpRemoveRect3x3Clicked -= CheatPanel_PowerUpArea3;
		_cheatsPanel.ChangeAllowedPowerUpShuffleClicked -= CheatPanel_PowerUpShuffle;
		_cheatsPanel.ThrowIndexOutOfRangeException -= CheatPanel_IndexOutOfRangeException;
		_cheatsPanel.ThrowNullReferenceException -= CheatPanel_NullReferenceException;
		_cheatsPanel.ThrowStackOverflowException -= CheatPanel_StackOverflowException;
		_cheatsPanel = null;
		// The timer unsubscription goes through _appInject rather than the panel, so clearing
		// _cheatsPanel on the line before does not affect it.
		_appInject.ClientService.UpdateTimerOfLifes -= UpdateTimerOfLife;
	}

	/// <summary>
	/// Fills every readout once from the current model state and then starts listening for changes.
	/// Doing it in this order means the panel is correct at once, and later signal values overwrite
	/// these initial values.
	/// </summary>
	private void ResourcesPanel_Showing()
	{
		_cheatsPanel.SetVisibleCheatPanel(true);
		var settings = _appInject.AppModel.Settings;
		var environment = settings.BuildEnvironment;
		var client = environment.ClientConfiguration;
		// The label combines the build environment's label with the client configuration's full
		// version string.
		_cheatsPanel.SetVersion($"Environment: {environment.Label}, Version: {client.GetFullVersion()}");
		// The timer value comes from the client service's UpdateTimerProgress, called with 0, the
		// same call Player_LifesChanged makes.
		DateTime timer = _appInject.ClientService.UpdateTimerProgress(0);
		_cheatsPanel.SetNextLifeRestoringTime(timer);
		var player = _appInject.PlayerModel.CurrentPlayer;
		_cheatsPanel.SetLifesCount(player.Lifes);
		_cheatsPanel.SetCoinsCount(player.Coins);
		_cheatsPanel.SetSocialPointsCount(player.SocialPoints);
		_appInject.PlayerLifesChangedSignal.AddListener(Player_LifesChanged);
		_appInject.PlayerCoinsChangedSignal.AddListener(Player_CoinsChanged);
		_appInject.PlayerSocialPointsChangedSignal.AddListener(Player_SocialPointsChanged);
	}

	/// <summary>
	/// Removes exactly the three listeners that Showing added, so each show and hide pair leaves no
	/// listener behind.
	/// </summary>
	private void ResourcesPanel_Hided()
	{
		_appInject.PlayerLifesChangedSignal.RemoveListener(Player_LifesChanged);
		_appInject.PlayerCoinsChangedSignal.RemoveListener(Player_CoinsChanged);
		_appInject.PlayerSocialPointsChangedSignal.RemoveListener(Player_SocialPointsChanged);
	}

	/// <summary>
	/// Any change in life count can change the restore countdown, so the timer is re-read here
	/// instead of waiting for the next UpdateTimerOfLifes event.
	/// </summary>
	private void Player_LifesChanged(int lifesCount)
	{
		_cheatsPanel.SetLifesCount(lifesCount);
		DateTime timer = _appInject.ClientService.UpdateTimerProgress(0);
		_cheatsPanel.SetNextLifeRestoringTime(timer);
	}

	private void Player_CoinsChanged(int coinsCount)
	{
		_cheatsPanel.SetCoinsCount(coinsCount);
	}

	private void Player_SocialPointsChanged(int socialPointsCount)
	{
		_cheatsPanel.SetSocialPointsCount(socialPointsCount);
	}

	private void UpdateTimerOfLife(DateTime timer)
	{
		_cheatsPanel.SetNextLifeRestoringTime(timer);
	}

	/// <summary>
	/// Every handler from here on forwards one fixed call to CheatsCommands. Any clamping at zero,
	/// limits or persistence of the result is left to those commands, and the counters are
	/// refreshed through the player signals rather than here.
	/// </summary>
	private void CheatPanel_AddLifeClicked()
	{
		_appInject.CheatsCommands.AddLifes(1);
	}

	private void CheatPanel_RemoveLifeClicked()
	{
		_appInject.CheatsCommands.RemoveLifes(1);
	}

	private void CheatPanel_ResetAllLifesClicked()
	{
		_appInject.CheatsCommands.ResetAllLifes();
	}

	private void CheatPanel_Add1CoinsClicked()
	{
		_appInject.CheatsCommands.AddCoins(1);
	}

	private void CheatPanel_Add10CoinsClicked()
	{
		_appInject.CheatsCommands.AddCoins(10);
	}

	private void CheatPanel_Remove10CoinsClicked()
	{
		_appInject.CheatsCommands.RemoveCoins(10);
	}

	private void CheatPanel_Add100CoinsClicked()
	{
		_appInject.CheatsCommands.AddCoins(100);
	}

	private void CheatPanel_Remove100CoinsClicked()
	{
		_appInject.CheatsCommands.RemoveCoins(100);
	}

	private void CheatPanel_ResetAllCoinsClicked()
	{
		_appInject.CheatsCommands.ResetAllCoins();
	}

	private void CheatPanel_Add10SPClicked()
	{
		_appInject.CheatsCommands.AddSocialPoint(10);
	}

	private void CheatPanel_Remove10SPClicked()
	{
		_appInject.CheatsCommands.RemoveSocialPoint(10);
	}

	private void CheatPanel_Add100SPClicked()
	{
		_appInject.CheatsCommands.AddSocialPoint(100);
	}

	private void CheatPanel_ResetAllSPClicked()
	{
		_appInject.CheatsCommands.ResetAllSocialPoint();
	}

	private void CheatPanel_UnlockNextLevelClicked()
	{
		_appInject.CheatsCommands.UnlockNextLevel();
	}

	private void CheatPanel_UnlockAllLevelsClicked()
	{
		_appInject.CheatsCommands.UnlockAllLevels();
	}

	private void CheatPanel_ResetAllLevelsClicked()
	{
		_appInject.CheatsCommands.ResetAllLevels();
	}

	private void CheatPanel_ResetCurrentLevelClicked()
	{
		_appInject.CheatsCommands.ResetCurrentLevel();
	}

	private void CheatPanel_ResetProgressClicked()
	{
		_appInject.CheatsCommands.ResetProgress();
	}

	private void CheatPanel_Add3PowerUpsClicked()
	{
		_appInject.CheatsCommands.AddPowerUps(3);
	}

	private void CheatPanel_ResetAllPowerUpsClicked()
	{
		_appInject.CheatsCommands.ResetAllPowerUps();
	}

	/// <summary>
	/// Opening and closing switch only the cheat list's visibility inside the panel.
	/// SetVisibleCheatPanel, called on Showing, is a separate switch for the panel as a whole.
	/// </summary>
	private void CheatPanel_OpenCheatPanelClicked()
	{
		_cheatsPanel.SetVisibleCheats(true);
	}

	private void CheatPanel_CloseCheatPanelClicked()
	{
		_cheatsPanel.SetVisibleCheats(false);
	}

	/// <summary>
	/// Switches the FPS counter between two modes. If the mode is Background it becomes Normal, and
	/// any other mode, Normal included, becomes Background, so two clicks starting from Normal
	/// return to Normal.
	/// </summary>
	private void CheatPanel_ToggleSystemInfoPanelClicked()
	{
		AFPSCounter instance = AFPSCounter.Instance;
		instance.OperationMode = ((instance.OperationMode != OperationMode.Background) ? OperationMode.Background : OperationMode.Normal);
	}

	/// <summary>
	/// The power-up handlers each call a matching ChangeAllowed command, one for each power-up
	/// type. The panel events carry no value, so whatever is changed is decided inside those
	/// commands.
	/// </summary>
	private void CheatPanel_PowerUpRemoveOne()
	{
		_appInject.CheatsCommands.ChangeAllowedPowerUpRemoveOne();
	}

	private void CheatPanel_PowerUpRemoveLine()
	{
		_appInject.CheatsCommands.ChangeAllowedPowerUpRemoveLine();
	}

	private void CheatPanel_PowerUpSwap()
	{
		_appInject.CheatsCommands.ChangeAllowedPowerUpSwap();
	}

	private void CheatPanel_PowerUpArea3()
	{
		_appInject.CheatsCommands.ChangeAllowedPowerUpRemoveRect3x3();
	}

	private void CheatPanel_PowerUpShuffle()
	{
		_appInject.CheatsCommands.ChangeAllowedPowerUpShuffle();
	}

	/// <summary>
	/// The three exception handlers trigger a deliberate throw inside CheatsCommands, for example
	/// to test crash reporting. The exception travels back through this event handler.
	/// </summary>
	private void CheatPanel_StackOverflowException()
	{
		_appInject.CheatsCommands.ThrowStackOverflowException();
	}

	private void CheatPanel_NullReferenceException()
	{
		_appInject.CheatsCommands.ThrowNullReferenceException();
	}

	private void CheatPanel_IndexOutOfRangeException()
	{
		_appInject.CheatsCommands.ThrowIndexOutOfRangeException();
	}
}
