/*
 * Provides two filters that keep only digits (one of them also keeps dots), and a word wrapper
 * that breaks a TextMesh's text into lines by measuring its rendered width.
 */
using UnityEngine;

using System.Collections.Generic;

public static class StringUtils
{
	/// <summary>
	/// Drops signs, commas and letters but keeps every dot, so "-1,234.5" gives "1234.5" and
	/// "1.2.3" stays "1.2.3".
	/// </summary>
	public static string ClearNonNumericInString( string s )
	{
		string result = string.Empty;
		foreach( char current in s )	
		{
			if( (current >= '0' && current <= '9')
				|| current == '.')
			{
				result += current;
			}
		}
		return result;
	}

	public static string ClearNonIntegerInString( string s )
	{
		string result = string.Empty;
		foreach( char current in s )	
		{
			if( (current >= '0' && current <= '9'))
			{
				result += current;
			}
		}
		return result;
	}

	/// <summary>
	/// Each word is tried on the current line by writing it into tm.text and reading the renderer
	/// bounds. If the line is then wider than maxWidth, the line so far is closed with '\n' and the
	/// word starts a new line. Words are never split.
	/// </summary>
	public static void WrapText( TextMesh tm, float maxWidth )
	{	
		MeshRenderer mr = tm.GetComponent<MeshRenderer>();
		string s = tm.text;
		
		if( s.Length == 0 )
		{
			return;
		}
		
		string[] items = s.Split( ' ' );	
		List<string> strings = new List<string>();
		string currentString = string.Empty;		
		foreach( string item in items )
		{		
			tm.text = currentString + " " + item;
			
			float w = mr.bounds.size.x;
					
			if( w > maxWidth )
			{		
				strings.Add( currentString + '\n' );
				currentString = string.Empty;
			}
			
			if( !string.IsNullOrEmpty( currentString ) )
			{
				currentString = currentString + " " + item;
			}
			else
			{
				currentString += item;
			}
		}
		
		if( !string.IsNullOrEmpty( currentString ) )
		{		
			strings.Add( currentString );
		}
			
		tm.text = string.Empty;
		foreach( string item in strings )
		{
			tm.text += item;
		}
	}
}
