// Stand-in for the native memory binding of the device builds: the free memory of this machine,
// read from /proc/meminfo (MemAvailable).
using System.IO;

public static class MemoryBinding
{
	/// <summary>Free memory in bytes; 0 where /proc/meminfo can't be read.</summary>
	public static long AvailableMemory
	{
		get
		{
			if (!File.Exists("/proc/meminfo"))
				return 0;
			foreach (string line in File.ReadAllLines("/proc/meminfo"))
			{
				if (line.StartsWith("MemAvailable:"))
					return long.Parse(line.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries)[1]) * 1024;
			}
			return 0;
		}
	}
}
