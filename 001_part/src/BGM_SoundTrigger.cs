/*
 * On start, plays the background track named by SoundName, or stops background music when no name
 * is set.
 */
using UnityEngine;

public class BGM_SoundTrigger : MonoBehaviour
{

    public string SoundName = string.Empty;
	// Use this for initialization
	void Start () 
    {
        if (!string.IsNullOrEmpty(SoundName))
        {
            AudioManager.PlayBGM(SoundName);
        }
        else
        {
            AudioManager.StopBGM();
        }
	}
	
}
