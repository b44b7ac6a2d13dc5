/*
 * Gives this object's mesh a texture that matches the saved language. Awake fills a map from
 * language names to the textures set in the inspector, then Start reads the saved language and
 * applies its texture.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocaleMaterial : MonoBehaviour {
	public Texture2D EnglishTexture;
	public Texture2D FrenchTexture;
	public Texture2D ItalianTexture;
	public Texture2D GermanTexture;
	public Texture2D SpanishTexture;
	public Texture2D DutchTexture;
	public Texture2D SwedishTexture;
	public Texture2D DanishTexture;
	public Texture2D PortugueseTexture;
	
	private Dictionary<string, Texture2D> LanguageMap = new Dictionary<string, Texture2D>();
	
	void Awake() {
		LanguageMap["English"] = EnglishTexture;
		LanguageMap["French"] = FrenchTexture;
		LanguageMap["Italian"] = ItalianTexture;
		LanguageMap["German"] = GermanTexture;
		LanguageMap["Spanish"] = SpanishTexture;
		LanguageMap["Dutch"] = DutchTexture;
		LanguageMap["Swedish"] = SwedishTexture;
		LanguageMap["Danish"] = DanishTexture;
		LanguageMap["Portuguese"] = PortugueseTexture;
	}
	
	// Use this for initialization
	void Start () 
	{
		var language = SaveGameGlobals.Instance.Language;
		// Unknown language names and unassigned textures both fall back to English; if the English
		// texture is also unassigned, the material gets a null texture.
		if ( (! LanguageMap.ContainsKey(language)) || (LanguageMap[language] == null)) {
			language = "English";
		}
		gameObject.GetComponent<MeshRenderer>().material.mainTexture = LanguageMap[language];
	}
}
