using System;
using UnityEngine;

/// <summary>
/// Access to LORVOZA preferences
/// </summary>
public static class LORVOZAConfig
{

	/// <summary>
	/// Is this an Apple Demo Build?
	/// </summary>
	public static bool AppleDemoBuild
	{
		// Fixed to false. No preference is read.
		get
		{
			return false;
		}
	}
	
	/// <summary>
	/// Is this a special Apple iPad mode?
	/// </summary>
	public static bool isIpadMode
	{
		// Always reports iPad mode, whatever the device.
		get
		{
			return true;
		}
	}
	
	/// <summary>
	/// Force a preference
	/// </summary>
	/// <param name="key">Preference Name</param>
	/// <param name="value">Value</param>	
	public static void SetBool( string key, bool value)
	{

	}
	
	/// <summary>
	/// Force an int preference
	/// </summary>
	/// <param name="key">Preference Name</param>
	/// <param name="value">Value</param>
	public static void SetInt(string key, int value)
	{

	}
	
	/// <summary>
	/// Force a string preference
	/// </summary>
	/// <param name="key">Preference Name</param>
	/// <param name="value">Value</param>
	public static void SetString(string key, string value)
	{

	}	
	
	/// <summary>
	/// Gets a bool preference
	/// </summary>
	/// <param name="key">Bool preference name</param>
	public static bool GetBool(string key, bool defaultValue)
	{
		// The setters store nothing, so this returns defaultValue even right after SetBool with
		// the same key.
		return defaultValue;
	}
	
	
	/// <summary>
	/// Gets an int preference
	/// </summary>
	/// <param name="key">Int preference name</param>
	public static int GetInt(string key, int defaultValue)
	{
		return defaultValue;
	}

	/// <summary>
	/// Gets a string preferenece
	/// </summary>
	/// <param name="key">String preference name</param>
	public static string GetString(string key, string defaultValue)
	{
		return defaultValue;
	}
	
	/// <summary>
	/// Gets a bool preference
	/// </summary>
	/// <param name="key">Bool preference name</param>
	public static bool GetBool(string key)
	{
		// Without a default, bool reads give false for every key, including null or empty ones.
		return false;
	}
	
	/// <summary>
	/// Gets an int preference
	/// </summary>
	/// <param name="key">Int preference name</param>
	public static int GetInt(string key)
	{
		// Same result as GetInt(key, 0).
		return 0;
	}

	/// <summary>
	/// Gets a string preferenece
	/// </summary>
	/// <param name="key">String preference name</param>
	public static string GetString(string key)
	{
		// Returns an empty string, never null, so callers need no null check.
		return string.Empty;
	}
}
