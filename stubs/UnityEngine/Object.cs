// Stand-in for Unity's UnityEngine.Object: Unity's null rule (a destroyed object equals null),
// name, Destroy (end of frame, or after a delay), DestroyImmediate, DontDestroyOnLoad, Instantiate (a deep copy of
// the hierarchy, as Unity does) and FindObjectOfType(s) over the live, active objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal bool destroyed;
        readonly int id;
        string objectName = string.Empty;

        public Object()
        {
            id = ++nextId;
            World.Register(this);
        }

        public string name { get { return GetName(); } set { SetName(value); } }
        internal virtual string GetName() { return objectName; }
        internal virtual void SetName(string value) { objectName = value; }


        internal static bool Alive(Object o) { return (object)o != null && !o.destroyed; }

        static bool Same(Object a, Object b)
        {
            bool aNull = (object)a == null, bNull = (object)b == null;
            if (aNull && bNull) return true;
            if (bNull) return a.destroyed;
            if (aNull) return b.destroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object a, Object b) { return Same(a, b); }
        public static bool operator !=(Object a, Object b) { return !Same(a, b); }
        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return Same(this, other as Object);
        }
        public override int GetHashCode() { return id; }
        public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

        /// <summary>Destroys the object at the end of the current frame (or after t seconds).</summary>
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!Alive(obj)) return;
            World.pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
        }
        public static void DestroyImmediate(Object obj) { World.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component) go = ((Component)target).gameObject;
            if ((object)go == null) return;
            go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Serializer.Clone(original, parent, worldPositionStays, null, null);
        }

        /// <summary>The first live object of that type; components only on active objects, never prefabs.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object o in World.objects)
                if (o is T && World.IsFindable(o)) return (T)o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in World.objects)
                if (o is T && World.IsFindable(o)) list.Add((T)o);
            return list.ToArray();
        }
    }
}
