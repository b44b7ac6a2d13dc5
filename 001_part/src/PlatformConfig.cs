using UnityEngine;

/// <summary>
/// What the build runs on: desktop or device, and the device's screen-aspect class.
/// </summary>
public static class PlatformConfig
{
	public enum PlatformRatio
	{
		Ratio4_3,
		Ratio3_2,
		Ratio16_9
	}

	/// <summary>
	/// True on the desktop players and editors.
	/// </summary>
	public static bool IsPCMac
	{
		get
		{
			RuntimePlatform p = Application.platform;
			return p == RuntimePlatform.WindowsPlayer || p == RuntimePlatform.OSXPlayer || p == RuntimePlatform.WindowsEditor || p == RuntimePlatform.OSXEditor;
		}
	}

	/// <summary>
	/// Desktop builds load the level textures as an additive scene behind the loading screen.
	/// </summary>
	public static bool UseAdditiveLoader
	{
		get { return IsPCMac; }
	}

	/// <summary>
	/// The screen's aspect class, from its current size (landscape).
	/// </summary>
	public static PlatformRatio RatioEnum
	{
		get
		{
			float ratio = (float)Mathf.Max(Screen.width, Screen.height) / Mathf.Min(Screen.width, Screen.height);
			if (ratio < 1.42f)
				return PlatformRatio.Ratio4_3;
			if (ratio < 1.6f)
				return PlatformRatio.Ratio3_2;
			return PlatformRatio.Ratio16_9;
		}
	}
}
