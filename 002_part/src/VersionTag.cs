using UnityEngine;

/// <summary>
/// A component pairing a literal tag string with a TextAsset reference.
/// </summary>
public class VersionTag : MonoBehaviour
{
	public string tag;
	public TextAsset tagFile;
}
