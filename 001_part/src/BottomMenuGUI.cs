using System;
using UnityEngine;

//----------------------------------------------------------------------
// BottomMenuGUI.cs
// The build menu of the selected building, on the "BottomMenuGUI" object. The scenario controls it
// through its lock events: while the input is locked only the menu items the scenario frees stay usable.
// Holds the one tooltip popup that every menu button shares.
//----------------------------------------------------------------------
public class BottomMenuGUI : MonoBehaviour
{
	/// <summary>
	/// The tooltip: a title and a text, both locale ids, drawn from a top-left point in screen pixels.
	/// </summary>
	public class TextPopup
	{
		private const float WIDTH = 300f;
		private const float HEIGHT = 110f;

		private Vector2 mPosition;
		private string mTitleID = string.Empty;
		private string mTextID = string.Empty;
		private bool mShown;

		public void SetPosition(Vector2 pos)
		{
			mPosition = pos;
		}

		public void SetTitle(string titleID)
		{
			mTitleID = titleID;
		}

		public void SetText(string textID)
		{
			mTextID = textID;
		}

		public void ShowPopup(bool show)
		{
			mShown = show;
		}

		public void Draw()
		{
			if (!mShown)
				return;

			GUI.Box(new Rect(mPosition.x, mPosition.y, WIDTH, HEIGHT), Button.Localize(mTitleID));
			GUI.Label(new Rect(mPosition.x + 10, mPosition.y + 30, WIDTH - 20, HEIGHT - 40), Button.Localize(mTextID));
		}
	}

	public TextPopup mTextPopup = new TextPopup();

	private int mCurrentBuildingID = -1;
	private ScenarioManager.ScenarioUnlocked mUnlocked = new ScenarioManager.ScenarioUnlocked.Everything();

	void Start()
	{
		ScenarioManager.RegisterLock(OnScenarioEvent);
		ShowButtons(mCurrentBuildingID != -1);
	}

	public void OnScenarioEvent(ScenarioManager.ScenarioUnlocked unlock)
	{
		mUnlocked = unlock;
	}

	/// <summary>
	/// Opens the menu of the building with this unique id.
	/// </summary>
	public void OpenMenu(int buildingID)
	{
		mCurrentBuildingID = buildingID;
		ShowButtons(true);
	}

	public void CloseMenu()
	{
		mCurrentBuildingID = -1;
		mTextPopup.ShowPopup(false);
		ShowButtons(false);
	}

	/// <summary>
	/// The menu's buttons are the objects under this one: they start only once a menu is open, so
	/// that they find its building.
	/// </summary>
	private void ShowButtons(bool show)
	{
		foreach (Transform button in transform)
			button.gameObject.SetActive(show);
	}

	/// <summary>
	/// -1 while the menu is closed.
	/// </summary>
	public int GetCurrentBuildingID()
	{
		return mCurrentBuildingID;
	}

	public bool IsMenuControlled()
	{
		return !(mUnlocked is ScenarioManager.ScenarioUnlocked.Everything);
	}

	public bool IsMenuItemLocked(int uid)
	{
		if (!IsMenuControlled())
			return false;

		ScenarioManager.ScenarioUnlocked.MenuItems items = mUnlocked as ScenarioManager.ScenarioUnlocked.MenuItems;
		return items == null || Array.IndexOf(items.IDs, uid) < 0;
	}

	void OnGUI()
	{
		mTextPopup.Draw();
	}
}
