using UnityEngine;

//----------------------------------------------------------------------
// LoadLevelHelper.cs
// Loads a game level (the "Game" scene playing the level set in the persistent ParamsObject) or a scene
// by name.
//----------------------------------------------------------------------
public static class LoadLevelHelper
{
	public const string GAME_SCENE = "Game";

	/// <summary>
	/// The ParamsObject kept across loads, made on first use.
	/// </summary>
	public static ParamsObject ParamObject
	{
		get
		{
			ParamsObject[] found = Object.FindObjectsOfType(typeof(ParamsObject)) as ParamsObject[];
			if (found.Length > 0)
				return found[0];
			return new GameObject("ParamsObject").AddComponent<ParamsObject>();
		}
	}

	/// <summary>
	/// Loading the level last loaded again counts as a retry.
	/// </summary>
	public static void LoadLevel(int level)
	{
		ParamsObject param = ParamObject;
		param.mLevelRetry = param.mLevelToLoad == level;
		param.mLevelToLoad = level;
		Application.LoadLevel(GAME_SCENE);
	}

	public static void LoadLevel(string sceneName)
	{
		Application.LoadLevel(sceneName);
	}
}
