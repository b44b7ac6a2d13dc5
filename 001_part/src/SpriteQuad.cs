/// <summary>
/// Points at shared vertex and UV arrays and writes one quad's four corners into the vertex array
/// at slots mv1 to mv4; SetBuffers must run first.
/// </summary>
public class SpriteQuad
{
	public SubSprite subSprite;
	public int index = 0;

	public UnityEngine.Vector3[] meshVerts;
	public UnityEngine.Vector2[] UVs;

	public int mv1, mv2, mv3, mv4;
	public int uv1, uv2, uv3, uv4;
	public int cv1, cv2, cv3, cv4;

	public SpriteQuad ()
	{
	}

	public void SetBuffers(UnityEngine.Vector3[] v, UnityEngine.Vector2[] uv) {
		meshVerts = v;
		UVs = uv;
	}

	public void SetMeshVert(UnityEngine.Vector3 v1, UnityEngine.Vector3 v2, UnityEngine.Vector3 v3, UnityEngine.Vector3 v4) {
		meshVerts[mv1] = v1;
		meshVerts[mv2] = v2;
		meshVerts[mv3] = v3;
		meshVerts[mv4] = v4;
	}
}
