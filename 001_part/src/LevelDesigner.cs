using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The in-game level editor: holds the level being edited and runs one editor state at a time
/// (SVN, waypoints and roads, backgrounds and tiles, starting resources), picked from a tab bar.
/// Decor objects can be selected with a click, dragged with the mouse and their moves undone.
/// </summary>
public class LevelDesigner : MonoBehaviour
{
	public interface ILevelDesignerState
	{
		void Update(LevelDesigner ld);
		void DrawGUI(LevelDesigner ld);
		void EnterState(LevelDesigner ld);
		void LeaveState(LevelDesigner ld);
	}

	/// <summary>
	/// Top-left corner of the editor panel; the tab bar sits there and the states draw below it.
	/// </summary>
	public Vector2 DockingPoint = new Vector2(0, 0);
	public Vector2 Resolution = new Vector2(1024, 768);

	/// <summary>
	/// mLocked is set once the level is locked for editing (or opened read-only); only then are the
	/// editing tabs shown.
	/// </summary>
	public bool mLocked = false;
	public bool readOnly = false;
	public ParamsObject mParams;

	/// <summary>
	/// Texture names of the level, keyed "Road", "Ground" and "Water".
	/// </summary>
	public Hashtable mTextures = new Hashtable();
	public ArrayList mWaypointsList = new ArrayList();		// WPAndRoadState.EditLocation
	public ArrayList mConnectionsList = new ArrayList();	// WPAndRoadState.EditConnection
	public ArrayList mRoadMarkersList = new ArrayList();	// GameObject

	public int mGold;
	public int mStones;
	public int mJoy;
	public int mBuilders;
	public int mPriests;
	public int mTime;
	public int mTimerSoundThreshold;
	public int mFoodEgg;
	public int mRockEgg;
	public int mFastUnkownEgg;
	public int mSlowUnknownEgg;

	string[] mTabNames = { "SVN", "Waypoints & Roads", "Backgrounds & Tiles", "Starting Resources" };
	ILevelDesignerState[] mStates = { new SVNState(), new WPAndRoadState(), new BgAndTileState(), new StartingResourcesState() };
	ILevelDesignerState mState;

	DecorHandler mSelectedDecor;

	//-------------------------------------------------------------------------------

	void Start()
	{
		mParams = LoadLevelHelper.ParamObject;
		Resolution = new Vector2(Screen.width, Screen.height);

		// The loaded level's road graph is copied into editable waypoints and connections, whose
		// ends are the copies; the copies then replace the graph RouteEngine routes on.
		Dictionary<RouteEngine.Location, WPAndRoadState.EditLocation> copies = new Dictionary<RouteEngine.Location, WPAndRoadState.EditLocation>();
		foreach (RouteEngine.Location loc in RouteEngine.Locations)
		{
			WPAndRoadState.EditLocation copy = new WPAndRoadState.EditLocation(loc);
			copies[loc] = copy;
			mWaypointsList.Add(copy);
		}
		foreach (RouteEngine.Connection c in RouteEngine.Connections)
		{
			mConnectionsList.Add(new WPAndRoadState.EditConnection(copies[c.A], copies[c.B], c.Weight));
		}
		ApplyRoads();

		mState = mStates[0];
		mState.EnterState(this);
	}

	void Update()
	{
		Resolution = new Vector2(Screen.width, Screen.height);
		mState.Update(this);
		UpdateDecorSelection();
	}

	void OnGUI()
	{
		GUILayout.BeginArea(new Rect(DockingPoint.x, DockingPoint.y, 800, 40));
		GUILayout.BeginHorizontal();
		for (int i = 0; i < mStates.Length; i++)
		{
			if ((i == 0 || mLocked) && GUILayout.Button(mTabNames[i]))
			{
				SetState(mStates[i]);
			}
		}
		if (mSelectedDecor != null && GUILayout.Button("Undo Move"))
		{
			mSelectedDecor.UndoMove();
		}
		GUILayout.EndHorizontal();
		GUILayout.EndArea();

		mState.DrawGUI(this);
	}

	void SetState(ILevelDesignerState state)
	{
		mState.LeaveState(this);
		// Leaving a tab hands the edited waypoints and connections to RouteEngine.
		ApplyRoads();
		mState = state;
		mState.EnterState(this);
	}

	/// <summary>
	/// RouteEngine's graph becomes the edited one; a connection still missing an end is left out.
	/// </summary>
	void ApplyRoads()
	{
		foreach (RouteEngine.Connection c in new List<RouteEngine.Connection>(RouteEngine.Connections))
		{
			RouteEngine.Remove(c);
		}
		foreach (RouteEngine.Location loc in new List<RouteEngine.Location>(RouteEngine.Locations))
		{
			RouteEngine.Remove(loc);
		}
		foreach (WPAndRoadState.EditLocation loc in mWaypointsList)
		{
			RouteEngine.Add(loc);
		}
		foreach (WPAndRoadState.EditConnection c in mConnectionsList)
		{
			if (c.A != null && c.B != null)
				RouteEngine.Add(c);
		}
	}

	public void BackToMenu()
	{
		LoadLevelHelper.LoadLevel("Menu");
	}

	//-------------------------------------------------------------------------------

	/// <summary>
	/// A left click on a decor's sprite selects it: its hidden object is shown so the mouse can drag
	/// it from the next press on (DragComponent), and Undo Move takes its moves back
	/// (DecorHandler). The selected sprite follows its object.
	/// </summary>
	void UpdateDecorSelection()
	{
		if (mSelectedDecor != null)
		{
			Vector3 pos = mSelectedDecor.transform.position;
			mSelectedDecor.Sprite.SetCenterPosition(pos.x, -pos.y);
		}

		if (!Input.GetMouseButtonDown(0))
			return;

		// Sprites are placed in pixels from the top of a 768-pixel-high screen, like DragComponent.
		Vector2 mouse = new Vector2(Input.mousePosition.x, 768f - Input.mousePosition.y);
		foreach (DecorHandler decor in Resources.FindObjectsOfTypeAll(typeof(DecorHandler)))
		{
			Sprite sp = decor.Sprite;
			if (sp == null)
				continue;
			Vector2 d = sp.GetCenterPosition() - mouse;
			if (Mathf.Abs(d.x) <= sp.width / 2f && Mathf.Abs(d.y) <= sp.height / 2f)
			{
				if (decor != mSelectedDecor)
					SelectDecor(decor);
				return;
			}
		}
	}

	void SelectDecor(DecorHandler decor)
	{
		if (mSelectedDecor != null)
		{
			mSelectedDecor.GetComponent<DragComponent>().DestroyComponent();
			mSelectedDecor.gameObject.active = false;
		}
		mSelectedDecor = decor;
		decor.gameObject.active = true;
		decor.gameObject.AddComponent<DragComponent>().Init(decor.Sprite);
	}
}
