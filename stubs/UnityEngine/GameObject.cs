// Stand-in for Unity's GameObject (UnityEngine): a named node holding components, with SetActive/activeSelf/
// activeInHierarchy, tag, AddComponent (serialized fields filled, then Awake/OnEnable when active) and the
// GetComponent family. Every GameObject carries a RectTransform (as UI objects do in Unity), so GetComponent of
// Transform or RectTransform always answers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly RectTransform rectTransform;
        internal bool active = true;
        internal bool dontDestroyOnLoad;
        internal bool prefab;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            rectTransform = new RectTransform();
            rectTransform.go = this;
            components.Add(rectTransform);
        }

        public Transform transform { get { return rectTransform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// This stub accepts any string as a tag, unlike Unity, which raises an error when the tag
        /// is not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = rectTransform; (object)t != null; t = t.parentTransform)
                    if (!t.go.active) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            // On a destroyed object this stub returns without doing anything, unlike Unity, which
            // throws a MissingReferenceException when a destroyed GameObject is accessed.
            if (active == value || destroyed) return;
            bool was = activeInHierarchy;
            active = value;
            bool now = activeInHierarchy;
            if (!was && now) World.Activate(this);
            else if (was && !now) World.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType)) return rectTransform;
            World.batch++;
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(componentType, true);
                c.go = this;
                components.Add(c);
                Serializer.Fill(c);
            }
            finally { World.batch--; }
            if (World.batch == 0) World.Activate(this);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (!c.destroyed && c is T) list.Add((T)(object)c);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.rectTransform.children.ToArray()) Collect(child.go, includeInactive, list);
        }
        public T GetComponentInParent<T>() { return (T)(object)FindInParent(typeof(T), false); }
        internal Component FindInParent(Type type, bool includeInactive)
        {
            for (Transform t = rectTransform; (object)t != null; t = t.parentTransform)
            {
                if (!includeInactive && !t.go.activeInHierarchy) continue;
                Component c = t.go.GetComponent(type);
                if ((object)c != null) return c;
            }
            return null;
        }

        /// <summary>Calls the named method (any visibility) on every MonoBehaviour here; with RequireReceiver a
        /// missing receiver is logged as an error.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (Alive(mb) && World.FindMethod(mb.GetType(), methodName, 1) != null)
                {
                    received = true;
                    World.Call(mb, methodName, value, true);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
