using System;

/// <summary>
/// Every member throws PlatformNotSupportedException, so callers must guard these calls or catch
/// that exception.
/// </summary>
public class GooglePlayDownloader
{
    /// <summary>
    /// Returns the path to the application expansion files (in the Android
    /// filesystem, if present).
    /// </summary>
    /// <returns>The expansion file path.</returns>
    public static String GetExpansionFilePath()
    {
        throw new PlatformNotSupportedException();
    }

    /// <summary>
    /// Returns the filename (where the file should be saved) from info about a
    /// download.
    /// </summary>
    /// <returns>The main OBB path.</returns>
    /// <param name="expansionFilePath">Expansion File Path from GetExpansionFilePath().</param>
    public static String GetMainOBBPath(string expansionFilePath)
    {
        throw new PlatformNotSupportedException();
    }

    /// <summary>
    /// Throws like the other members, and no download is started.
    /// </summary>
    public static void FetchOBB()
    {
        throw new PlatformNotSupportedException();
    }
}
