/*
 * Converts between the language manager's Language values and two-letter codes in both directions,
 * defaulting to English for anything unmapped.
 */
using OBMENO_LanguageManager;

namespace Setup.UI.Utilities
{
	public static class Tools
	{
		public static string GetWindowsLanguage(Language language)
		{
			return language switch
			{
				Language.German => "DE",
				Language.English => "EN",
				Language.French => "FR",
				Language.Polish => "PL",
				Language.Czech => "CS",
				Language.Italian => "IT",
				_ => "EN"
			};
		}

		public static Language GetCurrentLanguage(string isoName)
		{
			// The comparison ignores case: "pl" and "PL" both give Polish, and unknown codes give
			// English.
			return isoName.ToUpperInvariant() switch
			{
				"DE" => Language.German,
				"EN" => Language.English,
				"FR" => Language.French,
				"PL" => Language.Polish,
				"CS" => Language.Czech,
				"IT" => Language.Italian,
				_ => Language.English
			};
		}
	}
}
