using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Draws the sprites of one atlas material as a single batch: four vertices, UVs and colours per
/// sprite in shared buffers, and the triangles in drawing order. Buffers grow by blocks of quads.
/// Also steps the animations of its sprites each frame.
/// </summary>
public class SpriteManager : MonoBehaviour
{
	/// <summary>
	/// The settings this manager was made from.
	/// </summary>
	public SpriteManagerInfo Infos { get; set; }

	// The batch buffers (what the mesh holds).
	public Vector3[] vertices = new Vector3[0];
	public Vector2[] UVs = new Vector2[0];
	public Color[] colors = new Color[0];
	public int[] triangles = new int[0];

	private Material mMaterial;
	private int mBlockSize = 1;
	private int mRenderQueue = -1;

	// One slot per quad; null marks a free quad.
	private List<SubSprite> mSlots = new List<SubSprite>();
	// The live sprites in drawing order (first drawn first).
	private List<SubSprite> mDrawOrder = new List<SubSprite>();

	/// <summary>
	/// May come before Init; the queue is then applied to the material Init receives.
	/// </summary>
	public void SetRenderQueue(int queue)
	{
		mRenderQueue = queue;
		if (mMaterial != null)
		{
			mMaterial.renderQueue = queue;
		}
	}

	/// <summary>
	/// The bounds and batching flags have no effect here: there is no mesh object to bound or split.
	/// </summary>
	public void Init(Material material, int blockSize, bool autoUpdateBounds, bool noBatching)
	{
		mMaterial = material;
		mBlockSize = blockSize;
		if (mRenderQueue != -1)
		{
			mMaterial.renderQueue = mRenderQueue;
		}
		// Missing art: an atlas material without its texture gets the blank placeholder of its name.
		if (mMaterial.mainTexture == null)
		{
			mMaterial.mainTexture = AssetLoader.Load<Texture>(Infos.materialName);
		}
		Grow();
	}

	/// <summary>
	/// Applies the manager's filtering for the current screen mode to the atlas texture.
	/// </summary>
	public void UpdateFilterMode()
	{
		mMaterial.mainTexture.filterMode = Screen.fullScreen ? Infos.FullScreenFiltering : Infos.WindowedFiltering;
	}

	/// <summary>
	/// A pixel of the atlas (top-left origin, y down) to its UV (bottom-left origin, y up).
	/// </summary>
	public Vector2 PixelCoordToUVCoord(Vector2 xy)
	{
		Texture texture = mMaterial.mainTexture;
		return new Vector2(xy.x / texture.width, 1f - xy.y / texture.height);
	}

	/// <summary>
	/// A size in atlas pixels to a size in UV space.
	/// </summary>
	public Vector2 PixelSpaceToUVSpace(Vector2 xy)
	{
		Texture texture = mMaterial.mainTexture;
		return new Vector2(xy.x / texture.width, xy.y / texture.height);
	}

	/// <summary>
	/// Gives the sprite a free quad, growing the buffers by a block when none is left. New sprites
	/// are drawn last.
	/// </summary>
	public SubSprite AddSprite(Sprite sprite)
	{
		int index = mSlots.IndexOf(null);
		if (index < 0)
		{
			index = mSlots.Count;
			Grow();
		}
		SubSprite subSprite = new SubSprite();
		subSprite.sprite = sprite;
		subSprite.quad = new SpriteQuad();
		subSprite.quad.subSprite = subSprite;
		subSprite.quad.index = index;
		subSprite.quad.mv1 = subSprite.quad.uv1 = subSprite.quad.cv1 = index * 4;
		subSprite.quad.mv2 = subSprite.quad.uv2 = subSprite.quad.cv2 = index * 4 + 1;
		subSprite.quad.mv3 = subSprite.quad.uv3 = subSprite.quad.cv3 = index * 4 + 2;
		subSprite.quad.mv4 = subSprite.quad.uv4 = subSprite.quad.cv4 = index * 4 + 3;
		subSprite.quad.SetBuffers(vertices, UVs);
		mSlots[index] = subSprite;
		mDrawOrder.Add(subSprite);
		BuildTriangles();
		return subSprite;
	}

	/// <summary>
	/// Collapses the sprite's quad and frees it for the next sprite.
	/// </summary>
	public void RemoveSprite(SubSprite subSprite)
	{
		subSprite.quad.SetMeshVert(Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero);
		mSlots[subSprite.quad.index] = null;
		mDrawOrder.Remove(subSprite);
		BuildTriangles();
	}

	/// <summary>
	/// Orders the sprites by draw layer (higher layers drawn later, on top), keeping the order within
	/// a layer, or with byDepth putting the farthest (highest z) first within a layer.
	/// </summary>
	public void SortDrawingOrder(bool byDepth)
	{
		if (byDepth)
		{
			mDrawOrder = mDrawOrder.OrderBy(s => s.drawLayer).ThenByDescending(s => s.sprite.GetZ()).ToList();
		}
		else
		{
			mDrawOrder = mDrawOrder.OrderBy(s => s.drawLayer).ToList();
		}
		BuildTriangles();
	}

	void Update()
	{
		// Copied first: an animation's end may free or create sprites.
		foreach (SubSprite subSprite in mDrawOrder.ToArray())
		{
			if (subSprite.anim != null)
			{
				subSprite.sprite.StepAnim(Time.deltaTime);
			}
		}
	}

	private void Grow()
	{
		int quads = mSlots.Count + mBlockSize;
		System.Array.Resize(ref vertices, quads * 4);
		System.Array.Resize(ref UVs, quads * 4);
		System.Array.Resize(ref colors, quads * 4);
		while (mSlots.Count < quads)
		{
			mSlots.Add(null);
		}
		foreach (SubSprite subSprite in mSlots)
		{
			if (subSprite != null)
			{
				subSprite.quad.SetBuffers(vertices, UVs);
			}
		}
	}

	private void BuildTriangles()
	{
		triangles = new int[mDrawOrder.Count * 6];
		int i = 0;
		foreach (SubSprite subSprite in mDrawOrder)
		{
			SpriteQuad quad = subSprite.quad;
			// Clockwise seen from the camera: upper-left, upper-right, lower-right, lower-left.
			triangles[i++] = quad.mv1;
			triangles[i++] = quad.mv4;
			triangles[i++] = quad.mv3;
			triangles[i++] = quad.mv1;
			triangles[i++] = quad.mv3;
			triangles[i++] = quad.mv2;
		}
	}
}
