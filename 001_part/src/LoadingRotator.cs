/*
 * Spins the object in steps of -45 degrees about Z every 0.2 seconds, using Timer.
 */
using UnityEngine;

public class LoadingRotator : MonoBehaviour 
{
	private Timer timer = new Timer();
	private readonly float timeForRotation = 0.2f;
	void Start() 
	{
		timer.startTime();
	}

	void Update()
	{
		timer.Update();
		
		if ( timer.getTime() >= timeForRotation )
		{
			// Resetting before restarting times each step from zero.
			timer.resetTime();
			this.gameObject.transform.Rotate(0,0,-45);
			timer.startTime();
		}
	}
}
