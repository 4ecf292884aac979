/*
 * Loads server-sent game settings into static fields that the whole process shares.
 * ApplyConstantsStatic walks the Constants array and passes each name/value pair to
 * ApplyConstatValue. That method matches the name against ConstantStaticKey and parses the text
 * into the matching field of this class. ApplyConstantsStatic then walks the PowerUps array, and
 * ApplyPowerUpValues stores each power-up's id in the PowerUpConsts field named by its type.
 * Fields keep their default 0 or null until a matching entry is applied, and later readers see
 * whatever the most recent call wrote; names with no matching case are skipped.
 */
using System;
using Modules.App.Models;

namespace Modules.App.Services.Network.Data
{
    public class ConstantStatic
    {
        /// <summary>
        /// Codes for level completion states, filled from the LEVEL_COMPLETION_STATE_* keys; each
        /// stays 0 until its key is applied.
        /// </summary>
        public static int LevelCompletionStatGoalReached;
        public static int LevelCompletionStateNoMoreMoves;
        public static int LevelCompletionStateLevelLeaved;

        public static int TutorialCompletionStateCompleted;
        public static int TutorialCompletionStateLeaved;
        
        /// <summary>
        /// Starting lives, the lives cap and one regeneration timer value for each life slot from 1
        /// to 5, each set from its own key.
        /// </summary>
        public static int RegisterLivesCount;
        public static int MaxLivesCount;
        public static int Live1RegenerationTimer;
        public static int Live2RegenerationTimer;
        public static int Live3RegenerationTimer;
        public static int Live4RegenerationTimer;
        public static int Live5RegenerationTimer;

        public static int RegisterGoldCount;

        public static int TutorialTypeSoft;
        public static int TutorialTypeHard;

        public static int SocialGiftExp;
        public static int SocialInviteExp;
        public static int SocialGiftLife;

        public static int FullLifesRestoreCost;
        public static int MovesRestoreCost;
        public static int MovesRestoreCount;

        /// <summary>
        /// These three string settings are stored exactly as received, with no parsing, so a key
        /// that never arrives leaves the field null.
        /// </summary>
        public static string ViberMsgImageGIFT;
        public static string ViberMsgImageINVITE;
        public static string ViberMsgImageTEASE;
        
        /// <summary>
        /// The cooldowns are parsed with parseLong and the limits with parseInt, matching each
        /// field's type.
        /// </summary>
        public static long SocialGiftCooldown;
        public static long SocialGiftTimeStamp;
        public static int SocialGiftLimit;

        public static long SocialInviteCooldown;
        public static long SocialInviteTimeStamp;
        public static int SocialInviteLimit;

        /// <summary>
        /// Platform codes and the rate-us states below are numeric values supplied by the payload,
        /// not fixed in code.
        /// </summary>
        public static int InAppPlatformAndroid;
        public static int InAppPlatformIos;

        public static string AppStoreLink;
        public static string GoogleStoreLink;

        public static int RateUsNoDecision;
        public static int RateUsAccepted;
        public static int RateUsRejected;
        public static int RateUsLater;

        /// <summary>
        /// Applies one payload in two passes, constants first and then power-ups. Items are applied
        /// in array order, so a repeated name keeps the last value: two MAX_LIVES_COUNT entries "5"
        /// then "7" leave MaxLivesCount at 7.
        /// </summary>
        public static void ApplyConstantsStatic(StaticModel staticData)
        {
            // A null payload does nothing, and every field keeps what an earlier call or its
            // default set.
            if (staticData == null)
            {
                return;
            }
            
            // Static Constants
            for (int i = 0; i < staticData.Constants.Length; i++)
            {
                ConstantStaticItem constantStaticItem = staticData.Constants[i];
                // A parse exception from ApplyConstatValue leaves this loop. Items before the bad
                // one stay applied; later items and all power-ups are not applied.
                ApplyConstatValue(constantStaticItem.name, constantStaticItem.value);
            }

            // PowerUp Params
            for (int i = 0; i < staticData.PowerUps.Length; i++)
            {
                PowerUpItem powerUpItem = staticData.PowerUps[i];
                // The power-up's id is what gets stored under its type name; its reward_count and
                // condition_gold are not read here.
                ApplyPowerUpValues(powerUpItem.type, powerUpItem.id);
            }
        }

        private static void ApplyPowerUpValues(string key, int value)
        {
            // The match is exact and case-sensitive against literals that equal the
            // PowerUpNameConsts values. For example, type "Shuffle" with id 5 sets
            // PowerUpConsts.Shuffle to 5, while "shuffle" or an unknown type changes nothing.
            switch (key)
            {
                                
                case "RemoveOne":
                    PowerUpConsts.RemoveOne = value;
                    break;
                
                case "RemoveLine":
                    PowerUpConsts.RemoveLine = value;
                    break;
                
                case "SwapTwo":
                    PowerUpConsts.SwapTwo = value;
                    break;

                case "Remove3Area3x3":
                    PowerUpConsts.Remove3Area3x3 = value;
                    break;

                case "Shuffle":
                    PowerUpConsts.Shuffle = value;
                    break;
            }
        }

        private static int parseInt(string value)
        {
            // Int32.Parse uses the current culture. It throws FormatException for text such as
            // "abc" or "5.0", OverflowException outside the int range, and ArgumentNullException
            // for null.
            return Int32.Parse(value);
        }

        private static long parseLong(string value)
        {
            // Same as parseInt but with the 64-bit range, so values above 2147483647 still parse;
            // the two cooldowns are its only callers.
            return long.Parse(value);
        }
        
        private static void ApplyConstatValue(string key, string value)
        {
            // A string switch compares exactly and case-sensitively against the ConstantStaticKey
            // constants. The compiler rejects two case labels with the same value, so each name
            // sets at most one field. For example, name "MAX_LIVES_COUNT" with value "5" sets
            // MaxLivesCount to 5.
            switch (key)
            {
                
                // Key and field names differ here: LEVEL_COMPLETION_STATE_GOAL_REACHED sets
                // LevelCompletionStatGoalReached.
                case ConstantStaticKey.LevelStateCompleted:
                    ConstantStatic.LevelCompletionStatGoalReached = parseInt(value);
                    break;
                case ConstantStaticKey.LevelStateLose:
                    ConstantStatic.LevelCompletionStateNoMoreMoves = parseInt(value);
                    break;
                case ConstantStaticKey.LevelStateLeave:
                    ConstantStatic.LevelCompletionStateLevelLeaved = parseInt(value);
                    break;

                
                case ConstantStaticKey.TutorialStateCompleted:
                    ConstantStatic.TutorialCompletionStateCompleted = parseInt(value);
                    break;
                case ConstantStaticKey.TutorialStateLeaved:
                    ConstantStatic.TutorialCompletionStateLeaved = parseInt(value);
                    break;

                
                case ConstantStaticKey.RegisterLivesCount:
                    ConstantStatic.RegisterLivesCount = parseInt(value);
                    break;
                case ConstantStaticKey.RegisterGoldCount:
                    ConstantStatic.RegisterGoldCount = parseInt(value);
                    break;
                case ConstantStaticKey.MaxLivesCount:
                    ConstantStatic.MaxLivesCount = parseInt(value);
                    break;
                // Each numbered timer key sets only its own slot, so slot 3 takes only
                // LIVE_3_REGENERATION_TIMER.
                case ConstantStaticKey.Live1Timer:
                    ConstantStatic.Live1RegenerationTimer = parseInt(value);
                    break;
                case ConstantStaticKey.Live2Timer:
                    ConstantStatic.Live2RegenerationTimer = parseInt(value);
                    break;
                case ConstantStaticKey.Live3Timer:
                    ConstantStatic.Live3RegenerationTimer = parseInt(value);
                    break;
                case ConstantStaticKey.Live4Timer:
                    ConstantStatic.Live4RegenerationTimer = parseInt(value);
                    break;
                case ConstantStaticKey.Live5Timer:
                    ConstantStatic.Live5RegenerationTimer = parseInt(value);
                    break;
                
                case ConstantStaticKey.TutorialTypeSoft:
                    ConstantStatic.TutorialTypeSoft = parseInt(value);
                    break;
                case ConstantStaticKey.TutorialTypeHard:
                    ConstantStatic.TutorialTypeHard = parseInt(value);
                    break;                
                
                case ConstantStaticKey.SocialGiftExp:
                    ConstantStatic.SocialGiftExp = parseInt(value);
                    break;
                case ConstantStaticKey.SocialInviteExp:
                    ConstantStatic.SocialInviteExp = parseInt(value);
                    break;                
                case ConstantStaticKey.SocialGiftLife:
                    ConstantStatic.SocialGiftLife = parseInt(value);
                    break;
                
                case ConstantStaticKey.FullLifesRestoreCost:
                    ConstantStatic.FullLifesRestoreCost = parseInt(value);
                    break;

                case ConstantStaticKey.MovesRestoreCost:
                    ConstantStatic.MovesRestoreCost = parseInt(value);
                    break;
                
                
                case ConstantStaticKey.MovesRestoreCount:
                    ConstantStatic.MovesRestoreCount = parseInt(value);
                    break;
                
                // String settings are assigned directly, so unlike the numeric keys they cannot
                // throw; any text, including an empty one, is stored as is.
                case ConstantStaticKey.ViberMsgImageGIFT:
                    ConstantStatic.ViberMsgImageGIFT = value;
                    break;                 
                
                case ConstantStaticKey.ViberMsgImageINVITE:
                    ConstantStatic.ViberMsgImageINVITE = value;
                    break;                 
                
                case ConstantStaticKey.ViberMsgImageTEASE:
                    ConstantStatic.ViberMsgImageTEASE = value;
                    break;                  


                // Parsed as long to match the field; SOCIAL_GIFT_LIMIT next to it stays int.
                case ConstantStaticKey.SocialGiftCooldown:
                    ConstantStatic.SocialGiftCooldown = parseLong(value);
                    break;
                
                case ConstantStaticKey.SocialGiftLimit:
                    ConstantStatic.SocialGiftLimit = parseInt(value);
                    break;
                
                case ConstantStaticKey.SocialInviteCooldown:
                    ConstantStatic.SocialInviteCooldown = parseLong(value);
                    break;
                
                case ConstantStaticKey.SocialInviteLimit:
                    ConstantStatic.SocialInviteLimit = parseInt(value);
                    break;


                case ConstantStaticKey.InAppPlatformAndroid:
                    ConstantStatic.InAppPlatformAndroid = parseInt(value);
                    break;
                
                case ConstantStaticKey.InAppPlatformIos:
                    ConstantStatic.InAppPlatformIos = parseInt(value);
                    break;
                
                case ConstantStaticKey.AppStoreLink:
                    ConstantStatic.AppStoreLink = value;
                    break;
                
                case ConstantStaticKey.GoogleStoreLink:
                    ConstantStatic.GoogleStoreLink = value;
                    break;
                
                case ConstantStaticKey.RateUsNoDecision:
                    ConstantStatic.RateUsNoDecision = parseInt(value);
                    break;
                
                case ConstantStaticKey.RateUsAccepted:
                    ConstantStatic.RateUsAccepted = parseInt(value);
                    break;
                
                case ConstantStaticKey.RateUsRejected:
                    ConstantStatic.RateUsRejected = parseInt(value);
                    break;
                
                case ConstantStaticKey.RateUsLater:
                    ConstantStatic.RateUsLater = parseInt(value);
                    break;
            }
        }
    }
}
