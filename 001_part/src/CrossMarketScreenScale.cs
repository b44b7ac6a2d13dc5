/*
 * Returns a scale of 0.8 × screen height / 768, so a 1536-pixel-tall screen gives 1.6.
 */
using UnityEngine;

public class CrossMarketScreenScale : CrossMarketBannerScalerInterface {
	
	public override float Scale{
		get{
			return .8f	*  Screen.height / 768f;
		}
	}
}
