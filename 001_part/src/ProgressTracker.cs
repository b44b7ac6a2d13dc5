/*
 * Each frame, writes a frame count and the LoadingScreen object's progress into this object's
 * GUIText, colored by stage.
 */
using UnityEngine;
using System.Diagnostics.CodeAnalysis;

public class ProgressTracker : MonoBehaviour {
    private int nbframes;
    private LoadingScreen mLoadingScreen;

    [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
    public void Awake() {
    }
	
	// Use this for initialization
	void Start () {
        // Disabling here stops Update from running without a text to write into.
        if(!guiText)
        {
            print ("UtilityFramesPerSecond needs a GUIText component!");
            enabled = false;
            return;
        }
        mLoadingScreen = GameObject.Find("LoadingScreen").GetComponent<LoadingScreen>();
	}

    // Update is called once per frame
    private void Update()
    {
        // Get the progress
        float progress = mLoadingScreen.GetProgress();

        nbframes++;
        string progressToStr = string.Format("{0:F2} %", progress);
        guiText.text = nbframes.ToString() + "   " + progressToStr;

        // Red at or below 0, yellow below 100, green from 100; e.g. 42.5 shows "42.50 %" in
        // yellow.
        if (progress <= 0)
            guiText.material.color = Color.red;
        else if (progress < 100)
            guiText.material.color = Color.yellow;
        else
            guiText.material.color = Color.green;
    }    
}
