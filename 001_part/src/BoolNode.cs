/// <summary>
/// A ValueNode holding one bool, given through its constructor.
/// </summary>
public class BoolNode : ValueNode
{
	public bool boolValue;

	public BoolNode(bool value)
	{
		boolValue = value;
	}
}
