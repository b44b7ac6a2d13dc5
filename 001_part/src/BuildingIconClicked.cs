/*
 * Handles a raycast hit on a building's rent icon: when rent is available, it dispatches a priest
 * and sends a RentClicked scenario trigger.
 */
using UnityEngine;

public class BuildingIconClicked : MonoBehaviour 
{
	
	private Building mAssociatedBuilding;
	
	// Called by Building EventRouter
	public void OnHitByRayCast(int nbHits)
	{
		// Rent icon not avaiable => do nothing
		if(mAssociatedBuilding == null || !mAssociatedBuilding.IsRentAvailable())
		{
			return;
		}
		
		ContinueScript.ActionTrigerred = true;

		mAssociatedBuilding.DispatchPriest();
		ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.RentClicked());
	}
	
	
	/***************************************************************/
	/*********					SETTERS				****************/
	/***************************************************************/
	
	public void SetBuilding(Building building)
	{
		mAssociatedBuilding = building;
	}
}
