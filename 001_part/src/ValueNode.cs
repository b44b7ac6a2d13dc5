/// <summary>
/// A value of a sprite definition frame (INDEX, X, DURATION, SCALEX, FLIP, ...), read back as the
/// subclass named for its type.
/// </summary>
public abstract class ValueNode
{
}
