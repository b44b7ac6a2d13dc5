using UnityEngine;

[RequireComponent(typeof(LoadingScreenWaitableObject))]
public class LoadingTimer : MonoBehaviour {
	
	/// <summary>
	/// Minimum seconds the screen stays up. It drops to 2.0 when a CinematicParamObject exists, and
	/// to 0 in editor or level-editor runs.
	/// </summary>
	float mMinLoadingTime = 2.5f;
	Timer mTimer = new Timer();
	
	// Use this for initialization
	void Start () {
        GameObject cinematic = GameObject.Find("CinematicParamObject");
        if(cinematic != null)
        {
            mMinLoadingTime = 2.0f;
        }
        // This check comes after the cinematic one, so a zero time wins over 2.0.
        if(ConfigSwitcher.IsLoadFromSVN || ConfigSwitcher.IsLevelEditor || ConfigSwitcher.IsUnityEditor)
            //when not in finapath loadingTime=0s
        {
            mMinLoadingTime = 0.0f;
        }
        mTimer.resetTime();
        mTimer.startTime();
	}
	
	// Update is called once per frame
	void Update () {
        mTimer.Update();
        // Progress runs from 0 to 100 while waiting, and is 100 once the time has passed.
        if(mTimer.getTime() > mMinLoadingTime)
        {
            GetComponent<LoadingScreenWaitableObject>().SetProgress(100.0f);
            GetComponent<LoadingScreenWaitableObject>().SetDoneLoaded(true);
        }
        else
        {
            GetComponent<LoadingScreenWaitableObject>().SetProgress(mTimer.getTime() / mMinLoadingTime * 100.0f);
        }
	    
	}
}
