/*
 * Lazily created singleton whose suspect-tracking methods have empty bodies. Queries always answer
 * false or null, and adding, removing or resetting changes nothing.
 */
using UnityEngine;

public class BigBrother
{
    public BigBrother()
    {
    }
	
	private static BigBrother mInstance = null;
	public static BigBrother Instance()
	{
		if (mInstance == null)
			mInstance = new BigBrother();
		return mInstance;
	}

    public void Reset()
    {
    }

    public void AddCharacterToSuspectList(Character Suspect, int TargetedBuildingID)
    {
    }
    public void RemoveCharacterToSuspectList(Character Suspect)
    {
    }
    public bool IsAlreadyUnderInvestation(Character Suspect)
    {
        return false;
    }

    public Building GetTerroristPreviouslyTarget(Character Terrorist)
    {
        return null;
    }
}
