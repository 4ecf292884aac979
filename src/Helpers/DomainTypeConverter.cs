/*
 * Static lookup tables that translate between the app's PowerUpType, VirtualResourceType,
 * goal-panel and rate-us types and the game core's enums, input types, target components and
 * integer ids. The methods hold no state and do not call one another. Each is a switch or if-chain
 * that falls back to a neutral result (None, NO_POWER, RateUsNoDecision or 0) for unmatched input
 * instead of throwing. Most come in mirrored pairs over the same five power-ups or three rate-us
 * choices, so adding a power-up touches every method that lists the five.
 */
using Common.Managers;
using Common.Utils;
using Modules.App.Data.Powerups;
using Modules.App.Data.RateUs;
using Modules.App.Data.Resources;
using Modules.App.Services.Network.Data;
using Modules.App.View.UI.Panels;
using Modules.Game.Core.Data.Types.Enum.Input;
using m3core.v3.cmp;
using m3core.v3.type;
using UnityEngine;

namespace Modules.App.Helpers
{
    public static class DomainTypeConverter
    {
        #region [] PowerUp

        /// <summary>
        /// Maps the app's PowerUpType to the core's TypePower. None and any unlisted value give
        /// NO_POWER. The compiler chooses between this method and the TypePower overload below by
        /// argument type.
        /// </summary>
        public static TypePower GetPowerupType(PowerUpType powerupType)
        {
            TypePower typePower = TypePower.NO_POWER;
            switch (powerupType)
            {
                case PowerUpType.Shuffle:
                    typePower = TypePower.POWER_UP_SHUFFLE;
                    break;

                case PowerUpType.RemoveLine:
                    typePower = TypePower.POWER_UP_LINE;
                    break;

                case PowerUpType.SwapTwo:
                    typePower = TypePower.POWER_UP_SWAP;
                    break;

                case PowerUpType.RemoveOne:
                    typePower = TypePower.POWER_UP_REMOVE_ONE;
                    break;

                case PowerUpType.Remove3Area3x3:
                    typePower = TypePower.POWER_UP_AREA_3;
                    break;
            }

            return typePower;
        }

        /// <summary>
        /// Gives the virtual resource that counts a power-up, using the same five cases. Any other
        /// power-up type yields VirtualResourceType.None.
        /// </summary>
        public static VirtualResourceType GetPowerupPurchaseType(PowerUpType powerupType)
        {
            VirtualResourceType resourceType = VirtualResourceType.None;
            switch (powerupType)
            {
                case PowerUpType.Shuffle:
                    resourceType = VirtualResourceType.PowerupShuffle;
                    break;

                case PowerUpType.RemoveLine:
                    resourceType = VirtualResourceType.PowerupRemoveLine;
                    break;

                case PowerUpType.SwapTwo:
                    resourceType = VirtualResourceType.PowerupSwapTwo;
                    break;

                case PowerUpType.RemoveOne:
                    resourceType = VirtualResourceType.PowerupRemoveOne;
                    break;

                case PowerUpType.Remove3Area3x3:
                    resourceType = VirtualResourceType.PowerupRemove3Area3x3;
                    break;
            }

            return resourceType;
        }

        /// <summary>
        /// Mirror of the PowerUpType-to-TypePower mapping above. NO_POWER and any other core power
        /// type give PowerUpType.None, so a round trip keeps only the five listed power-ups.
        /// </summary>
        public static PowerUpType GetPowerupType(TypePower typePower)
        {
            PowerUpType powerupType = PowerUpType.None;
            switch (typePower)
            {
                case TypePower.POWER_UP_SHUFFLE:
                    powerupType = PowerUpType.Shuffle;
                    break;

                case TypePower.POWER_UP_LINE:
                    powerupType = PowerUpType.RemoveLine;
                    break;

                case TypePower.POWER_UP_SWAP:
                    powerupType = PowerUpType.SwapTwo;
                    break;

                case TypePower.POWER_UP_REMOVE_ONE:
                    powerupType = PowerUpType.RemoveOne;
                    break;

                case TypePower.POWER_UP_AREA_3:
                    powerupType = PowerUpType.Remove3Area3x3;
                    break;
            }

            return powerupType;
        }

        /// <summary>
        /// Groups targets by the panel that shows them: floor clearing and both recipe targets use
        /// the element panel, HIGHT_SCORE uses the score panel, and any other target gets None.
        /// </summary>
        public static GoalPanelType GetGoalPanelType(TypeTarget typeTarget)
        {
            GoalPanelType goalPanelType = GoalPanelType.None;
            switch (typeTarget)
            {
                case TypeTarget.CLEAR_FLOOR:
                    goalPanelType = GoalPanelType.ElementsGoal;
                    break;

                case TypeTarget.RECIPE:
                    goalPanelType = GoalPanelType.ElementsGoal;
                    break;

                case TypeTarget.RECIPE_SPECIAL:
                    goalPanelType = GoalPanelType.ElementsGoal;
                    break;

                case TypeTarget.HIGHT_SCORE:
                    goalPanelType = GoalPanelType.ScoreGoal;
                    break;
            }

            return goalPanelType;
        }

        /// <summary>
        /// Needs both the element type and its color. For example, JEWEL with color 3 gives
        /// OrangeElement, and JEWEL with color 0 or 7 gives None. GRAB gives BottomRowElement
        /// whatever its color, and any other element type gives None.
        /// </summary>
        public static GoalElementType GetGoalElementType(TrComponent targetComponent)
        {
            GoalElementType goalElementType = GoalElementType.None;
            TypeElement typeElement = targetComponent.typeElement;
            int color = targetComponent.color;
            switch (typeElement)
            {
                case TypeElement.JEWEL:
                    // Colors 1 to 6 map in order to blue, green, orange, pink, red and yellow. Any
                    // other color leaves the result None.
                    switch (color)
                    {
                        case 1:
                            goalElementType = GoalElementType.BlueElement;
                            break;

                        case 2:
                            goalElementType = GoalElementType.GreenElement;
                            break;

                        case 3:
                            goalElementType = GoalElementType.OrangeElement;
                            break;

                        case 4:
                            goalElementType = GoalElementType.PinkElement;
                            break;

                        case 5:
                            goalElementType = GoalElementType.RedElement;
                            break;

                        case 6:
                            goalElementType = GoalElementType.YellowElement;
                            break;
                    }
                    break;

                case TypeElement.GRAB:
                    goalElementType = GoalElementType.BottomRowElement;
                    break;
            }

            return goalElementType;
        }

        /// <summary>
        /// Translates a core input to the power-up it triggers. PowerupRemove3Group3x3 corresponds
        /// to Remove3Area3x3, and any input that is not one of the five power-up inputs returns
        /// None.
        /// </summary>
        public static PowerUpType GetPowerUpType(CoreInputType inputType)
        {
            switch (inputType)
            {
                case CoreInputType.PowerupRemoveLine:
                    return PowerUpType.RemoveLine;

                case CoreInputType.PowerupRemove3Group3x3:
                    return PowerUpType.Remove3Area3x3;

                case CoreInputType.PowerupRemoveOne:
                    return PowerUpType.RemoveOne;

                case CoreInputType.PowerupSwapTwo:
                    return PowerUpType.SwapTwo;

                case CoreInputType.PowerupShuffle:
                    return PowerUpType.Shuffle;

                default:
                    return PowerUpType.None;
            }
        }
        #endregion

        #region [] RateUs
        /// <summary>
        /// Converts a rate-us choice to its ConstantStatic integer code. RateUsChoice.None or any
        /// unlisted choice gives RateUsNoDecision.
        /// </summary>
        public static int GetRateUsChoiceCode(RateUsChoice rateUsChoice)
        {
            int rateUsCode = ConstantStatic.RateUsNoDecision;

            switch (rateUsChoice)
            {
                case RateUsChoice.Accept:
                    rateUsCode = ConstantStatic.RateUsAccepted;
                    break;

                case RateUsChoice.Reject:
                    rateUsCode = ConstantStatic.RateUsRejected;
                    break;

                case RateUsChoice.Later:
                    rateUsCode = ConstantStatic.RateUsLater;
                    break;
            }

            return rateUsCode;
        }

        /// <summary>
        /// Reverse of GetRateUsChoiceCode. It compares the code against Accepted, Rejected and
        /// Later in that order, and a code equal to none of them returns RateUsChoice.None.
        /// </summary>
        public static RateUsChoice GetRateUsChoiceType(int rateUsCode)
        {
            if (rateUsCode == ConstantStatic.RateUsAccepted)
            {
                return RateUsChoice.Accept;
            }
            else if (rateUsCode == ConstantStatic.RateUsRejected)
            {
                return RateUsChoice.Reject;
            }
            else if (rateUsCode == ConstantStatic.RateUsLater)
            {
                return RateUsChoice.Later;
            }

            return RateUsChoice.None;
        }

#endregion

        #region [] Powerup Resources

        /// <summary>
        /// Maps an integer power-up id to its virtual resource. The ids are tested in an if-chain,
        /// so if two PowerUpConsts values were equal, the earlier test would win. Unmatched ids
        /// return None.
        /// </summary>
        public static VirtualResourceType GetResourcePowerUpTypeById(int id)
        {
            if (PowerUpConsts.RemoveOne == id)
            {
                return VirtualResourceType.PowerupRemoveOne;
            }

            if (PowerUpConsts.RemoveLine == id)
            {
                return VirtualResourceType.PowerupRemoveLine;
            }

            if (PowerUpConsts.SwapTwo == id)
            {
                return VirtualResourceType.PowerupSwapTwo;
            }

            if (PowerUpConsts.Remove3Area3x3 == id)
            {
                return VirtualResourceType.PowerupRemove3Area3x3;
            }

            if (PowerUpConsts.Shuffle == id)
            {
                return VirtualResourceType.PowerupShuffle;
            }
            
            return VirtualResourceType.None;     
        }

        /// <summary>
        /// Mirror of GetResourcePowerUpTypeById. Any resource that is not one of the five power-ups
        /// returns 0.
        /// </summary>
        public static int GetPowerUpIdByResourceType(VirtualResourceType type)
        {
            switch (type)
            {
                case VirtualResourceType.PowerupRemoveOne:
                    return PowerUpConsts.RemoveOne;

                case VirtualResourceType.PowerupRemoveLine:
                    return PowerUpConsts.RemoveLine;

                case VirtualResourceType.PowerupSwapTwo:
                    return PowerUpConsts.SwapTwo;

                case VirtualResourceType.PowerupRemove3Area3x3:
                    return PowerUpConsts.Remove3Area3x3;

                case VirtualResourceType.PowerupShuffle:
                    return PowerUpConsts.Shuffle;
            }
            return 0;
        }
          
        #endregion

        #region [] Powerup Purchase

        /// <summary>
        /// Tests ids in the same order as GetResourcePowerUpTypeById. Passing its result through
        /// GetPowerupPurchaseType therefore gives the same resource as that method for any id.
        /// </summary>
        public static PowerUpType GetPowerUpTypeById(int id)
        {
            if (PowerUpConsts.RemoveOne == id)
            {
                return PowerUpType.RemoveOne;
            }

            if (PowerUpConsts.RemoveLine == id)
            {
                return PowerUpType.RemoveLine;
            }

            if (PowerUpConsts.SwapTwo == id)
            {
                return PowerUpType.SwapTwo;
            }

            if (PowerUpConsts.Remove3Area3x3 == id)
            {
                return PowerUpType.Remove3Area3x3;
            }

            if (PowerUpConsts.Shuffle == id)
            {
                return PowerUpType.Shuffle;
            }

            return PowerUpType.None;
        }

        /// <summary>
        /// Mirror of GetPowerUpTypeById. PowerUpType.None and unlisted values return 0, matching
        /// what GetPowerUpIdByResourceType returns for the corresponding resource.
        /// </summary>
        public static int GetPowerUpIdByType(PowerUpType powerUp)
        {
            switch (powerUp)
            {
                case PowerUpType.RemoveOne:
                    return PowerUpConsts.RemoveOne;

                case PowerUpType.RemoveLine:
                    return PowerUpConsts.RemoveLine;

                case PowerUpType.SwapTwo:
                    return PowerUpConsts.SwapTwo;
                    
                case PowerUpType.Remove3Area3x3:
                    return PowerUpConsts.Remove3Area3x3;

                case PowerUpType.Shuffle:
                    return PowerUpConsts.Shuffle;
            }
            return 0;
        }
        #endregion
    }
}
