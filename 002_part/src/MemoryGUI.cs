/*
 * Takes a snapshot of all loaded objects on each update and shows two lists side by side: the
 * current one and the one with the highest total seen so far. UpdateGUI builds a new MemoryDump,
 * keeps entries whose size exceeds minimumAddSize, sorts them largest first, and stamps the time
 * and scene. DisplayObjectList prints a dump's entries up to the first one below
 * minimumDisplaySize.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class MemoryGUI : DebugGUI.Element
{
    private const int minimumDisplaySize = 50000; // only show objects 50k or larger.
    private const int minimumAddSize = 50000; // only show objects 50k or larger.
    private Vector2 scrollPos = Vector2.zero;
    private Vector2 highestScrollPos = Vector2.zero;
    private MemoryDump highest = new MemoryDump();
    private MemoryDump current = new MemoryDump();
    /// <summary>
    /// Caches type names with the "UnityEngine." prefix removed, e.g. UnityEngine.Texture2D becomes
    /// "Texture2D".
    /// </summary>
    private Dictionary<Type, string> typesToString = new Dictionary<Type, string>();
    
    private class MemoryDump
    {
        public int usedMemory;
        public List<KeyValuePair<int, AssetInfo>> objects = new List<KeyValuePair<int, AssetInfo>>();
        public string scene = string.Empty;
        public string time = string.Empty;
    }
    
    private class AssetInfo
    {
        public string Info;
		public int InstanceID;
    }

    public MemoryGUI()
    {
    }

    public int Order()
    {
        return 26;
    }

    public void DisplayGUI(bool inMenu)
    {
		GUILayout.BeginHorizontal();

		DisplayObjectList(current, ref scrollPos, inMenu);
		DisplayObjectList(highest, ref highestScrollPos, inMenu);

		GUILayout.EndHorizontal();
    }

    public void UpdateGUI (bool inMenu)
    {
		List<UnityEngine.Object> objects = new List<UnityEngine.Object>();
		objects.AddRange(Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Object)));
        
		// A fresh dump on each call, so the one held by highest never changes afterwards.
		current = new MemoryDump();
		foreach (UnityEngine.Object obj in objects) 
		{
            int size = 0;
            current.usedMemory += size;
            
            if( size > minimumAddSize)
            {
                Type type = obj.GetType();
                string sType = string.Empty;
                if(!typesToString.TryGetValue(type, out sType))
                {
                    sType = type.ToString().Replace("UnityEngine.", string.Empty);
                    typesToString.Add(type, sType);
                }
                 
                StringBuilder sb = new StringBuilder(64);
                sb.Append(size);
                sb.Append(" (");
                sb.Append(sType);
                sb.Append("): ");
                sb.Append(obj.name);
                
                KeyValuePair<int, AssetInfo> info = new KeyValuePair<int, AssetInfo>(size, new AssetInfo(){ Info = sb.ToString(), InstanceID = obj.GetInstanceID() });
                current.objects.Add(info);
            }            
        }
        
        current.objects.Sort(Compare);
                
        current.time = string.Format ("{0:HH:mm:ss.fff} ({1})", DateTime.Now, Time.frameCount);
        current.scene = Application.loadedLevelName;
        
        // Strictly greater, so a later dump with an equal total does not replace the earlier peak.
        if(current.usedMemory > highest.usedMemory)
        {
            highest = current;
        }        
    }

    private static void DisplayObjectList(MemoryDump memoryDump, ref Vector2 scroll, bool inMenu)
    {
		StringBuilder sb = new StringBuilder();
		foreach(KeyValuePair<int, AssetInfo> info in memoryDump.objects)
		{
			int key = info.Key;
			// Stopping at the first small entry depends on the list being sorted largest first.
			if(key < minimumDisplaySize)
				break;
			sb.AppendLine(info.Value.Info);
		}

		// draw scroll list
		GUILayout.BeginVertical();
		scroll = GUILayout.BeginScrollView(scroll, GUILayout.MaxHeight(210), GUILayout.MaxWidth(Screen.width));
		// The menu uses a TextArea and adds the dump's scene and time; in game only a Box and the
		// total appear.
		if(inMenu)
		{
			GUILayout.TextArea(sb.ToString(), GUILayout.MaxHeight(200), GUILayout.MaxWidth(Screen.width));
		}
		else
		{
			GUILayout.Box(sb.ToString(), GUILayout.MaxHeight(200), GUILayout.MaxWidth(Screen.width));
		}
		GUILayout.EndScrollView();
		if(inMenu)
		{
			// The digit-only custom format adds group separators, e.g. 1234567 prints as
			// "1,234,567" under a comma-grouping culture, and a total of 0 prints nothing after
			// "Total:".
			GUILayout.Box(string.Format("Total: {0:###,###,###,###,###}\n{1}\n{2}", memoryDump.usedMemory, memoryDump.scene, memoryDump.time));
		}
		else
		{
			GUILayout.Box(string.Format("Total: {0:###,###,###,###,###}", memoryDump.usedMemory));
		}
		GUILayout.EndVertical ();
    }
    
    /// <summary>
    /// Larger sizes come first, then higher InstanceID among equal sizes: sizes 60000 and 80000 put
    /// 80000 first, and equal sizes with ids 5 and 3 put 5 first.
    /// </summary>
    private static int Compare(KeyValuePair<int, AssetInfo> x, KeyValuePair<int, AssetInfo> y)
    {
		if(x.Key == y.Key)
		{
			if(x.Value.InstanceID == y.Value.InstanceID)
			{
		        return 0;
			}
		
			if(x.Value.InstanceID > y.Value.InstanceID)
	        {
	            return -1;
	        }
			
			return 1;
		}

		if(x.Key > y.Key)
        {
            return -1;
		}

		return 1;
    }    
}
