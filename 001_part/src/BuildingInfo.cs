/// <summary>
/// Settings common to every building type, filled by the config loader.
/// </summary>
public class BuildingInfo
{
    public BuildingTypeID buildingTypeID;
    public string buildingType;

    // Decoration animation (BuildingAnimation): a steady loop, or random plays between the delays.
    public bool AnimLoop;
    public bool AnimRandom;
    public bool AnimFront;
    public float AnimRandomMinDelay;
    public float AnimRandomMaxDelay;
    public int AnimRandomLoopRepetition;

    public BuildingInfo()
    {
    }
}
