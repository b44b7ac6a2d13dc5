// Part of the engine stand-in: the base of every engine object (identity, destruction, cloning, lookup).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();

        int id = ++nextId;
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public int GetInstanceID() { return id; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override int GetHashCode() { return id; }
        public override bool Equals(object other)
        {
            Object o = other as Object;
            if ((object)o == null && other != null) return false;
            return this == o;
        }

        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == null && (object)b == null) return true;
            if ((object)b == null) return a.destroyed;
            if ((object)a == null) return b.destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }

        /// <summary>Deferred to the end of the frame; Destroy(null) does nothing.</summary>
        public static void Destroy(Object obj)
        {
            // A Transform is dropped here without a word, whereas Unity logs an error saying a
            // Transform can't be destroyed.
            if (obj == null || obj is Transform || pendingDestroy.Contains(obj)) return;
            pendingDestroy.Add(obj);
        }

        internal static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                Object obj = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null) go.DestroyHierarchy();
            else if (comp != null) comp.DestroyComponent();
            else { obj.destroyed = true; Resources.Forget(obj); }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go != null) go.keepOnLoad = true;
        }

        /// <summary>A GameObject (or a Component's GameObject) is cloned with its children and components; a live
        /// clone gets Awake/OnEnable. Other objects get a shallow copy (arrays copied).</summary>
        public static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (srcGo == null)
            {
                // Unity clones such an object through serialization, so nested [Serializable]
                // class fields come out as separate copies. Here MemberwiseClone leaves them
                // shared with the original. Only array fields get their own shallow copy, so an
                // array of such classes still shares its elements.
                Object copy = (Object)original.MemberwiseClone();
                copy.id = ++nextId;
                foreach (FieldInfo f in AllFields(original.GetType(), typeof(object)))
                {
                    Array arr = f.GetValue(copy) as Array;
                    if (arr != null) f.SetValue(copy, arr.Clone());
                }
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneObject(srcGo, map);
            clone.name = srcGo.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (!(pair.Key is Component) || pair.Key is Transform) continue;
                // Every instance field is copied here, including private ones and ones marked
                // [NonSerialized]. Unity's clone carries over only public or [SerializeField]
                // fields and leaves the rest at a new component's starting values. Types Unity
                // doesn't serialize, such as Dictionary, are also deep-copied here whenever they
                // are marked serializable.
                foreach (FieldInfo f in AllFields(pair.Key.GetType(), typeof(MonoBehaviour)))
                {
                    object value;
                    if (CopyValue(f.GetValue(pair.Key), map, 0, out value)) f.SetValue(pair.Value, value);
                }
                Behaviour b = pair.Key as Behaviour;
                if (b != null) ((Behaviour)pair.Value).enabledFlag = b.enabledFlag;
            }
            if (clone.activeInHierarchy) clone.ActivationChanged(true);
            return map[original];
        }

        /// <summary>
        /// What a clone's field gets, as the engine serializes it: values, strings and engine objects
        /// (pointed at their copies inside the cloned tree) as they are; arrays, lists and
        /// [Serializable] classes copied deeply; anything else keeps the clone's own (false).
        /// </summary>
        static bool CopyValue(object value, Dictionary<Object, Object> map, int depth, out object copy)
        {
            copy = value;
            Object o = value as Object;
            if (value == null || value is string || value.GetType().IsValueType) return true;
            if ((object)o != null) { if (map.ContainsKey(o)) copy = map[o]; return true; }
            if (depth > 7) return false;
            Type type = value.GetType();
            object item;
            if (value is Array)
            {
                Array array = (Array)((Array)value).Clone();
                for (int i = 0; i < array.Length; i++)
                    if (CopyValue(array.GetValue(i), map, depth + 1, out item)) array.SetValue(item, i);
                copy = array;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(type);
                foreach (object element in (System.Collections.IList)value)
                    list.Add(CopyValue(element, map, depth + 1, out item) ? item : null);
                copy = list;
                return true;
            }
            if (!type.IsSerializable || typeof(Delegate).IsAssignableFrom(type)) return false;
            copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(value, null);
            foreach (FieldInfo f in AllFields(type, typeof(object)))
                if (CopyValue(f.GetValue(value), map, depth + 1, out item)) f.SetValue(copy, item);
            return true;
        }

        static GameObject CloneObject(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            go.layer = src.layer;
            go.activeSelf = src.activeSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.SetLocal(src.transform.localPosition, src.transform.localRotation, src.transform.localScale);
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = Component.Create(c.GetType());
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform)
                CloneObject(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        /// <summary>Instance fields declared below the given base type.</summary>
        internal static IEnumerable<FieldInfo> AllFields(Type type, Type stop)
        {
            for (Type t = type; t != null && t != stop && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        /// <summary>Active live objects (GameObjects and their components) of the given type.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in sceneObjects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                Collect(go, type, found);
            }
            return TypedArray(type, found);
        }

        internal static void Collect(GameObject go, Type type, List<Object> found)
        {
            if (type.IsInstanceOfType(go)) found.Add(go);
            foreach (Component c in go.components)
                if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
        }

        internal static Object[] TypedArray(Type type, List<Object> found)
        {
            Type element = typeof(Object).IsAssignableFrom(type) ? type : typeof(Object);
            Array arr = Array.CreateInstance(element, found.Count);
            for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
            return (Object[])arr;
        }
    }
}
