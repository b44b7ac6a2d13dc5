/*
 * Sends a fairy-dust particle object along a spline from a start point to an end point over a
 * given duration. The public Init negates the y of its 2D points, builds the node path with
 * SplineGameObjectBuilder and hands the root to a SplineController added to the instantiated
 * prefab. The controller's start and finish callbacks turn emission on and off. On finish,
 * endTrailDelegate is called first, then the spline nodes are destroyed.
 */
using UnityEngine;

public class TrailEffect
{
    public enum Type
    {
        Default, Objective
    }

    public delegate void EndTrailDelegate(TrailEffect effect);
    public EndTrailDelegate endTrailDelegate = null;

    GameObject mSpline = null;

    public TrailEffect()
    {

    }

    public void Init(float duration, float z, Vector2 start, Vector2 end, Type trailType)
    {
        // Each node keeps z = 0, and the builder moves the whole spline root to z.
        Init(duration, z, new Vector3(start.x, -start.y, 0.0f), new Vector3(end.x, -end.y, 0.0f), trailType);
    }

    void Init(float duration, float z, Vector3 start, Vector3 end, Type trailType)
    {
        GameObject fairy = Object.Instantiate(AssetLoader.Load<GameObject>("Prefabs/FairyDust")) as GameObject;
        SplineController spline = fairy.AddComponent<SplineController>();

        spline.SetSplineStartDelegate(OnSplineStart);
        spline.SetSplineCompleteDelegate(OnSplineFinished);

        spline.Duration = duration;
        spline.useDeltaTime = true;
        spline.HideOnExecute = true;
        // Build Spline
        SplineGameObjectBuilder sb = new SplineGameObjectBuilder(z);
        sb.AddNode(start, Quaternion.identity);
        // Offset from the umbra
        float sideOffset = 150;
        end += (new Vector3(0, -10, 0));

        // Objective trails curve in from the left and run on past the end: an end of (0,0) becomes
        // (0,-10), giving nodes (-180,-35), (-150,-10), (0,-10), then (150,-10). Default trails
        // have only start and end.
        if (trailType == Type.Objective)
        {
            sb.AddNode(end + (new Vector3(-sideOffset - 30, -25, 0)), Quaternion.identity);
            sb.AddNode(end + (new Vector3(-sideOffset, 0, 0)), Quaternion.identity);
        }

        sb.AddNode(end, Quaternion.identity);

        if (trailType == Type.Objective)
        {
            sb.AddNode(end + (new Vector3(sideOffset, 0, 0)), Quaternion.identity);
        }

        spline.SplineRoot = sb.Create();
        // Kept so the finish callback can destroy the node hierarchy.
        mSpline = spline.SplineRoot;
    }

    public void OnSplineStart(GameObject target)
    {
        ParticleEmitter particleEffect = target.GetComponent<ParticleEmitter>();
        particleEffect.emit = true;
    }

    public void OnSplineFinished(GameObject target)
    {

        if (endTrailDelegate != null)
        {
            endTrailDelegate(this);
        }

        ParticleEmitter particleEffect = target.GetComponent<ParticleEmitter>();
        // Cannot use remove particles, because it will remove all particles in the scene
        particleEffect.emit = false;
        // The spline's nodes go; the dust object is left to let its last particles fade.
        Object.Destroy(mSpline);
    }
}
