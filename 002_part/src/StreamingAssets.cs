/*
 * A component holding From/To string pairs in an array. The nested class is Serializable, so Unity
 * serializes each pair and shows it in the inspector.
 */
using System;
using UnityEngine;

public class StreamingAssets : MonoBehaviour
{
	[Serializable]
	public class StreamingAssetSourceDestination
	{
		public string From;
		public string To;
	}

	public StreamingAssetSourceDestination[] streamAssetSourceDestination;
}
