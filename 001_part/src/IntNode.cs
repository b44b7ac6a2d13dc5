/// <summary>
/// A ValueNode holding one int, given through its constructor.
/// </summary>
public class IntNode : ValueNode
{
	public int intValue;

	public IntNode(int value)
	{
		intValue = value;
	}
}
