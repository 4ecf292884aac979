using System.Collections.Generic;
using Modules.App.Data.Powerups;
using Modules.App.Models.Base;

namespace Modules.App.Models
{
    /// <summary>
    /// Holds the player's count of each power-up: permanent Amount, FreeAmount granted for a
    /// level session, whether it is allowed and its MaxAmount. Every power-up type except None has
    /// an entry from construction on.
    /// </summary>
    public class PowerUpModel : ModelBase
    {
        private Dictionary<PowerUpType, PowerUp> _powerUps;

        public PowerUpModel()
        {
            _powerUps = new Dictionary<PowerUpType, PowerUp>();

            AddPowerUp(PowerUpType.RemoveOne);
            AddPowerUp(PowerUpType.RemoveLine);
            AddPowerUp(PowerUpType.SwapTwo);
            AddPowerUp(PowerUpType.Remove3Area3x3);
            AddPowerUp(PowerUpType.Shuffle);
        }

        /// <summary>
        /// Returns null for PowerUpType.None.
        /// </summary>
        public PowerUp GetPowerUp(PowerUpType type)
        {
            if (_powerUps.ContainsKey(type))
                return _powerUps[type];

            return null;
        }

        /// <summary>
        /// How many permanent power-ups are missing up to MaxAmount; 0 when Amount is already at or
        /// above it.
        /// </summary>
        public int GetDiffAmountWithMax(PowerUpType type)
        {
            PowerUp powerUp = _powerUps[type];
            int diff = powerUp.MaxAmount - powerUp.Amount;

            return diff > 0 ? diff : 0;
        }

        /// <summary>
        /// Uses free power-ups; the free count never goes below zero.
        /// </summary>
        public void MinusFreePowerUp(PowerUpType type, int amount)
        {
            PowerUp powerUp = _powerUps[type];
            powerUp.FreeAmount -= amount;

            if (powerUp.FreeAmount < 0)
                powerUp.FreeAmount = 0;
        }

        public void SetAmountPowerUp(PowerUpType type, int amount)
        {
            _powerUps[type].Amount = amount;
        }

        private void AddPowerUp(PowerUpType type)
        {
            _powerUps.Add(type, new PowerUp { Type = type });
        }
    }
}
