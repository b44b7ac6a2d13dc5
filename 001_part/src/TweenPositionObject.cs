using UnityEngine;

/// <summary>
/// A position key of a UnityTween: eases to tweenValue over totalTime, starting delay seconds after
/// the tween starts.
/// </summary>
public class TweenPositionObject
{
	public Vector3 tweenValue;
	public float delay;
	public float totalTime;
	public Ease ease;
	public TweenType tweenType = TweenType.TweenPosition;
}
