/*
 * Shows a red 128×128 square once any error, assert or exception has been logged, and offers a
 * Reset button in the debug menu to clear that state. HandleLog receives log events from
 * LogManager only in debug builds, because Init subscribes only there.
 */
using System;
using UnityEngine;

public class CrashNotifierGUI : DebugGUI.Element
{
    private bool crashed;
    /// <summary>
    /// Built on the first crashed frame outside the menu and reused after that.
    /// </summary>
    private Texture2D tex;

    public CrashNotifierGUI()
    {
		Init();
    }
    
    private void Init()
    {
		if(Debug.isDebugBuild)
		{
        	LogManager.Instance.Log += HandleLog;
		}
    }

    public int Order()
    {
        return 2000; // show the icon above anything else!
    }

    public void DisplayGUI(bool inMenu)
    {
        if(inMenu)
        {
            if(crashed)
            {
                if(GUILayout.Button("Reset"))
                {
                    crashed = false;
                }
            }
        }
        else if(crashed)
        {
            if(tex == null)
            {
                tex = new Texture2D(128, 128, TextureFormat.RGB24, false);
                for (int i = 0; i < 128; i++)
                {
                    for (int j = 0; j < 128; j++)
                    {
                        tex.SetPixel(i, j, Color.red);                    
                    }
                }
                tex.Apply();
            }
            
            GUILayout.Box(new GUIContent(tex), GUILayout.Width(128), GUILayout.Height(128));
        }
    }

    public void UpdateGUI (bool inMenu)
    {

    }

    private void HandleLog(string logString, string stackTrace, LogType type)
    {
        if (type == LogType.Exception || 
            type == LogType.Assert || 
            type == LogType.Error)
        {
            // Stays set until Reset is pressed, so a later log message never clears it.
            crashed = true;
        }
    }
}
