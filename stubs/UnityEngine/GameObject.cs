// Part of the engine stand-in: GameObject (components, active flags, messages, lookup by name).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool template;
        internal bool keepOnLoad;
        internal bool selfActive = true;
        readonly Transform trans;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }

        /// <summary>A template (a loaded prefab) is not live: not found, gets no messages.</summary>
        internal GameObject(string name, bool template)
        {
            this.name = name;
            this.template = template;
            trans = new Transform();
            trans.gameObject = this;
            components.Add(trans);
            if (!template) sceneObjects.Add(this);
        }

        public Transform transform { get { return trans; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// This stub stores any int. Unity accepts only layers 0 to 31 and logs an error for other
        /// values.
        /// </summary>
        public int layer { get; set; }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public bool activeSelf { get { return selfActive; } internal set { selfActive = value; } }
        public bool activeInHierarchy
        {
            get { return selfActive && (trans.parent == null || trans.parent.gameObject.activeInHierarchy); }
        }
        internal bool IsLive { get { return !template && !destroyed && activeInHierarchy; } }

        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool was = activeInHierarchy;
            selfActive = value;
            if (was != activeInHierarchy) ActivationChanged(activeInHierarchy);
        }

        public void SetActiveRecursively(bool state)
        {
            SetActive(state);
            foreach (Transform child in trans.children.ToArray()) child.gameObject.SetActiveRecursively(state);
        }

        /// <summary>Awake/OnEnable or OnDisable through the part of the hierarchy whose state changed.</summary>
        internal void ActivationChanged(bool now)
        {
            if (template || destroyed) return;
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                if (now) mb.GoLive(); else mb.GoDormant();
            }
            foreach (Transform child in trans.children.ToArray())
                if (child.gameObject.selfActive) child.gameObject.ActivationChanged(now);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            return components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();
        }
        public Component[] GetComponents(Type type)
        {
            return components.FindAll(c => type.IsInstanceOfType(c)).ToArray();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>Adds missing required components first; a live behaviour gets Awake then OnEnable at once.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            Component c = Component.Create(type);
            c.gameObject = this;
            components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && IsLive) mb.GoLive();
            return c;
        }

        public void SendMessage(string methodName) { Send(methodName, null, false, SendMessageOptions.RequireReceiver, 0); }
        public void SendMessage(string methodName, object value) { Send(methodName, value, true, SendMessageOptions.RequireReceiver, 0); }
        public void SendMessage(string methodName, SendMessageOptions options) { Send(methodName, null, false, options, 0); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, value, true, options, 0); }
        public void SendMessageUpwards(string methodName) { Send(methodName, null, false, SendMessageOptions.RequireReceiver, 1); }
        public void SendMessageUpwards(string methodName, object value) { Send(methodName, value, true, SendMessageOptions.RequireReceiver, 1); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { Send(methodName, null, false, options, 1); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { Send(methodName, value, true, options, 1); }
        public void BroadcastMessage(string methodName) { Send(methodName, null, false, SendMessageOptions.RequireReceiver, 2); }
        public void BroadcastMessage(string methodName, object value) { Send(methodName, value, true, SendMessageOptions.RequireReceiver, 2); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { Send(methodName, null, false, options, 2); }
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, value, true, options, 2); }

        /// <summary>direction 0: this object; 1: this and its parents; 2: this and all its children.</summary>
        void Send(string methodName, object value, bool hasValue, SendMessageOptions options, int direction)
        {
            var targets = new List<GameObject>();
            if (direction == 1)
                for (Transform t = trans; t != null; t = t.parent) targets.Add(t.gameObject);
            else if (direction == 2) AddTree(this, targets);
            else targets.Add(this);
            bool received = false;
            foreach (GameObject go in targets)
            {
                if (!go.IsLive) continue;
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.destroyed && Messages.Call(mb, methodName, value, hasValue)) received = true;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal static void AddTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.trans.children) AddTree(child.gameObject, list);
        }

        /// <summary>The first live, active object with that name.</summary>
        public static GameObject Find(string name)
        {
            // The name is compared whole, so a path such as "Parent/Child" matches only an object
            // whose own name is that exact string. Unity treats a name containing '/' as a path
            // down the hierarchy.
            foreach (GameObject go in sceneObjects)
                if (go.name == name && go.IsLive) return go;
            return null;
        }

        internal void DestroyHierarchy()
        {
            if (destroyed) return;
            foreach (Transform child in trans.children.ToArray()) child.gameObject.DestroyHierarchy();
            foreach (Component c in components.ToArray())
                if (!(c is Transform)) c.DestroyComponent();
            trans.destroyed = true;
            destroyed = true;
            trans.SetParent(null, false);
            sceneObjects.Remove(this);
        }
    }
}
