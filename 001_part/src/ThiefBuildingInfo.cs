/*
 * Thief building settings: stealing and money-recovery times, and a skin enum.
 */
using UnityEngine;

public class ThiefBuildingInfo : BuildingInfo
{
    public enum ThiefSkin {
        Normal = 0,
        Tree,
        Camel,
        None
    };

    public float TimeToStealInSeconds;
    public float TimeToGetBackMoneyInSeconds;
}
