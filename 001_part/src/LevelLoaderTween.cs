/*
 * Mutes AudioManager on Start and restores volume when disabled, except during application quit.
 */
using UnityEngine;

public class LevelLoaderTween : MonoBehaviour {
	private bool quitting = false;

	void Start () {
	    AudioManager.VolumeMultiplier = 0;
	}
	
	void OnDisable() {
        if (!quitting) {
            AudioManager.VolumeMultiplier = 1;
        }
	}

    void OnApplicationQuit() {
        quitting = true;
    }
}
