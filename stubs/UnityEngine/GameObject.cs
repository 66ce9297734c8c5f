// Part of the engine stand-in: GameObject, the list of loaded objects and the calls of their messages by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static List<GameObject> s_All = new List<GameObject>();
        internal readonly List<Component> comps = new List<Component>();
        // m_Live: the object's components were told it is active (Awake/OnEnable ran); m_Keep: DontDestroyOnLoad
        internal bool m_Active = true, m_Live, m_Prefab, m_Keep;
        int m_Layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0)
        {
            foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
            Refresh(this);
        }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            transform.m_GO = this;
            comps.Add(transform);
            s_All.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when a tag not
        /// defined in the project's tag list is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get => m_Layer; set => m_Layer = value & 31; }
        public bool CompareTag(string t) => tag == t;
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => !m_Destroyed && m_Active && (transform.parent == null ? !m_Prefab : transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) { m_Active = value; Refresh(this); }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            c.m_GO = this;
            comps.Add(c);
            if (m_Live) Activate(c);
            return c;
        }
        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type t) => comps.FirstOrDefault(t.IsInstanceOfType);
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        // the object itself, then its children (inactive ones skipped unless asked)
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var l = new List<T>(); Collect(this, l, includeInactive); return l.ToArray(); }
        static void Collect<T>(GameObject g, List<T> l, bool inactive)
        {
            l.AddRange(g.comps.OfType<T>());
            foreach (var c in g.transform.m_Children) if (inactive || c.gameObject.m_Active) Collect(c.gameObject, l, inactive);
        }

        // an active object of that name; "a/b/c": an active object a, then Transform.Find("b/c")
        public static GameObject Find(string name)
        {
            int i = name.IndexOf('/');
            if (i < 0) return s_All.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
            foreach (var g in s_All.ToArray())
                if (g.name == name.Substring(0, i) && g.activeInHierarchy && g.transform.Find(name.Substring(i + 1)) is Transform t) return t.gameObject;
            return null;
        }
        /// <summary>
        /// A tag that is not defined gives an empty array here, where Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => s_All.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        // calls the named method (0 or 1 parameter) on every component of this object
        internal void SendMessageToComponents(string method, object arg)
        {
            if (m_Live) foreach (var c in comps.ToArray()) if (!c.m_Destroyed) Call(c, method, arg);
        }

        // brings the components in line with activeInHierarchy (Awake/OnEnable or OnDisable), children too
        internal static void Refresh(GameObject g)
        {
            if (g.m_Destroyed) return;
            bool live = g.activeInHierarchy;
            if (live != g.m_Live)
            {
                g.m_Live = live;
                foreach (var c in g.comps.ToArray())
                {
                    if (c.m_Destroyed || g.m_Live != live) continue;
                    if (live) Activate(c); else Deactivate(c);
                }
                if (!live) foreach (var mb in g.comps.OfType<MonoBehaviour>()) Coroutine.StopAll(mb);
            }
            foreach (var ch in g.transform.m_Children.ToArray()) Refresh(ch.gameObject);
        }

        internal static void Activate(Component c)
        {
            if (!c.m_Awoken) { c.m_Awoken = true; Call(c, "Awake"); }
            if (!c.m_OnEnabled && c.Enabled && c.m_GO.m_Live && !c.m_Destroyed) { c.m_OnEnabled = true; Call(c, "OnEnable"); }
        }

        internal static void Deactivate(Component c)
        {
            if (c.m_OnEnabled) { c.m_OnEnabled = false; Call(c, "OnDisable"); }
        }

        // one message to every live, enabled component; Start first where it has not run yet
        internal static void Broadcast(string message, bool start)
        {
            foreach (var g in s_All.ToArray())
                foreach (var c in g.comps.ToArray())
                {
                    if (c.m_Destroyed || !g.m_Live || !c.Enabled) continue;
                    if (!c.m_Started) { if (!start) continue; c.m_Started = true; Call(c, "Start"); }
                    if (message != null && !c.m_Destroyed && g.m_Live && c.Enabled) Call(c, message);
                }
        }

        static readonly Dictionary<(Type, string, bool), MethodInfo> s_Methods = new Dictionary<(Type, string, bool), MethodInfo>();
        internal static MethodInfo Method(Type type, string name, bool withArg)
        {
            if (s_Methods.TryGetValue((type, name, withArg), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length == (withArg ? 1 : 0) ? 0 : 1).FirstOrDefault();
            return s_Methods[(type, name, withArg)] = m;
        }

        // calls a message like the engine does: an exception is logged and the frame goes on
        internal static void Call(object target, string name, object arg = null)
        {
            var m = Method(target.GetType(), name, arg != null);
            if (m == null) return;
            var ps = m.GetParameters();
            if (ps.Length == 1 && arg == null && ps[0].ParameterType.IsValueType) arg = Activator.CreateInstance(ps[0].ParameterType);
            try
            {
                var r = m.Invoke(target, ps.Length == 0 ? null : new[] { arg });
                if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
    }
}
