/// <summary>
/// The player's progress (loaded on first access) and the chapter of the level being played.
/// </summary>
public static class ProgressManager
{
	/// <summary>
	/// Levels 1 to 10 make chapter 1, 11 to 20 chapter 2, and so on.
	/// </summary>
	public static readonly int LevelsPerChapter = 10;

	private static PlayerProgress mCurrentProgress = null;
	public static PlayerProgress CurrentProgress
	{
		get
		{
			if (mCurrentProgress == null)
			{
				mCurrentProgress = new PlayerProgress();
				mCurrentProgress.Load();
			}
			return mCurrentProgress;
		}
	}

	public static int HighestLevelPlayable
	{
		get { return CurrentProgress.HighestLevelPlayable; }
	}

	/// <summary>
	/// From 1, for the level in LoadLevelHelper.ParamObject.
	/// </summary>
	public static int GetCurrentChapter()
	{
		return (LoadLevelHelper.ParamObject.mLevelToLoad - 1) / LevelsPerChapter + 1;
	}
}
