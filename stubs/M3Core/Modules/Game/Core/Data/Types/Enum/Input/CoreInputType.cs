// Stand-in for the match-3 core (Modules.Game): the player's inputs that wait for the app's approval.
namespace Modules.Game.Core.Data.Types.Enum.Input
{
    public enum CoreInputType
    {
        None,
        Swap,
        PowerupRemoveLine,
        PowerupRemove3Group3x3,
        PowerupRemoveOne,
        PowerupSwapTwo,
        PowerupShuffle
    }
}
