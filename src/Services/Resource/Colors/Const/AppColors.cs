/*
 * Names the tint and rim colours of the cat in nine game environments as string keys.
 * ColorProvider.Get, as shown, returns white for any name, so changing a value here changes no
 * drawn colour.
 */
namespace Modules.App.Services.Resource.Colors.Const
{
    /// <summary>
    /// Colour names passed to ColorProvider.Get; the cat of each game environment has a tint and
    /// a rim colour.
    /// </summary>
    public class AppColors
    {
        /// <summary>
        /// The tint keys run from 1 to 9, and the number in each key matches the number in its
        /// field name.
        /// </summary>
        public static readonly string CatTint1 = "cat_tint_1";
        public static readonly string CatTint2 = "cat_tint_2";
        public static readonly string CatTint3 = "cat_tint_3";
        public static readonly string CatTint4 = "cat_tint_4";
        public static readonly string CatTint5 = "cat_tint_5";
        public static readonly string CatTint6 = "cat_tint_6";
        public static readonly string CatTint7 = "cat_tint_7";
        public static readonly string CatTint8 = "cat_tint_8";
        public static readonly string CatTint9 = "cat_tint_9";
        /// <summary>
        /// The rim keys use the same 1 to 9 numbering as the tints.
        /// </summary>
        public static readonly string CatRim1  = "cat_rim_1";
        public static readonly string CatRim2  = "cat_rim_2";
        public static readonly string CatRim3  = "cat_rim_3";
        public static readonly string CatRim4  = "cat_rim_4";
        public static readonly string CatRim5  = "cat_rim_5";
        public static readonly string CatRim6  = "cat_rim_6";
        public static readonly string CatRim7  = "cat_rim_7";
        public static readonly string CatRim8  = "cat_rim_8";
        public static readonly string CatRim9  = "cat_rim_9";
    }
}
