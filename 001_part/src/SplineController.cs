using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves its GameObject along a Catmull-Rom spline through the child nodes "1", "2", ... of
/// SplineRoot (as SplineGameObjectBuilder makes them), over Duration seconds. Calls the start
/// delegate when it sets off and, played once, the complete delegate at the last node.
/// </summary>
public class SplineController : MonoBehaviour
{
	public GameObject SplineRoot;
	public float Duration = 10f;
	public bool useDeltaTime = false;
	/// <summary>
	/// Hides the renderers of the nodes while it runs.
	/// </summary>
	public bool HideOnExecute = true;
	/// <summary>
	/// ONCE ends at the last node (the end points are doubled); LOOP goes round the closed spline.
	/// </summary>
	public eWrapMode WrapMode = eWrapMode.ONCE;

	private OnStartCallback mOnStart = null;
	private OnEndCallback mOnEnd = null;
	private List<Vector3> mPoints = new List<Vector3>();
	private float mElapsed = 0f;
	private float mStartTime = 0f;

	public void SetSplineStartDelegate(OnStartCallback onStart)
	{
		mOnStart = onStart;
	}

	public void SetSplineCompleteDelegate(OnEndCallback onEnd)
	{
		mOnEnd = onEnd;
	}

	void Start()
	{
		List<Transform> nodes = new List<Transform>();
		foreach (Transform node in SplineRoot.transform)
		{
			nodes.Add(node);
		}
		nodes.Sort((a, b) => int.Parse(a.name).CompareTo(int.Parse(b.name)));
		foreach (Transform node in nodes)
		{
			mPoints.Add(node.position);
			Renderer nodeRenderer = node.GetComponent<Renderer>();
			if (HideOnExecute && nodeRenderer != null)
			{
				nodeRenderer.enabled = false;
			}
		}
		mStartTime = Time.time;
		transform.position = mPoints[0];
		if (mOnStart != null)
		{
			mOnStart(gameObject);
		}
	}

	void Update()
	{
		mElapsed = useDeltaTime ? mElapsed + Time.deltaTime : Time.time - mStartTime;
		if (mElapsed >= Duration && WrapMode == eWrapMode.ONCE)
		{
			transform.position = mPoints[mPoints.Count - 1];
			enabled = false;
			if (mOnEnd != null)
			{
				mOnEnd(gameObject);
			}
			return;
		}
		transform.position = PointAt((mElapsed % Duration) / Duration);
	}

	/// <summary>
	/// The point at t in 0..1 of the whole path, each segment taking an equal share.
	/// </summary>
	private Vector3 PointAt(float t)
	{
		eEndPointsMode endPoints = WrapMode == eWrapMode.LOOP ? eEndPointsMode.AUTOCLOSED : eEndPointsMode.AUTO;
		int count = mPoints.Count;
		int segments = endPoints == eEndPointsMode.AUTOCLOSED ? count : count - 1;
		if (segments < 1)
		{
			return mPoints[0];
		}
		float s = t * segments;
		int i = Mathf.Min((int)s, segments - 1);
		float u = s - i;
		Vector3 p0 = Node(i - 1, endPoints);
		Vector3 p1 = Node(i, endPoints);
		Vector3 p2 = Node(i + 1, endPoints);
		Vector3 p3 = Node(i + 2, endPoints);
		return (p1 * 2f + (p2 - p0) * u + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * (u * u)
				+ (p1 * 3f - p0 - p2 * 3f + p3) * (u * u * u)) * 0.5f;
	}

	/// <summary>
	/// Node i, wrapping round a closed spline, or clamped to the end points of an open one.
	/// </summary>
	private Vector3 Node(int i, eEndPointsMode endPoints)
	{
		int count = mPoints.Count;
		if (endPoints == eEndPointsMode.AUTOCLOSED)
		{
			return mPoints[(i % count + count) % count];
		}
		return mPoints[Mathf.Clamp(i, 0, count - 1)];
	}
}
