using UnityEngine;

/// <summary>
/// One sprite of a SpriteManager batch, placed in screen pixels with y down (its client object
/// sits at (x, -y, z), the top-left corner). Shows the frames of its SpriteInfo's animations.
/// Not UnityEngine.Sprite.
/// </summary>
public class Sprite
{
	public delegate void AnimCompleteDelegate();

	/// <summary>
	/// Size in screen pixels: the current frame's logical size, or the size SetSizeXY gave.
	/// </summary>
	public float width { get; private set; }
	public float height { get; private set; }

	/// <summary>
	/// The name of its SpriteInfo.
	/// </summary>
	public string Name { get; private set; }

	/// <summary>
	/// The object whose transform places the sprite; Transform() copies it to the batch.
	/// </summary>
	public GameObject client { get; private set; }

	public bool hidden
	{
		get { return mHidden; }
		set
		{
			mHidden = value;
			Transform();
		}
	}

	private SpriteInfo mInfo;
	private SpriteManager mManager;
	private SubSprite mSubSprite;
	private Spriteoid mFrame;
	private bool mHidden = false;
	private bool mSized = false;
	private bool mLoop = false;
	private float mFrameTimeLeft = 0f;
	private Color mColor = new Color(1f, 1f, 1f, 1f);
	private AnimCompleteDelegate mAnimComplete = null;

	/// <summary>
	/// Made by SpriteSet: a new quad of the info's manager showing the first frame of the default
	/// animation, at the screen origin.
	/// </summary>
	public Sprite(SpriteInfo info)
	{
		mInfo = info;
		Name = info.name;
		mManager = info.ManagerInfo.ManagerInstance;
		client = new GameObject(info.name);
		// Under the manager, which outlives level loads, unless the game re-parents it.
		client.transform.parent = mManager.transform;
		mSubSprite = mManager.AddSprite(this);
		ShowFrame(info.DefaultAnim.Spriteoids[0]);
	}

	internal SpriteManager Manager { get { return mManager; } }

	public void SetPosition(Vector2 position)
	{
		client.transform.position = new Vector3(position.x, -position.y, client.transform.position.z);
		Transform();
	}

	public Vector2 GetPosition()
	{
		Vector3 position = client.transform.position;
		return new Vector2(position.x, -position.y);
	}

	public void SetCenterPosition(Vector2 center)
	{
		SetPosition(new Vector2(center.x - width / 2f, center.y - height / 2f));
	}

	public void SetCenterPosition(float x, float y)
	{
		SetCenterPosition(new Vector2(x, y));
	}

	public Vector2 GetCenterPosition()
	{
		return GetPosition() + new Vector2(width / 2f, height / 2f);
	}

	/// <summary>
	/// Depth: lower z is nearer the camera.
	/// </summary>
	public void SetZ(float z)
	{
		Vector3 position = client.transform.position;
		client.transform.position = new Vector3(position.x, position.y, z);
		Transform();
	}

	public float GetZ()
	{
		return client.transform.position.z;
	}

	/// <summary>
	/// Higher layers draw over lower ones (see SpriteSet.DrawLayer).
	/// </summary>
	public void SetDrawLayer(int layer)
	{
		mSubSprite.drawLayer = layer;
		mManager.SortDrawingOrder(false);
		Transform();
	}

	public void SetSizeXY(float newWidth, float newHeight)
	{
		width = newWidth;
		height = newHeight;
		mSized = true;
		Transform();
	}

	public void SetColor(Color color)
	{
		mColor = color;
		Transform();
	}

	/// <summary>
	/// Gives the quad back to the manager and destroys the client. The sprite is not used after.
	/// </summary>
	public void FreeSprite()
	{
		mSubSprite.anim = null;
		mManager.RemoveSprite(mSubSprite);
		ZManager.Remove(this);
		SpriteSet.Remove(this);
		Object.Destroy(client);
	}

	/// <summary>
	/// Writes the quad from the client's transform, the current frame, size, colour and hidden flag.
	/// </summary>
	public void Transform()
	{
		SpriteQuad quad = mSubSprite.quad;
		if (mHidden)
		{
			quad.SetMeshVert(Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero);
			return;
		}

		// Local box, from the top-left corner, y up: the frame's image sits at its offset from the
		// lower-left of the logical box, and its drawn size is the logical size times logicalToSize.
		float stretchX = width / mFrame.logicalSize.x;
		float stretchY = height / mFrame.logicalSize.y;
		float left = mFrame.offset.x * stretchX - mFrame.referenceOffset.x;
		float bottom = -height + mFrame.offset.y * stretchY + mFrame.referenceOffset.y;
		float right = left + width * mFrame.logicalToSize.x;
		float top = bottom + height * mFrame.logicalToSize.y;

		Vector3 position = client.transform.position;
		Vector3 scale = client.transform.localScale;
		float z = position.z;
		if (mInfo.ManagerInfo.UseDrawLayerAsZOrder)
		{
			z -= mSubSprite.drawLayer;
		}
		left = position.x + left * scale.x;
		right = position.x + right * scale.x;
		bottom = position.y + bottom * scale.y;
		top = position.y + top * scale.y;
		quad.SetMeshVert(new Vector3(left, top, z), new Vector3(left, bottom, z),
						 new Vector3(right, bottom, z), new Vector3(right, top, z));

		// UV corner is the frame's top-left; a flipped frame swaps left and right.
		float u1 = mFrame.corner.x;
		float u2 = mFrame.corner.x + mFrame.size.x;
		if (mFrame.flip)
		{
			float u = u1;
			u1 = u2;
			u2 = u;
		}
		float vTop = mFrame.corner.y;
		float vBottom = mFrame.corner.y - mFrame.size.y;
		quad.UVs[quad.uv1] = new Vector2(u1, vTop);
		quad.UVs[quad.uv2] = new Vector2(u1, vBottom);
		quad.UVs[quad.uv3] = new Vector2(u2, vBottom);
		quad.UVs[quad.uv4] = new Vector2(u2, vTop);

		mManager.colors[quad.cv1] = mColor;
		mManager.colors[quad.cv2] = mColor;
		mManager.colors[quad.cv3] = mColor;
		mManager.colors[quad.cv4] = mColor;
	}

	/// <summary>
	/// Plays the named animation of the sprite from its first frame. A looped
	/// animation starts over at its end; either way the anim-complete delegate is called at the end.
	/// </summary>
	public void PlayAnim(string animName, bool loop)
	{
		AnimationInfo animInfo;
		if (!mInfo.Animations.TryGetValue(animName, out animInfo))
		{
			Debug.LogWarning("Animation " + animName + " not found in " + Name);
			return;
		}
		mSubSprite.anim = new UVAnimation(mSubSprite, animInfo);
		mLoop = loop;
		NextFrame();
	}

	/// <summary>
	/// Stops on the frame shown.
	/// </summary>
	public void StopAnim()
	{
		mSubSprite.anim = null;
	}

	public void SetAnimCompleteDelegate(AnimCompleteDelegate animComplete)
	{
		mAnimComplete = animComplete;
	}

	/// <summary>
	/// Called by the manager each frame while an animation plays. Frame durations are milliseconds;
	/// at most one frame is stepped per call.
	/// </summary>
	public void StepAnim(float deltaTime)
	{
		mFrameTimeLeft -= deltaTime * 1000f;
		if (mFrameTimeLeft <= 0f)
		{
			NextFrame();
		}
	}

	private void NextFrame()
	{
		UVAnimation anim = mSubSprite.anim;
		Spriteoid frame;
		if (anim.GetNextFrame(out frame))
		{
			mFrameTimeLeft = frame.duration;
			ShowFrame(frame);
			return;
		}

		// The end: a looped animation starts over on the next step, the other stops on its last
		// frame. The delegate may play another animation or free the sprite.
		if (mLoop)
		{
			anim.Reset();
		}
		else
		{
			mSubSprite.anim = null;
		}
		if (mAnimComplete != null)
		{
			mAnimComplete();
		}
	}

	private void ShowFrame(Spriteoid frame)
	{
		mFrame = frame;
		if (!mSized)
		{
			width = frame.logicalSize.x;
			height = frame.logicalSize.y;
		}
		Transform();
	}
}
