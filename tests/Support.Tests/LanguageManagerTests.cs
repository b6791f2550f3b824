/*
 * Checks ObmenoLanguageManager.GetText against its text table. Each test sets the static
 * CurrentLanguage before calling GetText, because the lookup depends on it. The tests cover one
 * key in several languages, a long list of keys the callers use (which must be non-blank in German
 * and English), format patterns that must keep their placeholder, and the failure for an unknown
 * key.
 */
using System.Collections.Generic;
using OBMENO_LanguageManager;
using Xunit;

namespace Support.Tests
{
    // CurrentLanguage is global, so every test that sets it stays in this one class (run one after another).
    public class LanguageManagerTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test case, so this field is fresh each time,
        /// while CurrentLanguage carries over between cases.
        /// </summary>
        private readonly ObmenoLanguageManager _languageManager = new ObmenoLanguageManager();

        /// <summary>
        /// For key 70 French expects the same text as English, while key 733 below expects its own
        /// French word, so the two keys pin different table contents.
        /// </summary>
        [Theory]
        [InlineData(Language.German, "Öffnen")]
        [InlineData(Language.English, "Open")]
        [InlineData(Language.French, "Open")]
        public void GetText_GivesTheTextInTheCurrentLanguage(Language language, string expected)
        {
            ObmenoLanguageManager.CurrentLanguage = language;

            Assert.Equal(expected, _languageManager.GetText(70));
        }

        /// <summary>
        /// Six cases, one per language, all against key 733.
        /// </summary>
        [Theory]
        [InlineData(Language.German, "Schließen")]
        [InlineData(Language.English, "Close")]
        [InlineData(Language.French, "Fermer")]
        [InlineData(Language.Polish, "Zamknij")]
        [InlineData(Language.Czech, "Zavřít")]
        [InlineData(Language.Italian, "Chiudi")]
        public void GetText_GivesTheSetupTextsInEachOfItsSixLanguages(Language language, string expected)
        {
            ObmenoLanguageManager.CurrentLanguage = language;

            Assert.Equal(expected, _languageManager.GetText(733));
        }

        /// <summary>
        /// Blank means null, empty or whitespace only, and every one of these fails the check.
        /// </summary>
        [Fact]
        public void GetText_HasEveryKeyTheCallersUseInGermanAndEnglish()
        {
            // Keys passed to GetText in 001 and 010 (directly, through Tools.GetTranslationId and
            // ObmenoLanguageKeys) and by the message box of this library.
            int[] keys =
            {
                14, 31, 33, 66, 70, 91, 116, 131, 139, 140, 142, 179, 185, 187, 189, 223, 245, 246,
                249, 250, 251, 252, 253, 254, 255, 256, 257, 258, 259, 260, 261, 265, 267, 333, 334, 340, 341, 342,
                348, 404, 405, 406, 407, 408, 409, 410, 411, 415, 416, 440, 441, 442, 443, 444, 445, 446,
                463, 464, 465, 466, 477, 494, 498, 706, 707, 708, 709, 710, 711, 712, 713, 714, 715, 716, 717,
                719, 720, 721, 722, 723, 724, 725, 729, 730, 731, 734, 735, 764, 2502, 2503, 2504,
                1060, 2002, 2003, 2004, 2005, 2006, 2054, 2055, 2056, 2060, 2061, 2062, 2063, 2064, 2065, 2066, 2067,
                2068, 2069, 2070, 2071, 2072, 2073, 2074, 2075, 2076, 2077, 2078, 2079, 2080, 2081, 2082, 2083, 2084,
                2085, 2086, 2087, 2088, 2089, 2090, 2091, 2092, 2093, 2094, 2095, 2096, 2097, 2098, 2099, 2100, 2101,
                2102, 2103, 2104, 2105, 2106, 2107, 2108, 2109, 2110,
                ObmenoLanguageKeys.WCOMMON_OPT_NONE, ObmenoLanguageKeys.WCOMMON_OPT_LANDSCAPE, ObmenoLanguageKeys.WCOMMON_OPT_PORTRAIT,
                ObmenoLanguageKeys.WDLG_PRINTTO, ObmenoLanguageKeys.WACTION_EXPORT_ACTIVELAYOUT,
                ObmenoLanguageKeys.WMESSAGE_SUCCESSFULLY_EXPORTED, ObmenoLanguageKeys.WMESSAGE_ERROR_OCCURED_DURING_PRINT,
                ObmenoLanguageKeys.WCOMMON_BTN_OK, ObmenoLanguageKeys.WCOMMON_BTN_YES, ObmenoLanguageKeys.WCOMMON_BTN_NO
            };

            // Only German and English are required to cover the full key list.
            foreach (Language language in new[] { Language.German, Language.English })
            {
                ObmenoLanguageManager.CurrentLanguage = language;
                // The message names the key and the language, so a failure points at the exact
                // missing entry.
                foreach (int key in keys)
                    Assert.False(string.IsNullOrWhiteSpace(_languageManager.GetText(key)), $"{key} {language}");
            }

            // Keys used as string.Format patterns keep their placeholder.
            foreach (int key in new[] { 405, 409, 411, 712, 713, 714, 715, 716, 717, 725 })
                Assert.Contains("X-1", string.Format(_languageManager.GetText(key), "X-1"));
        }

        [Fact]
        public void GetText_ThrowsForAKeyNotInTheTable()
        {
            // An unknown key throws instead of returning an empty or placeholder text.
            Assert.Throws<KeyNotFoundException>(() => _languageManager.GetText(1));
        }
    }
}
