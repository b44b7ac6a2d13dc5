using UnityEngine;

/// <summary>
/// Loads the game's assets by their path under Resources (prefabs, materials, textures, text, skins).
/// </summary>
public static class AssetLoader
{
	public static T Load<T>(string path) where T : Object
	{
		return Resources.Load(path, typeof(T)) as T;
	}
}
