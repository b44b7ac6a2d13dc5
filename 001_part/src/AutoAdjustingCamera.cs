using UnityEngine;

/// <summary>
/// The main game camera: orthographic, one world unit a screen pixel, world y = -screen y from the
/// top-left corner.
/// </summary>
[RequireComponent(typeof(Camera))]
public class AutoAdjustingCamera : MonoBehaviour
{
    public static AutoAdjustingCamera LastInstance = null;

    void Awake()
    {
        LastInstance = this;
        Camera cam = GetComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = Screen.height / 2f;
        transform.position = new Vector3(Screen.width / 2f, -Screen.height / 2f, transform.position.z);
    }
}
