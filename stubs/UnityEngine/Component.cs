// Part of the engine stand-in: Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject != null ? gameObject.transform : null; } }

        public override string name
        {
            get { return gameObject != null ? gameObject.name : base.name; }
            set { if (gameObject != null) gameObject.name = value; else base.name = value; }
        }

        internal static Component Create(Type type)
        {
            return (Component)Activator.CreateInstance(type, true);
        }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T[] GetComponents<T>() where T : Component { return gameObject.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return gameObject.GetComponents(type); }

        /// <summary>This object's and its descendants', depth first; inactive ones only when asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            List<GameObject> tree = new List<GameObject>();
            GameObject.AddTree(gameObject, tree);
            List<T> found = new List<T>();
            foreach (GameObject go in tree)
                if (includeInactive || go.activeInHierarchy) found.AddRange(go.GetComponents<T>());
            return found.ToArray();
        }

        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
        public void SendMessageUpwards(string methodName) { gameObject.SendMessageUpwards(methodName); }
        public void SendMessageUpwards(string methodName, object value) { gameObject.SendMessageUpwards(methodName, value); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { gameObject.SendMessageUpwards(methodName, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { gameObject.SendMessageUpwards(methodName, value, options); }
        public void BroadcastMessage(string methodName) { gameObject.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object value) { gameObject.BroadcastMessage(methodName, value); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, options); }
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, value, options); }

        // Legacy shortcuts.
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }

        internal virtual void DestroyComponent()
        {
            MonoBehaviour mb = this as MonoBehaviour;
            if (mb != null && mb.awoken)
            {
                if (mb.enabledFlag && gameObject != null && gameObject.activeInHierarchy) Messages.Call(mb, "OnDisable");
                Messages.Call(mb, "OnDestroy");
            }
            if (mb != null) Coroutine.StopAll(mb);
            if (gameObject != null) gameObject.components.Remove(this);
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null && mb.awoken && gameObject != null && gameObject.activeInHierarchy)
                    Messages.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public MonoBehaviour() { }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // This stub starts the coroutine even when the game object is inactive. Unity instead
            // logs an error and does not start it in that case.
            return Coroutine.Start(this, routine);
        }

        public void StopAllCoroutines() { Coroutine.StopAll(this); }

        public static void print(object message) { Debug.Log(message); }

        /// <summary>Awake (once) then OnEnable, as when the behaviour goes live.</summary>
        internal void GoLive()
        {
            if (!awoken)
            {
                awoken = true;
                Messages.Call(this, "Awake");
            }
            if (enabledFlag && !destroyed) Messages.Call(this, "OnEnable");
        }

        internal void GoDormant()
        {
            if (awoken && enabledFlag) Messages.Call(this, "OnDisable");
            Coroutine.StopAll(this);
        }
    }
}
