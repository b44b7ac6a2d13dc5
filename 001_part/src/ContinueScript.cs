/// <summary>
/// The tutorial step that waits for the player's action ("wait action" in a scenario): the action sets
/// ActionTrigerred, and the scenario goes on.
/// </summary>
public static class ContinueScript
{
	public static bool ActionTrigerred = false;
}
