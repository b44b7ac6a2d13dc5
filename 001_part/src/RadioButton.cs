/*
 * Runs a button as one member of a radio group. Init builds a normal and a down sprite from
 * SpriteSet names and centres a BoxCollider on the normal sprite. A raycast hit sends
 * RadioButtonIsSelected upwards. Any RadioButton that receives it with another button as the
 * argument clears its pushed state. The sprite members are null before Init and after FreeButton.
 */
using UnityEngine;
public class RadioButton : MonoBehaviour
{
	public void ResetDownSpritePosition()
	{
		// Call this after moving the normal sprite so the down sprite follows it with the same
		// offset.
		mDownButtonSprite.SetPosition(mNormalButtonSprite.GetPosition() + DownSpriteOffset);
	}
	
	public Sprite NormalButtonSprite
	{
		get { return mNormalButtonSprite; }
		set { mNormalButtonSprite = value; }
	}
	
	public Sprite DownButtonSprite
	{
		get { return mDownButtonSprite; }
		set { mDownButtonSprite = value; }
	}
	
	/*
	 * visually pick me (the UBER RADIO BUTTON)
	 */
	bool Pushed {
		set {
			mPushed = value;
			// The pushed state is mirrored into the label, so the label's look follows every
			// change.
			textLabel.Pushed = value;
		}
		get { return mPushed; }
	}

	public float GetZ()
	{
		return mNormalButtonSprite.GetZ();
	}
		
		
	// Use this for initialization
	void Start ()
	{
		// When InstanciatedFromCode is true, the caller must run a public Init overload instead.
		if (!InstanciatedFromCode)
		{
			Init();
		}	
	}
	
	public void Init(
			string normalSpriteName,
			string downSpriteName,
			Vector2 screenPos,
			Button.TextLabel text
		)
	{
		// The label is replaced before the shared Init runs, so textLabel.Init configures this
		// label.
		textLabel = text;
		Init(normalSpriteName, downSpriteName, screenPos);
	}
	
	public void Init(
			string normalSpriteName,
			string downSpriteName,
			Vector2 screenPos
			)
	{
		NormalSpriteName = normalSpriteName;
		DownSpriteName = downSpriteName;
		ScreenPosition = screenPos;
		Init();	
	}
		
	/// <summary>
	/// Order matters: the sprites must exist before they are layered and positioned, and the
	/// collider reads the normal sprite's position and size.
	/// </summary>
	private void Init()
	{
		CreateButtonSprites();
		SetSpriteToAppropriateLayer();
		
		InitButtonSprite();
		
		SetBoxColliderPosition();
		textLabel.Init(this);
		SetVisible(ButtonIsVisible);
		SendMessage("OnButtonInit", SendMessageOptions.DontRequireReceiver);
	}
		
	public void FreeButton()
	{
		mNormalButtonSprite.FreeSprite();
		mDownButtonSprite.FreeSprite();
		
		mNormalButtonSprite = null;
		mDownButtonSprite = null;
	}
	
	private void CreateButtonSprites()
	{
		mNormalButtonSprite = SpriteSet.InstanciateSprite(NormalSpriteName);
		// An empty down name reuses the normal image, so two separate sprites still exist.
		if (DownSpriteName.Length == 0)
		{
			mDownButtonSprite = SpriteSet.InstanciateSprite(NormalSpriteName);
		}
		else 
		{
			mDownButtonSprite = SpriteSet.InstanciateSprite(DownSpriteName);
		}
	}
	
	private void SetSpriteToAppropriateLayer()
	{
		mNormalButtonSprite.SetDrawLayer((int)SpriteSet.DrawLayer.BUTTON);
		mDownButtonSprite.SetDrawLayer((int)SpriteSet.DrawLayer.BUTTON);
	}
	
	private void InitButtonSprite()
	{
		mNormalButtonSprite.SetPosition(ScreenPosition);
		mDownButtonSprite.SetPosition(ScreenPosition + DownSpriteOffset);
		
		mNormalButtonSprite.SetZ(-720f);
		mDownButtonSprite.SetZ(-720f);
		// The button starts unpushed, so the down sprite is hidden.
		mDownButtonSprite.hidden = true;
	}
	
	private void SetBoxColliderPosition()
	{
		Vector2 pos = mNormalButtonSprite.GetPosition();
		// middle of button
		pos.x = pos.x + mNormalButtonSprite.width / 2;
		// Example: a 60x20 sprite at screen (100, 40) gives world centre (130, -50).
		pos.y = -pos.y - mNormalButtonSprite.height / 2; // the y-inversion is since this is a WORLD position, not downright screen position
		
    	this.gameObject.transform.position = new Vector3(pos.x, pos.y);
		UpdateColliderSize();	
	}
	
	public void SetColliderResize( Button.ColliderResize resize )
	{
		colliderResize = resize;
		UpdateColliderSize();
	}
	
	public void UpdateColliderSize()
	{
		// update collider size
		BoxCollider col = this.gameObject.GetComponent<BoxCollider>();
		if (col == null)
		{
			col = this.gameObject.AddComponent<BoxCollider>();
		}
		
		// The sprite size is grown by colliderResize.Size, for example 60x20 plus (10, 4) gives
		// 70x24.
		col.size = new Vector3( 
			mNormalButtonSprite.width + colliderResize.Size.x,
			mNormalButtonSprite.height + colliderResize.Size.y,
			1
		);
		
		col.center = new Vector3( colliderResize.Center.x, colliderResize.Center.y, 0 );
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!ButtonIsVisible)
		{
			// Only the flag is cleared here, and the sprites' hidden flags are left unchanged.
			Pushed = false;
		}
	}
	
	public void SetVisible(bool val)
	{
		this.ButtonIsVisible = val;
		
		// Both sprites are hidden first, so a visible button shows exactly one of them.
		mDownButtonSprite.hidden = true;
		mNormalButtonSprite.hidden = true;
		if (ButtonIsVisible) 
		{
			if (Pushed) 
			{
				mDownButtonSprite.hidden = false;
			} else 
			{
				mNormalButtonSprite.hidden = false;
			}
		}
		textLabel.Visible = ButtonIsVisible;
    }
	
	private void OnHitByRayCast()
	{
		// Hidden or disabled buttons ignore hits and do not notify the group.
		if (ButtonIsVisible && ButtonIsEnabled)
		{
			// This is sent before Click, and it reaches this object too, where the argument equals
			// this so nothing changes.
			SendMessageUpwards("RadioButtonIsSelected", this, SendMessageOptions.DontRequireReceiver);
			Click();
		}
	}
	
	private void Click()
	{
		SendMessage("OnButtonClicked", SendMessageOptions.DontRequireReceiver);

		Pushed = true;
		mNormalButtonSprite.hidden = true;
		mDownButtonSprite.hidden = false;
		
		mHoldTimer.resetTime();
		mHoldTimer.startTime();
	}
	
	private void RadioButtonIsSelected(object obj)
	{
		// A non-RadioButton argument becomes null and so also unpushes this button.
		if (obj as RadioButton != this)
		{
			Pushed = false;
			// The normal sprite reappears only if the button is visible.
			mNormalButtonSprite.hidden = !ButtonIsVisible;
			mDownButtonSprite.hidden = true;
			
			mHoldTimer.stopTime();
			mHoldTimer.resetTime();
			
			SendMessage("OnButtonUnselected", SendMessageOptions.DontRequireReceiver);
			
		}
	}
	
	private void OnButtonInfo()
	{
		mHoldTimer.stopTime();
		mHoldTimer.resetTime();
	}
	
	private bool InputIsOverButton()
	{
		Camera mainCamera = Camera.mainCamera;
		Vector3 buttonCorrection = Vector3.zero;
		
		Vector3 mousePosInWorld = mainCamera.ScreenToWorldPoint( new Vector3( Input.mousePosition.x, Input.mousePosition.y,
																			mainCamera.nearClipPlane ) );
		// Flipping y here undoes the inversion used for world positions, so the point compares
		// with ScreenPosition.
		mousePosInWorld.y = - mousePosInWorld.y;
		
		// The rectangle is the sprite area widened by the left, right, top and bottom margins, and
		// buttonCorrection adds nothing since it is zero.
		if ( (mousePosInWorld.x >= (ScreenPosition.x - buttonCorrection.x - colliderResize.left)) &&
			 (mousePosInWorld.x <= (ScreenPosition.x + mNormalButtonSprite.width + buttonCorrection.x + colliderResize.right)) &&
			 (mousePosInWorld.y >= (ScreenPosition.y - buttonCorrection.y - colliderResize.top)) &&
			 (mousePosInWorld.y <= (ScreenPosition.y + mNormalButtonSprite.height + buttonCorrection.y + colliderResize.bottom))
		   )
		{
				return true;
		}
		return false;
	}
	
    public void UpdateTransform()
    {
        // Null checks let this run before Init or after FreeButton.
        if (mNormalButtonSprite != null) mNormalButtonSprite.Transform();
        if (mDownButtonSprite != null) mDownButtonSprite.Transform();
    }
	
	private const float BUTTON_INFO_TRIGGER_TIME = .5f;
	
	private Sprite mNormalButtonSprite;
	private Sprite mDownButtonSprite;
	private bool mPushed;
	private Timer mHoldTimer = new Timer();
	
    public Vector2 ScreenPosition = new Vector2(0, 0);
	public bool ButtonIsVisible = true;
	public bool ButtonIsEnabled = true;
	public bool InstanciatedFromCode = true;
	public string NormalSpriteName = string.Empty;
	public string DownSpriteName = string.Empty;
	public Vector2 DownSpriteOffset = new Vector2();
	public Button.ColliderResize colliderResize = new Button.ColliderResize();
	public Button.TextLabel textLabel = new Button.TextLabel();
}
