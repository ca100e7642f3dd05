// Stand-in for the scene and asset serialization of Unity's player (UnityEngine): filling a new component's
// serialized fields from the Host's Field table or with fresh child objects (the scene's part), copying a
// hierarchy for Instantiate, and reading a Resources JSON file into an asset's fields, as Unity's serializer would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

#pragma warning disable SYSLIB0050 // Unity's rules read the [Serializable]/[NonSerialized] flags
namespace UnityEngine
{
    internal static class Serializer
    {
        /// <summary>The Host's Field table: type -> field name -> value.</summary>
        internal static readonly Dictionary<Type, Dictionary<string, object>> table = new Dictionary<Type, Dictionary<string, object>>();
        const int MaxDepth = 8;
        static int depth;
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static bool IsEngineBase(Type t)
        {
            return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) ||
                   t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(RectTransform);
        }

        /// <summary>Instance fields of the type and its bases, engine base classes excluded.</summary>
        internal static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType) list.AddRange(t.GetFields(Flags));
            return list;
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && (f.Attributes & FieldAttributes.NotSerialized) == 0 &&
                   (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !typeof(Delegate).IsAssignableFrom(f.FieldType);
        }

        static bool IsObjectType(Type t) { return typeof(Object).IsAssignableFrom(t); }
        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
        static Type ElementType(Type t) { return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]; }
        static bool IsPlainClass(Type t)
        {
            return t.IsClass && !IsObjectType(t) && t != typeof(string) && !t.IsArray && !typeof(Delegate).IsAssignableFrom(t) &&
                   (t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly && !t.IsAbstract;
        }

        // ---- scene part: filling a new component ----

        internal static void Fill(Component c)
        {
            Type type = c.GetType();
            foreach (FieldInfo f in Fields(type))
            {
                if (!IsSerialized(f)) continue;
                try
                {
                    object v;
                    if (Lookup(type, f, out v)) { f.SetValue(c, Convert(v, f.FieldType, c, f.Name)); continue; }
                    if (f.GetValue(c) != null) continue;
                    // A null Object-typed serialized field with no table entry gets a new object
                    // here: with reuse, the component that FindInParent returns, otherwise a
                    // component on a new child named after the field. Unity instead leaves an
                    // unassigned reference null.
                    if (IsObjectType(f.FieldType)) f.SetValue(c, Fresh(f.FieldType, f.Name, c, true));
                    else f.SetValue(c, Blank(f.FieldType, false, 0));
                }
                catch (Exception e) { Debug.LogError("Field " + type.Name + "." + f.Name + ": " + e.Message); }
            }
        }

        static bool Lookup(Type type, FieldInfo f, out object v)
        {
            for (Type t = type; t != null && t != f.DeclaringType.BaseType; t = t.BaseType)
            {
                Dictionary<string, object> fields;
                if (table.TryGetValue(t, out fields) && fields.TryGetValue(f.Name, out v)) return true;
            }
            v = null;
            return false;
        }

        static object Convert(object v, Type ft, Component owner, string name)
        {
            if (v == null) return null;
            if (v is Type && IsObjectType(ft)) return Fresh((Type)v, name, owner, false);
            if ((ft.IsArray || IsList(ft)) && !ft.IsInstanceOfType(v))
            {
                Type et = ElementType(ft);
                List<object> items = new List<object>();
                if (v is int)
                {
                    for (int i = 0; i < (int)v; i++)
                        items.Add(IsObjectType(et) ? Fresh(et, name + i, owner, false) : Blank(et, false, 0));
                }
                else
                {
                    foreach (object e in (IEnumerable)v)
                        items.Add(e is Type ? Convert(Fresh((Type)e, ((Type)e).Name, owner, false), et, owner, name) : Convert(e, et, owner, name));
                }
                IList result = ft.IsArray ? (IList)Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(ft);
                for (int i = 0; i < items.Count; i++) { if (ft.IsArray) result[i] = items[i]; else result.Add(items[i]); }
                return result;
            }
            if (ft.IsInstanceOfType(v)) return v;
            if (ft == typeof(GameObject) && v is Component) return ((Component)v).gameObject;
            if (typeof(Transform).IsAssignableFrom(ft) && v is Component) return ((Component)v).transform;
            if (typeof(Component).IsAssignableFrom(ft) && v is GameObject) return ((GameObject)v).GetComponent(ft);
            if (ft.IsEnum) return v is string ? Enum.Parse(ft, (string)v) : Enum.ToObject(ft, System.Convert.ToInt64(v, CultureInfo.InvariantCulture));
            return System.Convert.ChangeType(v, ft, CultureInfo.InvariantCulture);
        }

        /// <summary>A fresh object of that concrete type, a component on a new child named after the field.</summary>
        static Object Fresh(Type t, string name, Component owner, bool reuse)
        {
            if (t.IsAbstract || t.IsInterface || t.ContainsGenericParameters || t == typeof(Object) || t == typeof(Component) ||
                t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject)) return null;
            if (depth >= MaxDepth) return null;
            if (t == typeof(GameObject)) return NewChild(name, owner);
            if (typeof(Transform).IsAssignableFrom(t)) return NewChild(name, owner).transform;
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (reuse)
                {
                    Component found = owner.go.FindInParent(t, true);
                    if ((object)found != null) return found;
                }
                GameObject child = NewChild(name, owner);
                depth++;
                try { return child.AddComponent(t); }
                finally { depth--; }
            }
            if (typeof(ScriptableObject).IsAssignableFrom(t)) { ScriptableObject so = ScriptableObject.CreateInstance(t); so.name = name; return so; }
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            Object o = (Object)Activator.CreateInstance(t, true);
            o.name = name;
            return o;
        }

        static GameObject NewChild(string name, Component owner)
        {
            GameObject go = new GameObject(name);
            go.rectTransform.Link(owner.transform);
            return go;
        }

        /// <summary>What Unity's serializer gives for a null: empty array or list, a new [Serializable] instance.</summary>
        static object Blank(Type t, bool strings, int level)
        {
            // Fill passes strings as false, so a null string field on a component stays null,
            // unlike Unity, which gives a serialized string field an empty string. Resources
            // assets are normalized with true, so theirs become empty.
            if (t == typeof(string)) return strings ? string.Empty : null;
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (IsList(t)) return Activator.CreateInstance(t);
            if (IsPlainClass(t) && level < 10 && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object o = Activator.CreateInstance(t, true);
                Normalize(o, strings, level + 1);
                return o;
            }
            return null;
        }

        /// <summary>Replaces the nulls of serialized non-Object fields as Unity's serializer does.</summary>
        internal static void Normalize(object o, bool strings, int level)
        {
            if (level >= 10) return;
            foreach (FieldInfo f in Fields(o.GetType()))
            {
                if (!IsSerialized(f) || IsObjectType(f.FieldType)) continue;
                object v = f.GetValue(o);
                if (v == null) f.SetValue(o, Blank(f.FieldType, strings, level));
                else if (IsPlainClass(v.GetType())) Normalize(v, strings, level + 1);
                else if (v is IList && (f.FieldType.IsArray || IsList(f.FieldType)) && IsPlainClass(ElementType(f.FieldType)))
                {
                    IList list = (IList)v;
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i] == null) list[i] = Blank(ElementType(f.FieldType), strings, level);
                        else Normalize(list[i], strings, level + 1);
                    }
                }
            }
        }

        // ---- Instantiate: a deep copy with references inside the copied hierarchy remapped ----

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject src = original as GameObject;
            if ((object)src == null && original is Component) src = ((Component)original).go;
            if ((object)src == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject dst;
            World.batch++;
            try
            {
                List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
                dst = CloneTree(src, map, pairs);
                foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map, 0);
                dst.name = src.name + "(Clone)";
                if (src.prefab && (object)src.rectTransform.parentTransform == null) dst.active = true;
                if ((object)parent != null) dst.rectTransform.Link(parent);
                if (pos.HasValue) { dst.transform.position = pos.Value; dst.transform.rotation = rot.Value; }
                else if ((object)parent == null || worldStays) { dst.transform.position = src.transform.position; dst.transform.rotation = src.transform.rotation; }
            }
            finally { World.batch--; }
            if (World.batch == 0) World.Activate(dst);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.name);
            go.active = src.active;
            go.tag = src.tag;
            map[src] = go;
            map[src.rectTransform] = go.rectTransform;
            RectTransform s = src.rectTransform, d = go.rectTransform;
            d.localPos = s.localPos; d.localRot = s.localRot; d.scale = s.scale;
            d.sizeDelta = s.sizeDelta; d.pivot = s.pivot; d.anchorMin = s.anchorMin; d.anchorMax = s.anchorMax;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = go;
                go.components.Add(n);
                if (c is Behaviour) ((Behaviour)n).enabledRaw = ((Behaviour)c).enabledRaw;
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in src.rectTransform.children)
                CloneTree(child.go, map, pairs).rectTransform.Link(go.rectTransform);
            return go;
        }

        /// <summary>Copies the serialized fields (every field, for the stand-ins' own types).</summary>
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int level)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                if (!IsSerialized(f) && f.DeclaringType.Assembly != typeof(Object).Assembly) continue;
                if (f.IsLiteral || f.IsStatic) continue;
                f.SetValue(dst, CopyValue(f.GetValue(src), map, level));
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int level)
        {
            if (v == null) return null;
            Object o = v as Object;
            if ((object)o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            Type t = v.GetType();
            if (t.IsValueType || v is string || v is Delegate || level > 10) return v;
            if (v is Array)
            {
                Array a = (Array)v, r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, level + 1), i);
                return r;
            }
            if (IsList(t))
            {
                IList r = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) r.Add(CopyValue(e, map, level + 1));
                return r;
            }
            if (IsPlainClass(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object r = Activator.CreateInstance(t, true);
                CopyFields(v, r, map, level + 1);
                return r;
            }
            return v;
        }

        // ---- assets: a Resources JSON object into fields ----

        internal static void ReadFields(object target, JsonElement obj)
        {
            List<FieldInfo> fields = Fields(target.GetType());
            foreach (JsonProperty p in obj.EnumerateObject())
            {
                if (p.Name == "$type") continue;
                FieldInfo f = fields.Find(x => x.Name == p.Name && IsSerialized(x));
                if (f == null) { Debug.LogWarning("Resources: no field '" + p.Name + "' in " + target.GetType().Name); continue; }
                try { f.SetValue(target, ReadValue(p.Value, f.FieldType)); }
                catch (Exception e) { Debug.LogError("Resources: field " + target.GetType().Name + "." + p.Name + ": " + e.Message); }
            }
        }

        static object ReadValue(JsonElement e, Type t)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Null:
                case JsonValueKind.Undefined:
                    return null;
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return t == typeof(bool) ? (object)e.GetBoolean() : System.Convert.ChangeType(e.GetBoolean(), t, CultureInfo.InvariantCulture);
                case JsonValueKind.Number:
                    if (t.IsEnum) return Enum.ToObject(t, e.GetInt64());
                    if (t == typeof(int)) return e.GetInt32();
                    if (t == typeof(long)) return e.GetInt64();
                    if (t == typeof(float)) return (float)e.GetDouble();
                    if (t == typeof(double)) return e.GetDouble();
                    if (t == typeof(decimal)) return e.GetDecimal();
                    return System.Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
                case JsonValueKind.String:
                    if (t == typeof(string)) return e.GetString();
                    if (t.IsEnum) return Enum.Parse(t, e.GetString());
                    return System.Convert.ChangeType(e.GetString(), t, CultureInfo.InvariantCulture);
                case JsonValueKind.Array:
                {
                    Type et = ElementType(t);
                    List<object> items = new List<object>();
                    foreach (JsonElement x in e.EnumerateArray()) items.Add(ReadValue(x, et));
                    IList result = t.IsArray ? (IList)Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(t);
                    for (int i = 0; i < items.Count; i++) { if (t.IsArray) result[i] = items[i]; else result.Add(items[i]); }
                    return result;
                }
                default:
                {
                    if (IsObjectType(t)) return null;
                    object o = Activator.CreateInstance(t, true);
                    ReadFields(o, e);
                    return o;
                }
            }
        }
    }
}
