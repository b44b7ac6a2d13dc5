// Stands in for the native iOS plugin WSLocaleBindings, which looked a text id up in the strings
// file of a language inside the app (<code>.lproj/Localizable.strings, lines of
// "id" = "size|flags|text";). This one reads that file from the app's external data folder
// (ExternalData's path, under Application.dataPath) with the game's own .lproj parser.
using System.Collections.Generic;

public static class WSLocaleBindings
{
	/// <summary>
	/// The text of the id in the language of the code ("en", "fr"...) and its font size. A missing
	/// id gives the id itself at size 100, as the native lookup gives back the key.
	/// </summary>
	public static string GetLocalizedString(string id, out int fontSize, string langCode)
	{
		Dictionary<string, StringSizePair> table = LprojParser.ParseLprojWithFile(langCode + ".lproj/Localizable.strings");
		StringSizePair pair;
		if (table.TryGetValue(id, out pair))
		{
			fontSize = pair.fontSize;
			return pair.str;
		}
		fontSize = 100;
		return id;
	}
}
