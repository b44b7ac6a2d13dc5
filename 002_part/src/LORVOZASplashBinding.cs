using MiniJSON;
using UnityEngine;

/// <summary>
/// All methods return at once: no screen is shown and no counter is reset.
/// </summary>
public class LORVOZASplashBinding
{
	public static void StartSplash()
	{

	}
	
	public static void StartFeedback()
	{

	}
	
	public static void StartNAG()
	{

	}

	
	/// <summary>
	/// For QA testing, resets how many times the player has dismissed
	/// the splash screen without sending feedback.
	/// Also resets the feedback-unsent flag.
	/// </summary>
	public static void ResetSendedFlag()
	{

	}
}
