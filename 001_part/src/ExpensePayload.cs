/// <summary>
/// Represents a cost that is taken from the ResourceManager as soon as it is reserved: food by
/// Gold, stones by Stones, and one egg of type Egg. Apply then only marks the payload delivered,
/// Revert gives the resources back, and Destroy ends it without a refund. Serialize writes a
/// pipe-separated record. Deserialize reads it back through the non-reserving constructor and
/// restores the saved flags, so loading does not charge the resources again.
/// </summary>
public class ExpensePayload : IPayload
{
    public ExpensePayload(int gold, int stones, EggType egg)
    {
        Gold = gold;
        Stones = stones;
        Egg = egg;
        Reserve();
    }

    /// <summary>
    /// With reserve false nothing is deducted, which lets Deserialize rebuild a saved payload.
    /// </summary>
    public ExpensePayload(int gold, int stones, EggType egg, bool reserve)
    {
        Gold = gold;
        Stones = stones;
        Egg = egg;
        if (reserve)
            Reserve();
    }

    public string Serialize()
    {
        // The record order is tag, Gold, Stones, Egg name, reserved, IsDelivered, for example
        // "ExpensePayload|10|0|None|True|False"; Deserialize reads indices 1 to 5 in that order.
        return "ExpensePayload" + '|' + Gold.ToString() + '|' + Stones.ToString() + '|' + Egg.ToString() + '|' + reserved.ToString() + '|' + IsDelivered.ToString();
    }

    public static ExpensePayload Deserialize(string s)
    {
        string[] dividedString = s.Split('|');
        ExpensePayload ep = new ExpensePayload(int.Parse(dividedString[1]), int.Parse(dividedString[2]), (EggType)TypeConverter.ConvertType(dividedString[3], typeof(EggType)), false);
        ep.SetReserved(bool.Parse(dividedString[4]));
        ep.IsDelivered = bool.Parse(dividedString[5]);
        return ep;
    }
    public int Gold
    {
        get;
        protected set;
    }

    public int Stones
    {
        get;
        protected set;
    }

    public EggType Egg
    {
        get;
        protected set;
    }

    protected bool reserved = false;
    public bool IsDelivered
    {
        get;
        protected set;
    }

    public bool IsCharged
    {
        get
        {
            // For example, Gold 0, Stones 0 and Egg None give false even before delivery.
            return !IsDelivered && (Gold != 0 || Stones != 0 || Egg != EggType.None);
        }
    }

    public void SetReserved(bool b)
    {
        reserved = b;
    }

    public virtual void Reserve()
    {
        // The warning does not stop the deduction, so a second call charges again.
        if(reserved)
        {
            UnityEngine.Debug.LogWarning("Payload was already reserved!");
        }
        ResourceManager.Instance().ChangeFoodRessource(-Gold);
        ResourceManager.Instance().ChangeStoneRessource(-Stones);
        ResourceManager.Instance().ChangeEggTypeCount(Egg, -1);
        IsDelivered = false;
        reserved = true;
    }

    public void Apply()
    {
        if (IsDelivered)
        {
            UnityEngine.Debug.LogWarning("Payload was already delivered!");
        }
        IsDelivered = true;
    }
    public void Revert()
    {
        if (IsDelivered)
        {
            UnityEngine.Debug.LogWarning("Payload was already delivered!");
        }

        // The refund mirrors the amounts deducted in Reserve.
        ResourceManager.Instance().ChangeFoodRessource(Gold);
        ResourceManager.Instance().ChangeStoneRessource(Stones);
        ResourceManager.Instance().ChangeEggTypeCount(Egg, 1);

        // Marking the payload delivered makes IsCharged false after a refund.
        IsDelivered = true;
    }

    public void Destroy()
    {
        if (IsDelivered)
        {
            UnityEngine.Debug.LogWarning("Payload was already delivered!");
        }
        IsDelivered = true;
    }
}
