using System.Collections;
using UnityEngine;

namespace CrossMarket {
	/// <summary>
	/// One banner of the client config: sized from its description at once, its image loaded
	/// through WWW. A view is kept in PlayerPrefs for later sessions and reported to the metrics
	/// client.
	/// </summary>
	public class CrossMarketBanner : CrossMarketObject {
		private MetricsManagerScript.Banner desc;
		private bool loaded = false;
		private bool viewedOnLoad = false;

		public static CrossMarketBanner Create(MetricsManagerScript.Banner desc, float scale) {
			CrossMarketBanner banner = Create<CrossMarketBanner>(new Material(), "Banner " + desc.id);
			banner.transform.localScale = new Vector3(desc.width * scale, desc.height * scale, 1);
			banner.desc = desc;
			banner.viewedOnLoad = PlayerPrefs.GetInt(ViewedKey(desc), 0) == 1;
			banner.StartCoroutine(banner.Load());
			return banner;
		}

		public bool IsLoaded {
			get { return loaded; }
		}

		/// <summary>
		/// Seen in an earlier session.
		/// </summary>
		public bool WasViewedOnLoad {
			get { return viewedOnLoad; }
		}

		public void OnView() {
			PlayerPrefs.SetInt(ViewedKey(desc), 1);
			PlayerPrefs.Save();
			MetricsManagerScript.ReportBannerView(desc);
		}

		private IEnumerator Load() {
			WWW download = new WWW(desc.image);
			yield return download;
			if (string.IsNullOrEmpty(download.error)) {
				renderer.material.mainTexture = download.texture;
				loaded = true;
			} else {
				Debug.LogWarning("Banner " + desc.id + " not loaded: " + download.error);
			}
			download.Dispose();
		}

		private static string ViewedKey(MetricsManagerScript.Banner desc) {
			return "CrossMarketViewed_" + desc.id;
		}
	}
}
