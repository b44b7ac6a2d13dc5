/*
 * Clears the building selection and closes the bottom menu when a single raycast hit lands inside
 * a fixed vertical band of world space. Start registers OnScenarioEvent with ScenarioManager, and
 * the lock flag it sets is checked first by OnHitByRayCast.
 */
using UnityEngine;

public class UnselectBuilding : MonoBehaviour
{
    bool mScenario_InputLocked = false;

    public UnselectBuilding()
    {

    }

    void Start()
    {
        ScenarioManager.RegisterLock(OnScenarioEvent);
    }

    public void OnScenarioEvent(ScenarioManager.ScenarioUnlocked unlock)
    {
        // Input stays locked for every unlock stage except Everything.
        if (unlock is ScenarioManager.ScenarioUnlocked.Everything)
            mScenario_InputLocked = false;
        else
            mScenario_InputLocked = true;
    }

    public void OnHitByRayCast(int nbHits)
    {
        if (mScenario_InputLocked)
            return;

        // Only a single hit counts, so zero or several hits do nothing.
        if (nbHits == 1)
        {
            int buildingSup = Extensions.Offset3_2Y(-668, 58);
            int buildingInf = Extensions.Offset3_2Y(-50, -68);

            Vector2 clickPos = AutoAdjustingCamera.LastInstance.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);

            // Only y is compared, and both bounds are exclusive, so a click exactly on either edge
            // is ignored.
            if (clickPos.y > buildingSup && clickPos.y < buildingInf)
            {
                //Unselect all buildings
                BuildingManager.Instance().UnSelectAllBuildings();
                BottomMenuGUI BMGUI = GameObject.Find("BottomMenuGUI").GetComponent<BottomMenuGUI>();
                BMGUI.CloseMenu();
            }
        }
    }
}
