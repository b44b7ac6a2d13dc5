/// <summary>
/// Static entry points, including UserDidSignificantEvent with a canPrompt flag; every body is
/// empty, so all calls do nothing.
/// </summary>
public class LORVOZARatingBinding
{		
	public static void UDIDPosting()
	{
	}
	
	public static void Init()
	{
	}
	
	public static void UserDidSignificantEvent( bool canPrompt )
	{
	}
	
	public static void Reset()
	{
	}
	
	public static void Immediate()
	{
	}
	
	public static void RateNowButton()
	{
	}
		
}
