/*
 * Plain data holder for one decorative animation: sprite and animation names, start and end
 * positions, sound names and frequency ranges, speed variation, drawing layer and looping flag.
 */
using UnityEngine;

public class DecorAnimInfo
{
    public Vector2 position = Vector2.zero;
    public Vector2 destination = Vector2.zero;
    public string spriteName;
    public string animName;
    public int randomSoundMinFrequency;
    public int randomSoundMaxFrequency;
    public string actionSoundName = string.Empty;
    public string loopSoundName = string.Empty;
    public string randomSoundName = string.Empty;
    public float speedVariation;
    public int layer;
    public bool loop;
    public int minFrequency;
    public int maxFrequency;
}
