using UnityEngine;

//Permet de passer de son actuel jusqu'a un son cible, dans un intervale de temps donné.
//Peut rester attaché a l'objet initial, ou detruire cet objet en fin de route
[RequireComponent(typeof(AudioSource))]
public class AudioSourceFader : MonoBehaviour
{
	private float targetVolume = 1f;
	private float volumeVariationPerSecond;
	private Timer time = new Timer();

	private bool isDestroyedWhenDone;

	public void InitFade(float fromVolume, float targetVolume, float duration, bool destroyWhenDone)
	{
		isDestroyedWhenDone = destroyWhenDone;

		// Nothing to fade: removal is requested, but Destroy is deferred, so the fields below are
		// still set.
		if(duration <= float.Epsilon || fromVolume == targetVolume)
		{
			if (destroyWhenDone)
				Destroy (gameObject);
			else
				Destroy (this);
		}

		this.targetVolume = targetVolume;
		audio.volume = fromVolume;
		// Signed rate; 1 to 0.5 over 2 s gives -0.25 per second.
		volumeVariationPerSecond = (targetVolume - fromVolume) / duration;
	}
	public void InitFade(float targetVolume, float duration, bool destroyWhenDone)
	{
		InitFade(audio.volume, targetVolume, duration,destroyWhenDone);
    }

	void Start()
	{
		time.resetTime();
		time.startTime();
	}
    // Update is called once per frame
    void Update()
    {
        time.Update();
        audio.volume += time.getElapsed() * volumeVariationPerSecond;
	
		// The sign of the rate picks which side counts as reaching the target; the volume is
		// clamped to avoid overshoot.
		if(audio.volume >= targetVolume && volumeVariationPerSecond > 0)
		{
			audio.volume = targetVolume;
			if (isDestroyedWhenDone) 
				Destroy (gameObject);
			else 
				Destroy (this);
		}
		else
		if(audio.volume <= targetVolume && volumeVariationPerSecond < 0)
		{
			audio.volume = targetVolume;
			if (isDestroyedWhenDone) 
				Destroy (gameObject);
			else 
				Destroy (this);
		}
    }
}
