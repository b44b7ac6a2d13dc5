using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Lock, unlock, commit and revert of one level's files in the SVN working copy, through the svn
/// command-line client. Each call puts the client's output in msg and returns whether it
/// succeeded.
/// </summary>
public static class SVNUtils
{
	public static string SvnCommand = "svn";
	/// <summary>
	/// Folder of the working copy holding the levels.
	/// </summary>
	public static string WorkingCopy = "LevelsSVN";
	/// <summary>
	/// File names of a level in the working copy: {0} is the level, {1} the mask ("Road", "Water").
	/// </summary>
	public static string LevelFile = "Level{0}.txt";
	public static string MaskFile = "Level{0}_{1}Mask.png";

	public static string MaskPath(int level, string mask)
	{
		return Path.Combine(WorkingCopy, string.Format(MaskFile, level, mask));
	}

	public static bool LockLevel(int level, bool steal, ref string msg)
	{
		// --force steals a lock held by someone else.
		return Run((steal ? "lock --force " : "lock ") + Files(level), ref msg);
	}

	public static bool UnlockLevel(int level, ref string msg)
	{
		return Run("unlock " + Files(level), ref msg);
	}

	public static bool CommitLevel(int level, ref string msg, string comment)
	{
		return Run("commit -m " + Quote(comment) + " " + Files(level), ref msg);
	}

	public static bool RevertLevel(int level, ref string msg)
	{
		return Run("revert " + Files(level), ref msg);
	}

	static string Files(int level)
	{
		return Quote(string.Format(LevelFile, level)) + " " + Quote(string.Format(MaskFile, level, "Road")) + " " + Quote(string.Format(MaskFile, level, "Water"));
	}

	static string Quote(string s)
	{
		return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
	}

	static bool Run(string arguments, ref string msg)
	{
		ProcessStartInfo info = new ProcessStartInfo(SvnCommand, "--non-interactive " + arguments);
		info.WorkingDirectory = WorkingCopy;
		info.UseShellExecute = false;
		info.RedirectStandardOutput = true;
		info.RedirectStandardError = true;
		try
		{
			using (Process p = Process.Start(info))
			{
				string output = p.StandardOutput.ReadToEnd();
				string error = p.StandardError.ReadToEnd();
				p.WaitForExit();
				msg = (output + error).Trim();
				return p.ExitCode == 0;
			}
		}
		catch (Exception e)
		{
			// No svn client, or no working copy folder.
			msg = e.Message;
			return false;
		}
	}
}
