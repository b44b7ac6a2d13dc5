/// <summary>
/// Building kinds named by the configs. The Parameteor states make RouteEngine scan further for a road.
/// </summary>
public enum BuildingTypeID
{
    None,
    Parameteor_State1,
    Parameteor_State2,
    Parameteor_State3,
    Parameteor_State4,
    Parameteor_State5
}
