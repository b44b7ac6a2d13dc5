using UnityEngine;

public static class SaveGames
{
	/// <summary>
	/// The folder of the saves (and of the log file), without a trailing slash.
	/// </summary>
	public static string GameSavePath
	{
		get { return Application.persistentDataPath; }
	}
}
