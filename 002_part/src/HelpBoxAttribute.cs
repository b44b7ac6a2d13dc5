using System;

/// <summary>
/// Inspector decoration: a help box with the given lines above the component.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class HelpBoxAttribute : Attribute
{
	public string[] Lines;

	public HelpBoxAttribute(params string[] lines)
	{
		Lines = lines;
	}

	public HelpBoxIconType Icon { get; set; }
}
