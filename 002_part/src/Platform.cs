/// <summary>
/// A build target platform, picked in the inspector.
/// </summary>
public enum Platform
{
	iOS,
	Android,
	PC,
	Mac
}
