/*
 * Turns string ids into display text paired with a font size. Localization looks ids up in a table
 * that LprojParser builds from file content, and LocalizationIOS asks WSLocaleBindings for a
 * language code's string. LocalizationManager picks the language at start, holds the current
 * ILocalization, and builds text meshes scaled by the font size. InitLocalization must run before
 * GetLocalizedText, which turns "@@" markers into newlines.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

public class Localization : ILocalization
{
	/// <summary>
	/// Ids already reported as missing, so each unknown id logs one warning however often it is
	/// asked for.
	/// </summary>
	private HashSet<string> missingKeys = new HashSet<string>();
	readonly Dictionary<string, StringSizePair> _translationData = new Dictionary<string, StringSizePair>();
	public Localization(string fileContent)
	{
		_translationData.AddRange(LprojParser.ParseLORVOZAFormatWithFile(fileContent));
	}
	
	public StringSizePair TranslateText(string id)
	{
		// Empty and unknown ids both get a visible "ID : ..." placeholder at size 28.
		if (id.Length == 0)
		{
			return new StringSizePair( "ID : <Empty String>", 28);
		}

		StringSizePair textFontSize=null;
		
		if (_translationData.TryGetValue(id, out textFontSize))
			return textFontSize;
        
		if(!missingKeys.Contains(id))
		{
			Debug.LogWarning("ID: "+id);
			missingKeys.Add(id);
		}
		return new StringSizePair("ID : "+id, 28);
	}
}

public class LocalizationIOS : ILocalization
{
	string langCode;
	public LocalizationIOS(string language)
	{
		langCode=LanguageBinding.LanguageToCode[language];
	}
	
	public StringSizePair TranslateText(string id)
	{
		int fontSize;
		string result=WSLocaleBindings.GetLocalizedString(id, out fontSize, langCode);
		return new StringSizePair(result, fontSize);
	}
}

public class StringSizePair
{
	public string str;
	public int fontSize;

	public StringSizePair(string s, int size)
	{
		str = s; fontSize = size;
	}

    /// <summary>
    /// Size is a percentage of the prefab's scale, e.g. 28 gives a uniform scale of 0.28.
    /// </summary>
    public float FontScale()
    {
        return fontSize / 100.0f;
    }
}

public static class LocalizationManager
{
	#region Class Members

	private static ILocalization mCurrentLocale;
	private static string myCurrentLanguage = "en";
    #endregion


    #region Static Methods

    public static void Init()
    {
        string language;
        // The level editor always uses "English". Elsewhere, a saved language that is empty or
        // locked is replaced by the default and saved back.
        if (!ConfigSwitcher.IsLevelEditor)
        {
            language = SaveGameGlobals.Instance.Language;
            if (!ConfigSwitcher.Locale.CanChangeLanguage || language.Length == 0) { // Etape necessaire pour ceux qui avait avant utilisé le jeu
                language = LanguageBinding.GetDefaultLanguage();
                SaveGameGlobals.Instance.Language = language;
                SaveGameGlobals.Instance.Save();
            }
        }
        else
        {
            language = SystemLanguage.English.ToString();
        }
        Language = language;
        LocalizationLoader.CreateLoader(Language);
    }

    public static string Language {
        get {
            return myCurrentLanguage;
        } set {
            myCurrentLanguage = value;
        }
    }
	
	public static void InitLocalization(string fileContent)
    {
		mCurrentLocale = new Localization(fileContent);
	}

    public static bool IsLocaleInitialized()
    {
		return mCurrentLocale != null;
	}

    public static StringSizePair GetLocalizedText(string id)
    {
        // For Localization this is the table's own instance, so the "@@" replacement is written
        // back into the cache, and later calls find none left.
        StringSizePair result = mCurrentLocale.TranslateText(id);
        result.str = result.str.Replace("@@", "\n");
        return result;
    }

    public static GameObject CreateTextMeshFromLocale(string localeID, string fontName)
    {
        StringSizePair text = GetLocalizedText(localeID);

        GameObject textmesh = CreateEmptyTextMesh(fontName, text.FontScale());

        if (textmesh != null)
        {
			TextMesh tm = textmesh.GetComponent<TextMesh>();
			tm.text = text.str;
        }

        return textmesh;
    }

	/// <summary>
	/// Loads the prefab "GUI/" + fontName. If the prefab is missing, it logs and returns null
	/// instead of a mesh.
	/// </summary>
	public static GameObject CreateEmptyTextMesh(string fontName, float fontScale){
		GameObject pf_text=AssetLoader.Load<GameObject>("GUI/" + fontName);
		GameObject textmesh = pf_text != null ? GameObject.Instantiate(pf_text)as GameObject : null;
        if (textmesh != null)
        {
			TextMesh tm = textmesh.GetComponent<TextMesh>();
			tm.text = string.Empty;
			textmesh.transform.localScale = Vector3.one * fontScale;
            return textmesh;
        }
		Debug.Log("Font does not exist");
		return null;
	}
	#endregion
}
