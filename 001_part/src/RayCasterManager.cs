using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On a mouse press, casts the pointer's ray from the main camera and sends OnHitByRayCast(nbHits)
/// to every object it hits whose Raycaster has mRaycasting on; nbHits counts all of them.
/// </summary>
public class RayCasterManager
{
    private static RayCasterManager mInstance = null;

    private int mLastFrame = -1;

    public static RayCasterManager Instance()
    {
        if (mInstance == null)
            mInstance = new RayCasterManager();
        return mInstance;
    }

    public static void OnLevelWasLoaded(int level)
    {
        mInstance = new RayCasterManager();
    }

    /// <summary>
    /// Both ServiceManager and RayCasterUpdater tick this; it runs once a frame.
    /// </summary>
    public void Update()
    {
        if (mLastFrame == Time.frameCount)
            return;
        mLastFrame = Time.frameCount;

        Camera cam = Camera.main;
        if (!Input.GetMouseButtonDown(0) || cam == null)
            return;

        Ray ray = cam.ScreenPointToRay(Input.mousePosition);
        List<GameObject> hits = new List<GameObject>();
        foreach (Raycaster raycaster in Object.FindObjectsOfType(typeof(Raycaster)))
        {
            if (!raycaster.mRaycasting)
                continue;
            Collider col = raycaster.GetComponent<Collider>();
            RaycastHit hit;
            if (col != null && col.Raycast(ray, out hit, float.MaxValue))
                hits.Add(raycaster.gameObject);
        }

        foreach (GameObject go in hits)
            go.SendMessage("OnHitByRayCast", hits.Count, SendMessageOptions.DontRequireReceiver);
    }
}
