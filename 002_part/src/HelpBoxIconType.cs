/// <summary>
/// The icon of a HelpBoxAttribute's box.
/// </summary>
public enum HelpBoxIconType
{
	None,
	Info,
	Warning,
	Error
}
