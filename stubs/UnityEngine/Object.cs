// Part of the engine stand-in: Object, the base of everything the engine owns (null-like when destroyed,
// Destroy at the end of the frame, Instantiate with reference remapping, FindObjectOfType).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string m_Name;
        internal bool m_Destroyed;
        public virtual string name { get => m_Name; set => m_Name = value; }

        internal static bool Alive(Object o) => (object)o != null && !o.m_Destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object b ? this == b : o == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // deferred destroys: (object, scaled time when due)
        internal static List<(Object o, double at)> s_Destroys = new List<(Object, double)>();
        public static void Destroy(Object obj, float t = 0) { if (Alive(obj)) s_Destroys.Add((obj, Time.s_Time + t)); }

        internal static void RunDestroys()
        {
            var due = s_Destroys.Where(d => d.at <= Time.s_Time + 1e-6).ToList();
            s_Destroys.RemoveAll(d => d.at <= Time.s_Time + 1e-6);
            foreach (var d in due) DestroyNow(d.o);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Alive(obj)) return;
            if (obj is GameObject g)
            {
                g.transform.SetParentRaw(null);
                Kill(g);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is silently ignored here, whereas Unity logs an error
                // saying the GameObject should be destroyed instead.
                if (c is Transform) return;
                Kill(c);
                c.gameObject.comps.Remove(c);
            }
            else obj.m_Destroyed = true;
        }

        static void Kill(GameObject g)
        {
            foreach (var ch in g.transform.m_Children.ToArray()) Kill(ch.gameObject);
            foreach (var c in g.comps.ToArray()) Kill(c);
            g.m_Destroyed = true;
            GameObject.s_All.Remove(g);
        }

        static void Kill(Component c)
        {
            if (c.m_Destroyed) return;
            GameObject.Deactivate(c);
            if (c.m_Awoken) GameObject.Call(c, "OnDestroy");
            c.m_Destroyed = true;
            if (c is MonoBehaviour mb) { Coroutine.StopAll(mb); MonoBehaviour.s_Invokes.RemoveAll(i => i.target == mb); }
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            var g = obj as GameObject ?? (obj as Component)?.gameObject;
            // Unity's DontDestroyOnLoad only works on root objects and warns otherwise, while this
            // stub instead keeps the root of whatever hierarchy the object is in.
            if (g != null) g.transform.root.gameObject.m_Keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        /// <summary>
        /// Only components are searched here, so asking for GameObject or ScriptableObject always
        /// gives an empty array, whereas Unity's FindObjectsOfType returns those as well.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.s_All.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<T>().Where(c => !c.m_Destroyed).ToArray();

        // Instantiate: copies the object with its children and components, remapping references inside the copy
        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Clone(original, parent, true, position, rotation);

        static T Clone<T>(T original, Transform parent, bool place, Vector3 pos, Quaternion rot) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            if (original is ScriptableObject so)
            {
                var n = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, n, map);
                n.name = so.name + "(Clone)";
                ScriptableObject.Init(n);
                return (T)(Object)n;
            }
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var g = CloneTree(src, map);
            foreach (var kv in map.ToList()) CopyFields(kv.Key, kv.Value, map);
            g.name = src.name + "(Clone)";
            var t = g.transform;
            if (parent != null) t.SetParentRaw(parent);
            if (place) { t.position = pos; t.rotation = rot; }
            else if (parent == null) { t.position = src.transform.position; t.rotation = src.transform.rotation; }
            GameObject.Refresh(g);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var s = src.transform;
            var g = new GameObject(src.name, s is RectTransform) { tag = src.tag, layer = src.layer };
            g.m_Active = src.m_Active;
            var t = g.transform;
            t.m_LP = s.m_LP; t.m_LR = s.m_LR; t.m_LS = s.m_LS;
            map[src] = g; map[s] = t;
            foreach (var c in src.comps)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_GO = g;
                if (c is Behaviour b) ((Behaviour)n).SetEnabledRaw(b.enabled);
                g.comps.Add(n);
                map[c] = n;
            }
            foreach (var ch in s.m_Children) CloneTree(ch.gameObject, map).transform.SetParentRaw(t);
            return g;
        }

        static readonly Type[] s_Bases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(GameObject), typeof(ScriptableObject), typeof(object) };
        static bool IsEngine(Type t) => t.Assembly == typeof(Object).Assembly;

        // engine types copy every instance field; game types their public and [SerializeField] fields
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != null && Array.IndexOf(s_Bases, t) < 0; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsEngine(t) || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && Serializable(f.FieldType))
                        f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static bool Serializable(Type t) =>
            t.IsArray ? Serializable(t.GetElementType()) :
            t.IsGenericType ? t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]) :
            typeof(Object).IsAssignableFrom(t) || IsEngine(t) || (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsDefined(typeof(SerializableAttribute), false)) && !typeof(Delegate).IsAssignableFrom(t);

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var na = (Array)a.Clone();
                    if (a.Rank == 1) for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
                case IList l when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) nl.Add(CopyValue(e, map));
                    return nl;
                case IDictionary _ when v.GetType().IsGenericType:
                    return Activator.CreateInstance(v.GetType(), v);
            }
            var t = v.GetType();
            // A null field of a serializable class type stays null in the copy here, whereas
            // Unity's serializer fills it with a new default instance.
            if (t.IsValueType || v is Delegate || !t.IsDefined(typeof(SerializableAttribute), false) || t.Namespace != null && t.Namespace.StartsWith("System")) return v;
            // a serializable class or struct is copied by value
            var n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, n, map);
            return n;
        }
    }
}
