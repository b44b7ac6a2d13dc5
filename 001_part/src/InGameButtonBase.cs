using UnityEngine;

//----------------------------------------------------------------------
// InGameButtonBase.cs
// Base script for in-game menu buttons: locking, tooltips and scenario commands.
// This attaches to a gameObject with Button.cs.
//----------------------------------------------------------------------
public class InGameButtonBase : MonoBehaviour
{	
	private 	bool			mScenario_locked = false;
	
    //If set to true disables tooltips
    protected 	bool			mScanario_TootipLocked = false;
    
    protected   Button          mButtonObject;  
    protected   BottomMenuGUI   mMenu;
    public      BuildingInfo    mBuildingInfo;
    
    //------------------------------------------------------------------------
    //Start
    //called once at the beginning
    //------------------------------------------------------------------------
    void Start()
	{
		mButtonObject = gameObject.GetComponent<Button>();
		mButtonObject.SetVisible(true);
		mMenu = GameObject.Find("BottomMenuGUI").GetComponent<BottomMenuGUI>();
		// Start assumes the menu object, a Button component and a current building exist, since
		// none of the lookups are checked for null.
		mBuildingInfo = BuildingManager.Instance().GetBuildingByID(mMenu.GetCurrentBuildingID()).GetBuildingInfo();

		//lock the button if we are controlling the menu through scenario
		if(mMenu.IsMenuControlled() && mMenu.IsMenuItemLocked(mButtonObject.UID)) 
		{
			mScenario_locked = true;
		}

		// Runs before the first UpdateButtonState so that subclass setup is done when the state is
		// applied.
		LocalStart();
		UpdateButtonState();	
		
		//register Scenario command
		ScenarioManager.RegisterCommand(OnScenarioCommand);

	}
	
	/// <summary>
	/// Start registers the handler the first time; a later enable registers it again after
	/// OnDisable removed it.
	/// </summary>
	void OnEnable()
	{
		if (mButtonObject != null) ScenarioManager.RegisterCommand(OnScenarioCommand);
	}

	void OnDisable()
    {
        //unregister Scenario command
        ScenarioManager.UnregisterCommand(OnScenarioCommand);
    }
	
    //------------------------------------------------------------------------
    //Update, refreshes the scenario lock and the button's state.
    //------------------------------------------------------------------------
    void Update( ) 
    {   		
		//tutorial lock
		if(mMenu.IsMenuControlled() && mMenu.IsMenuItemLocked(mButtonObject.UID)) 
		{
            // Recomputed every frame so that the lock follows the scenario as it locks or frees
            // menu items after Start.
            mScenario_locked = true;
        } 
		else 
		{
            mScenario_locked = false;
        }
        		
        UpdateButtonState();
    }
		
	//------------------------------------------------------------------------
	// LocalStart 
	//    Called at the end of the Start function
	//----------------------------------------------------------------------------
	protected virtual void LocalStart()
	{
	}
    
	//------------------------------------------------------------------------
	// UpdateButtonState 
	//    Sets the state of the button based on whether its locked or not.
	//----------------------------------------------------------------------------
	protected virtual void UpdateButtonState()
	{
		if(mScenario_locked) 
		{
		    mButtonObject.SetEnabled(false);
		}
		else 
		{
			//set to default
			mButtonObject.SetEnabled(true);
		}  							
	}

    //------------------------------------------------------------------------
	// OnButtonInfo
	// Called by UI system when hovering over button for certain period of time
	//------------------------------------------------------------------------
    public virtual void OnButtonInfo( ) 
    {
        //Disable if locked
        if(mScanario_TootipLocked)
        	return;
        	
        //show infopopup
        if(mButtonObject.mHasTextPopup)
        {
            //-122 to position it over the button
            mMenu.mTextPopup.SetPosition(new Vector2(mButtonObject.ScreenPosition.x, mButtonObject.ScreenPosition.y - 122f));
            // Title and text come from the button's own tooltip IDs, so every button shares the
            // single popup owned by the menu.
            mMenu.mTextPopup.SetTitle(mButtonObject.mTooltipTitleID);
            mMenu.mTextPopup.SetText(mButtonObject.mTooltipTextID);
            mMenu.mTextPopup.ShowPopup(true);
        }
    }
    
    //------------------------------------------------------------------------
	// OnButtonQuit
	// Called by UI system when mouse leaves button rect
	//------------------------------------------------------------------------
    public virtual void OnButtonQuit( ) 
    {
        //Disable if locked
        if(mScanario_TootipLocked)
        	return;
        	
        //hide infopopup      
        if(mButtonObject.mHasTextPopup)
        {
            mMenu.mTextPopup.ShowPopup(false);
        }
        
    }

    //------------------------------------------------------------------------
    // OnScenarioCommand
    //------------------------------------------------------------------------
    public void OnScenarioCommand(ScenarioManager.ScenarioCommand command) 
    {
    	//displaying tooltip or tutorial
        var displayTooltipCommand = command as ScenarioManager.ScenarioCommand.DisplayTooltip;
        // Both casts give null for other command types, and such commands are ignored.
        var hideTooltipCommand = command as ScenarioManager.ScenarioCommand.HideTooltip;
        
        //its diplay tooltip command
        if(displayTooltipCommand != null) 
        {
        	//first check if its for button or submenu button
        	if(displayTooltipCommand.ID != mButtonObject.UID) return;
        	// A SubMenu of -1 matches the button whatever its submenu; any other value must equal
        	// this button's mSubMenuID.
        	if(displayTooltipCommand.SubMenu != -1 && mButtonObject.mSubMenuID != displayTooltipCommand.SubMenu) return;

            //displaying tooltip
            OnButtonInfo();
            // Set only after OnButtonInfo, which returns early while this flag is true; setting it
            // first would stop the tooltip from showing. Once set, hover-out no longer hides the
            // pinned tooltip.
            mScanario_TootipLocked = true;

            //add arrow animation
            var tutorialAnimation = GameObject.Find("TutorialAnimation").GetComponent<TutorialAnimation>();
            // The arrow is placed at an offset from the button, e.g. a button at (400, 600) puts
            // the arrow at (385, 520).
            tutorialAnimation.DisplayTutorialAnimation(mButtonObject.ScreenPosition + new Vector2(-15, -80), TutorialAnimationType.arrow_on_top_right);

        }
        
        //its hide tooltip command
        else if(hideTooltipCommand != null)
        {
            //hiding tooltip
            mScanario_TootipLocked = false;
            // Called after the flag is cleared, because OnButtonQuit returns early while the flag
            // is set and would leave the popup on screen.
            OnButtonQuit();
        }
    }

}
