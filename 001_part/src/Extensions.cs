using UnityEngine;

/// <summary>
/// Screen-layout offsets that apply only on 3:2 screens (iPhone/iPod); other screens keep the value.
/// </summary>
public static class Extensions
{
	static bool Is3_2
	{
		get { return PlatformConfig.RatioEnum == PlatformConfig.PlatformRatio.Ratio3_2; }
	}

	public static Vector2 Offset3_2(this Vector2 value, Vector2 offset)
	{
		return Is3_2 ? value + offset : value;
	}

	public static Vector3 Offset3_2(this Vector3 value, Vector3 offset)
	{
		return Is3_2 ? value + offset : value;
	}

	public static int Offset3_2Y(int value, int offset)
	{
		return Is3_2 ? value + offset : value;
	}
}
