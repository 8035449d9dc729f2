// Stand-in for Unity's engine (UnityEngine): Object with Unity's null rules, Instantiate, Destroy and FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        string objName = "";
        internal bool destroyed;

        public virtual string name { get => objName; set => objName = value; }
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override int GetHashCode() => base.GetHashCode();
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        internal Object CloneRaw() => (Object)MemberwiseClone();

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object exists) => !Dead(exists);
        public static bool operator ==(Object x, Object y) { bool a = Dead(x), b = Dead(y); return a || b ? a && b : ReferenceEquals(x, y); }
        public static bool operator !=(Object x, Object y) => !(x == y);

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, true, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, null, true, position, rotation);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (!ReferenceEquals(obj, null)) EngineHost.QueueDestroy(obj, t); }

        public static T FindObjectOfType<T>() where T : Object => (T)EngineHost.Find(typeof(T), false).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => EngineHost.Find(typeof(T), includeInactive).Cast<T>().ToArray();
    }

    // Copies a GameObject tree the way Unity's Instantiate does: fields copied, references into the tree remapped.
    static class Cloner
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly object Keep = new object();

        sealed class RefEq : IEqualityComparer<object>
        {
            public new bool Equals(object a, object b) => ReferenceEquals(a, b);
            public int GetHashCode(object o) => RuntimeHelpers.GetHashCode(o);
        }

        internal static bool IsBase(Type t) => t == null || t == typeof(MonoBehaviour) || t == typeof(Behaviour)
            || t == typeof(Component) || t == typeof(Transform) || t == typeof(Object);

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (ReferenceEquals(src, null))
            {
                // An object with no GameObject is copied field by field, shallowly and including
                // fields that are not serialized; Unity copies such objects through its
                // serializer, so fields it does not serialize start at their defaults there.
                Object o = original.CloneRaw();
                o.name = original.name + "(Clone)";
                return o;
            }
            var map = new Dictionary<object, object>(new RefEq());
            GameObject root = Copy(src, map, true);
            foreach (var kv in map.ToArray())
                if (kv.Key is Component c) CopyComponent(c, (Component)kv.Value, map);
            root.name = src.name + "(Clone)";
            Transform t = root.transform, st = src.transform;
            t.Attach(parent);
            if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
            else if (parent == null || worldStays) { t.position = st.position; t.rotation = st.rotation; }
            root.active = src.activeSelf;
            if (root.activeInHierarchy) EngineHost.Propagate(root, true);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject Copy(GameObject src, Dictionary<object, object> map, bool isRoot)
        {
            var g = new GameObject(src.name, src.transform is RectTransform) { tag = src.tag };
            g.active = !isRoot && src.activeSelf;
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (var c in src.comps)
                if (!(c is Transform) && !c.destroyed) map[c] = g.AddRaw(c.GetType());
            foreach (var ch in src.transform.children)
                if (!ch.gameObject.destroyed) Copy(ch.gameObject, map, false).transform.Attach(g.transform);
            return g;
        }

        static void CopyComponent(Component s, Component d, Dictionary<object, object> map)
        {
            if (s is Transform st) { var dt = (Transform)d; dt.lp = st.lp; dt.lr = st.lr; }
            if (s is Behaviour sb) ((Behaviour)d).en = sb.en;
            for (var ty = s.GetType(); !IsBase(ty); ty = ty.BaseType) CopyFields(ty, s, d, map, 0);
        }

        static void CopyFields(Type ty, object s, object d, Dictionary<object, object> map, int depth)
        {
            bool engine = ty.Assembly == typeof(Object).Assembly; // stand-ins copy all their state, scripts only serialized fields
            foreach (var f in ty.GetFields(All))
            {
                if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)
                    || !engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                object v = Map(f.GetValue(s), map, depth);
                if (v != Keep) f.SetValue(d, v);
            }
        }

        // Keep means: leave the value the copy's constructor gave (Unity does not serialize such fields).
        static object Map(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out var m)) return m;
            if (v is Object || v is string || v is Type) return v;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum) return v;
            if (v is UnityEventBase e)
            {
                var n = (UnityEventBase)Activator.CreateInstance(t, true);
                n.calls.Clear();
                foreach (var c in e.calls)
                    n.calls.Add(c.Target != null && map.TryGetValue(c.Target, out var target) ? Delegate.CreateDelegate(c.GetType(), target, c.Method) : c);
                return n;
            }
            if (depth > 10) return Keep;
            if (v is Array a)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { var x = Map(a.GetValue(i), map, depth + 1); r.SetValue(x == Keep ? a.GetValue(i) : x, i); }
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) { var y = Map(x, map, depth + 1); l.Add(y == Keep ? x : y); }
                return l;
            }
            if (!t.IsSerializable || (t.Namespace ?? "").StartsWith("System")) return t.IsValueType ? v : Keep;
            object copy = t.IsValueType ? v : t.GetConstructor(All, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : FormatterServices.GetUninitializedObject(t);
            for (var ty = t; ty != null && ty != typeof(object) && ty != typeof(ValueType); ty = ty.BaseType)
                CopyFields(ty, v, copy, map, depth + 1);
            return copy;
        }
    }
}
