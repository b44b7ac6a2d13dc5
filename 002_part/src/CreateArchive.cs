/*
 * A component holding a destinationArchive string and an array of Serializable From/To pairs, each
 * pairing a Unity object with a string.
 */
using System;
using UnityEngine;

public class CreateArchive : MonoBehaviour
{
	[Serializable]
	public class FromTo
	{
		public UnityEngine.Object From;
		public string To;
	}
	
	public string destinationArchive;
	public FromTo[] files;
}
