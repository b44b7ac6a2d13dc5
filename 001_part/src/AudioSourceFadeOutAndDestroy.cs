using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioSourceFadeOutAndDestroy : MonoBehaviour
{
	private Timer time = new Timer();

	private Dictionary<AudioSource,float> fade = new Dictionary<AudioSource,float>();

    /// <summary>
    ///  Fades out the audiosource in the given duration then destroy the component.
    /// </summary>
    /// <param name="src"> The audiosource </param>
    /// <param name="duration"> If the duration is null (equals 0) then the component is destroyed instantly </param>
	public void Fade(AudioSource src, float duration)
	{
		// Silent sources or zero duration are removed at once rather than added, which also avoids
		// dividing by zero.
		if(src.volume <= float.Epsilon || duration <= float.Epsilon)
			Destroy(src);
		else
			fade[src] = src.volume / duration;
    }

	// Use this for initialization
	void Start ()
	{
		time.resetTime();
		time.startTime();
	}

	// Update is called once per frame
	void Update ()
	{
		time.Update();
		float elapsed = time.getElapsed();
		
		// Sources are collected first because removing from the dictionary while enumerating it
		// throws.
		IList<AudioSource> toDestroy = new List<AudioSource>();
		foreach(KeyValuePair<AudioSource,float> pair in fade)
		{
			// Per-second rate times elapsed seconds from the timer.
			pair.Key.volume -= elapsed * pair.Value;
			if (pair.Key.volume <= float.Epsilon)
				toDestroy.Add(pair.Key);
		}
		foreach(AudioSource src in toDestroy)
		{
			fade.Remove(src);
			Destroy (src);
		}
	}
}
