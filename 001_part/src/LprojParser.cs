/*
 * Turns translation text into a table from key to text and font size, reading it from one of two
 * layouts. ParseLORVOZAFormatWithFile reads blocks from a given string. ParseLprojWithFile reads
 * one "key" = "size|flags|text" line at a time from external data. Both read the size and
 * space-separated flags, uppercase the text on U, and drop entries tagged only for the other
 * platform. They keep the first of any duplicate keys, then point keys that have a platform
 * substitute at another key's text.
 */
using System;
using System.Text.RegularExpressions;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using UnityEngine;

public class LprojParser
{
	private enum TranslationValues
	{
		Key,
		FontSize,
		Modifier,
		ReferenceText
	}

    private LprojParser()
    {
    }

	public static Dictionary<string, StringSizePair> ParseLORVOZAFormatWithFile(string fileContent)
	{
		Dictionary<string, StringSizePair> _translationData = new Dictionary<string, StringSizePair>();
		Dictionary<string,string> substituteKeys=new Dictionary<string, string>();
		
		
		try {
			// Each entry starts on a line beginning with ';'. The split consumes that ';' for
			// every entry but the first, so TrimStart removes the first one's.
			Regex rx = new Regex(@"\n;");
			string[] entries = rx.Split(fileContent);
			foreach (string entry in entries) {
				// Header line key|size|flags; the \r is removed so CRLF files split cleanly.
				string[] items = entry.TrimStart(new char[]{';'}).Split('\n')[0].TrimEnd('\r').Split('|');
				// get 2nd line
				System.IO.StringReader reader = new System.IO.StringReader (entry);
				reader.ReadLine ();
				string value = reader.ReadToEnd ();
				// replace new lines with @@ markers
				value = value.Replace ("\n", "@@");
				value = value.Replace ("\r", string.Empty);
				// E.g. "Hi\r\nthere\r\n" becomes "Hi@@there@@" and then "Hi@@there"; with flag U
				// it becomes "HI@@THERE".
				value = value.Trim ().Trim (new char[]{'@'});
				
				// A missing field or a non-numeric size throws to the outer catch, which ends the
				// whole parse early and skips the substitution pass.
				int fontSize = int.Parse (items [1], CultureInfo.InvariantCulture);
				
				string[] flags = items[2].Split(' ');
				
				string substitute=null;
				
				
				bool forOtherPlatform=false;
				bool forThisPlatform=false;
				
				// "PC:KEY" or "IOS:KEY" names another key whose text this entry uses on that
				// platform.
				foreach (string flag in flags) {
					if (flag=="U") {
						value = value.ToUpper ();
					}                                        
					if(PlatformConfig.IsPCMac)
					{
						if(flag=="IOS")
							forOtherPlatform=true;
						if(flag=="PC")
							forThisPlatform=true;
						if(flag.StartsWith("PC:"))
							substitute=flag.Split(new char[]{':'}, 2)[1];
					}
					else
					{
						if(flag=="PC")
							forOtherPlatform=true;
						if(flag=="IOS")
							forThisPlatform=true;
						if(flag.StartsWith("IOS:"))
							substitute=flag.Split(new char[]{':'}, 2)[1];
					}
					
				}
				
				
				// Untagged entries, and entries tagged for both platforms, are kept.
				if(forOtherPlatform&&!forThisPlatform)
					continue;
				
				if(substitute!=null)
				{
					try {
						substituteKeys.Add(items[0], substitute);
					}catch{
						Debug.LogError ("Duplicate Key with 'substitute' (" + items[0] + ")");
					}
				}
				
				StringSizePair textFontSize = new StringSizePair (value, fontSize);
				
				// On a duplicate key the first entry stays; the log shows whether the texts
				// differ.
				try {
					_translationData.Add (items [0], textFontSize);
				} catch {
					if (_translationData [items [0]].str == textFontSize.str) {
						Debug.LogError ("Duplicate Key (" + items [0] + ") - SAME TEXT\n" + _translationData[items[0]].str);
					} else {
						Debug.LogError ("Duplicate Key (" + items [0] + ") - DIFFERENT TEXT\n1st Text : " + _translationData[items[0]].str + "\n2nd Text : " + textFontSize.str);
					}
				}
				
			}
			
			// Collecting every target first means each substitution reads the text as parsed, not
			// one already substituted. A key whose target is absent keeps its own text.
			Dictionary<string, StringSizePair> usedSubstitute=new Dictionary<string, StringSizePair>();
			foreach(KeyValuePair<string, string> substituteKey in substituteKeys)
			{
				if(!_translationData.ContainsKey(substituteKey.Value))
					continue;
				usedSubstitute[substituteKey.Key]=_translationData[substituteKey.Value];
			}
			foreach(KeyValuePair<string, StringSizePair> subsitutedText in usedSubstitute)
			{
				_translationData[subsitutedText.Key]=subsitutedText.Value;
			}
			
		} catch (Exception ex) {
			Debug.Log ("Exception: " + ex.ToString ());
		}
		
		return _translationData;
		
	}
	
	
	public static Dictionary<string, StringSizePair> ParseLprojWithFile(string filename)
	{
		// format UILocaleTableKey	number	fontsize O2 modifier "key" = "Texte"
		Dictionary<string, StringSizePair> _translationData = new Dictionary<string, StringSizePair>();
		Dictionary<string,string> substituteKeys=new Dictionary<string, string>();
		
		try {
			
			using (StringReader lineReader = new StringReader(ExternalData.LoadTextFromExternalData(filename)))
			{
				string line;
				while((line = lineReader.ReadLine()) != null)
				{
					
					// A bad line, such as a blank line or one with no '=', is logged and skipped,
					// and the rest still load.
					try
					{
						
						// Splits only at the first '=', so the text may contain '='.
						string[] splittedLine= line.Split (new char[]{'='}, 2);
						
						splittedLine[0]=splittedLine[0].Trim().Trim(new char[]{'"'});
						// Unescapes \" inside the value before the surrounding quotes and ';' are
						// trimmed; only one quote goes at each end, so a text may end with an
						// escaped one.
						splittedLine[1]=splittedLine[1].Replace("\\\"", "\"");
						splittedLine[1]=splittedLine[1].Trim().TrimEnd(new char[]{';'});
						// E.g. "\"28|U|Hi\";" becomes 28|U|Hi, which gives size 28, flag U and
						// text "HI".
						splittedLine[1]=Regex.Replace(splittedLine[1], "^\"|\"$", string.Empty);
						
						
						
						// A limit of 3 keeps any '|' inside the text.
						string[] values=splittedLine[1].Split (new char[]{'|'}, 3);
						int fontSize = int.Parse (values[0], CultureInfo.InvariantCulture);
						string[] flags=values[1].Split(' ');
                        
						string translation = values[2];
						
						
						string substitute=null;
						
						
						bool forOtherPlatform=false;
						bool forThisPlatform=false;
						
						foreach (string flag in flags) {
							if (flag=="U") {
								translation = translation.ToUpper ();
							}
							if(PlatformConfig.IsPCMac)
							{
								if(flag=="IOS")
									forOtherPlatform=true;
								if(flag=="PC")
									forThisPlatform=true;
								if(flag.StartsWith("PC:"))
									substitute=flag.Split(new char[]{':'}, 2)[1];
							}
							else
							{
								if(flag=="PC")
									forOtherPlatform=true;
								if(flag=="IOS")
									forThisPlatform=true;
								if(flag.StartsWith("IOS:"))
									substitute=flag.Split(new char[]{':'}, 2)[1];
							}
							
						}
						
						
						if(forOtherPlatform&&!forThisPlatform)
							continue;
						
						if(substitute!=null)
						{
							try {
								substituteKeys.Add(splittedLine[0], substitute);
							}catch{
								Debug.LogError ("Duplicate Key with 'substitute' (" + splittedLine[0] + ")");
							}
						}
						
						StringSizePair textFontSize = new StringSizePair (translation, fontSize);
						
						try {
							_translationData.Add (splittedLine[0], textFontSize);
						} catch {
							if (_translationData [splittedLine[0]].str == textFontSize.str) {
								Debug.LogError ("Duplicate Key (" + splittedLine[0] + ") - SAME TEXT\n" + _translationData[splittedLine[0]].str);
							} else {
								Debug.LogError ("Duplicate Key (" + splittedLine[0] + ") - DIFFERENT TEXT\n1st Text : " + _translationData[splittedLine[0]].str + "\n2nd Text : " + textFontSize.str);
							}
						}
					}
					catch (Exception ex)
					{
						Debug.LogWarning("Exception: " + ex.ToString());
					}
					
					
				}
				Dictionary<string, StringSizePair> usedSubstitute=new Dictionary<string, StringSizePair>();
				foreach(KeyValuePair<string, string> substituteKey in substituteKeys)
				{
					if(!_translationData.ContainsKey(substituteKey.Value))
						continue;
					usedSubstitute[substituteKey.Key]=_translationData[substituteKey.Value];
				}
				foreach(KeyValuePair<string, StringSizePair> subsitutedText in usedSubstitute)
				{
					_translationData[subsitutedText.Key]=subsitutedText.Value;
				}
			}
		} catch (Exception ex) {
			Debug.Log ("Exception: " + ex.ToString ());
		}
		return _translationData;
	}
}
