/*
 * Level-editor state for editing waypoints and the connections (roads) between them. EnterState
 * wraps each location in ld.mWaypointsList and each connection in ld.mConnectionsList in an item
 * that owns a scene marker. The item lists mWaypointItemList and mConnectionList are kept in the
 * same order as the designer's lists, so move and delete can use one index for both. DrawGUI draws
 * the lists, edits the selected entries and refreshes the road lines, while Update moves the
 * selected waypoint's grid cell with the arrow keys. LeaveState destroys the waypoint markers and
 * hands the connection markers to ld.mRoadMarkersList, which the next EnterState destroys.
 */
using UnityEngine;
using System.Collections;

public class WPAndRoadState : LevelDesigner.ILevelDesignerState
{
	#region inner classes
	
	/// <summary>
	/// Location whose Set-prefixed properties let the editor write the grid cell and the
	/// identifier. The copy constructor passes only the identifier and the position to the base.
	/// </summary>
	public class EditLocation : RouteEngine.Location
	{
		public EditLocation(string identifier, Vector2 pos)
			: base(identifier, pos)
		{
		}
		
		public EditLocation(RouteEngine.Location source)
			: base(source.Identifier, source.Position)
		{
		}

        /// <summary>
        /// The getters read the base values. CheckInputs and DrawWPGUI move a waypoint by writing
        /// through these setters.
        /// </summary>
        public int SetGridPosX
        {
            get { return base.GridPosX;  }
            set { this.GridPosX = value; }
        }

        public int SetGridPosY
        {
            get { return base.GridPosY; }
            set { this.GridPosY = value; }
        }

		public string SetIdentifier
		{
			get { return this.Identifier;  }
			set { this.Identifier = value; }
		}
	}
	
	/// <summary>
	/// Connection whose endpoints can be reassigned. The SetA and SetB getters return null when an
	/// endpoint is not an EditLocation, because they use an as-cast.
	/// </summary>
	public class EditConnection : RouteEngine.Connection
	{
		public EditConnection(EditLocation a, EditLocation b, int weight)
			: base(a, b, weight)
		{
		}
		
		public EditConnection(RouteEngine.Connection source)
			: base(source.A, source.B, source.Weight)
		{
		}

        public EditLocation SetA
        {
            get { return base.A as EditLocation; }
            set { base.A = value;				 }
        }

        public EditLocation SetB
        {
            get { return base.B as EditLocation; }
            set { base.B = value;				 }
        }
	}
	
	/// <summary>
	/// Pairs an editable location with the marker object created for it in the scene.
	/// </summary>
	public class WayPointItem
	{
		public WayPointItem(EditLocation o)
		{
			mObject = o;
		}
		
		public override string ToString()
		{
			// Grid coordinates are padded to two characters, so entries line up: identifier A at
			// cell (3, 12) gives "A: 3x 12y".
			return mObject.Identifier + ":" + mObject.GridPosX.ToString().PadLeft(2) + "x " + mObject.GridPosY.ToString().PadLeft(2) + "y";
		}
		
		public void Destroy()
		{
			GameObject.Destroy(mWayPointMarker);
			// Clearing the reference lets the null checks on the marker skip this item afterwards.
			mWayPointMarker = null;
		}
		
		public EditLocation mObject;
		public GameObject mWayPointMarker;
	}
	
	public class ConnectionItem
	{
		public ConnectionItem(EditConnection o)
		{
			mObject = o;
		}
		
		public override string ToString()
		{
			// A connection made by the New button has no endpoints yet and shows as "null null".
			return (mObject.A != null ? mObject.A.Identifier : "null") + " " +
					(mObject.B != null ? mObject.B.Identifier : "null");
		}
		
		public void UpdatePosition()
		{
			// Nothing is drawn while either endpoint is unset. Otherwise the line runs between the
			// two endpoint positions, with y negated the same way as for the waypoint markers.
			if (mObject.A != null && mObject.B != null && mConnectionMarker != null)
			{
				LineRenderer lineRenderer = mConnectionMarker.GetComponent<LineRenderer>();
				lineRenderer.SetVertexCount(2);
				Vector2 a = new Vector2(mObject.A.Position.x, -mObject.A.Position.y);
				Vector2 b = new Vector2(mObject.B.Position.x, -mObject.B.Position.y);
				lineRenderer.SetPosition( 0, a );
				lineRenderer.SetPosition( 1, b );
			}
		}

		public void Destroy()
		{
			GameObject.Destroy(mConnectionMarker);
			mConnectionMarker = null;
		}

		public EditConnection mObject;
		public GameObject mConnectionMarker;
	}
	
	#endregion

	#region instance
	
	public WPAndRoadState()
	{
	}	
	
	#endregion

	#region ILevelDesignerState

	public void Update(LevelDesigner ld)
	{
		CheckInputs(ld);
	}

	//-------------------------------------------------------------------------------

	void CheckInputs(LevelDesigner ld)
	{
		// GetKeyUp is true once per release, so each press moves the selected waypoint by one
		// cell. Horizontal and vertical keys are checked separately, and the result is clamped to
		// 0 through the grid's maximum bound: Left at x = 0 gives -1, which is reset to 0. Up
		// lowers Y and Down raises it. Only the cell changes here; DrawWPGUI recomputes the
		// position and the marker from it on the next draw.
		if (mSelectedWaypoint != null)
		{
			WPAndRoadState.EditLocation o = ((WPAndRoadState.WayPointItem)mSelectedWaypoint).mObject;
			if (o != null)
			{
                if (Input.GetKeyUp(KeyCode.LeftArrow))
                {
                    o.SetGridPosX--;
                    if (o.GridPosX < 0)
                        o.SetGridPosX = 0;
                }
                else if (Input.GetKeyUp(KeyCode.RightArrow))
                {
                    o.SetGridPosX++;
                    if (o.GridPosX > Grid.GetMaxBoundX())
                        o.SetGridPosX = Grid.GetMaxBoundX();
                }
                if (Input.GetKeyUp(KeyCode.UpArrow))
                {
                    o.SetGridPosY--;
                    if (o.GridPosY < 0)
                        o.SetGridPosY = 0;
                }
                else if (Input.GetKeyUp(KeyCode.DownArrow))
                {
                    o.SetGridPosY++;
                    if (o.GridPosY > Grid.GetMaxBoundY())
                        o.SetGridPosY = Grid.GetMaxBoundY();
                }
			}
		}
	}

	//-------------------------------------------------------------------------------
	
	public void DrawGUI(LevelDesigner ld)
	{
		DrawWPGUI(ld);
		DrawConnectionGUI(ld);

		// Every line is refreshed on each draw, so a moved waypoint drags its roads along with it.
		foreach (ConnectionItem it in mConnectionList)
		{
			it.UpdatePosition();
		}
	}
	
	//-------------------------------------------------------------------------------

	public void EnterState(LevelDesigner ld)
	{
		// Road markers left by the previous LeaveState are destroyed first, so the markers created
		// below do not draw each road twice.
		foreach(GameObject go in ld.mRoadMarkersList)
		{
			Object.Destroy(go);
		}
		ld.mRoadMarkersList.Clear();

		mSelectedWaypoint = null;
		// The item lists and selections are rebuilt from the designer's lists on each entry. The
		// foreach casts each entry to EditLocation and EditConnection.
		mWaypointItemList.Clear();

		foreach (EditLocation loc in ld.mWaypointsList)
		{
			WayPointItem item = new WayPointItem(loc);
			AddWayPointMarker(item);
			mWaypointItemList.Add(item);
		}

		mSelectedConnection = null;
		mConnectionList.Clear();


		foreach (EditConnection c in ld.mConnectionsList)
		{
			ConnectionItem item = new ConnectionItem(c);
			AddConnection(item);
			mConnectionList.Add(item);
		}
	}

	//-------------------------------------------------------------------------------
	
	static void AddWayPointMarker(WayPointItem item)
	{
		// The marker goes to the location's position with y negated. Assigning a Vector2 sets z to
		// 0.
		GameObject go = Object.Instantiate( AssetLoader.Load<GameObject>("Debug/WaypointDebug") ) as GameObject;
		go.name = "Waypoint - " + item.mObject.Identifier;
		Vector2 pos = new Vector2(item.mObject.Position.x, -item.mObject.Position.y);
		go.transform.position = pos;
		item.mWayPointMarker = go;
	}
	
	static void AddConnection(ConnectionItem item)
	{
		// The line renderer gets no points here; UpdatePosition sets them once both endpoints
		// exist.
		GameObject go = Object.Instantiate( AssetLoader.Load<GameObject>("Debug/RoadRenderer") ) as GameObject;
		go.name = "Connection";
		item.mConnectionMarker = go;
	}
	
	void DestroyWayPointMarkers()
	{
		foreach (WayPointItem it in mWaypointItemList)
		{
			Object.Destroy(it.mWayPointMarker);
		}
	}

	void RegisterConnectionMarkers(LevelDesigner ld)
	{
		foreach (ConnectionItem it in mConnectionList)
		{
			ld.mRoadMarkersList.Add(it.mConnectionMarker);
		}
	}
	
	
	//-------------------------------------------------------------------------------

	public void LeaveState(LevelDesigner ld)
	{
		// Waypoint markers exist only while this state is active. Connection markers stay in the
		// scene, and ld.mRoadMarkersList tracks them so the next EnterState can remove them.
		DestroyWayPointMarkers();
		RegisterConnectionMarkers(ld);
	}

	//-------------------------------------------------------------------------------

	void DrawWPGUI(LevelDesigner ld)
	{
		GUILayout.BeginArea(new Rect(ld.DockingPoint.x + 20, ld.DockingPoint.y + 140, 125, 550));
		
        mWayPointScrollBarPos = GUILayout.BeginScrollView(mWayPointScrollBarPos, false, true, GUILayout.Width(110), GUILayout.Height(200));
        // The value SelectList returns replaces the selection on every draw.
        mSelectedWaypoint = SelectList.CreateSelectList(mWaypointItemList, mSelectedWaypoint, SelectList.RegStyle, SelectList.SelectedStyle);
        GUILayout.EndScrollView();
		GUILayout.EndArea();

		// --- edit thingys
		// variables related to selected waypint
		GUILayout.BeginArea(new Rect(ld.DockingPoint.x + 145, ld.DockingPoint.y + 155, 200, 550));
		if (mSelectedWaypoint != null)
		{
			WPAndRoadState.EditLocation myWaypoint = ((WPAndRoadState.WayPointItem)mSelectedWaypoint).mObject;
			// The text fields are read back every frame, so the selected waypoint's identifier and
			// cell follow whatever is typed. The cell is clamped to the grid before it is stored.
			myWaypoint.SetIdentifier  = GuiUtils.BuildTextLabelPair("Identifier", myWaypoint.Identifier);
			int x = GuiUtils.BuildTextLabelPair("X", myWaypoint.GridPosX);
			int y = GuiUtils.BuildTextLabelPair("Y", myWaypoint.GridPosY);
			
			if (x < 0)
				x = 0;
			if (x > Grid.GetMaxBoundX())
				x = Grid.GetMaxBoundX();

			if (y < 0)
				y = 0;
			if (y > Grid.GetMaxBoundY())
				y = Grid.GetMaxBoundY();
			
			myWaypoint.SetGridPosX = x;
			myWaypoint.SetGridPosY = y;
			// Position and marker are always recomputed from the clamped cell, which is how
			// arrow-key moves made in CheckInputs become visible. The marker keeps its current z.
			Vector2 tpos = Grid.Instance().GetScreenCenterPosition(myWaypoint.GridPosX, myWaypoint.GridPosY);
			myWaypoint.Position = tpos;
			((WPAndRoadState.WayPointItem)mSelectedWaypoint).mWayPointMarker.transform.position = new Vector3(tpos.x, -tpos.y,
				((WPAndRoadState.WayPointItem)mSelectedWaypoint).mWayPointMarker.transform.position.z);
		}

		NewWayPointButton(ld);
		if (mSelectedWaypoint != null)
		{
			// These three buttons appear only while a waypoint is selected.
			DeleteWayPointButton(ld);
			MoveUpWayPointButton(ld);
			MoveDownWayPointButton(ld);
		}

		GUILayout.EndArea();
		DrawWaypointsText(ld);
	}

	//-------------------------------------------------------------------------------

	void NewWayPointButton(LevelDesigner ld)
	{
		if (GUILayout.Button("New"))
		{
			// A new waypoint starts with identifier "New" at (512, 384). Because it becomes
			// selected, the next draw replaces that position with the centre of its grid cell.
			EditLocation newEditLocation = new EditLocation("New", new Vector2(512, 384) );
			ld.mWaypointsList.Add(newEditLocation);
			WayPointItem newItem = new WayPointItem(newEditLocation);
			mWaypointItemList.Add(newItem);
			AddWayPointMarker(newItem);
			mSelectedWaypoint = newItem;
			mWayPointScrollBarPos = new Vector2(0, int.MaxValue);				// set scrollbar to bottom
		}
	}

	void MoveUpWayPointButton(LevelDesigner ld)
	{
		if (mSelectedWaypoint != null)
		{
			if (GUILayout.Button("MoveUp"))
			{
				// project (it seems that generic list of rendering engine doesn't have a flat list version)
				RouteEngine.Location myLocation = ((WPAndRoadState.WayPointItem)mSelectedWaypoint).mObject;
				// Example: with the item at index 2, it is removed and then reinserted at 1, which
				// swaps it with the entry above. At index 0 it goes back in at 0, so nothing
				// changes. mWaypointItemList uses the same index, which only works while both
				// lists share one order.
				int iMyLocation = ld.mWaypointsList.IndexOf(myLocation);
				iMyLocation--;
				if (iMyLocation < 0)
					iMyLocation = 0;
			
				ld.mWaypointsList.Remove(myLocation);
				ld.mWaypointsList.Insert(iMyLocation, myLocation);
				mWaypointItemList.Remove(mSelectedWaypoint);
				mWaypointItemList.Insert(iMyLocation, mSelectedWaypoint);
			}
		}
	}
	
	void MoveDownWayPointButton(LevelDesigner ld)
	{
		if (mSelectedWaypoint != null)
		{
			if (GUILayout.Button("MoveDown"))
			{
				// project (it seems that generic list of rendering engine doesn't have a flat list version)
				RouteEngine.Location myLocation = ((WPAndRoadState.WayPointItem)mSelectedWaypoint).mObject;
				// The index is taken before removal. With three entries and the item at 1,
				// removing it leaves two and inserting at 2 puts it last, a swap with the entry
				// below. The last item gets Count - 1 and stays where it is.
				int iMyLocation = ld.mWaypointsList.IndexOf(myLocation);
				iMyLocation++;
				if (iMyLocation == ld.mWaypointsList.Count) // clamp to end
					iMyLocation --;
			
				ld.mWaypointsList.Remove(myLocation);
				ld.mWaypointsList.Insert(iMyLocation, myLocation);
				mWaypointItemList.Remove(mSelectedWaypoint);
				mWaypointItemList.Insert(iMyLocation, mSelectedWaypoint);
			}
		}
	}

	void DeleteWayPointButton(LevelDesigner ld)
	{
		if (mSelectedWaypoint != null)
		{
			if (GUILayout.Button("Delete"))
			{
				WayPointItem item = mSelectedWaypoint as WayPointItem;
				// Connections ending at this waypoint are deleted along with it, so no road keeps
				// pointing at a removed location.
				ld.mWaypointsList.Remove(item.mObject);
				mWaypointItemList.Remove(mSelectedWaypoint);
				DeleteConnectionsToWayPoint(ld, item);
				item.Destroy();
				mSelectedWaypoint = null;
			}
		}
	}

	void NewConnectionButton(LevelDesigner ld)
	{
		if (GUILayout.Button("New"))
		{
			// Both endpoints start null and the weight is 0. The line stays empty until both ends
			// are picked in DrawConnectionGUI.
			EditConnection newItem = new EditConnection(null, null, 0);
			ld.mConnectionsList.Add(newItem);
			ConnectionItem newItemWrapper = new ConnectionItem(newItem);
			mConnectionList.Add(newItemWrapper);
			AddConnection(newItemWrapper);
			mSelectedConnection = newItemWrapper;
			mConnectionScrollBarPos = new Vector2(0, int.MaxValue);				// set scrollbar to bottom
		}
	}
	
	void DeleteConnectionButton(LevelDesigner ld)
	{
		if (mSelectedConnection != null)
		{
			if (GUILayout.Button("Delete"))
			{
				ConnectionItem item = mSelectedConnection as ConnectionItem;
				// The connection leaves both lists, and its line marker is destroyed.
				ld.mConnectionsList.Remove(item.mObject);
				mConnectionList.Remove(mSelectedConnection);
				item.Destroy();
				mSelectedConnection = null;
			}
		}
	}

	void MoveUpConnectionButton(LevelDesigner ld)
	{
		if (mSelectedConnection != null)
		{
			if (GUILayout.Button("MoveUp"))
			{
				// project (it seems that generic list of rendering engine doesn't have a flat list version)
				RouteEngine.Connection myConn = ((WPAndRoadState.ConnectionItem)mSelectedConnection).mObject;
				// This is the same remove-and-reinsert as the waypoint MoveUp, applied to both
				// connection lists at the shifted index.
				int iMyConn = ld.mConnectionsList.IndexOf(myConn);
				iMyConn--;
				if (iMyConn < 0)
					iMyConn = 0;
			
				ld.mConnectionsList.Remove(myConn);
				ld.mConnectionsList.Insert(iMyConn, myConn);
				mConnectionList.Remove(mSelectedConnection);
				mConnectionList.Insert(iMyConn, mSelectedConnection);
			}
		}
	}
	
	void MoveDownConnectionButton(LevelDesigner ld)
	{
		if (mSelectedConnection != null)
		{
			if (GUILayout.Button("MoveDown"))
			{
				// project (it seems that generic list of rendering engine doesn't have a flat list version)
				RouteEngine.Connection myConn = ((WPAndRoadState.ConnectionItem)mSelectedConnection).mObject;
				// This is the same clamp-to-end logic as the waypoint MoveDown: the last
				// connection stays put.
				int iMyConn = ld.mConnectionsList.IndexOf(myConn);
				iMyConn++;
				if (iMyConn == ld.mConnectionsList.Count) // clamp to end
					iMyConn --;
			
				ld.mConnectionsList.Remove(myConn);
				ld.mConnectionsList.Insert(iMyConn, myConn);
				mConnectionList.Remove(mSelectedConnection);
				mConnectionList.Insert(iMyConn, mSelectedConnection);
			}
		}
	}

	void DeleteConnectionsToWayPoint(LevelDesigner ld, WayPointItem wayPoint)
	{
		// Matches are collected first and removed in a second loop, because changing
		// mConnectionList while a foreach walks it would make the enumerator throw.
		ArrayList affectedConnections = new ArrayList();

		foreach (object co in mConnectionList)
		{
			ConnectionItem ci = co as ConnectionItem;
			
			if (ci.mObject.A == wayPoint.mObject ||
				ci.mObject.B == wayPoint.mObject)
			{
				affectedConnections.Add(co);
			}
		}

		foreach (object co in affectedConnections)
		{
			ConnectionItem ci = co as ConnectionItem;
			ci.Destroy();
			mConnectionList.Remove(co);
			ld.mConnectionsList.Remove(ci.mObject);
		}
	}

	/// <summary>
	/// Draws a 25x25 button labelled with the identifier over each marker. The marker's world
	/// position is flipped back in y and converted to GUI coordinates using ld.Resolution.y.
	/// </summary>
	public void DrawWaypointsText(LevelDesigner ld)
	{
		foreach (WPAndRoadState.WayPointItem it in mWaypointItemList)
		{
			if (it.mWayPointMarker != null)
			{
				Vector2 buttonPos = GuiUtils.ConvertToToolPosition(
												new Vector2(it.mWayPointMarker.transform.position.x, -it.mWayPointMarker.transform.position.y ),
												ld.Resolution.y);
				GUI.Button(new Rect(buttonPos.x, buttonPos.y, 25, 25), 
						it.mObject.Identifier);
			}
		}
	}
	
	//-------------------------------------------------------------------------------

	void DrawConnectionGUI(LevelDesigner ld)
	{
		int BTN_WIDTH = 125;

        // The connection list sits 200 pixels below the top of the waypoint edit area.
        GUILayout.BeginArea(new Rect(ld.DockingPoint.x + 20, ld.DockingPoint.y + 155 + 200, BTN_WIDTH, 550));

        mConnectionScrollBarPos = GUILayout.BeginScrollView(mConnectionScrollBarPos, false, true, GUILayout.Width(90), GUILayout.Height(200));
        mSelectedConnection     = SelectList.CreateSelectList( mConnectionList, mSelectedConnection, SelectList.RegStyle, SelectList.SelectedStyle);
        GUILayout.EndScrollView();
        GUILayout.EndArea();

		if (mSelectedConnection != null)
		{
			WPAndRoadState.ConnectionItem myConn = ((WPAndRoadState.ConnectionItem)mSelectedConnection);
			object o = null;

			int selectListBtnWidth = 55;
			// from waypoint
			GUILayout.BeginArea(new Rect(ld.DockingPoint.x + BTN_WIDTH, 355, 200, 550));
			mWayPointScrollBarPosA = GUILayout.BeginScrollView(mWayPointScrollBarPosA, false, true, GUILayout.Width(selectListBtnWidth), GUILayout.Height(200));
			// A waypoint picked in the from-list becomes A unless it is the current B. These
			// pickers therefore never put one waypoint at both ends of a connection.
			o = SelectList.CreateSelectList( ld.mWaypointsList, myConn.mObject.A, SelectList.RegStyle, SelectList.SelectedStyle);
			if (o != null && o != myConn.mObject.B)
			{
				myConn.mObject.SetA = o as WPAndRoadState.EditLocation;
			}
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		
			// to waypoint
			GUILayout.BeginArea(new Rect(ld.DockingPoint.x + BTN_WIDTH + selectListBtnWidth, 355, 200, 550));
			mWayPointScrollBarPosB = GUILayout.BeginScrollView(mWayPointScrollBarPosB, false, true, GUILayout.Width(selectListBtnWidth), GUILayout.Height(200));
			// The same check in reverse: a pick becomes B only when it is not the current A.
			o = SelectList.CreateSelectList( ld.mWaypointsList, myConn.mObject.B, SelectList.RegStyle, SelectList.SelectedStyle);
			if (o != null && o != myConn.mObject.A)
			{
				myConn.mObject.SetB = o as WPAndRoadState.EditLocation;
			}
			GUILayout.EndScrollView();
			GUILayout.EndArea();

			// The line is refreshed right after a pick, and DrawGUI refreshes all lines again
			// after this method returns.
			myConn.UpdatePosition();
		}

		GUILayout.BeginArea(new Rect(ld.DockingPoint.x, ld.DockingPoint.y + 155 + 200 + 200, 200, 550));
		// The connection buttons are always drawn; Delete and the move buttons do nothing while no
		// connection is selected.
		NewConnectionButton(ld);
		DeleteConnectionButton(ld);
		MoveUpConnectionButton(ld);
		MoveDownConnectionButton(ld);
		GUILayout.EndArea();
	}


	/// <summary>
	/// The item lists are ArrayLists that run parallel to ld.mWaypointsList and
	/// ld.mConnectionsList. Selections are stored as object and cast back to WayPointItem or
	/// ConnectionItem where they are used.
	/// </summary>
	Vector2 mWayPointScrollBarPos   = new Vector2(0, 0);
	System.Collections.ArrayList    mWaypointItemList = new System.Collections.ArrayList();
	object mSelectedWaypoint;
	
	Vector2 mConnectionScrollBarPos = new Vector2(0, 0);
	System.Collections.ArrayList    mConnectionList = new System.Collections.ArrayList();
	object mSelectedConnection;

	/// <summary>
	/// These scroll positions belong to the two endpoint pickers and are shared by whichever
	/// connection is selected.
	/// </summary>
	Vector2 mWayPointScrollBarPosA = new Vector2(0, 0);
	Vector2 mWayPointScrollBarPosB = new Vector2(0, 0);

	#endregion
}
