// Stand-in for the inside of Unity's player (UnityEngine): the live objects, the MonoBehaviour messages found by
// reflection (private included) and sent as Unity does — Awake and OnEnable when an object becomes active in the
// hierarchy (inactive ones wait), OnDisable when it stops being active, OnDestroy when an awoken one is
// destroyed — with every exception thrown by a message logged (Debug.LogException) and the loop going on.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Registered objects and behaviours sit in flat lists that Compact later clears of destroyed
    /// entries. Message methods are looked up from the runtime type up to MonoBehaviour, taking an
    /// exact parameter count first and otherwise the first method found with fewer parameters;
    /// every result, including a miss, is cached per type, name and count. Activate does nothing
    /// while batch is above 0 and recurses into active children. DestroyNow deactivates the object,
    /// sends OnDestroy to every awoken behaviour under it, unlinks the root and only then flags all
    /// of it destroyed. Queued destroys run once Time.now reaches their time, within 1e-6.
    /// </summary>
    internal static class World
    {
        internal static readonly List<Object> objects = new List<Object>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
        /// <summary>Above 0 while a component and its serialized fields are being built: Awake waits for the end.</summary>
        internal static int batch;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static void Register(Object o)
        {
            objects.Add(o);
            if (o is MonoBehaviour) behaviours.Add((MonoBehaviour)o);
        }

        internal static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(o => o.destroyed);
        }

        internal static bool IsPrefab(Object o)
        {
            GameObject go = o as GameObject;
            if ((object)go == null && o is Component) go = ((Component)o).go;
            return (object)go != null && go.transform.root.gameObject.prefab;
        }

        internal static bool IsFindable(Object o)
        {
            if (o.destroyed) return false;
            GameObject go = o as GameObject;
            if ((object)go == null && o is Component) go = ((Component)o).go;
            return (object)go == null || (go.activeInHierarchy && !go.transform.root.gameObject.prefab);
        }

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            (Type, string, int) key = (type, name, argCount);
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            MethodInfo other = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == argCount) { found = m; break; }
                    if (n < argCount && other == null) other = m;
                }
                if (found != null) break;
            }
            if (found == null) found = other;
            methods[key] = found;
            return found;
        }


        /// <summary>Sends a message; the return value (e.g. an IEnumerator Start) is started as a coroutine.</summary>
        internal static void Call(MonoBehaviour mb, string name, object arg, bool hasArg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, hasArg ? 1 : 0);
            if (m == null) return;
            object result;
            try
            {
                result = m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { arg } : null);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return; }
            catch (ArgumentException e) { Debug.LogException(e); return; }
            if (result is System.Collections.IEnumerator && Object.Alive(mb) && mb.gameObject.activeInHierarchy)
                mb.StartCoroutine((System.Collections.IEnumerator)result);
        }
        internal static void Call(MonoBehaviour mb, string name) { Call(mb, name, null, false); }

        internal static void SendEnable(MonoBehaviour mb)
        {
            if (mb.enableSent) return;
            mb.enableSent = true;
            Call(mb, "OnEnable");
        }

        internal static void SendDisable(MonoBehaviour mb)
        {
            if (!mb.enableSent) return;
            mb.enableSent = false;
            Call(mb, "OnDisable");
        }

        /// <summary>Awake (once) and OnEnable for every behaviour of this now-active object and its active children.</summary>
        internal static void Activate(GameObject go)
        {
            if (batch > 0 || go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (!Object.Alive(mb) || !go.activeInHierarchy) continue;
                if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
                if (Object.Alive(mb) && mb.enabledRaw && go.activeInHierarchy) SendEnable(mb);
            }
            foreach (Transform child in go.rectTransform.children.ToArray())
                if (!go.destroyed && child.go.active) Activate(child.go);
        }

        /// <summary>OnDisable for every enabled behaviour of this now-inactive object and its children; coroutines stop.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (!Object.Alive(mb)) continue;
                Coroutines.Stop(mb, co => true);
                SendDisable(mb);
            }
            foreach (Transform child in go.rectTransform.children.ToArray())
                if (child.go.active) Deactivate(child.go);
        }

        /// <summary>Destroys now: a GameObject with its children and components (OnDisable, then OnDestroy), or one object.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                if (go.activeInHierarchy) Deactivate(go);
                List<GameObject> all = new List<GameObject>();
                Gather(go, all);
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (Object.Alive(mb) && mb.awoken) { mb.awoken = false; Call(mb, "OnDestroy"); }
                    }
                go.rectTransform.Link(null);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components) c.destroyed = true;
                    g.destroyed = true;
                }
                return;
            }
            Component comp = obj as Component;
            if ((object)comp != null)
            {
                if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
                MonoBehaviour mb = comp as MonoBehaviour;
                if ((object)mb != null)
                {
                    Coroutines.Stop(mb, co => true);
                    if (comp.go.activeInHierarchy) SendDisable(mb);
                    if (mb.awoken) { mb.awoken = false; Call(mb, "OnDestroy"); }
                }
                comp.go.components.Remove(comp);
            }
            obj.destroyed = true;
        }

        static void Gather(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.rectTransform.children) Gather(child.go, all);
        }

        internal static void RunPendingDestroys()
        {
            if (pendingDestroy.Count == 0) return;
            List<KeyValuePair<Object, double>> due = pendingDestroy.FindAll(p => p.Value <= Time.now + 1e-6);
            pendingDestroy.RemoveAll(p => p.Value <= Time.now + 1e-6);
            foreach (KeyValuePair<Object, double> p in due)
            {
                try { DestroyNow(p.Key); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal static List<GameObject> Roots()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (Object o in objects)
            {
                GameObject go = o as GameObject;
                if ((object)go != null && !go.destroyed && (object)go.rectTransform.parentTransform == null) roots.Add(go);
            }
            return roots;
        }

        /// <summary>Sends a message to every behaviour on an active object (OnApplicationQuit and the like).</summary>
        internal static void Broadcast(string name, object arg, bool hasArg)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Object.Alive(mb) && mb.awoken && mb.gameObject.activeInHierarchy) Call(mb, name, arg, hasArg);
        }
    }
}
