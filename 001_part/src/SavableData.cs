/*
 * Persists a derived class's instance fields to a WSPlayerPrefs store by reflection and reads them
 * back. Load sets defaults through the InitValues hook, then overwrites each field that has a
 * stored key. Save writes every non-null field as a string under the field's name, then saves the
 * store. Strings are stored as UTF-8 Base64, other values in invariant culture, and lists as a
 * count followed by '|'-separated elements. Format errors while loading do not throw; they set a
 * corruption flag instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

public abstract class SavableData
{
    private static readonly bool Verbose = false;
	WSPlayerPrefs mPreferences;
	public WSPlayerPrefs Preferences
	{
		get { return mPreferences; }
	}
	
    private bool mIsCorrupted;
    /// <summary>
    /// True when a load met a malformed value or the preferences store reports itself corrupted.
    /// </summary>
    public bool IsCorrupted
    {
        get { return mIsCorrupted || mPreferences.IsCorrupted; }
    }

    public SavableData(WSPlayerPrefs preferences)
    {
        mPreferences = preferences;
    }

    public void Save()
    {
	    // Saving before Load would write unread field values over the stored ones. This check also
	    // means Reset persists nothing until Load has run once.
	    if (!initialized)
	    {
		    Debug.LogWarning("Tried to save without having loaded.");
		    return;
	    }
        FillPreferences();
        mPreferences.Save();
    }

	bool initialized = false;
    public void Load()
    {
        mIsCorrupted = false;
        // Defaults are set first, so fields with no stored key keep them after Parse.
        InitValues();
        Parse();
	    initialized = true;
    }

    protected virtual void InitValues()
    {
    }
	
	public void Reset()
	{
		mIsCorrupted = false;
		InitValues();
		Save();
	}

    /// <summary>
    /// For example, an int[] holding 3 and 5 is written as "2|3|5", an empty list as "0", and a
    /// string as its Base64 text. Null fields are skipped, so their previously stored key is left
    /// as it was.
    /// </summary>
    private void FillPreferences()
    {
        FieldInfo[] fis = GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);

        foreach (FieldInfo fi in fis)
        {
            object fiValue = fi.GetValue(this);

            if (fiValue != null)
            {
                if (fiValue is IEnumerable && !(fiValue is string))
                {
                    int count = 0;
                    StringBuilder sb = new StringBuilder();
                    foreach (object element in (fiValue as IEnumerable))
                    {
                        string elementString = System.Convert.ToString(element, System.Globalization.CultureInfo.InvariantCulture);
                        if (element is string)
                        {
                            elementString = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(element.ToString()));
                        }

                        sb.Append("|" + elementString);
                        count++;
                    }

                    mPreferences.SetString(fi.Name, count.ToString() + sb.ToString());
                }
                else
                {
                    string fiValueString = System.Convert.ToString(fiValue, System.Globalization.CultureInfo.InvariantCulture);
                    if (fiValue is string)
                    {
                        fiValueString = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(fiValue.ToString()));
                    }

                    mPreferences.SetString(fi.Name, fiValueString);
                }
            }
            else
            {
                if (Verbose)
                {
                    Debug.LogWarning(GetType() + "." + fi.Name + " is null");
                }
            }
        }
    }

    /// <summary>
    /// A key holding '|' is read as a list, a list's count alone as an empty list, anything else as
    /// a single value.
    /// </summary>
    private void Parse()
    {
        FieldInfo[] fis = GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);

        foreach (FieldInfo fi in fis)
        {
            if (!mPreferences.HasKey(fi.Name))
            {
                continue;
            }

            // Splitting into at most two parts separates the leading count from the elements; the
            // count itself is never read.
            string[] split = mPreferences.GetString(fi.Name).Split(new char[] { '|' }, 2);

            // An empty list is stored as its count alone, with nothing to load.
            if (split.Length == 1 && fi.FieldType != typeof(string) && typeof(IEnumerable).IsAssignableFrom(fi.FieldType))
                continue;

            // array type
            if (split.Length > 1)
            {
                string[] valueArray = split[1].Split(new char[] { '|' });
                int i = 0;
                // Elements are written by index into the list the field already holds, so that
                // list must exist and have at least one element. The runtime type of that first
                // element decides how every element is converted; a fixed-size array of defaults
                // meets this.
                IList fiList = fi.GetValue(this) as IList;
                foreach (string value in valueArray)
                {
                    string valueString = value.Trim();
                    try
                    {
                        if (fiList[0] is string)
                        {
                            valueString = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(value));
                        }
                        object convertedValue = TypeConverter.ConvertType(valueString, fiList[0].GetType());
                        fiList[i] = convertedValue;
                    }
                    catch (System.FormatException)
                    {
                        // A malformed element only flags corruption: that slot keeps its default,
                        // and the elements after it still load.
                        mIsCorrupted = true;
                    }
                    i++;
                }

                fi.SetValue(this, fiList);
            }
            // value type
            else
            {
                string value = split[0].Trim();
                try
                {
                    // special decoding
                    if (fi.FieldType == typeof(string))
                    {
                        value = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(split[0]));
                    }
                    else if (fi.FieldType.IsArray)
                    {
                        throw new System.ArgumentException("Cannot handle array", fi.FieldType.Name);
                    }

                    object convertedValue = TypeConverter.ConvertType(value, fi.FieldType);
                    fi.SetValue(this, convertedValue);
                }
                catch (System.FormatException)
                {
                    // A bad stored value leaves the field at its InitValues default.
                    mIsCorrupted = true;
                }
                catch (System.ArgumentException)
                {
                    mIsCorrupted = true;
                }
            }
        }
    }

	/// <summary>
	/// Removes every key from the store; the fields in memory keep their values until the next Load
	/// or Reset.
	/// </summary>
	protected void Erase()
	{
		mPreferences.DeleteAll();	
	}
}
