using UnityEngine;

/// <summary>
/// Cree le splash hors PC/Mac.
/// Charge le prefab du splash et lui donne le nom de gameobject attendu.
/// </summary>
public class BackgroundSplashScreenBFGiOSLoader: MonoBehaviour
{
	public BackgroundSplashScreenBFGiOSLoader ()
	{
	}
	// Use this for initialization
	void Awake ()
	{
		// PC and Mac builds skip the splash.
		if(!PlatformConfig.IsPCMac)
		{
            GameObject goSplash = Instantiate(AssetLoader.Load<GameObject>("Prefabs/BackgroundSplashScreenLORVOZA")) as GameObject;
            // Renamed so the clone suffix is dropped and the object carries the expected name.
            goSplash.name = "BackgroundSplashScreenLORVOZA";
		}
	}
}
