namespace Modules.App.Data.Resources
{
    /// <summary>
    /// What a purchase, price or reward consists of: real money (Cash), coins, lives, a full
    /// refill of lives, extra moves, or one of the power-ups.
    /// </summary>
    public enum VirtualResourceType
    {
        None,
        Cash,
        Coins,
        Lifes,
        LifesRefill,
        Moves,
        PowerupRemoveOne,
        PowerupRemoveLine,
        PowerupSwapTwo,
        PowerupRemove3Area3x3,
        PowerupShuffle
    }
}
