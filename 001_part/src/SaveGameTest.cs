/*
 * Lazily created single instance that stores a 60-element int array under the "Test" preferences;
 * RunTestCases logs around two test calls.
 */
using UnityEngine;

public class SaveGameTest : SavableData
{
	public int[] TestArray = new int[60];
	public SaveGameTest() : base(new WSPlayerPrefs("Test"))
	{
		
	}
	
	private static SaveGameTest mInstance = null;
	public static SaveGameTest Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new SaveGameTest();
			}
			return mInstance;
		}
	}

	/// <summary>
	/// Zeroes the array in place instead of replacing it, so Parse can write loaded elements into
	/// it by index.
	/// </summary>
	protected override void InitValues()
	{
		for (int i = 0; i < TestArray.Length; i++)
		{
			TestArray[i] = 0;
		}
	}

	public void TestKeyChange()
	{

	}
	
	public void TestReset()
	{
		
	}

	public void RunTestCases()
	{
		Debug.Log("Running savegame test cases, should all be true.");

		TestKeyChange();
		TestReset();
		
		Debug.Log("End savegame test cases");
	}
}
