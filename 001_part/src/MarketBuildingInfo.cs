/*
 * Holds market settings: a delay before a deal, a stone cap, bad, best and max tiers of stone
 * percentages and gold multipliers, and three fixed trades of stone for gold. The constructor
 * fills DealsOrder, so it is set on every new instance.
 */
using UnityEngine;

public class MarketBuildingInfo : BuildingInfo
{
    public float TimeBeforeDeal;

    public int StoneCap;

    public float TradeBadStonePercentage1;
    public float TradeBadStonePercentage2;
    public float TradeBadStonePercentage3;
    public float TradeBadGoldMultiplier1;
    public float TradeBadGoldMultiplier2;
    public float TradeBadGoldMultiplier3;

    public float TradeBestStonePercentage1;
    public float TradeBestStonePercentage2;
    public float TradeBestStonePercentage3;
    public float TradeBestGoldMultiplier1;
    public float TradeBestGoldMultiplier2;
    public float TradeBestGoldMultiplier3;

    public float TradeMaxStonePercentage1;
    public float TradeMaxStonePercentage2;
    public float TradeMaxStonePercentage3;
    public float TradeMaxGoldMultiplier1;
    public float TradeMaxGoldMultiplier2;
    public float TradeMaxGoldMultiplier3;

    public int Trade_1_StoneCost;
    public int Trade_1_Gold;
    public int Trade_2_StoneCost;
    public int Trade_2_Gold;
    public int Trade_3_StoneCost;
    public int Trade_3_Gold;

    public int[] DealsOrder;

    public MarketBuildingInfo()
    {
        ShuffleDeals();
    }

    /// <summary>
    /// Replaces DealsOrder with a fresh array holding 0, 1 and 2 in that order.
    /// </summary>
    public void ShuffleDeals()
    {
        DealsOrder = new int[] { 0, 1, 2 };
    }
}
