using System.Collections.Generic;

/// <summary>
/// The live characters of the level.
/// </summary>
public class CharacterManager
{
    private static CharacterManager mInstance = null;

    private List<Character> mCharacters = new List<Character>();

    public static CharacterManager Instance()
    {
        if (mInstance == null)
            mInstance = new CharacterManager();
        return mInstance;
    }

    public void Add(Character character)
    {
        mCharacters.Add(character);
    }

    /// <summary>
    /// Drops the characters destroyed since the last frame.
    /// </summary>
    public void Update()
    {
        mCharacters.RemoveAll(c => c == null);
    }

    public static void OnLevelWasLoaded(int level)
    {
        mInstance = new CharacterManager();
    }
}
