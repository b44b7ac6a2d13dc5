/// <summary>
/// Holds only a static Init method; its body is empty, so calling it has no effect.
/// </summary>
public class LORVOZADashboardBinding
{
	
	public static void Init()
	{
	}
	
}
