/// <summary>
/// Represents an expense charged to a temple building's banking functionality rather than to the
/// ResourceManager. Reserve subtracts Gold from the temple's smoker gold. Apply, Revert and Destroy
/// come from ExpensePayload.
/// </summary>
public class SmokerExpensePayload : ExpensePayload
{
    Building temple;
    /// <summary>
    /// The base constructor calls the overridden Reserve before temple is set, so that call returns
    /// early; the Reserve call below does the actual charge.
    /// </summary>
    public SmokerExpensePayload(Building destination, int gold, int stones) : base(gold, stones, EggType.None)
    {
        temple = destination;
        Reserve();
    }

    public new string Serialize()
    {
        // The field order differs from the base record: tag, Gold, Stones, reserved, IsDelivered,
        // temple ID, with no egg field.
        return "smokerExpensePayload" + '|' + Gold.ToString() + '|' + Stones.ToString() + '|' + reserved.ToString() + '|' + IsDelivered.ToString() + '|' + temple.GetUniqueID();
    }

    public static SmokerExpensePayload Deserialize(string s)
    {
        string[] dividedString = s.Split('|');
        // Built without its temple so that loading does not charge the temple a second time; the
        // saved flags are restored below.
        SmokerExpensePayload ep = new SmokerExpensePayload(null, int.Parse(dividedString[1]), int.Parse(dividedString[2]));
        // The temple is assigned after construction, so no Reserve call charges it here.
        ep.temple = BuildingManager.Instance().GetBuildingByID(int.Parse(dividedString[5]));
        ep.SetReserved((bool)TypeConverter.ConvertType(dividedString[3], typeof(bool)));
        ep.IsDelivered = (bool)TypeConverter.ConvertType(dividedString[4], typeof(bool));
        return ep;
    }
    public override void Reserve()
    {
        if (temple == null)
            return;

        if (reserved)
        {
            UnityEngine.Debug.LogWarning("Payload was already reserved!");
        }
        if (Stones != 0)
        {
            UnityEngine.Debug.LogError("Trying to collect stones from temple?!?");
        }
        Building.BankingFunctionnality bankFunc;
        // If the building has no banking functionality, nothing is charged and the flags stay
        // unchanged.
        if(Building.BaseFunctionnality.GetThisFunctionnality<Building.BankingFunctionnality>(temple.BuildingFunctionnality,out bankFunc))
        {
            bankFunc.AddGoldToSmoker(-Gold);

            IsDelivered = false;
            reserved = true;
        }
    }
}
