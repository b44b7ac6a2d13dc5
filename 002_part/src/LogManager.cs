using UnityEngine;

/// <summary>
/// Registers the engine's log callback once and raises Log to every subscriber.
/// </summary>
public class LogManager
{
	public delegate void LogHandler(string logString, string stackTrace, LogType type);

	public event LogHandler Log;

	private static LogManager mInstance;

	public static LogManager Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new LogManager();
				Application.RegisterLogCallback(mInstance.HandleLog);
			}
			return mInstance;
		}
	}

	private void HandleLog(string logString, string stackTrace, LogType type)
	{
		if (Log != null)
		{
			Log(logString, stackTrace, type);
		}
	}
}
