using System;
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class ExternalData
{
	public ExternalData ()
	{
	}

	/// <summary>
	/// Based on runtimeplatform, returns a root directory to look for external data (where ExternalData folder is supposed to be)
	/// </summary>
    public static string GetDataPathFromPlatform (RuntimePlatform platform)
    {
        switch(platform)
        {
        case RuntimePlatform.OSXEditor:
        case RuntimePlatform.WindowsEditor:
            return "file://" + Application.dataPath + "/ExternalData";
        case RuntimePlatform.OSXPlayer:
            return "file://" + Application.dataPath + "/Data";
        case RuntimePlatform.WindowsPlayer:
            return "file://" + Application.dataPath;
        case RuntimePlatform.IPhonePlayer:
            return "file://" + Application.dataPath + "/Raw";
        case RuntimePlatform.Android:
            return "jar:file://" + Application.dataPath + "!/" + "assets";
        }
            // Any other platform gets an empty root, so loads resolve to "/" plus the file name.
            return String.Empty;
    }
	
	/// <summary>
	/// Absolute External Data path for the current platform.
	/// </summary>
	public static string ExternalDataPath
	{
		get
		{
            return GetDataPathFromPlatform(Application.platform);
		}
	}
	/// <summary>
	/// Same value as ExternalDataPath; WWW loaders use this name.
	/// </summary>
	public static string ExternalWWWDataPath
	{
        get { return ExternalDataPath; }
	}

	private static WWW LoadWWW (string fileName)
	{
		WWW w = LoadAsyncWWW(fileName);
		// Busy-waits on the calling thread until the request finishes, blocking the frame for the
		// whole load.
		while (!w.isDone)
			//Waiting
		;
		
		return w;
	}

	public static WWW LoadAsyncWWW(string fileName)
	{
        // The file name is appended after a "/", so it must be relative to the external data root,
        // e.g. "texture.jpg".
        return new WWW(ExternalWWWDataPath + "/" + fileName);
	}

    /// <summary>
    /// Loads external data from a file (it can be an image or a movie)
    /// </summary>
    /// <param name="fileName">The local filename. For example for image in ExternalData/texture.jpg, filename is "texture.jpg"</param>
    /// <returns>The texture or movie texture, or null if loading failed</returns>
	public static Texture LoadTextureFromExternalData (string fileName)
	{
		WWW w = LoadWWW (fileName);

		// A non-null error means the load failed; callers get null instead of a texture.
		if (w.error != null)
			return null;

        //Supported formats for images
        HashSet<String> extensions = new HashSet<String> { ".jpg", ".png", ".jpeg" };
        //Extension of fileName
        String fileExtension = Path.GetExtension(fileName.ToLower());

        //Returns either image or movietexture, depending on type
        if(extensions.Contains(fileExtension))
            return w.texture;
        else
            return w.movie;
	}
	public static String LoadTextFromExternalData(string fileName)
	{
		WWW w = LoadWWW (fileName);
		// Returns null on failure, so callers can tell a failed load from an empty file.
		if (w.error != null)
			return null;
		else
			return w.text;
	}
}
