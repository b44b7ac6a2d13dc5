/// <summary>
/// Port settings: the gold activation cost and the activation, exchange and offer timings.
/// </summary>
public class PortBuildingInfo : BuildingInfo
{
    public int ActivationCostInGold;
    public float TimeToActivateInSeconds;
    public float TimeToExchangeInSeconds;
    public float TimeBetweenOffersInSeconds;
}
