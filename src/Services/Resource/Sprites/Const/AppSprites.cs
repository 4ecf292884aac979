/*
 * Lists the sprite keys that SpriteProvider.Get loads. Each key is appended to "Sprites/" and
 * passed to Resources.Load, so in_game_back_header_1 loads the asset at
 * Resources/Sprites/in_game_back_header_1. A key with no asset at that path gives null.
 */
namespace Modules.App.Services.Resource.Sprites.Const
{
    /// <summary>
    /// Sprite names passed to SpriteProvider.Get; each must match a sprite the provider knows.
    /// </summary>
    public class AppSprites
    {
        /// <summary>
        /// Avatar sprites, one for the player and one for friends.
        /// </summary>
        public static readonly string AvatarDefaultPlayer           = "avatar_default_player";
        public static readonly string AvatarDefaultFriends          = "avatar_default_friends";

        /// <summary>
        /// Header backgrounds are numbered 1 to 9, the same count as the cat colours in AppColors.
        /// </summary>
        public static readonly string InGameBackHeader1             = "in_game_back_header_1";
        public static readonly string InGameBackHeader2             = "in_game_back_header_2";
        public static readonly string InGameBackHeader3             = "in_game_back_header_3";
        public static readonly string InGameBackHeader4             = "in_game_back_header_4";
        public static readonly string InGameBackHeader5             = "in_game_back_header_5";
        public static readonly string InGameBackHeader6             = "in_game_back_header_6";
        public static readonly string InGameBackHeader7             = "in_game_back_header_7";
        public static readonly string InGameBackHeader8             = "in_game_back_header_8";
        public static readonly string InGameBackHeader9             = "in_game_back_header_9";
        /// <summary>
        /// Footer keys stop at 2, unlike the nine headers, so code that picks a footer by a
        /// header's number needs its own range.
        /// </summary>
        public static readonly string InGameBackFooter1             = "in_game_back_footer_1";
        public static readonly string InGameBackFooter2             = "in_game_back_footer_2";

        /// <summary>
        /// Sprites for the offers of lives and of moves.
        /// </summary>
        public static readonly string PurchaseLives                 = "purchase_lives";
        public static readonly string PurchaseMoves                 = "purchase_moves";

        /// <summary>
        /// Not a sprite: the purchase id of a power-up, formatted with its server id, e.g. 3 gives
        /// "powerup_purchase_3".
        /// </summary>
        public static readonly string PowerupPurchaseTemplate       = "powerup_purchase_{0}";
        /// <summary>
        /// The five power-up purchase sprites share the powerup_purchase_ prefix with the template
        /// above, but their keys end in a name rather than a number.
        /// </summary>
        public static readonly string PowerupPurchaseRemoveOne      = "powerup_purchase_remove_one";
        public static readonly string PowerupPurchaseRemoveLine     = "powerup_purchase_remove_line";
        public static readonly string PowerupPurchaseSwapTwo        = "powerup_purchase_swap_two";
        public static readonly string PowerupPurchaseRemove3Area3x3 = "powerup_purchase_remove_3_area_3x3";
        public static readonly string PowerupPurchaseShuffle        = "powerup_purchase_shuffle";
    }
}
