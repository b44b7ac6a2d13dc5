/*
 * A component pairing folder objects with TextAsset configs, as an array of pairs plus one
 * separate worldMap pair.
 */
using System;
using UnityEngine;

public class GenerateFileListConfig : MonoBehaviour
{
	[Serializable]
	public class Pair
	{
		public UnityEngine.Object Folder;
		public TextAsset Config;
	}

	public Pair[] availableTiles;
	public Pair worldMap;
}
