/// <summary>
/// Holds thief settings: speed, interval bounds, stealing time, gold carried, an enabled flag, and
/// the hideout sprite and position.
/// </summary>
public class ThiefInfo
{
    public float Speed;
    public int MinimumFrequencyInSeconds;
    public int MaximumFrequencyInSeconds;
    public int TimeToStealInSeconds;
    public int GoldPossesed;
    public bool ThiefEnable;
    public string HideOutSpriteName;
    public int HideOutPosX;
    public int HideOutPosY;
    public int HideOutPosZ;
}
