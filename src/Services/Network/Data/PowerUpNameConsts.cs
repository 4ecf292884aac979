/*
 * Power-up type names whose values equal the case literals in ConstantStatic.ApplyPowerUpValues,
 * so changing one here no longer matches there.
 */
namespace Modules.App.Services.Network.Data
{
    public class PowerUpNameConsts
    {
        public const string RemoveOne = "RemoveOne";
        public const string RemoveLine = "RemoveLine";
        public const string SwapTwo = "SwapTwo";
        public const string Remove3Area3x3 = "Remove3Area3x3";
        public const string Shuffle = "Shuffle";
    }
}
