using System.Collections.Generic;

/// <summary>
/// Keeps the draw order of depth-sorted sprites (SpriteInfo.UseZManager) following their z: each
/// frame their managers draw, within each draw layer, the farthest sprites first.
/// </summary>
public static class ZManager
{
	private static List<Sprite> mSprites = new List<Sprite>();

	internal static void Add(Sprite sprite)
	{
		mSprites.Add(sprite);
	}

	internal static void Remove(Sprite sprite)
	{
		mSprites.Remove(sprite);
	}

	public static void Update()
	{
		List<SpriteManager> managers = new List<SpriteManager>();
		foreach (Sprite sprite in mSprites)
		{
			if (sprite.client != null && !managers.Contains(sprite.Manager))
			{
				managers.Add(sprite.Manager);
			}
		}
		foreach (SpriteManager manager in managers)
		{
			manager.SortDrawingOrder(true);
		}
	}

	/// <summary>
	/// Forgets the sprites that went with the old level.
	/// </summary>
	public static void OnLevelWasLoaded(int level)
	{
		mSprites.RemoveAll(sprite => sprite.client == null);
	}
}
