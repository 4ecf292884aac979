/*
 * Per-type power-up state: owned and free amounts, an allowed flag and a maximum.
 */
using System;

namespace Modules.App.Data.Powerups
{
    public class PowerUp
    {
        public PowerUpType Type;
        public int Amount;
        public int FreeAmount;
        public bool IsAllowed;
        public int MaxAmount;
    }
}
