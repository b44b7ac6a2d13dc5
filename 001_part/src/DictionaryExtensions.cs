using System.Collections.Generic;

public static class DictionaryExtensions
{
	/// <summary>
	/// Adds every pair of source; a key already present throws, as Add does.
	/// </summary>
	public static void AddRange<K, V>(this Dictionary<K, V> target, Dictionary<K, V> source)
	{
		foreach (KeyValuePair<K, V> pair in source)
		{
			target.Add(pair.Key, pair.Value);
		}
	}
}
