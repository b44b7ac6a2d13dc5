/*
 * Collects every log message into one text buffer and, after the first error, assert or exception,
 * posts a single crash report over HTTP. HandleLog appends formatted lines and sets crashed.
 * UpdateGUI, polled by DebugGUI, then marks reported and runs SendInfoAtEndOfFrame as a coroutine
 * on a DebugGUI instance. SendInfo bundles the log, machine details, scene object lists and a
 * screenshot into a form and spins until the request is done. Because reported is never cleared, a
 * session sends at most one report, and buffering stops once it is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public class CrashUploaderGUI : DebugGUI.Element
{   
    /// <summary>
    /// Plain http endpoint; the form goes out unencrypted. The setting CRASH_UPLOAD_URL (an
    /// environment variable) replaces the default address.
    /// </summary>
    private static string URL
    {
        get { return Environment.GetEnvironmentVariable("CRASH_UPLOAD_URL") ?? "http://builds.example/tech/build/crashlog.php"; }
    }
    
    private bool crashed;
    private bool reported;
    private string version;
	/// <summary>
	/// Holds the formatted log from subscription until reported is set; it is only ever appended
	/// to.
	/// </summary>
	private StringBuilder log = new StringBuilder();
    
    public CrashUploaderGUI(string version)
    {
        this.version = version;
		Init();
    }
    
    private void Init()
    {
		if (Debug.isDebugBuild)
		{
			LogManager.Instance.Log += HandleLog;
		}
    }
    
    public int Order()
    {
        return 55;
    }
    
    public void DisplayGUI(bool inMenu)
    {
    }

    private void SendInfo()
    {
        try
        {
            // Create the post
            WWWForm form = new WWWForm();
			// Milliseconds since the Unix epoch, written with the invariant culture so the decimal
			// separator is always '.'; 1.5 seconds past the epoch becomes "1500".
			form.AddField("timestamp", (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalMilliseconds.ToString(CultureInfo.InvariantCulture));
			form.AddField("frame", Time.frameCount);
            form.AddField("log", log.ToString());
			form.AddField("user", Environment.UserName);
			form.AddField("computerName", Environment.MachineName);
			form.AddField("scene", Application.loadedLevelName);
            form.AddField("version", version);
			LoadedObjects(ref form);
            form.AddBinaryData("screenshot", ScreenShot(), "screenShot.png", "image/png");
                       
            // call the php server
            WWW www = new WWW(URL, form);
            
            // wait
            while(!www.isDone) {}
            
            // check error
            if(!string.IsNullOrEmpty(www.error))
            {
                Debug.LogWarning(www.error);
            }
        }
        catch(Exception e)
        {
            Debug.LogWarning(e.ToString());
        }
        finally
        {
            // Set again whether the post succeeded or threw, so a failed upload is not retried.
            reported = true;
        }
    }

    public void UpdateGUI (bool inMenu)
    {
        // This runs from UpdateGUI, so reporting needs the element's Update flag on. The report
        // goes at the end of the frame, where the screenshot can read the drawn frame.
        if(crashed && !reported)
        {
            // Set before the coroutine starts so that the next Update, which runs before the end
            // of the frame, cannot start a second report; it also stops HandleLog from buffering.
            // The element is not a MonoBehaviour, so index 0 of FindObjectsOfType needs at least
            // one live DebugGUI to host the coroutine.
            reported = true;
            ((DebugGUI)UnityEngine.Object.FindObjectsOfType(typeof(DebugGUI))[0]).StartCoroutine(SendInfoAtEndOfFrame());
        }
    }

    private IEnumerator SendInfoAtEndOfFrame()
    {
        yield return new WaitForEndOfFrame();
        SendInfo();
    }
    
    private class AssetInfo
    {
        public string Info; // "size;type;name"
		public int InstanceID;
        public int Size; // for sorting
    }

    /// <summary>
    /// ReadPixels copies what has already been rendered, so this is reached only through
    /// SendInfoAtEndOfFrame. The temporary texture is destroyed right after encoding because only
    /// the PNG bytes are returned.
    /// </summary>
    private static byte[] ScreenShot()
    {
        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false /* can compress? */);

        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        byte[] bytes = tex.EncodeToPNG();
        UnityEngine.Object.Destroy(tex);
        
        return bytes;
    }
        
    private void HandleLog(string logString, string stackTrace, LogType type)
    {
        if(reported)
            return;
            
        // add time to log

        string[] split = logString.TrimEnd().Split(new char [2]{'\n', '\r'});
        // Splitting on '\n' and '\r' separately turns a "\r\n" pair into an empty entry, so
        // "a\r\nb" yields "a", "", "b"; empty entries stay blank lines instead of being
        // tab-indented.
        for(int i = 0; i < split.Length; i++)
        {
            if(i == 0)
            {
                // Only the first line gets the prefix, e.g. "14:02:07.123 (512) Error: text", with
                // local time and frame count; continuation lines get a tab instead.
                log.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0:HH:mm:ss.fff} ({1}) {2}: {3}", 
                    DateTime.Now, 
                    Time.frameCount,
                    type.ToString(),
                    split[i]));
            }
            else
            {
                log.AppendLine(string.IsNullOrEmpty(split[i])? string.Empty : string.Format("\t{0}", split[i]));
            }
        }
        
        // Plain Log messages never carry their stack trace; other types add it after a blank line,
        // each line tab-indented.
        if(type != LogType.Log && !string.IsNullOrEmpty(stackTrace))
        {
            log.AppendLine();
            
            split = stackTrace.TrimEnd().Split(new char [2]{'\n', '\r'});
            for(int i = 0; i < split.Length; i++)
            {
				log.AppendLine(string.IsNullOrEmpty(split[i]) ? string.Empty : string.Format("\t{0}", split[i]));
            }
        }

        // Warnings are buffered above but do not set crashed.
        if (type == LogType.Exception ||
            type == LogType.Assert ||
            type == LogType.Error)
        {
            crashed = true;
        }
    }    
        
	private static void LoadedAssets(ref WWWForm form)
    {
        Dictionary<Type, string> typesToString = new Dictionary<Type, string>();
            
		List<UnityEngine.Object> objects = new List<UnityEngine.Object>();
		objects.AddRange(Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Object)));
        int usedMemory = 0;
        
        List<AssetInfo> infoObjects = new List<AssetInfo>();
		foreach (UnityEngine.Object obj in objects) 
		{
            int size = 0;
            usedMemory += size;

            Type type = obj.GetType();
            string stype = string.Empty;
            if(!typesToString.TryGetValue(type, out stype))
            {
                stype = type.ToString().Replace("UnityEngine.", string.Empty);
                typesToString.Add(type, stype);
            }
             
            StringBuilder sb = new StringBuilder(64);
            sb.Append(size);
            sb.Append(';');
            sb.Append(stype);
            sb.Append(';');
            sb.Append(obj.name);
            
            infoObjects.Add(new AssetInfo(){ Info = sb.ToString(), InstanceID = obj.GetInstanceID(), Size = size });
        }
        
        infoObjects.Sort(Compare);
        
        StringBuilder list = new StringBuilder();
        foreach(AssetInfo info in infoObjects)
        {
            list.AppendLine(info.Info);
        }
        
        form.AddField("totalmemory", usedMemory);
        form.AddField("loadedassets", list.ToString());
    }

   /// <summary>
   /// Lists each object returned by FindObjectsOfType. A GameObject line reads
   /// "id;name;(componentId;componentId;);transformId;parentTransformId", with 0 as the parent of a
   /// root. A Component line reads "id;name;type;gameObjectId", with "UnityEngine." dropped from
   /// the type name.
   /// </summary>
   private static void LoadedObjects(ref WWWForm form)
    {
		UnityEngine.Object[] objects = UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.Object));
		
        StringBuilder gameobjects = new StringBuilder();
        StringBuilder components = new StringBuilder();
		foreach (UnityEngine.Object obj in objects) 
		{
            if(obj is GameObject)
            {
                GameObject go = obj as GameObject;
                gameobjects.Append(obj.GetInstanceID() + ";" + obj.name);
                gameobjects.Append(";(");
                foreach(Component comp in go.GetComponents<Component>())
                {
                    gameobjects.Append(comp.GetInstanceID());
                    gameobjects.Append(";");
                }
                gameobjects.Append(");");
                gameobjects.Append(go.transform.GetInstanceID());
                gameobjects.Append(";");
                gameobjects.Append(go.transform.parent != null ? go.transform.parent.GetInstanceID() : 0);
                gameobjects.AppendLine();
            }
            else if (obj is Component)
            {
                Component comp = obj as Component;
                components.AppendLine(comp.GetInstanceID() + ";" + comp.name + ";" + comp.GetType().ToString().Replace("UnityEngine.", string.Empty) 
                    + ";" + comp.gameObject.GetInstanceID());       
            }
        }
        
        form.AddField("gameobjects", gameobjects.ToString());
        form.AddField("components", components.ToString());
	}
    
    /// <summary>
    /// Orders larger Size first; equal sizes compare as 0, and List.Sort is not stable, so their
    /// relative order is not fixed.
    /// </summary>
    private static int Compare(AssetInfo x, AssetInfo y)
    {
		if(x.Size == y.Size)
		{
	        return 0;
		}

		if(x.Size > y.Size)
        {
            return -1;
		}

		return 1;
    }    
}
