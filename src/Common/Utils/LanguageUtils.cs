/*
 * Maps Unity's SystemLanguage values to two-letter country codes through one static table and an
 * extension method that looks them up. A language with no entry gets the code stored for
 * SystemLanguage.Unknown.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Common.Utils
{
    public static class LanguageUtils
    {
        /// <summary>
        /// Several languages share a code (Basque, Catalan and Spanish all give "ES"), so a code
        /// cannot be turned back into a single language. The Unknown entry must stay in the table,
        /// because ToCountryCode indexes it directly for every miss and would throw
        /// KeyNotFoundException without it.
        /// </summary>
        private static readonly Dictionary<SystemLanguage, string> CountryCodes =
            new Dictionary<SystemLanguage, string>()
            {
                {SystemLanguage.Afrikaans, "ZA" },
                {SystemLanguage.Arabic, "SA" },
                {SystemLanguage.Basque, "ES" },
                {SystemLanguage.Belarusian, "BY" },
                {SystemLanguage.Bulgarian, "BG" },
                {SystemLanguage.Catalan, "ES" },
                {SystemLanguage.Chinese, "CN" },
                {SystemLanguage.Czech, "CZ" },
                {SystemLanguage.Danish, "DK" },
                {SystemLanguage.Dutch, "NL" },
                {SystemLanguage.English, "US" },
                {SystemLanguage.Estonian, "EE" },
                {SystemLanguage.Faroese, "FO" },
                {SystemLanguage.Finnish, "FI" },
                {SystemLanguage.French, "FR" },
                {SystemLanguage.German, "DE" },
                {SystemLanguage.Greek, "GR" },
                {SystemLanguage.Hebrew, "IL" },
                {SystemLanguage.Hungarian, "HU" },
                {SystemLanguage.Icelandic, "IS" },
                {SystemLanguage.Indonesian, "ID" },
                {SystemLanguage.Italian, "IT" },
                {SystemLanguage.Japanese, "JP" },
                {SystemLanguage.Korean, "KR" },
                {SystemLanguage.Latvian, "LV" },
                {SystemLanguage.Lithuanian, "LT" },
                {SystemLanguage.Norwegian, "NO" },
                {SystemLanguage.Polish, "PL" },
                {SystemLanguage.Portuguese, "PT" },
                {SystemLanguage.Romanian, "RO" },
                {SystemLanguage.Russian, "RU" },
                {SystemLanguage.SerboCroatian, "RS" },
                {SystemLanguage.Slovak, "SK" },
                {SystemLanguage.Slovenian, "SI" },
                {SystemLanguage.Spanish, "ES" },
                {SystemLanguage.Swedish, "SE" },
                {SystemLanguage.Thai, "TH" },
                {SystemLanguage.Turkish, "TR" },
                {SystemLanguage.Ukrainian, "UA" },
                {SystemLanguage.Vietnamese, "VN" },
                {SystemLanguage.Unknown, "US" },
            };

        /// <summary>
        /// Declared as an extension, so it is called as language.ToCountryCode(). Example: Japanese
        /// finds "JP"; a value not listed misses TryGetValue and returns the Unknown entry, "US",
        /// which is the same code English gets.
        /// </summary>
        public static string ToCountryCode(this SystemLanguage language)
        {
            string countryCode;
            return CountryCodes.TryGetValue(language, out countryCode)
                ? countryCode
                : CountryCodes[SystemLanguage.Unknown];
        }
    }
}
