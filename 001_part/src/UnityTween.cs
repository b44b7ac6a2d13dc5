using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays keys on its GameObject: each key begins delay seconds after Start and eases the local
/// position, local rotation (Euler angles), local scale or the renderer's alpha from the value it
/// finds then to its tweenValue over totalTime. Calling Start again replays the keys as they are.
/// </summary>
public class UnityTween : MonoBehaviour
{
	public TweenPositionObject[] positions;
	public TweenRotationObject[] rotations;
	public TweenScaleObject[] scales;
	public TweenAlphaObject[] alphas;

	private class Key
	{
		public float delay;
		public float totalTime;
		public Ease ease;
		public Vector3 to;
		public Vector3 from;
		public bool begun;
		public bool done;

		public Key(float delay, float totalTime, Ease ease, Vector3 to)
		{
			this.delay = delay;
			this.totalTime = totalTime;
			this.ease = ease;
			this.to = to;
		}
	}

	private float mStartTime;
	private List<Key> mPositionKeys = new List<Key>();
	private List<Key> mRotationKeys = new List<Key>();
	private List<Key> mScaleKeys = new List<Key>();
	private List<Key> mAlphaKeys = new List<Key>();

	public void Start()
	{
		mStartTime = Time.time;
		mPositionKeys.Clear();
		mRotationKeys.Clear();
		mScaleKeys.Clear();
		mAlphaKeys.Clear();
		if (positions != null)
		{
			foreach (TweenPositionObject o in positions)
			{
				mPositionKeys.Add(new Key(o.delay, o.totalTime, o.ease, o.tweenValue));
			}
		}
		if (rotations != null)
		{
			foreach (TweenRotationObject o in rotations)
			{
				mRotationKeys.Add(new Key(o.delay, o.totalTime, o.ease, o.tweenValue));
			}
		}
		if (scales != null)
		{
			foreach (TweenScaleObject o in scales)
			{
				mScaleKeys.Add(new Key(o.delay, o.totalTime, o.ease, o.tweenValue));
			}
		}
		if (alphas != null)
		{
			foreach (TweenAlphaObject o in alphas)
			{
				mAlphaKeys.Add(new Key(o.delay, o.totalTime, o.ease, new Vector3(o.tweenValue, 0f, 0f)));
			}
		}
	}

	void Update()
	{
		float t = Time.time - mStartTime;
		Play(mPositionKeys, t, () => transform.localPosition, v => transform.localPosition = v);
		Play(mRotationKeys, t, () => transform.localRotation.eulerAngles, v => transform.localRotation = Quaternion.Euler(v.x, v.y, v.z));
		Play(mScaleKeys, t, () => transform.localScale, v => transform.localScale = v);
		// Alpha needs a renderer; x carries the value.
		Renderer r = GetComponent<Renderer>();
		if (r != null)
		{
			Play(mAlphaKeys, t, () => new Vector3(r.material.color.a, 0f, 0f), v =>
			{
				Color c = r.material.color;
				r.material.color = new Color(c.r, c.g, c.b, v.x);
			});
		}
	}

	/// <summary>
	/// Applies the keys that have begun and not yet ended at t, in order, so a later key wins.
	/// </summary>
	private static void Play(List<Key> keys, float t, Func<Vector3> get, Action<Vector3> set)
	{
		foreach (Key key in keys)
		{
			if (key.done || t < key.delay)
			{
				continue;
			}
			if (!key.begun)
			{
				key.from = get();
				key.begun = true;
			}
			float p = Equations.ChangeFloat(t - key.delay, 0f, 1f, key.totalTime, key.ease);
			set(key.from + (key.to - key.from) * p);
			key.done = t - key.delay >= key.totalTime;
		}
	}
}
