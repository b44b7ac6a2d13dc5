using System;
using System.Linq;

/// <summary>
/// Handling command line arguments. Compatible with Unity and WinRT (Windows 8) Unity exports.
/// </summary>
public static class CommandLineArguments
{
    /// <summary>
    /// Returns a string array of the command line arguments by platform
    /// </summary>
    public static string[] GetCommandLineArgs()
    {
        // Element 0 is the executable name, so positional options start at index 1.
        string[] result = Environment.GetCommandLineArgs();

        // Fixes some WinRT platform issues
        if (result == null)
        {
            // An empty array lets callers use Length and Contains without null checks.
            result = new string[0];
        }

        return result;
    }

	// ----------------------------------------------------------------
	// -------------------------- Custom Funcs ------------------------
	// ----------------------------------------------------------------
    public static bool isNoNetwork()
    {
        string[] args = GetCommandLineArgs();

        // Exact, case-sensitive match anywhere in the list.
        return args.Contains("nonetwork");
    }
}
