/*
 * Power-up ids keyed by type name, written by ConstantStatic.ApplyPowerUpValues; each stays 0
 * until set.
 */
namespace Modules.App.Services.Network.Data
{
    public class PowerUpConsts
    {
        public static int RemoveOne;
        public static int RemoveLine;
        public static int SwapTwo; 
        public static int Remove3Area3x3;
        public static int Shuffle;
    }
}
