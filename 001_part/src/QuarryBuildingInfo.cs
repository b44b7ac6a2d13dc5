/*
 * Holds quarry settings for three trades, each defined by a time in seconds, a gold cost, a stone
 * amount and a required worker count. The same four values repeat in a base set and in FirstSet
 * and SecondSet variants, giving nine trade definitions as plain fields with no logic.
 */
using UnityEngine;

public class QuarryBuildingInfo : BuildingInfo
{
    public float Trade_1_TimeInSecond;
    public int Trade_1_GoldCost;
    public int Trade_1_Stone;
    public int Trade_1_Required_Worker;
    public float Trade_2_TimeInSecond;
    public int Trade_2_GoldCost;
    public int Trade_2_Stone;
    public int Trade_2_Required_Worker;
    public float Trade_3_TimeInSecond;
    public int Trade_3_GoldCost;
    public int Trade_3_Stone;
    public int Trade_3_Required_Worker;
    /// <summary>
    /// FirstSet variants of trades 1 to 3, with the same four values per trade as above.
    /// </summary>
    public float Trade_1_FirstSet_TimeInSecond;
    public int Trade_1_FirstSet_GoldCost;
    public int Trade_1_FirstSet_Stone;
    public int Trade_1_FirstSet_Required_Worker;
    public float Trade_2_FirstSet_TimeInSecond;
    public int Trade_2_FirstSet_GoldCost;
    public int Trade_2_FirstSet_Stone;
    public int Trade_2_FirstSet_Required_Worker;
    public float Trade_3_FirstSet_TimeInSecond;
    public int Trade_3_FirstSet_GoldCost;
    public int Trade_3_FirstSet_Stone;
    public int Trade_3_FirstSet_Required_Worker;
    /// <summary>
    /// SecondSet variants, following the same layout.
    /// </summary>
    public float Trade_1_SecondSet_TimeInSecond;
    public int Trade_1_SecondSet_GoldCost;
    public int Trade_1_SecondSet_Stone;
    public int Trade_1_SecondSet_Required_Worker;
    public float Trade_2_SecondSet_TimeInSecond;
    public int Trade_2_SecondSet_GoldCost;
    public int Trade_2_SecondSet_Stone;
    public int Trade_2_SecondSet_Required_Worker;
    public float Trade_3_SecondSet_TimeInSecond;
    public int Trade_3_SecondSet_GoldCost;
    public int Trade_3_SecondSet_Stone;
    public int Trade_3_SecondSet_Required_Worker;

}
