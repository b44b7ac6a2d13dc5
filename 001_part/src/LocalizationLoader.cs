using UnityEngine;

/// <summary>
/// Reads the text file of a language (Resources/Localization/<language name>, LORVOZA format) and
/// hands it to LocalizationManager.
/// </summary>
public static class LocalizationLoader
{
	public static void CreateLoader(string language)
	{
		TextAsset file = AssetLoader.Load<TextAsset>("Localization/" + language);
		LocalizationManager.InitLocalization(file.text);
	}
}
