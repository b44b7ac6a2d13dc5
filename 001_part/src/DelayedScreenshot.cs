using UnityEngine;

public class DelayedScreenshot : MonoBehaviour
{
	// Number of frame before the screenshot is taken
	private int mFrameCount;
	
    // Use this for initialization
    void Start()
    {
    	mFrameCount = 0;
    }

    // Update is called once per frame
    void Update()
    {
    	// Matches only on the 41st Update after Start; the counter keeps growing, so this runs
    	// once.
    	if (mFrameCount==40)
    	{
    		// Check if the screenshot command line is present
    		string[] args = CommandLineArguments.GetCommandLineArgs();
			
			// arg[0] is the executable name and can't be modified  
			// arg[1] can be either 'nogfx' or 'screenshot'
			if (args.Length > 1 && args[1].ToLower() == "screenshot")
			{
				// Taking a screenshot and saving it in the Screenshot folder
				Debug.Log("Screenshot taken : Level-" + LoadLevelHelper.ParamObject.mLevelToLoad);
				
    			// Named after the level being loaded, so each level gets its own file and reruns
    			// overwrite it.
    			Application.CaptureScreenshot(System.Environment.CurrentDirectory + "/Screenshot/Level-" + LoadLevelHelper.ParamObject.mLevelToLoad + ".png");
    
    			// Calling back the TitleScreen
    			Application.LoadLevel("AppInit");
    		}
    	}
    	
    	mFrameCount++;
    }
}
