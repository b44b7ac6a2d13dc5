/*
 * Stores every log message as separate text lines and shows a window of them. In game a box shows
 * the newest lineCount lines. In the menu a scrollable text area comes with Clear, Enabled, Bottom
 * and a line-count slider. HandleLog formats and appends while enabled, and DisplayGUI only reads
 * the list and scroll state. Line count and enabled state persist in PlayerPrefs and are loaded in
 * Init, only in debug builds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class LoggerGUI : DebugGUI.Element
{
    private const string keyLineCount = "LoggerGUI.LineCount";
    private const string keyEnabled = "LoggerGUI.Enabled";
    private bool stayAtTheEnd;
    private int scrollPos;
    /// <summary>
    /// One entry per displayed line; entries are removed only by Clear.
    /// </summary>
    private List<string> lines = new List<string>(); // StringBuilder does not work for some reason
    private bool enabled = true;
    private int lineCount = 13;

    public LoggerGUI()
    {
		Init();
    }
    
    private void Init()
    {
		if(Debug.isDebugBuild)
		{
	        LogManager.Instance.Log += HandleLog;
	    
	        // load defaults
	        lineCount = PlayerPrefs.GetInt(keyLineCount, lineCount);
			enabled = PlayerPrefs.GetInt(keyEnabled, enabled ? 1 : 0) == 1;
		}
    }

    public int Order()
    {
        return 99;
    }

	/// <summary>
	/// If max is below min, max is raised to min, so Clamp(5, 0, -1) returns 0; this matters below
	/// when the list is empty.
	/// </summary>
	private int Clamp(int val, int min, int max)
	{
		if(max < min)
		{
			max = min;
		}
		
		if(val < min)
		{
			return min;
		}

		if(val > max)
		{
			return max;
		}

		return val;
	}

    public void DisplayGUI(bool inMenu)
    {       
        // 15 pixels per visible line plus 8 of padding: 20 lines with lineCount 13 give 13 * 15 +
        // 8 = 203.
        float height = Math.Min(lines.Count, lineCount) * 15 + 8;
        
        GUILayout.BeginVertical();
        
        if(inMenu)
        {
            GUILayout.BeginHorizontal();
            if(GUILayout.Button("Clear"))
            {
                lines.Clear();
            }
            
			bool wasEnabled = enabled;
            enabled = GUILayout.Toggle(enabled, string.Empty);
			if(wasEnabled != enabled)
			{
				PlayerPrefs.SetInt(keyEnabled, enabled ? 1 : 0);
				PlayerPrefs.Save();
			}
			GUILayout.Box("Enabled");

			// stay at the end button
            stayAtTheEnd = GUILayout.Toggle(stayAtTheEnd, string.Empty);
			GUILayout.Box("Bottom");

        	GUILayout.FlexibleSpace();
        	GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();

			if(stayAtTheEnd)
			{
				scrollPos = Math.Max(lines.Count - lineCount, 0); 
			}

			int pos = Clamp(scrollPos, 0, lines.Count - 1);
			int count = Math.Min(lines.Count, lineCount);
			string[] visible = new string[0];
			if(count > 0)
			{
				try
				{
					// GetRange throws if pos + count runs past the end, for example after the
					// slider raises lineCount; the exception is logged and this frame shows no
					// text.
					visible = lines.GetRange(pos, count).ToArray();
				}
				catch(Exception e)
				{
					Debug.Log(e.ToString());
				}
			}
			string txt = string.Join("\n\r", visible);
			
            // text
            GUILayout.TextArea(txt, GUILayout.MaxHeight(height), GUILayout.MaxWidth(Screen.width));
            
            // scroll bar
            scrollPos = (int)GUILayout.VerticalScrollbar(scrollPos, Clamp(lines.Count, 1, lineCount), 0, Math.Max(1, lines.Count), GUILayout.MaxHeight(height));
            
            GUILayout.EndHorizontal();

            // bottom row
            GUILayout.BeginHorizontal(); // bottom row
            GUILayout.Box(string.Format("Lines: {0,2}", lineCount.ToString()), GUILayout.Width(65));
            int oldLineCount = lineCount;
            lineCount = (int)GUILayout.HorizontalSlider(lineCount, 1, 20, GUILayout.Width(100));
            // A changed count is saved, and the view scrolls back to the top.
            if(oldLineCount != lineCount)
            {
                PlayerPrefs.SetInt(keyLineCount, lineCount);
                PlayerPrefs.Save();
                scrollPos = 0;
            }    

        	GUILayout.FlexibleSpace();
        	GUILayout.EndHorizontal(); // bottom row
        }
        else
        {
			// Takes the newest lineCount lines: 20 lines with lineCount 13 give GetRange(7, 13).
			string txt = string.Join("\n\r", lines.GetRange(Math.Max(0, lines.Count - lineCount), Math.Min(lines.Count, lineCount)).ToArray());
			
			GUILayout.Box(txt, GUILayout.Height(height), GUILayout.MinHeight(0));
        }
        
        GUILayout.EndVertical();
    }

    public void UpdateGUI (bool inMenu)
    {

    }
    
    private void HandleLog(string logString, string stackTrace, LogType type)
    {
        // While disabled, messages are dropped rather than held back.
        if(!enabled)
            return;
            
        // add time to log
        string[] split = logString.TrimEnd().Split(new char [2]{'\n', '\r'});
        // Same prefix and tab-indent format as CrashUploaderGUI.HandleLog, but each line becomes
        // its own list entry.
        for(int i = 0; i < split.Length; i++)
        {
            if(i == 0)
            {
                split[i] = string.Format(CultureInfo.InvariantCulture, "{0:HH:mm:ss.fff} ({1}) {2}: {3}", 
                    DateTime.Now, 
                    Time.frameCount,
                    type.ToString(),
                    split[i]);
            }
            else
            {
                split[i] = string.IsNullOrEmpty(split[i])? string.Empty : string.Format("\t{0}", split[i]);
            }
        }
        
        lines.AddRange(split);
        
        if(type != LogType.Log && !string.IsNullOrEmpty(stackTrace))
        {
            lines.Add(string.Empty);
            
            split = stackTrace.TrimEnd().Split(new char [2]{'\n', '\r'});
            for(int i = 0; i < split.Length; i++)
            {
                split[i] = string.IsNullOrEmpty(split[i]) ? string.Empty : string.Format("\t{0}", split[i]);
            }
            
            lines.AddRange(split);
        }
    }    
}
