using System;
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;

/// <summary>
/// Stores data for the SpriteManager.
/// </summary>
public class SpriteManagerInfo
{
    /// <summary>
    /// Scaling is a quick and dirty way to go from a nice clean art asset.
    /// </summary>
	public float Scale { get; set; }

	/// <summary>
	/// The name of the SpriteManager.
	/// </summary>
	public string name { get; private set; }

    /// <summary>
    /// Material to use when rendering this SpriteManager's sprites.
    /// </summary>
	public string materialName { get; private set; }

    /// <summary>
    /// RenderQueue to use.
    /// </summary>
	public int renderQueue { get; private set; }

    /// <summary>
    /// BlockSize for SpriteManager initialization.
    /// </summary>
	public int blockSize { get; private set; }

	/// <summary>
    /// NoBatching is now considered deprecated.
	/// </summary>
	public bool NoBatching { get; private set; }

    /// <summary>
    /// If this is manager is used with the Z component, used to make the depth buffer work properly.
    /// </summary>
    public bool UseDrawLayerAsZOrder { get; private set; }

    /// <summary>
    /// If set, the sprite displays differently during an Eclipse.
    /// </summary>
    public bool AffectedByEclipse { get; private set; }

	/// <summary>
	/// The filtering for the regular windowed version of the game for this manager.
	/// </summary>
	public FilterMode WindowedFiltering { get; private set; }

	/// <summary>
	/// The filtering for the scaled up fullscreen version of the game for this manager.
	/// </summary>
	public FilterMode FullScreenFiltering { get; private set; }
	
    /// <summary>
    /// Track our corresponding real manager so that OnEnter and OnExit still work when inactive.
    /// </summary>
	public SpriteManager manager { get; set; }
    
    /// <summary>
    /// Keep track of the sprites under this manager.
    /// </summary>
	public IEnumerable<SpriteInfo> SpriteInfos { get { return spriteInfos.Values; } }

	private IDictionary<string, SpriteInfo> spriteInfos = new Dictionary<string, SpriteInfo>();

	/// <summary>
	/// Creates the manager info from its settings.
	/// </summary>
    public SpriteManagerInfo(IDictionary<string, string> settings)
    {
        manager = null;
		Scale = 1;
		name = settings["NAME"];
		materialName = settings["MATERIAL"];
		// These values must be invariant-culture integers. Any non-zero flag counts as true, and a
		// missing key throws.
		renderQueue = int.Parse(settings["RENDER_QUEUE"], CultureInfo.InvariantCulture);
		// This value is fixed rather than read from the settings.
		blockSize = 5;
        NoBatching = int.Parse(settings["NO_BATCHING"], CultureInfo.InvariantCulture) != 0;
        UseDrawLayerAsZOrder = int.Parse(settings["USE_DRAWLAYER_AS_ZORDER"], CultureInfo.InvariantCulture) != 0;
        AffectedByEclipse = int.Parse(settings["AFFECTED_BY_ECLIPSE"], CultureInfo.InvariantCulture) != 0;
		// Only the exact value "BILINEAR" selects bilinear filtering. Anything else, including a
		// different letter case, falls back to point filtering.
		if (settings["WINDOWED_FILTERING"] == "BILINEAR")
		{
			WindowedFiltering = FilterMode.Bilinear;
		}
		else
		{
			WindowedFiltering = FilterMode.Point;
		}
		if (settings["FULLSCREEN_FILTERING"] == "BILINEAR")
		{
			FullScreenFiltering = FilterMode.Bilinear;
		}
		else
		{
			FullScreenFiltering = FilterMode.Point;
		}
		// Needed only by atlas.
		if (settings.ContainsKey("PRELOAD_IN_GAME"))
		{
			// The value must parse as an integer, and any non-zero value turns preloading on.
			bool preloadInGame = int.Parse(settings["PRELOAD_IN_GAME"], CultureInfo.InvariantCulture) != 0;
			if (preloadInGame)
			{
                SpriteSet.AddPreloadInGame(this);
            }
        }
    }

    /// <summary>
    /// Only for tests!
    /// </summary>
    private SpriteManagerInfo()
    {
    }
    
    /// <summary>
    /// Used to quickly add a sprite to the manager.
    /// </summary>
    /// <param name="spriteInfo"></param>
	public void Add(SpriteInfo spriteInfo)
	{
		// A sprite with the same name replaces the earlier one.
		spriteInfos[spriteInfo.name] = spriteInfo;
	}
    
    /// <summary>
    /// Comparer class for manager (stored as a separate class due to HideFlags.DoNotSave)
    /// </summary>
	public class Comparer : IEqualityComparer<SpriteManagerInfo>
	{
		public Comparer()
		{
		}

		public bool Equals(SpriteManagerInfo smi1, SpriteManagerInfo smi2)
		{
			// Equality compares only the name and throws if either argument is null.
			return smi1.name == smi2.name;
		}

		public int GetHashCode(SpriteManagerInfo smi)
		{
			return smi.name.GetHashCode();
		}
	}

    /// <summary>
    /// This is how you create/fetch the actual manager for the sprites to use.
    /// </summary>
    public SpriteManager ManagerInstance
    {
        get
        {
            // The manager is created only once. Later calls return the cached instance, even if
            // the settings have changed since.
            if (manager != null)
            {
                return manager;
            }

			GameObject go = new GameObject();

			go.name = this.name;
			manager = go.AddComponent<SpriteManager>();
			// This keeps the manager alive across scene loads, so the cached reference stays
			// valid.
			go.AddComponent<DontDestroyOnLoadBehavior>();

			// Link up so that it doesn't need to be serialized.
			manager.Infos = this;
            
			Material material = CreateMaterial();
			// A render queue of -1 means the material's own queue is kept.
			if (renderQueue != -1)
			{
				manager.SetRenderQueue(renderQueue);
			}
			manager.Init(material, blockSize, true, NoBatching);
			// This needs to run after Init, with manager already set, or the call does nothing.
			UpdateFilterMode();
			if (AffectedByEclipse)
			{
				// Register the material so it can get diff'ed during Eclipse.
                EclipseHandler.Instance().RegisterMaterial(material);
			}

			// Each frame is rescaled to Scale here, so Scale must be set before the first access.
			foreach (SpriteInfo spriteInfo in spriteInfos.Values)
			{
				spriteInfo.AdjustForManager(manager);
			}
			return manager;
		}
    }

	/// <summary>
	/// When filter setting are changed during gameplay can be called to update manager.
	/// </summary>
	public void UpdateFilterMode()
	{
		if (manager == null)
		{
			return;
		}
		// Apply filtering settings to the appropriate setting.
		manager.UpdateFilterMode();
	}
    
    /// <summary>
    /// Creates a copy of our original material for use.
    /// </summary>
    /// <returns></returns>
    public Material CreateMaterial()
    {
        // A separate copy is made for each manager, so changes such as the render queue or Eclipse
        // registration do not alter the shared asset.
        return UnityEngine.Object.Instantiate(AssetLoader.Load<Material>(materialName)) as Material;
    }

    /// <summary>
    /// Only for tests!
    /// </summary>
    public static SpriteManagerInfo __CreateDummy(string name)
    {
        return new SpriteManagerInfo() { name = name };
    }
}
