using UnityEngine;

//----------------------------------------------------------------------
// LoadingScreen.cs
// The loading screen on the "LoadingScreen" object. Its progress (0..100) is the mean of the scene's
// LoadingScreenWaitableObjects, a done one counting 100; it reaches 100 only when all are done, and
// the screen then removes itself (with its children and LevelLoaderTween, which restores the volume).
//----------------------------------------------------------------------
public class LoadingScreen : MonoBehaviour
{
	private const float NOT_DONE_MAX = 99.9f;

	public float GetProgress()
	{
		LoadingScreenWaitableObject[] waitables = FindObjectsOfType(typeof(LoadingScreenWaitableObject)) as LoadingScreenWaitableObject[];
		if (waitables.Length == 0)
			return 100f;

		float total = 0;
		bool allDone = true;
		foreach (LoadingScreenWaitableObject waitable in waitables)
		{
			if (waitable.IsDoneLoading())
			{
				total += 100f;
			}
			else
			{
				total += Mathf.Min(waitable.GetProgress(), 100f);
				allDone = false;
			}
		}
		return allDone ? 100f : Mathf.Min(total / waitables.Length, NOT_DONE_MAX);
	}

	void Update()
	{
		if (GetProgress() >= 100f)
			Destroy(gameObject);
	}
}
