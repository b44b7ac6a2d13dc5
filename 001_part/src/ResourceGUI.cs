using UnityEngine;

/// <summary>
/// The resource bar on the "ResourceGUI" object: once Init has run (ServiceManager.OnConfigLoaded, when
/// the level's configuration is in) it shows the player's food and stones.
/// </summary>
public class ResourceGUI : MonoBehaviour
{
	private bool mInitialized = false;

	public void Init()
	{
		mInitialized = true;
	}

	void OnGUI()
	{
		if (!mInitialized)
			return;

		GUI.Label(new Rect(10, 10, 150, 30), "Food: " + ResourceManager.Instance().Food);
		GUI.Label(new Rect(170, 10, 150, 30), "Stones: " + ResourceManager.Instance().Stones);
	}
}
