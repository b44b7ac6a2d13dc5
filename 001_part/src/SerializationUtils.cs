/*
 * Defines attributes that tag fields and properties for string-based saving and loading, plus
 * converters between strings and typed values. Complex and SingleReference attributes find save
 * and load methods by name and call them through delegates; Simple carries no data and only marks
 * a member. The Vector2 and Vector3 attributes hold static converters that write components as '|'
 * separated invariant-culture floats. TypeConverter turns a string into a primitive or one of its
 * listed enums for a requested type.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Globalization;

//Saver Attributes =================================================================================================
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public sealed class ComplexAttribute : Attribute
{
    /// <summary>
    /// Both names refer to instance methods on the tagged object: the save method takes no
    /// arguments and returns a string, and the load method takes a string and returns nothing,
    /// matching the Save and Load delegates below.
    /// </summary>
    public ComplexAttribute(string save, string load)
    {
        this.mSaveFunctionName = save;
        this.mLoadFunctionName = load;
    }

    public ComplexAttribute()
    {
        this.mSaveFunctionName = "Serialize";
        this.mLoadFunctionName = "Deserialize";
    }

    /// <summary>
    /// Binds the named save method on obj and calls it; a null obj is logged and yields the literal
    /// "FAIL" instead of a delegate call.
    /// </summary>
    public string Serialize(object obj)
    {
        if (obj != null)
        {
            Save save = Delegate.CreateDelegate(typeof(Save), obj, mSaveFunctionName) as Save;
            return save();
        }
        else
        {
            Debug.LogWarning("Object trying to serialize is null");
            return "FAIL";
        }
    }

    /// <summary>
    /// Loads into an existing instance: the named method is bound on obj itself and fed s, and obj
    /// is not reassigned here. When obj is null, only s and the method name are logged before
    /// binding goes ahead.
    /// </summary>
    public void Deserialize(ref object obj, string s)
    {
        if (obj == null)
        {
            Debug.LogWarning("s: " + s);
            Debug.LogWarning("mLoadFunctionName: " + mLoadFunctionName);
        }
        Load load = Delegate.CreateDelegate(typeof(Load), obj, mLoadFunctionName) as Load;
        load(s);
    }

    public delegate string Save();

    public delegate void Load(string s);

    private string mSaveFunctionName;
    private string mLoadFunctionName;
}

//Saver Attributes =================================================================================================
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public sealed class SimpleAttribute : Attribute
{
    /// <summary>
    /// Takes no arguments and stores nothing.
    /// </summary>
    public SimpleAttribute()
    {
    }

}

//Single Reference Attributes ==========================================================================
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public sealed class SingleReferenceAttribute : Attribute
{
    private string mSaveFunctionName;
    private string mLoadFunctionName;
    private Type mObjectType;

    public SingleReferenceAttribute(string saveFunctionName, string loadFunctionName)
    {
        this.mSaveFunctionName = saveFunctionName;
        this.mLoadFunctionName = loadFunctionName;
    }

    public SingleReferenceAttribute()
    {
        this.mSaveFunctionName = "Serialize";
        this.mLoadFunctionName = "Deserialize";
    }

    /// <summary>
    /// A type given here replaces the type later passed to Deserialize, so the load method is
    /// looked up on this type.
    /// </summary>
    public SingleReferenceAttribute(Type type)
    {
        this.mSaveFunctionName = "Serialize";
        this.mLoadFunctionName = "Deserialize";
        this.mObjectType = type;
    }

    public string Serialize(object obj)
    {
        if (obj != null)
        {
            Save save = Delegate.CreateDelegate(typeof(Save), obj, mSaveFunctionName) as Save;
            return save();
        }
        else
        {
            Debug.Log("Object trying to serialize is null");
            return "FAIL";
        }
    }

    /// <summary>
    /// Unlike ComplexAttribute, this builds a new object: CreateDelegate with a Type binds a static
    /// method of that name, which takes the string and returns the created object.
    /// </summary>
    public object Deserialize(string s, Type type)
    {
        if (this.mObjectType != null)
        {
            type = this.mObjectType;
        }
        Load load = Delegate.CreateDelegate(typeof(Load), type, mLoadFunctionName) as Load;
        return load(s);
    }

    public delegate string Save();

    public delegate object Load(string s);
}

public static class TypeConverter
{
    /// <summary>
    /// String targets get val back unchanged; every other branch reads val as a string and parses
    /// it. Float and double use invariant culture, so "1.5" always reads as one and a half.
    /// </summary>
    public static object ConvertType(object val, Type type)
    {
        string str = val as string;

        if (type == typeof(string))
        {
            return val;
        }
        else if (type == typeof(int))
        {
            return int.Parse(str);
        }
        else if (type == typeof(long))
        {
            return long.Parse(str);
        }
        else if (type == typeof(float))
        {
            return float.Parse(str, CultureInfo.InvariantCulture);
        }
        else if (type == typeof(bool))
        {
            // Matching is case-insensitive, so "1", "TRUE" and "Yes" give true; any other text,
            // such as "0" or "no", gives false.
            switch (str.ToLower())
            {
                case "1":
                case "true":
                case "yes":
                    return true;
                default:
                    return false;
            }
        }
        else if (type == typeof(double))
        {
            return double.Parse(str, CultureInfo.InvariantCulture);
        }
        else if (type == typeof(CharacterDirection))
        {
            // Enum.Parse here is case-sensitive and accepts a member name or its numeric value
            // written as text.
            return Enum.Parse(typeof(CharacterDirection), str);
        }
        else if (type == typeof(Character.ActionType))
        {
            return Enum.Parse(typeof(Character.ActionType), str);
        }
        else if (type == typeof(CharacterType))
        {
            return Enum.Parse(typeof(CharacterType), str);
        }
        else if (type == typeof(Character.ActionType.CharacterAction))
        {
            return Enum.Parse(typeof(Character.ActionType.CharacterAction), str);
        }
        else if (type == typeof(TutorialAnimationType))
        {
            return Enum.Parse(typeof(TutorialAnimationType), str);
        }
        else if (type == typeof(Building.BuildingStateID))
        {
            return Enum.Parse(typeof(Building.BuildingStateID), str);
        }
        else if (type == typeof(Building.TransitionDataType))
        {
            return Enum.Parse(typeof(Building.TransitionDataType), str);
        }
        else if (type == typeof(BuildingTypeID))
        {
            return Enum.Parse(typeof(BuildingTypeID), str);
        }
        else if (type == typeof(SpruceType))
        {
            return Enum.Parse(typeof(SpruceType), str);

        }
        else if (type == typeof(EggType))
        {
            return Enum.Parse(typeof(EggType), str);

        }
        else if (type == typeof(ResourceType))
        {
            return Enum.Parse(typeof(ResourceType), str);

        }
        else if (type == typeof(AnimationAction))
        {
            return Enum.Parse(typeof(AnimationAction), str);
        }
        else
        {
            // Unlisted types are logged and the input is returned unconverted.
            Debug.LogError("Unknown Serialization Type : " + type.ToString() + ". Add this type to TypeConverter.cs");
            return val;
        }
    }
}

//Vector Converter============================================================================================
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public sealed class Vector2Attribute : Attribute
{
    public Vector2Attribute()
    {
    }

    /// <summary>
    /// For example, (1.5, -2) becomes "1.5|-2"; invariant culture keeps '.' as the decimal mark, so
    /// saved text reads the same on any locale.
    /// </summary>
    public static string Serialize(Vector2 v)
    {
        return v.x.ToString(CultureInfo.InvariantCulture) + '|' + v.y.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Reverses Serialize: "1.5|-2" splits into two parts and gives (1.5, -2). Parts after the
    /// second are ignored, and fewer than two parts make the index access throw.
    /// </summary>
    public static Vector2 Deserialize(string s)
    {
        Vector2 vector = new Vector2();
        string[] split = s.Split('|');
        vector.x = float.Parse(split[0], CultureInfo.InvariantCulture);
        vector.y = float.Parse(split[1], CultureInfo.InvariantCulture);
        return vector;
    }
}

//Vector Converter============================================================================================
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public sealed class Vector3Attribute : Attribute
{
    public Vector3Attribute()
    {
    }

    /// <summary>
    /// Same format as Vector2 with a third part: (1, 2.5, 0) becomes "1|2.5|0".
    /// </summary>
    public static string Serialize(Vector3 v)
    {
        return v.x.ToString(CultureInfo.InvariantCulture)
            + '|' + v.y.ToString(CultureInfo.InvariantCulture)
            + '|' + v.z.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Needs at least three '|' separated parts; any beyond the third are ignored.
    /// </summary>
    public static Vector3 Deserialize(string s)
    {
        Vector3 vector = new Vector3();
        string[] split = s.Split('|');
        vector.x = float.Parse(split[0], CultureInfo.InvariantCulture);
        vector.y = float.Parse(split[1], CultureInfo.InvariantCulture);
        vector.z = float.Parse(split[2], CultureInfo.InvariantCulture);
        return vector;
    }
}
