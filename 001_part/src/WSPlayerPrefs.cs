using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// A named key/value store kept as one PlayerPrefs entry under its name: the MD5 of the entries
/// (32 hex digits) followed by the entries as JSON. Stored text that fails the check or does not
/// parse is dropped and reported through IsCorrupted until the next Save.
/// </summary>
public class WSPlayerPrefs
{
	string mName;
	Dictionary<string, string> mValues = new Dictionary<string, string>();
	bool mIsCorrupted = false;

	public WSPlayerPrefs(string name)
	{
		mName = name;
		if (!PlayerPrefs.HasKey(mName))
		{
			return;
		}

		string stored = PlayerPrefs.GetString(mName);
		if (stored.Length < 32 || Hash(stored.Substring(32)) != stored.Substring(0, 32))
		{
			mIsCorrupted = true;
			return;
		}
		try
		{
			mValues = JsonConvert.DeserializeObject<Dictionary<string, string>>(stored.Substring(32)) ?? new Dictionary<string, string>();
		}
		catch (JsonException)
		{
			mIsCorrupted = true;
		}
	}

	public bool IsCorrupted
	{
		get { return mIsCorrupted; }
	}

	/// <summary>
	/// Writes the entries to PlayerPrefs and the disk; the store is sound again afterwards.
	/// </summary>
	public void Save()
	{
		string json = JsonConvert.SerializeObject(mValues);
		PlayerPrefs.SetString(mName, Hash(json) + json);
		PlayerPrefs.Save();
		mIsCorrupted = false;
	}

	public void SetString(string key, string value)
	{
		mValues[key] = value;
	}

	/// <summary>
	/// Empty text for a missing key, like PlayerPrefs.
	/// </summary>
	public string GetString(string key)
	{
		string value;
		return mValues.TryGetValue(key, out value) ? value : string.Empty;
	}

	public bool HasKey(string key)
	{
		return mValues.ContainsKey(key);
	}

	/// <summary>
	/// Forgets every entry in memory; Save makes it last.
	/// </summary>
	public void DeleteAll()
	{
		mValues.Clear();
	}

	static string Hash(string text)
	{
		using (MD5 md5 = MD5.Create())
		{
			StringBuilder sb = new StringBuilder();
			foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(text)))
			{
				sb.Append(b.ToString("x2"));
			}
			return sb.ToString();
		}
	}
}
