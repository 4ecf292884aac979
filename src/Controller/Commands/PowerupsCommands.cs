using System;
using Modules.App.Controller.Commands.Base;
using Modules.App.Data.Powerups;

namespace Modules.App.Controller.Commands
{
    /// <summary>
    /// The player's power-ups: the permanent amount, the free amount granted for one level
    /// session, and whether each one is allowed yet. None is not a power-up and must not be passed.
    /// </summary>
    public class PowerupsCommands : CommandsBase
    {
        public PowerupsCommands()
        {
        }

        /// <summary>
        /// The permanent amount only, without free power-ups.
        /// </summary>
        public int GetAmountPowerUp(PowerUpType type)
        {
            return _appInject.PowerUpModel.GetPowerUp(type).Amount;
        }

        /// <summary>
        /// Permanent plus free power-ups, the amount the player can use now.
        /// </summary>
        public int GetFullAmountPowerUp(PowerUpType type)
        {
            PowerUp powerUp = _appInject.PowerUpModel.GetPowerUp(type);
            return powerUp.Amount + powerUp.FreeAmount;
        }

        public bool HasNoPowerUp(PowerUpType type)
        {
            return GetFullAmountPowerUp(type) == 0;
        }

        public bool IsAllowedPowerUp(PowerUpType type)
        {
            return _appInject.PowerUpModel.GetPowerUp(type).IsAllowed;
        }

        /// <summary>
        /// Changes memory only; callers save the player.
        /// </summary>
        public void SetAllowedPowerUp(PowerUpType type, bool isAllowed)
        {
            _appInject.PowerUpModel.GetPowerUp(type).IsAllowed = isAllowed;
            _appInject.PlayerPowerupsAllowedSignal.Dispatch(type, isAllowed);
        }

        /// <summary>
        /// Uses a free power-up first and a permanent one only when no free one is left. Returns
        /// false, changing nothing, when the player has none.
        /// </summary>
        public bool SpendPowerUp(PowerUpType type)
        {
            PowerUp powerUp = _appInject.PowerUpModel.GetPowerUp(type);
            if (powerUp.FreeAmount > 0)
            {
                _appInject.PowerUpModel.MinusFreePowerUp(type, 1);
                return true;
            }

            if (powerUp.Amount > 0)
            {
                _appInject.PowerUpModel.SetAmountPowerUp(type, powerUp.Amount - 1);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Free power-ups belong to one level session, so they are dropped when it ends.
        /// </summary>
        public void ResetAllFreePowerUps()
        {
            foreach (PowerUpType type in Enum.GetValues(typeof(PowerUpType)))
            {
                PowerUp powerUp = _appInject.PowerUpModel.GetPowerUp(type);
                if (powerUp != null)
                {
                    powerUp.FreeAmount = 0;
                }
            }
        }

        /// <summary>
        /// The free power-ups left of this type become permanent, so the full amount does not
        /// change: 2 free and 1 permanent become 0 free and 3 permanent.
        /// </summary>
        public void TransferFreeToPermanentPowerUp(PowerUpType type)
        {
            PowerUp powerUp = _appInject.PowerUpModel.GetPowerUp(type);
            _appInject.PowerUpModel.SetAmountPowerUp(type, powerUp.Amount + powerUp.FreeAmount);
            powerUp.FreeAmount = 0;
        }
    }
}
