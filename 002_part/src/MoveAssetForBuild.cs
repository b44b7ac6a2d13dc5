/*
 * A component listing Serializable From/To string pairs, edited as an array in the inspector.
 */
using System;
using UnityEngine;

public class MoveAssetForBuild : MonoBehaviour
{
	[Serializable]
	public class AssetAndDestination
	{
		public string From;
		public string To;
	}
	
	public AssetAndDestination[] assets;
}
