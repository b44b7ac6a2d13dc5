/*
 * Keeps one lazily created shared instance that records, when a level is loaded, whether it is the
 * highest playable level, and saves the highest playable cinematic so the world map can later tell
 * whether the last one was just unlocked.
 */
using UnityEngine;

public class WorldMapPageHandler {

	// the handler must be a singleton
	bool 				mNewLevelUnlocked;	
	int						mHighestCinematicUnlockBefore;
	private WorldMapPageHandler() {
		Init();
	}
	static WorldMapPageHandler mPageHandler = null;

	void Start () {
		Init();
	}

	public static WorldMapPageHandler Instance() {
		if(mPageHandler == null) {
			mPageHandler = new WorldMapPageHandler();
		}
		return mPageHandler;
	}
	
	// Use this for initialization
	public void Init () {
		mNewLevelUnlocked = false;
		mHighestCinematicUnlockBefore = 0;
	}
	
	public void UpdateUnlockValue () {
	
		// make sure it is not a retry
		if(LoadLevelHelper.ParamObject.mLevelRetry) {
			// A retry returns here, so the flag set by the earlier load stays as it was.
			return;
		}
		if(LoadLevelHelper.ParamObject.mLevelToLoad == ProgressManager.HighestLevelPlayable) {
			mNewLevelUnlocked = true;
		} else {
			mNewLevelUnlocked = false;
		}
	}
	
	public void UpdateCinematicUnlockValue () {
		mHighestCinematicUnlockBefore = ProgressManager.CurrentProgress.HighestCinematicPlayable;
	}

	public bool IsNewLevelJustUnlocked() {
		return mNewLevelUnlocked;
	}
	
	public bool IsLastCinematicJustUnlocked() {
		// True when the highest playable cinematic is now 10 and differs from the value saved by
		// UpdateCinematicUnlockValue, which stays 0 until that method runs.
		if(ProgressManager.CurrentProgress.HighestCinematicPlayable == 10 && mHighestCinematicUnlockBefore!=ProgressManager.CurrentProgress.HighestCinematicPlayable)
		{
			return true;
		}
		return false;
	}
}
