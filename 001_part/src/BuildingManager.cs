using System.Collections.Generic;

/// <summary>
/// The live buildings of the level, by unique id, and their selection.
/// </summary>
public class BuildingManager
{
    private static BuildingManager mInstance = null;

    private Dictionary<int, Building> mBuildings = new Dictionary<int, Building>();
    private int mNextID = 0;

    public static BuildingManager Instance()
    {
        if (mInstance == null)
            mInstance = new BuildingManager();
        return mInstance;
    }

    /// <summary>
    /// Ids count from 0 in each level, so a level built in the same order gives the same ids.
    /// </summary>
    public int Register(Building building)
    {
        int id = mNextID++;
        mBuildings[id] = building;
        return id;
    }

    public Building GetBuildingByID(int id)
    {
        Building building;
        mBuildings.TryGetValue(id, out building);
        return building;
    }

    public void UnSelectAllBuildings()
    {
        foreach (Building building in mBuildings.Values)
        {
            if (building != null)
                building.mSelected = false;
        }
    }

    /// <summary>
    /// Drops the buildings destroyed since the last frame.
    /// </summary>
    public void Update()
    {
        List<int> dead = new List<int>();
        foreach (KeyValuePair<int, Building> pair in mBuildings)
        {
            if (pair.Value == null)
                dead.Add(pair.Key);
        }
        foreach (int id in dead)
            mBuildings.Remove(id);
    }

    public static void OnLevelWasLoaded(int level)
    {
        mInstance = new BuildingManager();
    }
}
