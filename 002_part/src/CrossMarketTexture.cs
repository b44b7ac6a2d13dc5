using UnityEngine;

namespace CrossMarket {
	/// <summary>
	/// A textured quad, turned by the given rotation.
	/// </summary>
	public class CrossMarketTexture : CrossMarketObject {
		public static CrossMarketTexture Create(Material material, string name, Quaternion rotation) {
			CrossMarketTexture texture = Create<CrossMarketTexture>(material, name);
			texture.transform.localRotation = rotation;
			return texture;
		}
	}
}
