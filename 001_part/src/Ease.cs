/// <summary>
/// The easing curves (Robert Penner's) used by the tweens, the cinematics and the banner strip.
/// Linear comes first, so an unset field eases linearly.
/// </summary>
public enum Ease
{
	Linear,
	EaseInCubic,
	EaseInExpo,
	EaseInSine,
	EaseInOutSine,
	EaseOutQuart,
	EaseOutBounce
}
