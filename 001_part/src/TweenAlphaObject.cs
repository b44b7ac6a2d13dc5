/// <summary>
/// An alpha key of a UnityTween: eases the renderer's alpha to tweenValue over totalTime, starting
/// delay seconds after the tween starts.
/// </summary>
public class TweenAlphaObject
{
	public float tweenValue;
	public float delay;
	public float totalTime;
	public Ease ease;
	public TweenType tweenType = TweenType.TweenAlpha;
}
