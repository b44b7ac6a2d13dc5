using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The sprite definitions (Resources/SpriteDefinitions, JSON): managers with their settings and
/// sprites, sprites with their animations, animations with their frames. Read once, on first use,
/// into SpriteManagerInfo/SpriteInfo/AnimationInfo/Spriteoid; makes sprites by name.
/// </summary>
public static class SpriteSet
{
	/// <summary>
	/// Draw layers, lowest drawn first. Z_LAYER holds the same numbers as ints.
	/// </summary>
	public enum DrawLayer
	{
		BACKGROUND,
		FOREGROUND,
		BUTTON,
		CURSOR
	}

	private const string DefinitionsPath = "SpriteDefinitions";

	private static Dictionary<string, SpriteInfo> mSpriteInfos = null;
	private static List<SpriteManagerInfo> mPreloadInGame = new List<SpriteManagerInfo>();
	private static List<Sprite> mSprites = new List<Sprite>();

	/// <summary>
	/// A sprite showing the first frame of the sprite's default animation.
	/// </summary>
	public static Sprite InstanciateSprite(string name)
	{
		return Instanciate(name);
	}

	/// <summary>
	/// A sprite playing its default animation in a loop.
	/// </summary>
	public static Sprite InstanciateAnimatedSprite(string name)
	{
		Sprite sprite = Instanciate(name);
		if (sprite != null)
		{
			sprite.PlayAnim(mSpriteInfos[name].DefaultAnim.Name, true);
		}
		return sprite;
	}

	/// <summary>
	/// Called by the SpriteManagerInfo of a PRELOAD_IN_GAME manager as it is read.
	/// </summary>
	public static void AddPreloadInGame(SpriteManagerInfo info)
	{
		mPreloadInGame.Add(info);
	}

	/// <summary>
	/// Frees the sprites whose client went with the old level, then makes the PRELOAD_IN_GAME
	/// managers so their atlases are ready.
	/// </summary>
	public static void OnLevelWasLoaded(int level)
	{
		Load();
		foreach (Sprite sprite in mSprites.ToArray())
		{
			if (sprite.client == null)
			{
				sprite.FreeSprite();
			}
		}
		foreach (SpriteManagerInfo info in mPreloadInGame)
		{
			SpriteManager manager = info.ManagerInstance;
		}
	}

	/// <summary>
	/// Called by Sprite.FreeSprite.
	/// </summary>
	internal static void Remove(Sprite sprite)
	{
		mSprites.Remove(sprite);
	}

	private static Sprite Instanciate(string name)
	{
		Load();
		SpriteInfo info;
		if (!mSpriteInfos.TryGetValue(name, out info))
		{
			Debug.LogError("Sprite " + name + " is not defined");
			return null;
		}
		Sprite sprite = new Sprite(info);
		mSprites.Add(sprite);
		if (info.UseZManager)
		{
			ZManager.Add(sprite);
		}
		return sprite;
	}

	private static void Load()
	{
		if (mSpriteInfos != null)
		{
			return;
		}
		mSpriteInfos = new Dictionary<string, SpriteInfo>();
		TextAsset asset = AssetLoader.Load<TextAsset>(DefinitionsPath);
		Dictionary<string, object> root = (Dictionary<string, object>)MiniJSON.Json.Deserialize(asset.text);
		foreach (Dictionary<string, object> managerNode in (List<object>)root["MANAGERS"])
		{
			SpriteManagerInfo managerInfo = new SpriteManagerInfo(Settings(managerNode));
			if (managerNode.ContainsKey("SCALE"))
			{
				managerInfo.Scale = Convert.ToSingle(managerNode["SCALE"], CultureInfo.InvariantCulture);
			}
			foreach (Dictionary<string, object> spriteNode in (List<object>)managerNode["SPRITES"])
			{
				List<AnimationInfo> animInfos = new List<AnimationInfo>();
				foreach (Dictionary<string, object> animNode in (List<object>)spriteNode["ANIMATIONS"])
				{
					List<Spriteoid> frames = new List<Spriteoid>();
					foreach (Dictionary<string, object> frameNode in (List<object>)animNode["FRAMES"])
					{
						frames.Add(new Spriteoid(Values(frameNode)));
					}
					animInfos.Add(new AnimationInfo(Settings(animNode), frames));
				}
				SpriteInfo spriteInfo = new SpriteInfo(Settings(spriteNode), animInfos, managerInfo);
				spriteInfo.UseZManager = spriteNode.ContainsKey("USE_Z_MANAGER") && Convert.ToInt32(spriteNode["USE_Z_MANAGER"]) != 0;
				managerInfo.Add(spriteInfo);
				mSpriteInfos[spriteInfo.name] = spriteInfo;
			}
		}
	}

	/// <summary>
	/// The plain values of a node as invariant strings (lists left out).
	/// </summary>
	private static IDictionary<string, string> Settings(Dictionary<string, object> node)
	{
		Dictionary<string, string> settings = new Dictionary<string, string>();
		foreach (KeyValuePair<string, object> pair in node)
		{
			if (!(pair.Value is List<object>))
			{
				settings[pair.Key] = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
			}
		}
		return settings;
	}

	/// <summary>
	/// A frame's values: whole numbers as IntNode, others as FloatNode, true/false as BoolNode.
	/// </summary>
	private static IDictionary<string, ValueNode> Values(Dictionary<string, object> node)
	{
		Dictionary<string, ValueNode> values = new Dictionary<string, ValueNode>();
		foreach (KeyValuePair<string, object> pair in node)
		{
			if (pair.Value is bool)
			{
				values[pair.Key] = new BoolNode((bool)pair.Value);
			}
			else if (pair.Value is double)
			{
				values[pair.Key] = new FloatNode((float)(double)pair.Value);
			}
			else
			{
				values[pair.Key] = new IntNode(Convert.ToInt32(pair.Value));
			}
		}
		return values;
	}
}
