using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Darkens the registered materials (managers marked AFFECTED_BY_ECLIPSE) while an eclipse is on,
/// fading over FADE_TIME seconds, and brings them back after.
/// </summary>
public class EclipseHandler
{
	private static EclipseHandler mInstance = null;

	private const float FADE_TIME = 2.0f;
	private static readonly Color ECLIPSE_TINT = new Color(0.35f, 0.35f, 0.5f, 1f);

	private List<Material> mMaterials = new List<Material>();
	private List<Color> mOriginalColors = new List<Color>();
	private float mDarkness = 0f;

	public static EclipseHandler Instance()
	{
		if (mInstance == null)
		{
			mInstance = new EclipseHandler();
		}
		return mInstance;
	}

	/// <summary>
	/// Whether the eclipse is on (nothing in the code sets it to true).
	/// </summary>
	public bool Eclipse { get; set; }

	public void RegisterMaterial(Material material)
	{
		mMaterials.Add(material);
		mOriginalColors.Add(material.color);
		Apply();
	}

	public void Update()
	{
		float target = Eclipse ? 1f : 0f;
		if (mDarkness == target)
		{
			return;
		}
		float step = Time.deltaTime / FADE_TIME;
		mDarkness = Eclipse ? Mathf.Min(1f, mDarkness + step) : Mathf.Max(0f, mDarkness - step);
		Apply();
	}

	/// <summary>
	/// A new level starts without eclipse; materials destroyed with the old level are dropped.
	/// </summary>
	public static void OnLevelWasLoaded(int level)
	{
		EclipseHandler handler = Instance();
		handler.Eclipse = false;
		handler.mDarkness = 0f;
		for (int i = handler.mMaterials.Count - 1; i >= 0; i--)
		{
			if (handler.mMaterials[i] == null)
			{
				handler.mMaterials.RemoveAt(i);
				handler.mOriginalColors.RemoveAt(i);
			}
		}
		handler.Apply();
	}

	private void Apply()
	{
		for (int i = 0; i < mMaterials.Count; i++)
		{
			Color original = mOriginalColors[i];
			Color dark = new Color(original.r * ECLIPSE_TINT.r, original.g * ECLIPSE_TINT.g, original.b * ECLIPSE_TINT.b, original.a);
			mMaterials[i].color = Color.Lerp(original, dark, mDarkness);
		}
	}
}
