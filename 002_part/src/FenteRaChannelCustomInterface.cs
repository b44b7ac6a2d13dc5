using UnityEngine;

/// <summary>
/// Per-game settings of the banner strip, put beside FenteRaChannelContainer.
/// </summary>
public class FenteRaChannelCustomInterface : MonoBehaviour {
	public bool foldedByDefault = true;
	public bool showChannel = true;

	public bool FoldedByDefault {
		get { return foldedByDefault; }
	}

	/// <summary>
	/// False removes the strip once its banners arrive.
	/// </summary>
	public bool Enabled {
		get { return showChannel; }
	}
}
