using UnityEngine;

//----------------------------------------------------------------------
// PauseMenuGUI.cs
// The pause menu (prefab Prefabs/PauseMenuGUI) that PauseManager opens: one button a PauseButtonItem,
// in the 1024x768 layout.
//----------------------------------------------------------------------
public class PauseMenuGUI : MonoBehaviour
{
	private const string WORLD_MAP_SCENE = "WorldMap";
	private const string MAIN_MENU_SCENE = "Menu";

	private bool mButtonsFreed = false;

	/// <summary>
	/// Called before the menu is destroyed: its buttons stop drawing and taking clicks at once, since
	/// the destruction only happens at the end of the frame.
	/// </summary>
	public void FreeButton()
	{
		mButtonsFreed = true;
	}

	void OnGUI()
	{
		if (mButtonsFreed)
			return;

		GUI.Box(new Rect(362, 184, 300, 400), "Pause");
		for (int i = 0; i < (int)PauseButtonItem.Count; i++)
		{
			PauseButtonItem item = (PauseButtonItem)i;
			if (GUI.Button(new Rect(412, 244 + i * 80, 200, 60), item.ToString().Replace('_', ' ')))
			{
				OnItemClicked(item);
				return;
			}
		}
	}

	private void OnItemClicked(PauseButtonItem item)
	{
		PauseManager.Instance().DeactivatePause();
		switch (item)
		{
			case PauseButtonItem.Restart:
				LoadLevelHelper.LoadLevel(LoadLevelHelper.ParamObject.mLevelToLoad);
				break;
			case PauseButtonItem.World_Map:
				LoadLevelHelper.LoadLevel(WORLD_MAP_SCENE);
				break;
			case PauseButtonItem.Main_Menu:
				LoadLevelHelper.LoadLevel(MAIN_MENU_SCENE);
				break;
		}
	}
}
