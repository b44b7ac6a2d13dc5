using UnityEngine;

/// <summary>
/// Pauses the AudioSource of its object while the pause menu is up (PauseManager), and resumes it after.
/// </summary>
public class AudioPause : MonoBehaviour
{
	private bool mPausedByMenu = false;

	public void OnMenuPause(bool paused)
	{
		AudioSource source = GetComponent<AudioSource>();
		if (paused && source.isPlaying)
		{
			source.Pause();
			mPausedByMenu = true;
		}
		// only a sound the menu paused is resumed, not one that had ended or was stopped
		else if (!paused && mPausedByMenu)
		{
			source.Play();
			mPausedByMenu = false;
		}
	}
}
