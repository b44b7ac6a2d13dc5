/// <summary>
/// Building settings: durations of the working and malfunctioning states, full repair costs, and
/// sprite names for the damaged states.
/// </summary>
public class EmbellishInfo : BuildingInfo
{
    public float FullyFunctionnalDurationInSecond;
    public float MalfunctionnalDurationInSecond;

    public float MalfunctionnalFullRepairCostInSecond;
    public float BrokenFullRepairCostInSecond;

    public string MalfunctionnalSpriteName;
    public string BrokenSpriteName;
}
