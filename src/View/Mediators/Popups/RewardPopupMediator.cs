/*
 * Mediates the reward popup for RewardModel.CurrentReward. Showing subscribes to the reward
 * success and failure signals, either of which hides the popup; hiding unsubscribes and clears the
 * cached reward. Setup picks the title and button texts by the reward's action type (gift from a
 * friend, completed hard tutorial, or anything else), then adds the reward's item, name and
 * message. When claimed with a connection, a hard-tutorial reward is sent to the server and
 * success is dispatched when it answers. Without a connection, the reward is granted locally and
 * success is dispatched at once.
 */
using UnityEngine;
using m3core.v3.type;
using Modules.App.Data.Rewards;
using Modules.App.Services.Const;
using Modules.App.Services.Network;
using Modules.App.View.Mediators.Base;
using Modules.App.View.UI.Popups;

namespace Modules.App.View.Mediators.Popups
{
    public class RewardPopupMediator : PopupViewMediator
    {
        private RewardPopup _rewardPopup;
        /// <summary>
        /// Cached in Setup on each show and nulled on hide; the offline claim path reads it.
        /// </summary>
        private Reward _reward;
        
        protected override void Activation()
        {
            _rewardPopup = (RewardPopup) _view;
            _rewardPopup.Showing += RewardPopup_Showing;
            _rewardPopup.Hiding += RewardPopup_Hiding;
            _rewardPopup.ClaimButtonClicked += RewardPopup_ClaimClicked;
            _rewardPopup.OkayButtonClicked += RewardPopup_OkayClicked;
        }

        protected override void Deactivation()
        {
            _rewardPopup.Showing -= RewardPopup_Showing;
            _rewardPopup.Hiding -= RewardPopup_Hiding;
            _rewardPopup.ClaimButtonClicked -= RewardPopup_ClaimClicked;
            _rewardPopup.OkayButtonClicked -= RewardPopup_OkayClicked;
            _rewardPopup = null;
        }

        private void RewardPopup_Showing()
        {
            _appInject.SoundService.PlayOpenPopupSfx();
            
            _appInject.RewardSuccessSignal.AddListener(App_RewardSuccess);
            _appInject.RewardFailedSignal.AddListener(App_RewardFailed);

            Setup();
        }

        private void Setup()
        {
            // Taken from the model on each show, so the popup reflects whichever reward is current
            // at that moment.
            _reward = _appInject.RewardModel.CurrentReward;

            _rewardPopup.Reset();
            // A gift has its own title but shares the general button text; the hard-tutorial
            // reward has both its own title and its own button text.
            if (_reward.RewardForAction == RewardForActionType.GiftFromFriend)
            {
                _rewardPopup.SetPopupTitle(_appInject.LocalizationService.Get(AppTexts.RewardPopup_Gift_Title));
                _rewardPopup.SetButtonText(_appInject.LocalizationService.Get(AppTexts.RewardPopup_General_Button));
            }
            else if (_reward.RewardForAction == RewardForActionType.CompletedHardTutorial)
            {
                _rewardPopup.SetPopupTitle(_appInject.LocalizationService.Get(AppTexts.Reward_TutorialCoins_Title));
                _rewardPopup.SetButtonText(_appInject.LocalizationService.Get(AppTexts.Reward_TutorialCoins_Button));
            }
            else
            {
                _rewardPopup.SetPopupTitle(_appInject.LocalizationService.Get(AppTexts.RewardPopup_General_Title));
                _rewardPopup.SetButtonText(_appInject.LocalizationService.Get(AppTexts.RewardPopup_General_Button));
            }
            _rewardPopup.Setup();
            // The id is passed as a string and the amount is cast to int for display.
            _rewardPopup.AddRewardPanelItem(_reward.Id.ToString(), _appInject.SpriteProvider.Get(_reward.Tag), (int)_reward.Resource.Amount);
            // Title and Description are used as localization keys rather than shown as they are.
            _rewardPopup.SetRewardName(_appInject.LocalizationService.Get(_reward.Title));
            _rewardPopup.SetRewardMessage(_appInject.LocalizationService.Get(_reward.Description));
        }

        private void RewardPopup_Hiding()
        {
            _appInject.SoundService.PlayClosePopupSfx();
            
            _appInject.RewardSuccessSignal.RemoveListener(App_RewardSuccess);
            _appInject.RewardFailedSignal.RemoveListener(App_RewardFailed);
            _reward = null;
        }

        private void RewardPopup_ClaimClicked()
        {
            _appInject.SoundService.PlayClickSfx();
            // A synchronous static check, unlike the callback-based
            // ConnectionService.CheckConnection that the other popups use.
            if (NetworkService.IsConnect())
            {
                // Reads the reward from the model again instead of using the cached _reward.
                Reward reward = _appInject.RewardModel.CurrentReward;
                if (reward.RewardForAction == RewardForActionType.CompletedHardTutorial)
                {
                    _appInject.ServerCommands.TutorialReceiveReward(reward.Id, () =>
                    {
                        // Captures the local reward, which stays set if the popup hides before the
                        // server answers.
                        _appInject.RewardSuccessSignal.Dispatch(reward);
                    }, null);
                }
            }
            else
            {
                // Offline, the reward is granted locally, and the success dispatch reaches
                // App_RewardSuccess, which hides this popup.
                _appInject.RewardsCommands.ReceiveReward(_reward);
                _appInject.RewardSuccessSignal.Dispatch(_reward);
            }
        }

        private void RewardPopup_OkayClicked()
        {
            _appInject.SoundService.PlayClickSfx();
            _appInject.UIService.Hide(_rewardPopup);
        }

        /// <summary>
        /// Ignores which reward was signalled; any reward success while this popup is shown hides
        /// it.
        /// </summary>
        private void App_RewardSuccess(Reward reward)
        {
            _appInject.UIService.Hide(_rewardPopup);
        }

        private void App_RewardFailed(Reward reward)
        {
            _appInject.UIService.Hide(_rewardPopup);
        }
    }
}
