/*
 * Tutorial level that adds a power-up type and a free amount to the base data.
 */
using Modules.App.Data.Powerups;

namespace Modules.App.Data.Tutorial
{
    public class TutorialPowerupLevel : TutorialLevel
    {
        public PowerUpType PowerUpType;
        public int FreeAmount;
    }
}
