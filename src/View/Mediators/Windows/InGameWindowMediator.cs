using Modules.App.Data.Powerups;
using Modules.App.Data.Resources;
using Modules.App.Data.Rewards;
using Modules.App.Helpers;
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Windows;

namespace Modules.App.View.Mediators.Windows
{
    /// <summary>
    /// Mediator for the level screen's window: its power-up buttons. InGameState, the tutorial
    /// service and the settings panel's mediator drive the rest of the window.
    /// </summary>
    public class InGameWindowMediator : WindowViewMediator
    {
        private InGameWindow _inGameWindow;

        protected override void Activation()
        {
            _inGameWindow = (InGameWindow)_view;
            _inGameWindow.PowerupPanel.PowerupButtonClicked += PowerupPanel_PowerupClicked;
        }

        protected override void Deactivation()
        {
            _inGameWindow.PowerupPanel.PowerupButtonClicked -= PowerupPanel_PowerupClicked;
            _inGameWindow = null;
        }

        /// <summary>
        /// During the power-up buying tutorial step the purchase popup gives the tutorial's power-up
        /// for free. Otherwise an owned power-up, or the one the tutorial teaches, is activated in
        /// the game, and one the player has none of opens its purchase popup.
        /// </summary>
        private void PowerupPanel_PowerupClicked(PowerUpType powerUpType)
        {
            _appInject.SoundService.PlayClickSfx();

            int levelNumber = _appInject.InGameModel.LevelNumber;
            if (_appInject.TutorialModel.IsUITutorialEnabled)
            {
                VirtualResourceType rewardType = DomainTypeConverter.GetPowerupPurchaseType(_appInject.TutorialCommands.CheckPowerUpTutorialLevel(levelNumber));
                _appInject.RewardModel.CurrentReward = _appInject.RewardModel.RewardsList.Find(reward =>
                    reward.RewardForAction == RewardForActionType.PowerUpInSoftTutorial && reward.Resource.Type == rewardType);
                _appInject.UIService.ShowPowerupPurchasePopup();
            }
            else if (!_appInject.PowerupsCommands.HasNoPowerUp(powerUpType) || (_appInject.TutorialModel.IsGameTutorialEnabled
                && _appInject.TutorialCommands.CheckPowerUpTutorialLevel(levelNumber, powerUpType)))
            {
                _appInject.GameController.ActivatePowerUp(DomainTypeConverter.GetPowerupType(powerUpType));
            }
            else
            {
                _appInject.StoreModel.CurrentPurchase = _appInject.StoreModel.GetPurchaseByType(DomainTypeConverter.GetPowerupPurchaseType(powerUpType));
                _appInject.UIService.ShowPowerupPurchasePopup();
            }
        }
    }
}
