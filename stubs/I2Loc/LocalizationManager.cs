// Stands in for I2 Localization's I2.Loc.LocalizationManager (the plug-in is not here): tells right-to-left
// languages by their code, with or without a region ("ar", "ar-EG", "he").
using System;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static readonly string[] _rtlLanguages = { "ar", "dv", "fa", "he", "ji", "ps", "ur", "yi" };

        public static bool IsRTL(string Code)
        {
            string language = Code.Split('-')[0].ToLowerInvariant();
            return Array.IndexOf(_rtlLanguages, language) >= 0;
        }
    }
}
