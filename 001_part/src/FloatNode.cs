/// <summary>
/// A ValueNode holding one float, given through its constructor.
/// </summary>
public class FloatNode : ValueNode
{
	public float floatValue;

	public FloatNode(float value)
	{
		floatValue = value;
	}
}
