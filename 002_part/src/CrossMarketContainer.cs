using System.Collections.Generic;
using UnityEngine;

namespace CrossMarket {
	/// <summary>
	/// Holds the banners the metrics client hands over, as children.
	/// </summary>
	public class CrossMarketContainer : MonoBehaviour {
		protected List<CrossMarketBanner> banners = new List<CrossMarketBanner>();

		public virtual void AddBanner(MetricsManagerScript.Banner desc, float scale) {
			CrossMarketBanner banner = CrossMarketBanner.Create(desc, scale);
			banner.transform.parent = transform;
			banners.Add(banner);
		}
	}
}
