/*
 * Holds the string keys for music and sound effects that SoundService passes to SoundManager
 * through PlayMusic and PlaySfx. Sounds are looked up by the string value, not by the field name,
 * so renaming a field is harmless, but changing a value changes which sound is requested. The
 * fields are static readonly rather than const, so they are read at run time.
 */
namespace Modules.App.Services.Audio.Const
{
    public class AppSounds
    {
        /// <summary>
        /// Music keys, meant for PlayMusic, which loops by default.
        /// </summary>
        public static readonly string LobbyMusic            = "lobby_music";
        public static readonly string MapMusic              = "map_music";
        public static readonly string GameMusic             = "game_music";
        public static readonly string WinMusic              = "win_music";
        public static readonly string LoseMusic             = "lose_music";

        /// <summary>
        /// Swap sounds.
        /// </summary>
        public static readonly string CorrectSwap            = "correct_swap";
        public static readonly string IdleSwap               = "idle_swap";

        /// <summary>
        /// Match sounds; the numbered passive variants run 1 to 8 and are separate keys, so the
        /// caller picks which number to play.
        /// </summary>
        public static readonly string ActiveMatch           = "active_match";
        public static readonly string PassiveMatch1          = "passive_match_1";
        public static readonly string PassiveMatch2          = "passive_match_2";
        public static readonly string PassiveMatch3          = "passive_match_3";
        public static readonly string PassiveMatch4          = "passive_match_4";
        public static readonly string PassiveMatch5          = "passive_match_5";
        public static readonly string PassiveMatch6          = "passive_match_6";
        public static readonly string PassiveMatch7          = "passive_match_7";
        public static readonly string PassiveMatch8          = "passive_match_8";

        /// <summary>
        /// Destruction sounds, with numbered variants 1 to 3 for base and freeze.
        /// </summary>
        public static readonly string BaseDestruction1       = "base_destruction_1";
        public static readonly string BaseDestruction2       = "base_destruction_2";
        public static readonly string BaseDestruction3       = "base_destruction_3";

        public static readonly string FreezeDestruction1     = "freeze_destruction_1";
        public static readonly string FreezeDestruction2     = "freeze_destruction_2";
        public static readonly string FreezeDestruction3     = "freeze_destruction_3";

        public static readonly string StoneDestruction       = "stone_destruction";
        public static readonly string StopperDestruction     = "stopper_destruction";
        public static readonly string LockDestruction        = "lock_destruction";
        
        public static readonly string PlagueDestruction      = "plague_destruction";
        public static readonly string PlagueAppearance       = "plague_appearance";

        /// <summary>
        /// Sounds for falling pieces.
        /// </summary>
        public static readonly string FallingAppearance      = "falling_appearance";
        public static readonly string FallingTeleport        = "falling_teleport";
        public static readonly string FallingBounce          = "falling_bounce";

        /// <summary>
        /// Booster keys follow the same HV, B and S prefixes for appearance and activation, and the
        /// combo keys pair two of those prefixes.
        /// </summary>
        public static readonly string HVBoosterAppearance    = "hv_booster_appearance";
        public static readonly string BBoosterAppearance     = "b_booster_appearance";
        public static readonly string SBoosterAppearance     = "s_booster_appearance";

        public static readonly string HVBoosterActivation    = "hv_booster_activation";
        public static readonly string BBoosterActivation     = "b_booster_activation";
        public static readonly string SBoosterActivation     = "s_booster_activation";

        public static readonly string HVHVComboActivation    = "hvhv_combo_activation";
        public static readonly string HVBComboActivation     = "hvb_combo_activation";
        public static readonly string HVSComboActivation     = "hvs_combo_activation";
        public static readonly string BBComboActivation      = "bb_combo_activation";
        public static readonly string BSComboActivation      = "bs_combo_activation";
        public static readonly string SSComboActivation      = "ss_combo_activation";

        /// <summary>
        /// Power-up state and activation sounds.
        /// </summary>
        public static readonly string PowerupEnabled         = "powerup_enabled";
        public static readonly string PowerupCanceled        = "powerup_canceled";

        public static readonly string PowerUpSelectionSuccess = "powerup_selection_success";
        public static readonly string RemoveOnePowerupActivation = "remove_one_powerup_activation";
        public static readonly string RemoveLinePowerupActivation = "remove_line_powerup_activation";
        public static readonly string Remove3GroupPowerupActivation = "remove_3_group_powerup_activation";
        public static readonly string ShufflePowerupActivation  = "shuffle_powerup_activation";
        public static readonly string SwapPowerupActivation     = "swap_powerup_activation";

        /// <summary>
        /// Board hint, shuffle and text feedback sounds.
        /// </summary>
        public static readonly string PossibleMatchHint      = "possible_match_hint";
        public static readonly string Shuffling              = "shuffling";
        public static readonly string EmotionalTextAppearance = "emotional_text_appearance";

        /// <summary>
        /// Two separate sets of three star sounds with different key patterns, so each set must be
        /// addressed by its own fields.
        /// </summary>
        public static readonly string StarAppearance1 = "star_appearance_1";
        public static readonly string StarAppearance2 = "star_appearance_2";
        public static readonly string StarAppearance3 = "star_appearance_3";

        public static readonly string StarWinAppearance1 = "app_win_star1";
        public static readonly string StarWinAppearance2 = "app_win_star2";
        public static readonly string StarWinAppearance3 = "app_win_star3";

        /// <summary>
        /// Interface and progression sounds; the first four are the keys SoundService's click and
        /// popup helpers play.
        /// </summary>
        public static readonly string CommonClick           = "common_click";
        public static readonly string CloseClick            = "close_click";
        public static readonly string PopupOpen             = "popup_open";
        public static readonly string PopupClose            = "popup_close";
        public static readonly string BuyMoves              = "buy_moves";
        public static readonly string PurchaseSuccess       = "purchase_success";
        public static readonly string DailyBonus            = "daily_bonus";
        public static readonly string LevelUnlocked         = "level_unlocked";
        public static readonly string LevelStart            = "level_start";
        public static readonly string LevelWin              = "level_win";
        public static readonly string LevelLose             = "level_lose";
    }
}
