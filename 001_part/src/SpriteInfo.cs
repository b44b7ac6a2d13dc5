using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds defined animations for the sprite.
/// </summary>
public class SpriteInfo
{
    /// <summary>
    /// Name constant for the default case.
    /// </summary>
    private const string DefaultName = "_default";

    /// <summary>
    /// Used to create a SpriteInfo from its corresponding node and manager.
    /// </summary>
    public SpriteInfo(IDictionary<string, string> settings, IEnumerable<AnimationInfo> animInfos, SpriteManagerInfo mgrInf)
    {
        bool setDefault = false;
        Animations = new Dictionary<string, AnimationInfo>();
        foreach (AnimationInfo animInfo in animInfos)
        {
            // Always set the first animation as default (at least until a _default comes up).
            if (!setDefault || animInfo.Name == DefaultName)
            {
                DefaultAnim = animInfo;
                setDefault = true;
            }
            // A duplicate animation name overwrites the earlier entry, but DefaultAnim may still
            // point to the replaced object.
            Animations[animInfo.Name] = animInfo;
        }
        ManagerInfo = mgrInf;
        name = settings["NAME"];
        UseZManager = false;
		Alternate = new List<SpriteInfo>();
    }

    /// <summary>
    /// The name of the Sprite.
    /// </summary>
	public string name { get; private set; }

	/// <summary>
	/// Makes the sprite use the z axis instead of the x axis.
	/// </summary>
	public bool UseZManager { get; set; }

    /// <summary>
    /// The default animation to play as defined by the _default node.
    /// </summary>
   	public AnimationInfo DefaultAnim { get; private set; }

    /// <summary>
    /// The sprite animation.
    /// </summary>
    public IDictionary<string, AnimationInfo> Animations { get; private set; }

    /// <summary>
    /// The SpriteManagerInfo that owns this sprite.
    /// </summary>
    public SpriteManagerInfo ManagerInfo { get; private set; }

    /// <summary>
    /// This is for the deprecated HAS_ALTERNATE sprite that already uses an alternate...
    /// </summary>
    public IList<SpriteInfo> Alternate { get; private set; }
    
	/// <summary>
	/// Called in ManagerInstance getter to adjust the sprites for the scaling factor.
	/// </summary>
	/// <param name="manager"></param>
	public void AdjustForManager(SpriteManager manager)
	{
		// This must run only after the manager's Scale is final, because each frame reads it
		// through manager.Infos.
		foreach (AnimationInfo animInfo in Animations.Values)
		{
			animInfo.AdjustForManager(manager, name);
		}
	}
    
    /// <summary>
    /// This is where the deprecated SP_HAS_ALTERNATE comes in to place.
    /// </summary>
    public void AddAlternate(SpriteInfo si)
	{
		foreach (string key in si.Animations.Keys)
		{
		  // If the alternate has a "_default" animation, it takes over this sprite's default.
		  if (key == DefaultName)
		  {
			DefaultAnim = si.Animations[key];
 		  }
		}
		Alternate.Add(si);
    }

    /// <summary>
    /// Sets which animation should be used by default.
    /// </summary>
	public void SetDefaultAnim(string animName)
	{
		if (Animations.ContainsKey(animName))
		{
			DefaultAnim = Animations[animName];
			return;
		}

		// Are we an alternate sprite? 
		foreach(SpriteInfo si in Alternate)
		{
			if (si.Animations.ContainsKey(animName))
			{
				DefaultAnim = si.Animations[animName];
				return;
			}
		}

		Debug.LogWarning("Default anim " + animName + " not found in " + name);
	}

    /// <summary>
    /// Sets the SpriteManagerInfo instance that owns this sprite.
    /// </summary>
    public void __SetManagerInfo(SpriteManagerInfo info)
    {
        ManagerInfo = info;
    }
}

/// <summary>
/// Represents a particular animation for a SpriteInfo.
/// </summary>
public class AnimationInfo
{
    public AnimationInfo(IDictionary<string, string> settings, IList<Spriteoid> spriteoids)
    {
        Spriteoids = spriteoids;
        Name = settings["NAME"];
    }

    /// <summary>
    /// The name of this animation.
    /// </summary>
	public string Name { get; private set; }

	/// <summary>
	/// List of spriteoids that comprise this animation.
	/// </summary>
    public IList<Spriteoid> Spriteoids { get; private set; }

    /// <summary>
    /// Called within SpriteInfo.AdjustForManager that in turn is called in the SpriteManagerInfo.ManagerInstance getter.
    /// </summary>
    public void AdjustForManager(SpriteManager manager, string spriteName)
    {
        foreach (Spriteoid spriteoid in Spriteoids)
        {
            // The path "sprite/animation" is passed down to each frame as its name.
            spriteoid.AdjustForManager(manager, spriteName + "/" + Name);
        }
    }
}

/// <summary>
/// A single frame of an animation, holding the useful sprite information.
/// </summary>
public class Spriteoid
{
	/// <summary>
	/// Size of the sprite in pixels.
	/// </summary>
	public Vector2 spriteSize;

	/// <summary>
	/// Pixel position of the sprite in the texture.
	/// </summary>
	public Vector2 pixelUV;

	/// <summary>
	/// The logical size of the sprite.
	/// </summary>
	public Vector2 logicalSize;

	/// <summary>
	/// UV corner of the sprite.
	/// </summary>
	public Vector2 corner;

	/// <summary>
	/// Offset of the sprite.
	/// </summary>
	public Vector2 offset;

	/// <summary>
	/// UV size of the sprite.
	/// </summary>
	public Vector2 size;

	/// <summary>
	/// Offset relative to the reference point.
	/// </summary>
	public Vector2 referenceOffset;

	private Spriteoid()
	{
		// Provides easy way to clone.
	}

	/// <summary>
	/// Constructor that uses the settings values obtained from the node.
	/// </summary>
	public Spriteoid(IDictionary<string,ValueNode> settings)
	{
		// Each required key must exist and hold the node type named in the cast. A missing key
		// throws, and a node of another type becomes null, which then throws.
		index = (settings["INDEX"] as IntNode).intValue;
		int x = (settings["X"] as IntNode).intValue;
		int y = (settings["Y"] as IntNode).intValue;
		int width = (settings["W"] as IntNode).intValue;
		int height = (settings["H"] as IntNode).intValue;
		int offsetx = (settings["OFFSETX"] as IntNode).intValue;
		int offsety = (settings["OFFSETY"] as IntNode).intValue;
		float scaleX = 1;
		float scaleY = 1;

		if (settings.ContainsKey("SCALEX"))
		{
		  scaleX = (settings["SCALEX"] as FloatNode).floatValue;
		}
		if (settings.ContainsKey("SCALEY"))
		{
		  scaleY = (settings["SCALEY"] as FloatNode).floatValue;
		}

		pixelUV = new Vector2(x, y);
		offset = UnscaledOffset = new Vector2(offsetx, offsety);
		spriteSize = new Vector2(width, height);
		logicalSize = spriteSize;

		if (settings.ContainsKey("FLIP"))
		{
			flip = (settings["FLIP"] as BoolNode).boolValue;
		}

		duration = (settings["DURATION"] as IntNode).intValue;

		//
		// LOGICAL logic.
		//
		
		// Used when the actual (X, Y W, H) does not correspond to the "scaled" size.
		if (settings.ContainsKey("LOGICALW"))
		{
			// The logical size is scaled here by SCALEX and SCALEY and truncated to whole pixels.
			// For example, 15 * 1.5 becomes 22.
			int newWidth = (int)((settings["LOGICALW"] as IntNode).intValue * scaleX);
			// LOGICALH is required whenever LOGICALW is present, or the lookup throws.
			int newHeight = (int)((settings["LOGICALH"] as IntNode).intValue * scaleY);
			logicalSize = new Vector2(newWidth, newHeight);
		}
		
		// Protect against missing logical info and prevent NaNs.
		if (logicalSize.sqrMagnitude == 0)
		{
		  logicalSize = Vector2.one;
		}
		
		OriginalLogicalSize = UnscaledOriginalLogicalSize = logicalSize;

		//
		// Pause settings.
		//
		
		if (settings.ContainsKey("PAUSE"))
		{
			pause = (settings["PAUSE"] as IntNode).intValue;
			// MINPAUSEDELAY and MAXPAUSEDELAY are required whenever PAUSE is present.
			MinPauseDelay = (settings["MINPAUSEDELAY"] as IntNode).intValue;
			MaxPauseDelay = (settings["MAXPAUSEDELAY"] as IntNode).intValue;
		}

		// Divides by logicalSize, which was forced away from zero just above. That is why this
		// step has to come after the zero-size check.
		logicalToSize = new Vector2(scaleX * spriteSize.x / logicalSize.x,
									scaleY * spriteSize.y / logicalSize.y);

		if (settings.ContainsKey("REFERENCEPOINTX"))
		{
			int referenceX = (settings["REFERENCEPOINTX"] as IntNode).intValue;
			// REFERENCEPOINTY is required whenever REFERENCEPOINTX is present.
			int referenceY = (settings["REFERENCEPOINTY"] as IntNode).intValue;
			ReferencePoint = new Vector2(referenceX, referenceY);
		}
		else
		{
			ReferencePoint = UnscaledOriginalLogicalSize;
		}
    }

	/// <summary>
	/// Index of the frame.
	/// </summary>
	public int index { get; private set; }
	
	/// <summary>
	/// A ratio of size to logical size.
	/// </summary>
    public Vector2 logicalToSize { get; private set; }
    
    /// <summary>
    /// How long to show this graphic.
    /// </summary>
	public int duration { get; private set; }

    /// <summary>
    /// Should this graphic be flipped.
    /// </summary>
	public bool flip { get; private set; }

    /// <summary>
    /// Pause of the frame.
    /// </summary>
	public int pause { get; private set; }

    /// <summary>
    /// Minimum pause delay.
    /// </summary>
	public int MinPauseDelay { get; private set; }
	
	/// <summary>
    /// Maximum pause delay.
    /// </summary>
	public int MaxPauseDelay { get; private set; }

	/// <summary>
	/// The size for the actual sprite (before being adjusted by the parent manager's scaling factor).
	/// </summary>
    public Vector2 OriginalSize { get; private set; }

    /// <summary>
    /// The logical size for the actual sprite (before being adjusted by the parent manager's scaling factor).
    /// </summary>
    public Vector2 OriginalLogicalSize { get; private set; }

    /// <summary>
    /// Used as part of the calculations.
    /// </summary>
    private Vector2 UnscaledOriginalLogicalSize { get; set; }

    /// <summary>
    /// Used as part of the calculations.
    /// </summary>
    private Vector2 UnscaledOffset { get; set; }

    /// <summary>
    /// Some point of reference.
    /// </summary>
    private Vector2 ReferencePoint { get; set; }

    /// <summary>
    /// Clones an existing instance.
    /// </summary>
    public Spriteoid Clone()
    {
        // UnscaledOffset, UnscaledOriginalLogicalSize and ReferencePoint are copied too, so
        // AdjustForManager works on a clone as on the original.
        return new Spriteoid()
        {
            index = this.index,
            spriteSize = this.spriteSize,
            pixelUV = this.pixelUV,
            logicalSize = this.logicalSize,
            logicalToSize = this.logicalToSize,
            corner = this.corner,
            offset = this.offset,
            size = this.size,
            duration = this.duration,
            flip = this.flip,
            pause = this.pause,
            MinPauseDelay = this.MinPauseDelay,
            MaxPauseDelay = this.MaxPauseDelay,
            OriginalSize = this.OriginalSize,
            OriginalLogicalSize = this.OriginalLogicalSize,
            referenceOffset = this.referenceOffset,
            UnscaledOriginalLogicalSize = this.UnscaledOriginalLogicalSize,
            UnscaledOffset = this.UnscaledOffset,
            ReferencePoint = this.ReferencePoint,
        };
    }

	/// <summary>
	/// This should only ever be called by SpriteInfo.
	/// </summary>
	public void AdjustForManager(SpriteManager manager, string name)
	{
		// Scale the logical size and make a ratio out of it.
		Vector2 scaledLogicalSize = UnscaledOriginalLogicalSize * manager.Infos.Scale;
		// Each component of this ratio comes out equal to Scale, because the logical size is
		// already at least one after construction and never divides by zero.
		Vector2 ratio = new Vector2(scaledLogicalSize.x / UnscaledOriginalLogicalSize.x,
									scaledLogicalSize.y / UnscaledOriginalLogicalSize.y);
		OriginalLogicalSize = scaledLogicalSize;
		// This multiplies back, giving the scaled logical size.
		logicalSize.x = UnscaledOriginalLogicalSize.x * ratio.x;
		logicalSize.y = UnscaledOriginalLogicalSize.y * ratio.y;
		
		// Offset is relative to lower-left of logical size.
		offset.x = UnscaledOffset.x * manager.Infos.Scale;
		// Flips the vertical offset so it is measured from the bottom of the scaled logical size.
		// With a Scale of 2, a logical height of 40 and an OFFSETY of 10, this gives 80 - (40 -
		// 10) * 2 = 20.
		offset.y = scaledLogicalSize.y - (UnscaledOriginalLogicalSize.y - UnscaledOffset.y) * manager.Infos.Scale;

		corner = manager.PixelCoordToUVCoord(pixelUV);

		size = OriginalSize = manager.PixelSpaceToUVSpace(spriteSize);
		// The ReferencePoint is scaled like the logical size. Without REFERENCEPOINTX it equals
		// the logical size, so this offset is zero.
		referenceOffset = (scaledLogicalSize - ReferencePoint * manager.Infos.Scale) * 0.5f;
	}
}
