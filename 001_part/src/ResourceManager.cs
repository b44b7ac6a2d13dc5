using System.Collections.Generic;

/// <summary>
/// The player's stock: food (the "gold" of payloads), stones and eggs by type. Changes are signed
/// deltas; EggType.None is not counted.
/// </summary>
public class ResourceManager
{
	private static ResourceManager mInstance = null;

	int mFood = 0;
	int mStones = 0;
	Dictionary<EggType, int> mEggCounts = new Dictionary<EggType, int>();

	public static ResourceManager Instance()
	{
		if (mInstance == null)
		{
			mInstance = new ResourceManager();
		}
		return mInstance;
	}

	public int Food
	{
		get { return mFood; }
	}

	public int Stones
	{
		get { return mStones; }
	}

	public int GetEggTypeCount(EggType type)
	{
		int count;
		mEggCounts.TryGetValue(type, out count);
		return count;
	}

	public void ChangeFoodRessource(int delta)
	{
		mFood += delta;
	}

	public void ChangeStoneRessource(int delta)
	{
		mStones += delta;
	}

	public void ChangeEggTypeCount(EggType type, int delta)
	{
		if (type == EggType.None)
		{
			return;
		}
		mEggCounts[type] = GetEggTypeCount(type) + delta;
	}
}
