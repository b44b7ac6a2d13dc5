/*
 * Pauses and resumes gameplay through one lazily created shared instance. Pausing notifies each
 * AudioPause in the scene, optionally pauses background music, and stops time. If a dialog is
 * requested, it also spawns the pause menu and pauses tutorial animations. Resuming restores the
 * configured time scale, destroys any spawned menu, and then reverses the audio steps.
 */
using UnityEngine;

public class PauseManager
{
	private bool mIsPauseActivated = false;
	private GameObject mPauseGUIGameObject = null;
	
	public PauseManager()
	{
	}
	
	//SINGLETON

	static private PauseManager mInstance = null;
	static public PauseManager Instance()
	{
		if (mInstance == null)
			mInstance = new PauseManager();
		return mInstance;
	}
	static public void OnLevelWasLoaded(int level)
	{
		// Dropping the instance makes the next Instance() call build a fresh manager with pause
		// off and no menu reference.
		mInstance = null;
	}

	public void ActivatePause()
	{
		ActivatePause(true);
	}
	public void ActivatePause(bool showDialog)
	{
		ActivatePause(showDialog, true);
	}
	public void ActivatePause(bool showDialog, bool pauseBGM)
	{
		// In the level editor nothing is paused, neither audio nor time.
		if(ConfigSwitcher.IsLevelEditor)
			return;

		AudioPause[] audios = Object.FindObjectsOfType(typeof (AudioPause)) as AudioPause[];
		if(audios.Length > 0)
		{
			foreach(AudioPause audio in audios)
			{
				audio.OnMenuPause(true);
			}
		}

		if(pauseBGM)
			AudioManager.PauseBGM();

		mIsPauseActivated = true;
		Time.timeScale = 0;

		if(showDialog)
		{
			mPauseGUIGameObject = Object.Instantiate(AssetLoader.Load<GameObject>("Prefabs/PauseMenuGUI")) as GameObject;
			// IsPauseMenuContains matches this name against a parent's name.
			mPauseGUIGameObject.name = "PauseManager";

			Object[] arr = Object.FindObjectsOfType(typeof (TutorialAnimation));
			foreach (var elem in arr)
			{
				((TutorialAnimation)elem).DoPause(true);
			}
		}
	}

	public void DeactivatePause()
	{
		DeactivatePause(true);
	}
	
	public void DeactivatePause(bool resumeBGM)
	{
		mIsPauseActivated = false;
		Time.timeScale = ConfigSwitcher.TimeScale;
		if(mPauseGUIGameObject != null)
        {
			// Tutorial animations resume only when a menu existed, because they were paused only
			// when a dialog was shown.
			mPauseGUIGameObject.GetComponent<PauseMenuGUI>().FreeButton();
			Object.Destroy(mPauseGUIGameObject);

			Object[] arr = Object.FindObjectsOfType(typeof (TutorialAnimation));
			foreach (var elem in arr)
			{
				((TutorialAnimation)elem).DoPause(false);
			}
		}

		AudioPause[] audios = Object.FindObjectsOfType(typeof (AudioPause)) as AudioPause[];
		if(audios.Length > 0)
		{
			foreach(AudioPause audio in audios)
			{
				audio.OnMenuPause(false);
			}
		}

		if(resumeBGM)
			AudioManager.ResumeBGM();
	}
	
	public bool IsPauseActivated()
	{
		return mIsPauseActivated;
	}

	static public bool IsPauseMenuContains(GameObject go)
	{
		// Only direct children match, so deeper descendants return false.
		if(go.transform.parent != null && go.transform.parent.name == "PauseManager")
			return true;
		else
			return false;
	}
}
