/*
 * Draws immediate-mode Unity GUI rows that pair a label with an editable text field and return the
 * edited value, which callers store and pass back each frame. It also scales a position by screen
 * height against a 768-pixel base.
 */
using UnityEngine;
using System;


public static class GuiUtils
{
	public static int BuildTextLabelPair(string key, int val)
	{
		GUILayout.BeginHorizontal();
		GUILayout.Label(key + ": ");
		// The field is rebuilt from val on every call, so edits persist only if the caller keeps
		// the returned value.
		string text = GUILayout.TextField(val.ToString());
		// StringUtils.ClearNonIntegerInString keeps only the digits before parsing, so typed
		// letters and dots are dropped rather than kept in the field; an empty field gives 0.
		Int32.TryParse(StringUtils.ClearNonIntegerInString(text), out val);
		GUILayout.EndHorizontal();
		return val;
	}
	
	public static float BuildTextLabelPair(string key, float val)
	{
		GUILayout.BeginHorizontal();
		GUILayout.Label(key + ": ");
		string text = GUILayout.TextField(val.ToString());
		// A failed parse sets val to 0f.
		Single.TryParse(StringUtils.ClearNonNumericInString(text), out val);
		GUILayout.EndHorizontal();
		return val;
	}
	
	public static int BuildTextLabelPair(string labelname, string key, int val)
	{
		GUILayout.BeginHorizontal();
		GUILayout.Label(labelname + ": ");
		string text = GUILayout.TextField(val.ToString());
		Int32.TryParse(StringUtils.ClearNonIntegerInString(text), out val);
		GUILayout.EndHorizontal();
		return val;
	}
	
	public static string BuildTextLabelPair(string key, string val)
	{
		GUILayout.BeginHorizontal();
		GUILayout.Label(key + ": ");
		// String input is returned unfiltered.
		val = GUILayout.TextField(val);
		GUILayout.EndHorizontal();
		return val;
	}
	
	public static string BuildTextLabelPair(string key, string val, GUILayoutOption options)
	{
		GUILayout.BeginHorizontal();
		GUILayout.Label(key + ": ");
		val = GUILayout.TextField(val, options);
		GUILayout.EndHorizontal();
		return val;
	}
	
	public static Vector2 ConvertToToolPosition(Vector2 pos, float yRes)
	{
		// With yRes 1536, factor is 2, so (10, 20) becomes (20, 40).
		float factor = yRes/768.0f;
		return pos * factor;
	}
}
