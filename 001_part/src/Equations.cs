using System;

/// <summary>
/// Penner's easing equations in their (time, begin, change, duration) form.
/// </summary>
public static class Equations
{
	/// <summary>
	/// The value at time t of a change from begin to begin + change over duration. Time is clamped
	/// to 0..duration, so past the end this stays at begin + change.
	/// </summary>
	public static float ChangeFloat(float t, float begin, float change, float duration, Ease ease)
	{
		float p = (duration <= 0f || t >= duration) ? 1f : Math.Max(t, 0f) / duration;
		return begin + change * Curve(p, ease);
	}

	/// <summary>
	/// The curve at p in 0..1, going from 0 to 1.
	/// </summary>
	private static float Curve(float p, Ease ease)
	{
		switch (ease)
		{
		case Ease.EaseInCubic:
			return p * p * p;

		case Ease.EaseInExpo:
			return p == 0f ? 0f : (float)Math.Pow(2.0, 10.0 * (p - 1.0));

		case Ease.EaseInSine:
			return 1f - (float)Math.Cos(p * Math.PI / 2.0);

		case Ease.EaseInOutSine:
			return -0.5f * ((float)Math.Cos(Math.PI * p) - 1f);

		case Ease.EaseOutQuart:
			p -= 1f;
			return 1f - p * p * p * p;

		case Ease.EaseOutBounce:
			if (p < 1f / 2.75f)
			{
				return 7.5625f * p * p;
			}
			if (p < 2f / 2.75f)
			{
				p -= 1.5f / 2.75f;
				return 7.5625f * p * p + 0.75f;
			}
			if (p < 2.5f / 2.75f)
			{
				p -= 2.25f / 2.75f;
				return 7.5625f * p * p + 0.9375f;
			}
			p -= 2.625f / 2.75f;
			return 7.5625f * p * p + 0.984375f;
		}

		return p;
	}
}
