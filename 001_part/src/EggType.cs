/// <summary>
/// None means no egg (payloads of gold and stones only).
/// </summary>
public enum EggType
{
    None,
    FoodEgg,
    StoneEgg,
    FastUnknownEgg,
    SlowUnknownEgg
}
