/// <summary>
/// The draw layers as plain ints for Sprite.SetDrawLayer, numbered like SpriteSet.DrawLayer.
/// </summary>
public static class Z_LAYER
{
	public const int BACKGROUND = (int)SpriteSet.DrawLayer.BACKGROUND;
	public const int FOREGROUND = (int)SpriteSet.DrawLayer.FOREGROUND;
	public const int BUTTON = (int)SpriteSet.DrawLayer.BUTTON;
	public const int CURSOR = (int)SpriteSet.DrawLayer.CURSOR;
}
