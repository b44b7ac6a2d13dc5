/*
 * Keeps the window's mode in step with the player's saved fullscreen choice, and supplies a GUI
 * matrix that fits a 1024x768 layout to any screen. Awake records the display resolution once,
 * Start applies the saved choice, and Update watches Screen.fullScreen, saves every change and
 * reapplies windowed or exclusive mode. The change-resolution strategy searches the supported
 * modes for one at least 1024x768, preferring the display's aspect ratio.
 */
using UnityEngine;
using System.Collections.Generic;

public class FullScreenHandler : MonoBehaviour {
	
	public const int PreferredWidth = 1024;
    public const int PreferredHeight = 768;
	
	private bool lastFullscreen;
    private static Resolution defaultRes;
    public static Matrix4x4 GuiMatrix {
        get {
            // On screens at least as wide as 4:3 the layout is scaled by height and centred
            // horizontally; for example, at 1920x1080 the scale is 1080/768 = 1.40625, the layout
            // is 1440 wide, and it is shifted right by (1920-1440)/2 = 240.
            if ((float)Screen.width/(float)Screen.height >= 4.0f/3.0f) {
                float scale = Screen.height/(float)PreferredHeight;
                Vector3 guiScale = new Vector3(scale, scale, 1.0f);
                Vector3 guiTranslation = new Vector3((Screen.width - scale*(PreferredWidth))*0.5f, 0.0f, 0.0f);
                return Matrix4x4.TRS(guiTranslation, Quaternion.identity, guiScale);           
            } else {
                // Narrower screens scale by width and centre vertically instead.
                float scale = Screen.width/(float)PreferredWidth;
                Vector3 guiScale = new Vector3(scale, scale, 1.0f);
                Vector3 guiTranslation = new Vector3(0.0f, (Screen.height - scale*(PreferredHeight))*0.5f, 0.0f);
                return Matrix4x4.TRS(guiTranslation, Quaternion.identity, guiScale); 
            }
        }
    }

    public void Awake () {
        // Captured before Start calls SetResolution, so the fullscreen strategies reuse the
        // resolution in effect at startup.
        defaultRes = Screen.currentResolution;

        // Keeps the watcher alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }
	
	public void Start() {
		// The screen's present mode, so Update sees the saved choice as a change once it takes
		// effect at the end of the frame, not the stale mode as a toggle.
		lastFullscreen = Screen.fullScreen;
		// The saved choice is applied first, and the strategy below is picked from it too: the
		// Screen.fullScreen assignment only takes effect at the end of the frame.
		Screen.fullScreen = SaveGameGlobals.Instance.Fullscreen;
		SetFullscreenStrategy(SaveGameGlobals.Instance.Fullscreen ? ConfigSwitcher.FullScreenStrategyType.EXCLUSIVE_FULL_SCREEN : ConfigSwitcher.FullScreenStrategyType.WINDOWED);
	}
	
	//The 4 different strategies
	
	private void SetFullscreenStrategy(ConfigSwitcher.FullScreenStrategyType strategy){
		switch (strategy){
			case ConfigSwitcher.FullScreenStrategyType.WINDOWED:
				SetWindowed();
				break;
			case ConfigSwitcher.FullScreenStrategyType.EXCLUSIVE_FULL_SCREEN:
				SetFullScreenCenter();
				break;
			case ConfigSwitcher.FullScreenStrategyType.CHANGE_RESOLUTION:
				SetChangeResolution();
				break;
			case ConfigSwitcher.FullScreenStrategyType.STRETCH:
				SetStretch();
				break;
		}
	}

	private void SetWindowed(){
		Screen.SetResolution (PreferredWidth, PreferredHeight, false);
	}
	
	private void SetFullScreenCenter(){
		Screen.SetResolution (defaultRes.width, defaultRes.height, true);
	}
	
	private void SetChangeResolution(){
		Resolution bestResolution = CalculateBestResolution();
		
		Screen.SetResolution(bestResolution.width, bestResolution.height, true);
	}

	private void SetStretch(){
		Screen.SetResolution (defaultRes.width, defaultRes.height, true);
	}
	
	private static Resolution CalculateBestResolution(){
		
		float defaultRation = defaultRes.width/(float)defaultRes.height;
		
		Resolution[] allResolutions = Screen.resolutions;
		List<Resolution> sameRatio = new List<Resolution>();
		List<Resolution> notSameRatio = new List<Resolution>();
		
		foreach(var r in allResolutions){
			// Modes smaller than the preferred layout in either dimension are never chosen.
			if (r.width < PreferredWidth) {
                continue;
            }
            if (r.height < PreferredHeight) {
                continue;
            }
			float ratio = r.width/(float)r.height;
			
			// Floats are compared exactly, so only modes whose ratio matches the stored
			// resolution's ratio to the last bit count as the same ratio.
			if (ratio == defaultRation) {
					sameRatio.Add(r);
			} else {
				notSameRatio.Add(r);
			}
		}
		if (sameRatio.Count > 0){
			return BestResolutionIn(sameRatio);
		} else if (notSameRatio.Count > 0){
			return BestResolutionIn(notSameRatio);
		} else {
			// With no mode large enough, the current resolution is kept.
			return Screen.currentResolution;	
		}
	}
	
	private static Resolution BestResolutionIn(List<Resolution> resolutions){
		Resolution best = resolutions[0];
		
		foreach (var r in resolutions){
			// A later entry replaces the candidate only if it is no larger in both dimensions, so
			// the result depends on list order; for example, 1920x1080, then 1280x1024, then
			// 1600x900 yields 1280x1024.
			if (r.height <= best.height && r.width <= best.width) {
					best = r;
			}
		}
		
		return best;
	}
	
	private void Update() {
		// In either editor, mode changes are neither saved nor reapplied.
		if (ConfigSwitcher.IsUnityEditor || ConfigSwitcher.IsLevelEditor) {
			return;
		}
		if (lastFullscreen != Screen.fullScreen) {
			// update screen mode
			lastFullscreen = Screen.fullScreen;
			SaveGameGlobals.Instance.Fullscreen = lastFullscreen;
			SaveGameGlobals.Instance.Save();
			
			ConfigSwitcher.FullScreenStrategyType strategy = Screen.fullScreen ? ConfigSwitcher.FullScreenStrategyType.EXCLUSIVE_FULL_SCREEN : ConfigSwitcher.FullScreenStrategyType.WINDOWED;
			SetFullscreenStrategy(strategy);
		}
    }
}
