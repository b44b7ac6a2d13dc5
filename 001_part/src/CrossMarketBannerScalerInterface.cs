using UnityEngine;

/// <summary>
/// Put beside a cross-market container: the scale its banners get.
/// </summary>
public abstract class CrossMarketBannerScalerInterface : MonoBehaviour {
	public abstract float Scale { get; }
}
