/*
 * Edits a level's starting numbers (resources, time limit, timer sound threshold, egg counts)
 * through text fields. EnterState copies each LevelDesigner value into mResTable as a string under
 * a fixed key. DrawGUI shows one labelled field per key, and Update parses every string back into
 * the designer each frame. Values therefore make a round trip from designer to text and back, and
 * they only change when a field is edited.
 */
using UnityEngine;
using System.Collections;


public class StartingResourcesState : LevelDesigner.ILevelDesignerState
{
	public StartingResourcesState()
	{
	}
	
	/// <summary>
	/// Key names are shared by EnterState, DrawGUI and Update. A key spelled differently in one
	/// place gives a field whose text never reaches the designer, because a missing entry reads as
	/// null and parses to 0.
	/// </summary>
	Hashtable mResTable = new Hashtable();

	//-------------------------------------------------------------------------------

	public void Update(LevelDesigner ld)
	{
		// Runs every frame, so each keystroke is written straight back; an empty field, or one too
		// long for an int, gives 0.
		int.TryParse(mResTable["Gold"] as string, out ld.mGold);
		int.TryParse(mResTable["Stones"] as string, out ld.mStones);
		int.TryParse(mResTable["Joy"] as string, out ld.mJoy);
		int.TryParse(mResTable["Builders"] as string, out ld.mBuilders);
		int.TryParse(mResTable["Priests"] as string, out ld.mPriests);
        int.TryParse(mResTable["LevelTimeInSecond"] as string, out ld.mTime);
        int.TryParse(mResTable["TimerSoundThreshold"] as string, out ld.mTimerSoundThreshold);
        int.TryParse(mResTable["FoodEgg"] as string, out ld.mFoodEgg);
		int.TryParse(mResTable["RockEgg"] as string, out ld.mRockEgg);
		int.TryParse(mResTable["FastUnknownEgg"] as string, out ld.mFastUnkownEgg);
		int.TryParse(mResTable["SlowUnknownEgg"] as string, out ld.mSlowUnknownEgg);
	}

	//-------------------------------------------------------------------------------

	public void DrawGUI(LevelDesigner ld)
	{
        // Start here is fixed.
		GUILayout.BeginArea(new Rect(ld.DockingPoint.x + 20, ld.DockingPoint.y + 105, 250, 550));
        
        // The order of these calls sets the top-to-bottom order of the fields inside the 250x550
        // area.
        BuildResourceGUI("Gold");
		BuildResourceGUI("Stones");
		BuildResourceGUI("Joy");
		BuildResourceGUI("Builders");
		BuildResourceGUI("Priests");
        BuildResourceGUI("LevelTimeInSecond");
        BuildResourceGUI("TimerSoundThreshold");
        BuildResourceGUI("FoodEgg");
        BuildResourceGUI("RockEgg");
        BuildResourceGUI("FastUnknownEgg");
		BuildResourceGUI("SlowUnknownEgg");
		
		GUILayout.EndArea();
	}
	
	//-------------------------------------------------------------------------------

	void BuildResourceGUI(string key)
	{
		GUILayout.BeginHorizontal();
			GUILayout.Label(key + ": ");
			// Filtering both before and after the TextField keeps the stored text limited to what
			// ClearNonIntegerInString lets through. That covers the text shown this frame and the
			// text Update parses.
			mResTable[key] = StringUtils.ClearNonIntegerInString(mResTable[key] as string);
			mResTable[key] = GUILayout.TextField(mResTable[key] as string);
			mResTable[key] = StringUtils.ClearNonIntegerInString(mResTable[key] as string);
		GUILayout.EndHorizontal();
	}

	//-------------------------------------------------------------------------------

	public void EnterState(LevelDesigner ld)
	{
		// Each value is stored as its decimal string, so an unedited field parses back to the same
		// number.
		mResTable["Gold"]     = ld.mGold.ToString();
		mResTable["Stones"]   = ld.mStones.ToString();
		mResTable["Joy"]      = ld.mJoy.ToString();
		mResTable["Builders"] = ld.mBuilders.ToString();
		mResTable["Priests"]  = ld.mPriests.ToString();
		mResTable["LevelTimeInSecond"]   = ld.mTime.ToString();
		mResTable["TimerSoundThreshold"]   = ld.mTimerSoundThreshold.ToString();
        mResTable["FoodEgg"]  = ld.mFoodEgg.ToString();
		mResTable["RockEgg"]  = ld.mRockEgg.ToString();
		mResTable["FastUnknownEgg"]  = ld.mFastUnkownEgg.ToString();
		mResTable["SlowUnknownEgg"]  = ld.mSlowUnknownEgg.ToString();
	}

	//-------------------------------------------------------------------------------

	public void LeaveState(LevelDesigner ld)
	{
		
	}

	//-------------------------------------------------------------------------------
}
