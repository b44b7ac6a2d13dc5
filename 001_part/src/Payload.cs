/// <summary>
/// Contract for objects saved and restored as a single string.
/// </summary>
public interface ISerialized
{
    string Serialize();

    string Name { get; }

    void Deserialize(string content);

    /// <summary>
    /// Separate from Deserialize so references can be resolved after every object has been loaded.
    /// </summary>
    void UpdatePointers();
}

/// <summary> Default interface for storing </summary>
public interface IPayload
{
    /// <summary> Is paylaod transmitted </summary>
    bool IsCharged { get; }

    /// <summary> Is paylaod delivered and stored </summary>
    bool IsDelivered { get; }

    /// <summary> Reserve game gameobject for payload </summary>
    void Reserve();

	/// <summary> Destroy payload box and all gameobjects inside </summary>
	void Apply();

	/// <summary> Revert everything inside box and delete it </summary>
	void Revert();

    /// <summary>
    /// Declared apart from Apply and Revert, which already remove the box themselves.
    /// </summary>
    void Destroy();
}
