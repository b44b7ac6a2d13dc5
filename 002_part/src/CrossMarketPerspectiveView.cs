/*
 * Sets up a perspective overlay camera at z = -100 that draws after lower-depth cameras and sees
 * only the helper's layer.
 */
using UnityEngine;

public class CrossMarketPerspectiveView : CrossMarketBaseView
{
	protected override void Setup()
	{
		base.gameObject.AddComponent<Camera>();
		base.transform.position = new Vector3(0f, 0f, -100f);
		base.camera.orthographic = false;
		base.camera.clearFlags = CameraClearFlags.Depth;
		base.camera.depth = 1000f;
		base.camera.near = 0.3f;
		base.camera.far = 1000f;
		base.camera.cullingMask = 1 << CrossMarketRenderingHelper.Layer;
	}
}
