// Part of the engine stand-in: messages found by name through reflection (public or not), cached per type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        sealed class Receiver
        {
            public MethodInfo Method;
            public Type Parameter; // null: takes no parameter
        }

        static readonly Dictionary<Type, Dictionary<string, List<Receiver>>> cache = new Dictionary<Type, Dictionary<string, List<Receiver>>>();

        static List<Receiver> Find(Type type, string name)
        {
            Dictionary<string, List<Receiver>> byName;
            if (!cache.TryGetValue(type, out byName)) cache[type] = byName = new Dictionary<string, List<Receiver>>();
            List<Receiver> list;
            if (byName.TryGetValue(name, out list)) return list;
            list = new List<Receiver>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (m.Name != name || ps.Length > 1 || m.IsGenericMethodDefinition) continue;
                    Type p = ps.Length == 1 ? ps[0].ParameterType : null;
                    // an override seen in a subclass hides the base declaration
                    if (!list.Exists(r => r.Parameter == p)) list.Add(new Receiver { Method = m, Parameter = p });
                }
            byName[name] = list;
            return list;
        }

        internal static bool Has(MonoBehaviour mb, string name) { return Find(mb.GetType(), name).Count > 0; }

        internal static bool Call(MonoBehaviour mb, string name) { return Call(mb, name, null, false); }

        /// <summary>Calls the receiver taking the value when one fits, else the one taking nothing.
        /// A receiver returning IEnumerator runs as a coroutine. Exceptions are logged, as the engine does.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object value, bool hasValue)
        {
            List<Receiver> receivers = Find(mb.GetType(), name);
            if (receivers.Count == 0) return false;
            Receiver chosen = null;
            if (hasValue)
                chosen = receivers.Find(r => r.Parameter != null &&
                    (value == null ? !r.Parameter.IsValueType : r.Parameter.IsInstanceOfType(value)));
            if (chosen == null) chosen = receivers.Find(r => r.Parameter == null);
            if (chosen == null) return false;
            try
            {
                object result = chosen.Method.Invoke(mb, chosen.Parameter == null ? null : new[] { value });
                IEnumerator routine = result as IEnumerator;
                if (routine != null) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }
    }
}
