using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A building placed in the level. BuildingManager gives it its unique id when it starts; the id
/// also names its road node and is saved as the temple id.
/// </summary>
public class Building : MonoBehaviour
{
    public enum BuildingStateID
    {
    }

    public enum TransitionDataType
    {
    }

    /// <summary>
    /// One thing a building can do; a building holds a list of them.
    /// </summary>
    public class BaseFunctionnality
    {
        /// <summary>
        /// Gives the first functionality of type T in the list; false when the building has none.
        /// </summary>
        public static bool GetThisFunctionnality<T>(IEnumerable<BaseFunctionnality> functionnalities, out T found) where T : BaseFunctionnality
        {
            foreach (BaseFunctionnality f in functionnalities)
            {
                found = f as T;
                if (found != null)
                    return true;
            }
            found = null;
            return false;
        }
    }

    /// <summary>
    /// The temple ("smoker") gold: rent waiting for a priest, spent by SmokerExpensePayload.
    /// </summary>
    public class BankingFunctionnality : BaseFunctionnality
    {
        public int mGold = 0;

        public void AddGoldToSmoker(int delta)
        {
            mGold += delta;
        }
    }

    public BuildingInfo mBuildingInfo;
    public bool mSelected = false;
    public List<BaseFunctionnality> BuildingFunctionnality = new List<BaseFunctionnality>();

    int mUniqueID = -1;

    // Start, not Awake: a level's buildings register after BuildingManager is reset for that level.
    // The temple gets its bank, and the rent icons on it learn their building.
    void Start()
    {
        mUniqueID = BuildingManager.Instance().Register(this);
        if (mBuildingInfo is SmokerBuildingInfo)
            BuildingFunctionnality.Add(new BankingFunctionnality());
        foreach (BuildingIconClicked icon in GetComponentsInChildren<BuildingIconClicked>(true))
            icon.SetBuilding(this);
    }

    /// <summary>
    /// A click on the building selects it alone and opens its build menu.
    /// </summary>
    public void OnHitByRayCast(int nbHits)
    {
        BuildingManager.Instance().UnSelectAllBuildings();
        mSelected = true;
        GameObject.Find("BottomMenuGUI").GetComponent<BottomMenuGUI>().OpenMenu(mUniqueID);
    }

    public int GetUniqueID()
    {
        return mUniqueID;
    }

    public BuildingInfo GetBuildingInfo()
    {
        return mBuildingInfo;
    }

    public bool IsRentAvailable()
    {
        BankingFunctionnality bank;
        return BaseFunctionnality.GetThisFunctionnality(BuildingFunctionnality, out bank) && bank.mGold > 0;
    }

    /// <summary>
    /// A priest collects the banked rent and brings it to the player.
    /// </summary>
    public void DispatchPriest()
    {
        BankingFunctionnality bank;
        if (!BaseFunctionnality.GetThisFunctionnality(BuildingFunctionnality, out bank))
            return;

        IncomePayload rent = new IncomePayload(bank.mGold, 0);
        bank.AddGoldToSmoker(-bank.mGold);
        rent.Apply();
    }
}
