// Part of the engine stand-in: Transform (position, rotation and scale through the parent chain) and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_LP, m_LS = Vector3.one;
        internal Quaternion m_LR = Quaternion.identity;
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition { get => m_LP; set => m_LP = value; }
        public Quaternion localRotation { get => m_LR; set => m_LR = value.Norm(); }
        public Vector3 localScale { get => m_LS; set => m_LS = value; }
        public Vector3 localEulerAngles { get => m_LR.eulerAngles; set => m_LR = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => m_Parent == null ? m_LP : m_Parent.TransformPoint(m_LP);
            set => m_LP = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_Parent == null ? m_LR : m_Parent.rotation * m_LR;
            set => m_LR = m_Parent == null ? value.Norm() : (Quaternion.Inverse(m_Parent.rotation) * value.Norm()).Norm();
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => m_Parent == null ? m_LS : Vector3.Scale(m_Parent.lossyScale, m_LS);
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        // the parent's space: position + rotation * (scale * p), up the chain
        public Vector3 TransformPoint(Vector3 p)
        {
            var v = m_LP + m_LR * Vector3.Scale(m_LS, p);
            return m_Parent == null ? v : m_Parent.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(m_LR) * ((m_Parent == null ? p : m_Parent.InverseTransformPoint(p)) - m_LP);
            return new Vector3(Div(v.x, m_LS.x), Div(v.y, m_LS.y), Div(v.z, m_LS.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public Transform parent { get => m_Parent; set => SetParent(value); }
        /// <summary>
        /// Unity's Transform.root is public; this stub keeps it internal.
        /// </summary>
        internal Transform root => m_Parent == null ? this : m_Parent.root;
        public int childCount => m_Children.Count;
        public Transform GetChild(int index) => m_Children[index];
        /// <summary>
        /// The enumerator runs over a copy of the child list, so reparenting children during a
        /// foreach does not disturb it.
        /// </summary>
        public IEnumerator GetEnumerator() => new List<Transform>(m_Children).GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            for (var t = p; t != null; t = t.m_Parent) if (t == this) return;
            Vector3 pos = position, scale = lossyScale; var rot = rotation;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                var ps = p == null ? Vector3.one : p.lossyScale;
                m_LS = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            GameObject.Refresh(gameObject);
        }
        internal void SetParentRaw(Transform p)
        {
            m_Parent?.m_Children.Remove(this);
            m_Parent = p;
            p?.m_Children.Add(this);
        }

        // a path of child names; inactive children are found too
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.m_Children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void LookAt(Transform target) { if (target != null) LookAt(target.position); }
        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d);
        }
        // in the object's own space
        public void Rotate(Vector3 eulers) => localRotation = m_LR * Quaternion.Euler(eulers);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void Rotate(Vector3 axis, float angle) => localRotation = m_LR * Quaternion.AngleAxis(angle, axis);
    }

    /// <summary>
    /// Empty here, with no anchors, pivot, sizeDelta or anchoredPosition, all of which Unity's
    /// RectTransform has.
    /// </summary>
    public class RectTransform : Transform
    {
    }
}
