/// <summary>
/// Static Display and Init methods, both empty, so each returns without doing anything.
/// </summary>
public class LORVOZAMoreGamesBinding
{		
	public static void Display()
	{
	}
	
	public static void Init()
	{
	}
}
