using UnityEngine;

//----------------------------------------------------------------------
// Button.cs
// The game's menu button, in screen pixels (y down from the top-left corner). Its BoxCollider sits at
// the matching world point (x, -y), where the RayCasterManager hits it. A tap sends OnButtonClicked on
// release; held for a while it sends OnButtonInfo, and the release after that OnButtonQuit.
//----------------------------------------------------------------------
public class Button : MonoBehaviour
{
	/// <summary>
	/// The text of a button: a TextMesh child of its owner, a little lower while the button is pushed.
	/// </summary>
	[System.Serializable]
	public class TextLabel
	{
		private const float PUSHED_OFFSET = 2f;

		private GameObject mTextObject;
		private string mText = string.Empty;
		private bool mTextFromLocal = true;
		private bool mVisible = true;
		private bool mPushed;

		public bool Pushed
		{
			set { mPushed = value; Refresh(); }
		}

		public bool Visible
		{
			set { mVisible = value; Refresh(); }
		}

		/// <summary>
		/// True (the default): Text is a locale id, shown translated.
		/// </summary>
		public bool TextFromLocal
		{
			set { mTextFromLocal = value; Refresh(); }
		}

		public string Text
		{
			set { mText = value; Refresh(); }
		}

		public void Init(MonoBehaviour owner)
		{
			if (mTextObject == null)
			{
				mTextObject = new GameObject(owner.name + "Text", typeof(TextMesh));
				mTextObject.transform.parent = owner.transform;
			}
			Refresh();
		}

		private void Refresh()
		{
			// Values set before Init are kept and shown once the text object exists.
			if (mTextObject == null)
				return;

			mTextObject.GetComponent<TextMesh>().text = mTextFromLocal ? Localize(mText) : mText;
			mTextObject.active = mVisible;
			mTextObject.transform.localPosition = new Vector3(0, mPushed ? -PUSHED_OFFSET : 0, -1);
		}
	}

	/// <summary>
	/// Grows a button's collider (Size, moved by Center) and its hit rectangle (left, right, top, bottom)
	/// beyond its image.
	/// </summary>
	[System.Serializable]
	public class ColliderResize
	{
		public Vector2 Size = Vector2.zero;
		public Vector2 Center = Vector2.zero;
		public float left;
		public float right;
		public float top;
		public float bottom;
	}

	private const float BUTTON_INFO_TRIGGER_TIME = .5f;

	// ids of the menu item (MenuItemInfo buttonUID, submenuID, hasTextPopup, tooltipTitleID, tooltipTextID)
	public int UID;
	public int mSubMenuID;
	public bool mHasTextPopup;
	public string mTooltipTitleID = string.Empty;
	public string mTooltipTextID = string.Empty;

	public Vector2 ButtonSize = new Vector2(64, 64);
	public bool ButtonIsVisible = true;
	public bool ButtonIsEnabled = true;
	public TextLabel textLabel = new TextLabel();

	private Vector2 mScreenPosition;
	private bool mPushed;
	private bool mInfoSent;
	private Timer mHoldTimer = new Timer();

	/// <summary>
	/// Top-left corner in screen pixels; UpdatePosition moves the button there.
	/// </summary>
	public Vector2 ScreenPosition
	{
		get { return mScreenPosition; }
		set { mScreenPosition = value; }
	}

	// Start, not Awake: a button made from a prefab gets its settings before its first frame.
	void Start()
	{
		UpdatePosition();
		textLabel.Init(this);
		SetVisible(ButtonIsVisible);
		SendMessage("OnButtonInit", SendMessageOptions.DontRequireReceiver);
	}

	public void UpdatePosition()
	{
		BoxCollider col = gameObject.GetComponent<BoxCollider>();
		if (col == null)
		{
			col = gameObject.AddComponent<BoxCollider>();
		}
		col.size = new Vector3(ButtonSize.x, ButtonSize.y, 1);

		// middle of the button; world y is the screen y negated
		transform.position = new Vector3(mScreenPosition.x + ButtonSize.x / 2, -mScreenPosition.y - ButtonSize.y / 2, transform.position.z);
	}

	public void SetVisible(bool val)
	{
		ButtonIsVisible = val;
		textLabel.Visible = val;
	}

	public void SetEnabled(bool val)
	{
		ButtonIsEnabled = val;
	}

	private void OnHitByRayCast()
	{
		if (ButtonIsVisible && ButtonIsEnabled)
		{
			mPushed = true;
			mInfoSent = false;
			textLabel.Pushed = true;
			mHoldTimer.resetTime();
			mHoldTimer.startTime();
		}
	}

	void Update()
	{
		if (!mPushed)
			return;

		mHoldTimer.Update();
		if (Input.GetMouseButtonUp(0))
		{
			mPushed = false;
			textLabel.Pushed = false;
			// A hold showed the info, so its release only takes the info away.
			if (mInfoSent)
			{
				SendMessage("OnButtonQuit", SendMessageOptions.DontRequireReceiver);
			}
			else if (ButtonIsVisible && ButtonIsEnabled)
			{
				SendMessage("OnButtonClicked", SendMessageOptions.DontRequireReceiver);
			}
		}
		else if (!mInfoSent && mHoldTimer.getTime() >= BUTTON_INFO_TRIGGER_TIME)
		{
			mInfoSent = true;
			SendMessage("OnButtonInfo", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// The text of a locale id, or the id itself while no language is loaded.
	/// </summary>
	internal static string Localize(string id)
	{
		if (id.Length == 0 || !LocalizationManager.IsLocaleInitialized())
			return id;
		return LocalizationManager.GetLocalizedText(id).str;
	}
}
