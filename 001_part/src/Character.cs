using UnityEngine;

/// <summary>
/// A walker of the level, kept by CharacterManager.
/// </summary>
public class Character : MonoBehaviour
{
    public class ActionType
    {
        public enum CharacterAction
        {
        }
    }

    void Start()
    {
        CharacterManager.Instance().Add(this);
    }
}
