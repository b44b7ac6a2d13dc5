/*
 * Tracks selection and press-and-hold for one button in a radio group. A raycast hit does not
 * select the button directly: it is sent up to the group, which broadcasts it back to every
 * button, so the chosen one becomes pushed and the rest unselect. While pushed, Update times the
 * hold. On mouse release it sends OnButtonQuit, and also OnButtonClicked if the pointer is still
 * over the button. Holding for 0.5 s without release sends OnButtonInfo instead.
 */
using UnityEngine;

public class RadioButtonGeneric : MonoBehaviour {
    
    //belongs to a radio button group
    //broadcasts

    private const float BUTTON_INFO_TRIGGER_TIME = 0.5f;
    /// <summary>
    /// Set when this button is the one selected; cleared when another sender's selection arrives or
    /// while the button is hidden.
    /// </summary>
    private bool mPushed = false;
	
	public bool ButtonIsVisible = true;
	
	/// <summary>
	/// Started on selection; stopped on release, and stopped and reset on unselection or after
	/// OnButtonInfo.
	/// </summary>
	Timer mHoldTimer = new Timer();
    
    
	// Use this for initialization
	void Start () 
    {
        Init();
	}
	
	void Init()
	{	
        SetBoxColliderPosition();
		SetVisible( ButtonIsVisible );		
		// Lets other components on this object set themselves up at start; for example,
		// LoadLevelButton sets its label here.
		SendMessage("OnButtonInit", SendMessageOptions.DontRequireReceiver);
	}
	
	void SetBoxColliderPosition()
	{	
		UpdateColliderSize();
	}
    
	public void UpdateColliderSize()
	{
        BoxCollider box = gameObject.GetComponent<BoxCollider>();
        // An existing collider is left as it is; only when none exists is a default BoxCollider
        // added.
        if (box == null)
        {
            box = gameObject.AddComponent<BoxCollider>();
        }
	}
	
	// Update is called once per frame
	void Update () {
		
		if(!ButtonIsVisible)
		{
			// Checked every frame, so a hidden button loses its pushed state and cannot send a
			// click or info message.
			mPushed = false;	
		}
			
		if( mPushed )
		{
			mHoldTimer.Update();
			
            if(Input.GetMouseButtonUp(0))
            {
                mHoldTimer.stopTime();
                SendMessage("OnButtonQuit", SendMessageOptions.DontRequireReceiver);
                if (InputIsOverButton())
                {
                    // A release away from the button only sends OnButtonQuit, with no click.
                    SendMessage("OnButtonClicked", SendMessageOptions.DontRequireReceiver);
                }
            }
            else if (mHoldTimer.getTime() >= BUTTON_INFO_TRIGGER_TIME)
            {
                // OnButtonInfo also reaches this component's own handler, which stops and resets
                // the timer, so it fires once per hold rather than on every frame.
                SendMessage("OnButtonInfo", SendMessageOptions.DontRequireReceiver);
            }
        }		
	}
	
	
	public void SetVisible( bool val )
	{
		ButtonIsVisible = val;
	}
	
	void OnHitByRayCast()
	{
		if( ButtonIsVisible )
		{
			SendMessageUpwards( "RadioButtonIsSelected", this, SendMessageOptions.DontRequireReceiver);			
		}
	}
	
    void RadioButtonIsSelected(object obj)
    {
        // Any other sender unselects this button, including a RadioButtonGroupUnselector, for
        // which the cast gives null.
        if(obj as RadioButtonGeneric != this)
        {
            mPushed = false;
			mHoldTimer.stopTime();
			mHoldTimer.resetTime();
            SendMessage("OnButtonUnselected", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
			// OnButtonSelected fires only on the change into the pushed state; repeated hits just
			// restart the hold timer.
			if(!mPushed)
			{
				SendMessage("OnButtonSelected", SendMessageOptions.DontRequireReceiver);
			}
			
            mPushed = true;
			mHoldTimer.resetTime();
			mHoldTimer.startTime();
        }
        
    }
	
	void OnButtonInfo()
	{
		mHoldTimer.stopTime();
		mHoldTimer.resetTime();
	}
	
	bool InputIsOverButton()
	{
        Camera cam = Camera.mainCamera;
        // Establish current position in relation to viewport and convert to world position.
        Vector3 newPos = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, cam.nearClipPlane));
        // Flip Y upside down
        newPos.y = -newPos.y;

        // Accepts positions within one localScale of the centre on each axis, e.g. centre x 2,
        // scale 1 gives 1 to 3; the centre's world y is flipped like the pointer's.
        if (newPos.x >= gameObject.transform.position.x - gameObject.transform.localScale.x)
        {
            if (newPos.x <= gameObject.transform.position.x + gameObject.transform.localScale.x)
            {
                if (newPos.y >= -gameObject.transform.position.y - gameObject.transform.localScale.y)
                {
                    if (newPos.y <= -gameObject.transform.position.y + gameObject.transform.localScale.y)
                    {
                        return true;
                    }
                }
            }
        }
		return false;
	}

	

}
