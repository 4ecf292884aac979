using System;
using System.Collections.Generic;
using Modules.App.Controller.Commands.Base;
using Modules.App.Data.Powerups;
using Modules.App.Data.Resources;
using Modules.App.Data.Rewards;
using Modules.App.Helpers;

namespace Modules.App.Controller.Commands
{
    /// <summary>
    /// Finds the reward the lobby has to offer and pays rewards out locally.
    /// </summary>
    public class RewardsCommands : CommandsBase
    {
        public RewardsCommands()
        {
        }

        /// <summary>
        /// Reports the first pending reward for a completed hard tutorial, or false and null when
        /// there is none. Other pending rewards are claimed with the next level record, so they
        /// are never offered here.
        /// </summary>
        public void CheckRewards()
        {
            Reward dueReward = null;
            List<Reward> rewards = _appInject.RewardModel.PlayerRewardsList;
            for (int i = 0; i < rewards.Count; i++)
            {
                if (rewards[i].RewardForAction == RewardForActionType.CompletedHardTutorial)
                {
                    dueReward = rewards[i];
                    break;
                }
            }

            _appInject.PlayerRewardCheckedSignal.Dispatch(dueReward != null, dueReward);
        }

        /// <summary>
        /// Pays the reward out without the server and takes it off the pending list, so it is not
        /// offered again.
        /// </summary>
        public void ReceiveReward(Reward reward)
        {
            _appInject.PlayerCommands.AddVirtualResource(reward.Resource);

            Reward playerReward = _appInject.RewardModel.GetPlayerRewardById(reward.Id);
            if (playerReward != null)
            {
                _appInject.RewardModel.RemovePlayerReward(playerReward);
            }
        }

        /// <summary>
        /// Grants a power-up reward as free power-ups, which last for the level session only (the
        /// tutorial makes them permanent once it is completed). A reward that is no power-up
        /// fails.
        /// </summary>
        public void ReceiveTemporaryReward(Reward reward)
        {
            PowerUpType type = GetPowerUpType(reward.Resource.Type);
            if (type == PowerUpType.None)
            {
                _appInject.RewardFailedSignal.Dispatch(reward);
                return;
            }

            PowerUp powerUp = _appInject.PowerUpModel.GetPowerUp(type);
            powerUp.FreeAmount += (int) reward.Resource.Amount;

            _appInject.PlayerPowerupsChangedSignal.Dispatch(type, _appInject.PowerupsCommands.GetFullAmountPowerUp(type));
            _appInject.RewardSuccessSignal.Dispatch(reward);
        }

        /// <summary>
        /// Reverse of DomainTypeConverter.GetPowerupPurchaseType; None for resources that are no
        /// power-up.
        /// </summary>
        private PowerUpType GetPowerUpType(VirtualResourceType resourceType)
        {
            foreach (PowerUpType type in Enum.GetValues(typeof(PowerUpType)))
            {
                if (type != PowerUpType.None && DomainTypeConverter.GetPowerupPurchaseType(type) == resourceType)
                {
                    return type;
                }
            }
            return PowerUpType.None;
        }
    }
}
