/// <summary>
/// Enumerates resource kinds, with None first so it has value zero, the enum's default.
/// </summary>
public enum ResourceType
{
    None,
    Worker,
    Priest,
    Food,
    Stone,
    SpruceFirstSet,
    SpruceSecondSet,
    FoodEgg,
    StoneEgg,
    SlowEgg,
    FastEgg
}
