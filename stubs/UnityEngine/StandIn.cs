// Part of the engine stand-in: its driver (not engine API), used by the host and the tests to run frames and give input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class StandIn
    {
        /// <summary>Seconds a frame lasts (before timeScale).</summary>
        public static float FrameTime = 1f / 60f;

        /// <summary>Screen pixels, y up.</summary>
        public static Vector3 MousePosition { get; set; }

        /// <summary>Level names; the index is the position. Unknown names are appended when loaded.</summary>
        public static readonly List<string> Levels = new List<string>();

        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested;

        /// <summary>Called with the level name when a level loads (after the old objects are gone), to create
        /// its objects; scene files are not read.</summary>
        public static Action<string> BuildLevel;

        public static int FrameCount { get { return Time.frameCount; } }

        internal static bool InFrame { get; private set; }
        /// <summary>From OnGUI to the end of the frame, when the frame is drawn and can be read.</summary>
        internal static bool Drawing { get; private set; }
        static GameObject mouseDownTarget;

        public static void PressMouse(int button) { Input.held[button] = true; Input.down[button] = true; }
        public static void ReleaseMouse(int button) { Input.held[button] = false; Input.up[button] = true; }
        public static void KeyDown(KeyCode key) { Input.keysHeld.Add(key); Input.keysDown.Add(key); }
        public static void KeyUp(KeyCode key) { Input.keysHeld.Remove(key); Input.keysUp.Add(key); }
        public static void SetScreen(int width, int height) { Screen.Set(width, height); }

        /// <summary>Re-reads the PlayerPrefs file, as after a restart.</summary>
        public static void ReloadPlayerPrefs() { PlayerPrefs.Reload(); }

        /// <summary>Empties PlayerPrefs, in memory and on disk.</summary>
        public static void ClearPlayerPrefs() { PlayerPrefs.Clear(); }

        /// <summary>The behaviours of live, active objects.</summary>
        internal static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in Object.sceneObjects)
                if (go.IsLive)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour && !c.destroyed) list.Add((MonoBehaviour)c);
            return list;
        }

        static void Each(List<MonoBehaviour> behaviours, string message)
        {
            foreach (MonoBehaviour mb in behaviours)
                if (mb.started && mb.enabledFlag && !mb.destroyed && mb.gameObject.IsLive) Messages.Call(mb, message);
        }

        /// <summary>Runs frames: Start of new behaviours, mouse messages, Update, coroutines, LateUpdate, camera
        /// messages, OnGUI, end-of-frame coroutines, deferred destroys and level loads; then input flags clear.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                InFrame = true;
                try
                {
                    Time.NextFrame(FrameTime);
                    AsyncOperation.TickAll();
                    List<MonoBehaviour> behaviours = Behaviours();
                    foreach (MonoBehaviour mb in behaviours)
                        if (!mb.started && mb.enabledFlag && !mb.destroyed && mb.gameObject.IsLive)
                        {
                            mb.started = true;
                            Messages.Call(mb, "Start");
                        }
                    MouseMessages();
                    Each(behaviours, "Update");
                    Coroutine.StepAll();
                    Each(behaviours, "LateUpdate");
                    CameraMessages();
                    Drawing = true;
                    BeginGuiFrame();
                    try { Each(Behaviours(), "OnGUI"); }
                    finally { EndGuiFrame(); }
                    Coroutine.EndOfFrame();
                    Drawing = false;
                    Screen.EndFrame();
                    Object.DestroyPending();
                    Application.DoPendingLoad();
                    Object.DestroyPending();
                }
                finally
                {
                    Input.EndFrame();
                    InFrame = false;
                    Drawing = false;
                }
            }
        }

        /// <summary>OnMouseDown to the object whose collider the mouse ray hits first; OnMouseDrag to it while
        /// the left button stays down.</summary>
        static void MouseMessages()
        {
            if (Input.GetMouseButtonDown(0))
            {
                mouseDownTarget = null;
                Camera cam = Camera.main;
                if (cam == null) return;
                Ray ray = cam.ScreenPointToRay(Input.mousePosition);
                float nearest = float.MaxValue;
                foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
                {
                    RaycastHit hit;
                    if (((Collider)o).Raycast(ray, out hit, float.MaxValue) && hit.distance < nearest)
                    {
                        nearest = hit.distance;
                        mouseDownTarget = ((Collider)o).gameObject;
                    }
                }
                if (mouseDownTarget != null) mouseDownTarget.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            }
            else if (!Input.GetMouseButton(0)) mouseDownTarget = null;
            else if (mouseDownTarget != null) mouseDownTarget.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Each enabled camera, by depth, "renders": OnPreCull then OnPostRender to its object's behaviours.</summary>
        static void CameraMessages()
        {
            List<Camera> cameras = new List<Camera>(Camera.allCameras);
            cameras.Sort((a, b) => a.depth.CompareTo(b.depth));
            foreach (Camera cam in cameras)
                foreach (string message in new[] { "OnPreCull", "OnPostRender" })
                    foreach (MonoBehaviour mb in cam.gameObject.GetComponents<MonoBehaviour>())
                        if (mb.enabledFlag && !mb.destroyed && mb.gameObject.IsLive) Messages.Call(mb, message);
        }

        /// <summary>Destroys every object and returns time, input, screen, GUI and level to their start.
        /// PlayerPrefs, the log callback and BuildLevel stay.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Object.sceneObjects.ToArray())
                if (go.transform.parent == null) Object.DestroyNow(go);
            Object.sceneObjects.Clear();
            Object.pendingDestroy.Clear();
            Resources.Clear();
            Coroutine.Clear();
            AsyncOperation.Clear();
            Application.Reset();
            Time.Reset();
            Input.Reset();
            Screen.Set(1024, 768);
            Screen.fullScreen = false;
            Screen.EndFrame();
            MousePosition = new Vector3(0, 0, 0);
            mouseDownTarget = null;
            Levels.Clear();
            OpenedUrls.Clear();
            QuitRequested = false;
            ResetGui();
        }

        /// <summary>Clears the GUI queues and transcript (implemented with the IMGUI part).</summary>
        static partial void ResetGui();
    }
}
