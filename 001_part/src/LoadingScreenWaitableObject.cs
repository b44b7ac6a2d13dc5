/*
 * Holds a done flag and a progress value that other components set and read each frame; it does no
 * work itself.
 */
using UnityEngine;

public class LoadingScreenWaitableObject : MonoBehaviour {
	
	private bool mIsDoneLoading;
	private float mProgress;
	
	public bool IsDoneLoading() { return mIsDoneLoading; }
	public float GetProgress() { return mProgress; }
	public void SetDoneLoaded(bool isDone) { mIsDoneLoading = isDone; }
	public void SetProgress(float p) { mProgress = p; }
	
	
}
