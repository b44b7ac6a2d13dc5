/// <summary>
/// Static methods Init, Start and Stop; each body is empty, so every call returns immediately
/// without effect.
/// </summary>
public class LORVOZAAdBinding
{	
	public static void Init()
	{
	}
	
	public static void Start()
	{
	}
	
	public static void Stop()
	{
	}
}
