using UnityEngine;
using System.Collections;

/// <summary>
/// IMGUI list: one button per item, captioned with its ToString(); the selected item is drawn with
/// SelectedStyle.
/// </summary>
public static class SelectList
{
	public static GUIStyle RegStyle = new GUIStyle();
	public static GUIStyle SelectedStyle = NewSelectedStyle();

	static GUIStyle NewSelectedStyle()
	{
		GUIStyle style = new GUIStyle();
		style.normal.textColor = Color.yellow;
		return style;
	}

	/// <summary>
	/// Returns the item clicked this frame, else selected.
	/// </summary>
	public static object CreateSelectList(ArrayList items, object selected, GUIStyle reg, GUIStyle sel)
	{
		object result = selected;
		foreach (object item in items)
		{
			if (GUILayout.Button(item.ToString(), item.Equals(selected) ? sel : reg))
			{
				result = item;
			}
		}
		return result;
	}
}
