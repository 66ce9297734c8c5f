// Part of the engine stand-in: Component, Behaviour and MonoBehaviour (coroutines and Invoke).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GO;
        internal bool m_Awoken, m_Started, m_OnEnabled;
        internal virtual bool Enabled => true;

        public GameObject gameObject => m_GO;
        public Transform transform => m_GO.transform;
        public override string name { get => m_GO.name; set => m_GO.name = value; }
        public string tag { get => m_GO.tag; set => m_GO.tag = value; }
        public bool CompareTag(string t) => m_GO.CompareTag(t);
        public T GetComponent<T>() => m_GO.GetComponent<T>();
        public T[] GetComponents<T>() => m_GO.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GO.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GO.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        internal override bool Enabled => m_Enabled;
        internal void SetEnabledRaw(bool v) => m_Enabled = v;
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_GO == null || !m_GO.m_Live || m_Destroyed) return;
                if (value) GameObject.Activate(this); else GameObject.Deactivate(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // coroutines run to their first yield at once; they stop with their object (deactivated or destroyed)
        public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = GameObject.Method(GetType(), methodName, value != null);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return Coroutine.Start(this, e, methodName);
        }
        public void StopCoroutine(string methodName) { foreach (var c in Coroutine.s_Running.Where(c => c.owner == this && c.name == methodName).ToList()) c.Stop(); }

        // Invoke: queued calls by name at a scaled time, repeating when rate > 0
        internal class Inv { public MonoBehaviour target; public string name; public double at; public float rate; }
        internal static List<Inv> s_Invokes = new List<Inv>();
        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            s_Invokes.Add(new Inv { target = this, name = methodName, at = Time.s_Time + time, rate = repeatRate });
        public void CancelInvoke(string methodName) => s_Invokes.RemoveAll(i => i.target == this && i.name == methodName);

        internal static void RunInvokes()
        {
            foreach (var i in s_Invokes.Where(i => i.at <= Time.s_Time + 1e-6).OrderBy(i => i.at).ToList())
            {
                if (!s_Invokes.Contains(i)) continue;
                if (i.rate > 0) i.at += i.rate; else s_Invokes.Remove(i);
                if (i.target.m_Destroyed) { s_Invokes.Remove(i); continue; }
                GameObject.Call(i.target, i.name);
            }
        }

        public static void print(object message) => Debug.Log(message);
    }
}
