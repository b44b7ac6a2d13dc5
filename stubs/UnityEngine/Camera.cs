// Part of the engine stand-in: Camera, with orthographic and perspective projection.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Looks along its local +z from its transform's position and rotation (scale is ignored).</summary>
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public float depth;
        public int cullingMask = -1;
        public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        public RenderTexture targetTexture;
        /// <summary>Viewport rectangle, as fractions of the screen (or target texture).</summary>
        public Rect rect = new Rect(0, 0, 1, 1);

        /// <summary>Legacy names of nearClipPlane and farClipPlane.</summary>
        public float near { get { return nearClipPlane; } set { nearClipPlane = value; } }
        public float far { get { return farClipPlane; } set { farClipPlane = value; } }

        /// <summary>The first live, enabled camera.</summary>
        public static Camera main
        {
            get
            {
                Camera[] all = allCameras;
                return all.Length > 0 ? all[0] : null;
            }
        }
        public static Camera mainCamera { get { return main; } }

        /// <summary>The live, enabled cameras.</summary>
        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                {
                    Camera c = o as Camera;
                    if (c != null && c.enabled && c.gameObject.active) list.Add(c);
                }
                return list.ToArray();
            }
        }

        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
            }
        }
        public float pixelWidth { get { return pixelRect.width; } }
        public float pixelHeight { get { return pixelRect.height; } }
        public float aspect { get { Rect r = pixelRect; return r.height != 0 ? r.width / r.height : 1f; } }

        /// <summary>Draws nothing (the stand-in has no screen).</summary>
        public void Render() { }

        float HalfHeightAt(float z)
        {
            return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
        }

        /// <summary>Viewport point (0..1, 0..1, distance along the view) to world.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float hh = HalfHeightAt(v.z);
            Vector3 local = new Vector3((v.x * 2f - 1f) * hh * aspect, (v.y * 2f - 1f) * hh, v.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float hh = HalfHeightAt(local.z);
            if (hh == 0) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3((local.x / (hh * aspect) + 1f) / 2f, (local.y / hh + 1f) / 2f, local.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 p)
        {
            Rect r = pixelRect;
            return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 v)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }

        /// <summary>Screen pixels (y up) and a distance along the view, to world.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
        public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }

        /// <summary>From the near plane: along the view when orthographic, away from the eye in perspective.</summary>
        public Ray ViewportPointToRay(Vector3 v)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            Vector3 dir = orthographic ? transform.rotation * Vector3.forward : origin - transform.position;
            return new Ray(origin, dir);
        }

        public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }
    }
}
