/// <summary>
/// How far the player has got, in the "Progress" store: levels are numbered from 1 and cinematics
/// from 1 to 10.
/// </summary>
public class PlayerProgress : SavableData
{
	public int HighestLevelPlayable;
	public int HighestCinematicPlayable;

	public PlayerProgress() : base(new WSPlayerPrefs("Progress"))
	{
	}

	protected override void InitValues()
	{
		HighestLevelPlayable = 1;
		HighestCinematicPlayable = 0;
	}
}
