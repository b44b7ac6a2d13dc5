/*
 * Accumulates game time into timeCounter, and only while the timer is running. Each Update or
 * ForceUpdate adds the Time.time delta since lastTime, multiplied by the scale factor. Anything
 * that restarts timing must refresh lastTime; setupTimer, startTime, resetTime and Deserialize all
 * set it to Time.time. The state can be saved as a pipe-separated string and restored later, and
 * getFormattedTime shows currentTime as mm:ss.
 */
using System;
using System.Globalization;

using UnityEngine;

public class Timer
{
	float timeElapsed;
	float timeCounter;
	float lastTime;
	bool isTimerRunning = false;
	float currentTime;
	float timeScaleFactor = 1.0f;

	public string Serialize()
	{
		// Format is "current|counter|running|scale", numbers in the invariant culture, which
		// Deserialize reads back in the same order.
		return currentTime.ToString(CultureInfo.InvariantCulture) + "|" + timeCounter.ToString(CultureInfo.InvariantCulture) + "|" + isTimerRunning.ToString() + "|" + timeScaleFactor.ToString(CultureInfo.InvariantCulture);
	}
	
	public void Deserialize(string s)
	{
		string[] tokens = s.Split('|');
		
		currentTime = (float)TypeConverter.ConvertType(tokens[0], typeof(float));
		timeCounter = (float)TypeConverter.ConvertType(tokens[1], typeof(float));
		isTimerRunning = (bool)TypeConverter.ConvertType(tokens[2], typeof(bool));
		timeScaleFactor = (float)TypeConverter.ConvertType(tokens[3], typeof(float));
		
		lastTime = Time.time;
	}
	
	/// <summary>
	/// Same as ForceUpdate, except that it does nothing at all while ConfigSwitcher.IsLevelEditor
	/// is true. As an example of scaling, 0.5 s at scale 2 adds 1 to timeCounter.
	/// </summary>
	public void Update()
	{
		if (ConfigSwitcher.IsLevelEditor)
			return;
		
		timeElapsed = Time.time - lastTime;	

		if( isTimerRunning )
		{
			timeCounter += timeElapsed * timeScaleFactor;
		}

		currentTime = timeCounter;

		lastTime = Time.time;
	}

	public bool IsTimerRunning()
	{
		return isTimerRunning;
	}

	public void ForceUpdate()
	{
		timeElapsed = Time.time - lastTime;	

		if( isTimerRunning )
		{
			timeCounter += timeElapsed * timeScaleFactor;
		}

		currentTime = timeCounter;

		lastTime = Time.time;
	}

	public void ChangeScaleFactor( float value )
	{
		timeScaleFactor = value;
	}

	public void forceTime( float time )
	{
		timeCounter = time;
	}

	public void setupTimer()
	{
		timeElapsed = 0.0f;	
		lastTime = 0;
		timeCounter = 0.0f;
		currentTime = 0;
		
		lastTime = Time.time;

		isTimerRunning = true;
	}

	/// <summary>
	/// Refreshing lastTime keeps the time spent stopped from being counted on the next update.
	/// </summary>
	public void startTime()
	{
		isTimerRunning = true;
		
		lastTime = Time.time;
	}

	/// <summary>
	/// Time since the last update is dropped unless ForceUpdate runs before this call.
	/// </summary>
	public void stopTime()
	{
		isTimerRunning = false;
	}

	public void resetTime()
	{
		timeElapsed = 0.0f;	
		lastTime = 0;
		timeCounter = 0.0f;
		currentTime = 0;
		
		lastTime = Time.time;
	}

	/// <summary>
	/// currentTime gets a random value in [0, max], which getFormattedTime shows until the next
	/// update copies timeCounter back over it.
	/// </summary>
	public void resetTimeRandom( float max )
	{
		resetTime();
		Update();
		
		currentTime = UnityEngine.Random.value * max;
	}

	public float getTime()
	{
		return timeCounter;
	}
	
	public float getElapsed()
	{
		return timeElapsed;
	}

	/// <summary>
	/// Formats currentTime as two-digit minutes and seconds; for example, 125.4 gives "02:05".
	/// </summary>
	public string getFormattedTime()
	{
		int min, sec;
		float ms;

		min = (int) (currentTime / 60);
		sec = (int)currentTime % 60;
		ms = (currentTime * 1000);
		ms = (int) ms % 99;

		string secs = sec.ToString();
		if (secs.Length < 2)
			secs = "0" + secs;

		string mins = min.ToString();
		if (mins.Length < 2)
			mins = "0" + mins;

		string mss = ms.ToString();
		if (mss.Length < 2)
			mss = "0" + mss;

		return mins + ":" + secs;
	}
}
