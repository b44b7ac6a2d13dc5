using UnityEngine;

/// <summary>
/// Layers of the cross-market panel: it sits on LayerDisabled, and on Layer only while its own
/// camera draws.
/// </summary>
public static class CrossMarketRenderingHelper {
	public const int Layer = 31;
	public const int LayerDisabled = 30;

	/// <summary>
	/// Every other camera stops drawing both layers.
	/// </summary>
	public static void DisableCrossMarketRenderingOnOtherCameras(Camera except) {
		foreach (Camera camera in Object.FindObjectsOfType(typeof(Camera))) {
			if (camera != except) {
				camera.cullingMask &= ~((1 << Layer) | (1 << LayerDisabled));
			}
		}
	}
}
