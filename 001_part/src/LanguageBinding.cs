/*
 * Resolves the game's default language, either as a SystemLanguage name or as a two-letter code.
 * GetDefaultLanguage starts from the configured selection; when that selection is Auto, it reads
 * the first line of Language.txt from external data instead. AutoSelect then uses the device
 * language if the locale configuration supports it, and English if not. The two static
 * dictionaries translate between names and codes for the ten listed languages.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class LanguageBinding
{
	/// <summary>
	/// Keys are SystemLanguage enum names such as "English", the same strings GetDefaultLanguage
	/// returns, so GetDefaultLanguageCode can index this dictionary directly.
	/// </summary>
	public static readonly Dictionary<string, string> LanguageToCode = new Dictionary<string, string>()
	{
		{ SystemLanguage.English.ToString(), "en" },
		{ SystemLanguage.French.ToString(), "fr" },
		{ SystemLanguage.German.ToString(), "de" },
		{ SystemLanguage.Spanish.ToString(), "es" },
		{ SystemLanguage.Italian.ToString(), "it" },
		{ SystemLanguage.Dutch.ToString(), "nl" },
		{ SystemLanguage.Portuguese.ToString(), "pt" },
		{ SystemLanguage.Swedish.ToString(), "sv" },
		{ SystemLanguage.Danish.ToString(), "da" },
		{ SystemLanguage.Japanese.ToString(), "ja" }
	};

	/// <summary>
	/// This is the inverse of LanguageToCode, so both dictionaries must gain the same entry
	/// whenever a language is added.
	/// </summary>
	public static readonly Dictionary<string, string> CodeToLanguage = new Dictionary<string, string>()
	{
		{ "en", SystemLanguage.English.ToString() },
		{ "fr", SystemLanguage.French.ToString() },
		{ "de", SystemLanguage.German.ToString() },
		{ "es", SystemLanguage.Spanish.ToString() },
		{ "it", SystemLanguage.Italian.ToString() },
		{ "nl", SystemLanguage.Dutch.ToString() },
		{ "pt", SystemLanguage.Portuguese.ToString() },
		{ "sv", SystemLanguage.Swedish.ToString() },
		{ "da", SystemLanguage.Danish.ToString() },
		{ "ja", SystemLanguage.Japanese.ToString() }
	};

    /// <summary>
    /// Builds the set of SystemLanguage values the locale configuration supports. It returns the
    /// device language's name if that language is in the set, and "English" otherwise. For example,
    /// a French device gives "French" when French is supported and "English" when it is not.
    /// </summary>
    private static string GetNoniOSLanguage()
    {
        var listed = new HashSet<SystemLanguage>();
		if (ConfigSwitcher.Locale.IsLanguageSupported(ConfigSwitcher.Locale.Language.English))
			listed.Add(SystemLanguage.English);
		if (ConfigSwitcher.Locale.IsLanguageSupported(ConfigSwitcher.Locale.Language.French))
			listed.Add(SystemLanguage.French);
		if (ConfigSwitcher.Locale.IsLanguageSupported(ConfigSwitcher.Locale.Language.German))
			listed.Add(SystemLanguage.German);
		if (ConfigSwitcher.Locale.IsLanguageSupported(ConfigSwitcher.Locale.Language.Spanish))
			listed.Add(SystemLanguage.Spanish);
		if (ConfigSwitcher.Locale.IsLanguageSupported(ConfigSwitcher.Locale.Language.Italian))
			listed.Add(SystemLanguage.Italian);
		if (ConfigSwitcher.Locale.IsLanguageSupported(ConfigSwitcher.Locale.Language.Dutch))
			listed.Add(SystemLanguage.Dutch);
		if (ConfigSwitcher.Locale.IsLanguageSupported(ConfigSwitcher.Locale.Language.Portuguese))
			listed.Add(SystemLanguage.Portuguese);
		if (ConfigSwitcher.Locale.IsLanguageSupported(ConfigSwitcher.Locale.Language.Swedish))
			listed.Add(SystemLanguage.Swedish);
		if (ConfigSwitcher.Locale.IsLanguageSupported(ConfigSwitcher.Locale.Language.Danish))
			listed.Add(SystemLanguage.Danish);
		if (ConfigSwitcher.Locale.IsLanguageSupported(ConfigSwitcher.Locale.Language.Japanese))
			listed.Add(SystemLanguage.Japanese);

		if( listed.Contains(Application.systemLanguage) )
		{
			return Application.systemLanguage.ToString();
		}
		else
			return SystemLanguage.English.ToString();
    }

    /// <summary>
    /// Indexing throws KeyNotFoundException for a name missing from LanguageToCode; every name
    /// GetDefaultLanguage can return is listed there.
    /// </summary>
    public static string GetDefaultLanguageCode()
    {
        return LanguageToCode[GetDefaultLanguage()];
    }
    public static string GetDefaultLanguage()
    {
       
		// Only Auto defers to the external file; any other selection, AutoSelect included, is used
		// directly.
		ConfigSwitcher.Locale.SelectionType selection = ConfigSwitcher.Locale.DefaultLanguage;
		if (ConfigSwitcher.Locale.DefaultLanguage == ConfigSwitcher.Locale.SelectionType.Auto) {
			selection = LoadFromConfig();
		}

        switch (selection)
        {
			// AutoSelect takes the device language, limited to the supported set.
			case ConfigSwitcher.Locale.SelectionType.AutoSelect:
                return GetNoniOSLanguage();
			case ConfigSwitcher.Locale.SelectionType.English:
                return SystemLanguage.English.ToString();
			case ConfigSwitcher.Locale.SelectionType.French:
                return SystemLanguage.French.ToString();
            case ConfigSwitcher.Locale.SelectionType.Italian:
                return SystemLanguage.Italian.ToString();
			case ConfigSwitcher.Locale.SelectionType.German:
                return SystemLanguage.German.ToString();
			case ConfigSwitcher.Locale.SelectionType.Spanish:
                return SystemLanguage.Spanish.ToString();
			case ConfigSwitcher.Locale.SelectionType.Dutch:
                return SystemLanguage.Dutch.ToString();
			case ConfigSwitcher.Locale.SelectionType.Danish:
                return SystemLanguage.Danish.ToString();
			case ConfigSwitcher.Locale.SelectionType.Portuguese:
                return SystemLanguage.Portuguese.ToString();
            case ConfigSwitcher.Locale.SelectionType.Swedish:
            default:
                return SystemLanguage.English.ToString();
        }
    }

    /// <summary>
    /// Splits on both '\n' and '\r' so that either line ending leaves the bare first line, for
    /// example "French" or "AutoSelect", which is parsed case-sensitively as a SelectionType name.
    /// An empty or unknown name such as "french" logs an error and falls back to English.
    /// </summary>
    private static ConfigSwitcher.Locale.SelectionType LoadFromConfig()
    {
        string str = ExternalData.LoadTextFromExternalData("Language.txt");
        string[] lines = str.Split(new char[] { '\n', '\r' });
        string language = lines[0];
        try
        {
            return (ConfigSwitcher.Locale.SelectionType)Enum.Parse(typeof(ConfigSwitcher.Locale.SelectionType), language);
        }
        catch
        {
            Debug.LogError("Language not supported: " + language);
			return ConfigSwitcher.Locale.SelectionType.English;
        }
    }
}
