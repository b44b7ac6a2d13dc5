/// <summary>
/// SpriteManager's record of one sprite: its quad in the shared buffers, its draw layer and the
/// animation it plays.
/// </summary>
public class SubSprite
{
	public Sprite sprite;
	public SpriteQuad quad;
	public int drawLayer;
	public UVAnimation anim;
}
