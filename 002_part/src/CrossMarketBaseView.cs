/*
 * Drives an overlay camera: Awake runs the subclass Setup, which must add the camera used by every
 * later step. Each LateUpdate broadcasts mouse Down, Release and Drag rays under root, and root
 * objects sit on the helper's layer only between OnPreCull and OnPostRender.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class CrossMarketBaseView : MonoBehaviour
{
	public GameObject root;

	private List<GameObject> elements = new List<GameObject>();

	private Vector3 previousPosition = Vector3.zero;

	public void Add(GameObject obj)
	{
		this.elements.Add(obj);
	}

	private void Awake()
	{
		this.Setup();
	}

	protected virtual void Setup()
	{
	}

	private void LateUpdate()
	{
		this.UpdateTouch();
	}

	private void UpdateCameraLayers()
	{
		CrossMarketRenderingHelper.DisableCrossMarketRenderingOnOtherCameras(base.camera);
		// Restricts this camera to the helper's layer, so it draws only the root objects moved
		// onto that layer.
		base.camera.cullingMask = 1 << CrossMarketRenderingHelper.Layer;
	}

	private void UpdateTouch()
	{
		Vector3 mousePosition = Input.mousePosition;
		Ray ray = base.camera.ScreenPointToRay(mousePosition);
		bool mouseButtonDown = Input.GetMouseButtonDown(0);
		bool mouseButtonUp = Input.GetMouseButtonUp(0);
		if (mouseButtonDown)
		{
			this.root.BroadcastMessage("Down", ray, SendMessageOptions.DontRequireReceiver);
		}
		if (mouseButtonUp)
		{
			this.root.BroadcastMessage("Release", ray, SendMessageOptions.DontRequireReceiver);
		}
		// Drag fires only on frames that are neither a press nor a release, with the button held
		// and the pointer moved since last frame.
		if (!mouseButtonDown && !mouseButtonUp && Input.GetMouseButton(0) && mousePosition != this.previousPosition)
		{
			this.root.BroadcastMessage("Drag", ray, SendMessageOptions.DontRequireReceiver);
		}
		// Stored on every frame, press and release frames included, so the Drag test compares
		// against the previous frame's position.
		this.previousPosition = mousePosition;
	}

	private void OnPreCull()
	{
		this.UpdateCameraLayers();
		this.SetLayers();
	}

	private void SetLayers()
	{
		this.root.BroadcastMessage("SetLayer", CrossMarketRenderingHelper.Layer, SendMessageOptions.DontRequireReceiver);
	}

	private void ResetLayers()
	{
		this.root.BroadcastMessage("SetLayer", CrossMarketRenderingHelper.LayerDisabled, SendMessageOptions.DontRequireReceiver);
	}

	private void OnPostRender()
	{
		this.ResetLayers();
	}

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}
}
