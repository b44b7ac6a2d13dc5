/*
 * Builds a spline as a root GameObject named "Spline" whose children are nodes named 1, 2, 3 and
 * so on, each placed and rotated as given. Both constructors run Init, nodes are added, then
 * Create applies the stored z to the root, returns it and resets the builder. After Create, Init
 * must run again before another AddNode.
 */
using UnityEngine;

public class SplineGameObjectBuilder
{
    public GameObject Root
	{
        get;
        private set;
    }

    int count = 0;
    Vector3 position = new Vector3(0, 0, 0);

    public SplineGameObjectBuilder()
    {
        Init();
    }

    public SplineGameObjectBuilder(float z)
    {
        Init(z);
    }

    public void Init(float z)
    {
        // The z is kept and only applied to the root in Create, so it shifts every node at once.
        position = new Vector3(0, 0, z);
        Init();
    }

    public void Init()
    {
        // Sanity check
        if (Root != null)
        {
            Debug.LogError(GetType().ToString() + " : Init was called twice.");
        }

        Root = new GameObject("Spline");
    }

    public void AddNode(Vector2 position, Quaternion rotation)
    {
        // A 2D node sits at z = 0 relative to the scene, and the root's z comes later.
        AddNode(new Vector3(position.x, position.y, 0.0f), rotation);
    }

    public void AddNode(Vector3 position, Quaternion rotation)
    {
        // Give each node a unique name
        count++;
        GameObject node = new GameObject(count.ToString());

        node.transform.position = position;
        node.transform.rotation = rotation;
        node.transform.parent = Root.transform;
    }

    public GameObject Create()
    {
        Root.transform.position = position;
        GameObject ret = Root;
		Reset();
        return ret;
    }

    public void Reset()
    {
		// With Root null, AddNode would throw until Init makes a new root.
		Root = null;
        position = new Vector3(0, 0, 0);
        count = 0;
    }
}
