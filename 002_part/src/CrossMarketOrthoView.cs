/*
 * Sets up an orthographic overlay camera that draws after lower-depth cameras, clearing only
 * depth.
 */
using UnityEngine;

public class CrossMarketOrthoView : CrossMarketBaseView
{
	protected override void Setup()
	{
		base.gameObject.AddComponent<Camera>();
		base.transform.position = new Vector3(0f, 0f, -100f);
		// Half the screen height, so one world unit spans one pixel.
		base.camera.orthographicSize = (float)(Screen.height / 2);
		base.camera.orthographic = true;
		base.camera.clearFlags = CameraClearFlags.Depth;
		base.camera.depth = 1000f;
		base.camera.near = -1000f;
		base.camera.far = 1000f;
		base.camera.cullingMask = 1 << CrossMarketRenderingHelper.Layer;
	}
}
