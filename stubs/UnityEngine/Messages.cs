// Part of the UnityEngine stand-in: finds and calls message methods (Awake, Update ...) by name, whatever their access,
// as the engine does; one cache entry per type and name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_Cache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int argc)
        {
            if (s_Cache.TryGetValue((type, name, argc), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                foreach (var mi in t.GetMethods(Flags))
                    if (mi.Name == name && !mi.IsGenericMethodDefinition && (argc < 0 || mi.GetParameters().Length == argc)) { m = mi; break; }
            return s_Cache[(type, name, argc)] = m;
        }

        internal static bool Has(object target, string name) => Find(target.GetType(), name, 0) != null;

        /// <summary>Calls a message method if the type has one; exceptions are logged; an IEnumerator result runs as a coroutine.</summary>
        internal static void Send(Object target, string name, params object[] args)
        {
            var r = Call(target, name, out _, args);
            if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
        }

        internal static object Call(object target, string name, out bool found, params object[] args)
        {
            var m = Find(target.GetType(), name, args.Length);
            found = m != null;
            if (m == null) return null;
            try { return m.Invoke(target, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }
    }
}
