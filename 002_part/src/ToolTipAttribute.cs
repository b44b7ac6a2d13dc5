using System;

/// <summary>
/// Inspector decoration: the tooltip lines of a field.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ToolTipAttribute : Attribute
{
	public string[] Lines;

	public ToolTipAttribute(params string[] lines)
	{
		Lines = lines;
	}
}
