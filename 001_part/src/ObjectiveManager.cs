/// <summary>
/// Runs the objective event counts of the level being played: they start at zero when a level
/// loads and again when its config is loaded, and are copied into the profile every frame so a
/// save of SaveGameGlobals keeps them.
/// </summary>
public static class ObjectiveManager
{
	public static void Init()
	{
		ObjectiveEventManager.Instance().Init();
	}

	public static void OnLevelWasLoaded(int level)
	{
		ObjectiveEventManager.Instance().Init();
	}

	public static void Update()
	{
		ObjectiveEventManager.Instance().Serialize();
	}
}
