/// <summary>
/// A static method that does nothing when called.
/// </summary>
public static class DebugBinding
{
	public static void DumpViewHierarchy()
	{
	}
}
