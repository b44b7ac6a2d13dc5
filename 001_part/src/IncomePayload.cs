/// <summary>
/// Represents a gain that is added to the ResourceManager only when Apply runs. Reserve only clears
/// the delivered flag. Revert and Destroy end the payload without changing any resources. Serialize
/// writes the tag, Gold, Stones and IsDelivered separated by pipes.
/// </summary>
public class IncomePayload : IPayload
{
    public IncomePayload()
    {
        Gold = 0;
        Stones = 0;
    }

    public IncomePayload(int gold, int stones)
    {
        Gold = gold;
        Stones = stones;
        Reserve();
    }

    public string Serialize()
    {
        return "IncomePayload" + '|'+Gold.ToString() + '|' + Stones.ToString() + '|' + IsDelivered.ToString();
    }

    public static IncomePayload Deserialize(string s)
    {
        string[] dividedString = s.Split('|');
        // The constructor's Reserve only clears IsDelivered, so the initializer then restores the
        // saved flag without touching resources.
        return new IncomePayload(int.Parse(dividedString[1]),int.Parse(dividedString[2])) { IsDelivered = bool.Parse(dividedString[3]) };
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

    public bool IsDelivered
    {
        get;
        set;
    }

    public bool IsCharged
    {
        get
        {
            // A zero income never counts as charged.
            return !IsDelivered && (Gold != 0 || Stones != 0);
        }
    }

    public void Reserve()
    {
        IsDelivered = false;
    }

    public void Apply()
    {
        if (IsDelivered)
        {
            UnityEngine.Debug.LogWarning("Payload was already delivered!");
        }

        // Gold is credited to the food resource, matching how ExpensePayload deducts it.
        ResourceManager.Instance().ChangeFoodRessource(Gold);
        ResourceManager.Instance().ChangeStoneRessource(Stones);

        IsDelivered = true;
    }

    public void Revert()
    {
        if (IsDelivered)
        {
            UnityEngine.Debug.LogWarning("Payload was already delivered!");
        }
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
