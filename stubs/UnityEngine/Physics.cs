// Part of the engine stand-in: box physics (queries, the fixed step, trigger/collision and mouse messages).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity's ForceMode also has Acceleration and VelocityChange; this stub offers only Force and
    /// Impulse.
    /// </summary>
    public enum ForceMode { Force = 0, Impulse = 1 }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider ? collider.transform : null;
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Collider collider;
        public ContactPoint[] contacts = new ContactPoint[0];
        public Transform transform => collider ? collider.transform : null;
        public int contactCount => contacts.Length;
        public ContactPoint GetContact(int index) => contacts[index];
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        const float Touch = 0.01f;
        // Pairs touching after the last step: (receiver, other) -> trigger?
        static Dictionary<(Collider, Collider), bool> pairs = new Dictionary<(Collider, Collider), bool>();

        static List<Collider> All(int mask = -1)
        {
            var list = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.enabled && (mask & (1 << c.gameObject.layer)) != 0) list.Add(c);
            return list;
        }

        static float V(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
        static Vector3 Axis(int i, float s) => new Vector3(i == 0 ? s : 0, i == 1 ? s : 0, i == 2 ? s : 0);

        // Per axis: positive when apart, negative when overlapping.
        static float Gap((float[] lo, float[] hi) a, (float[] lo, float[] hi) b, int i) => Mathf.Max(a.lo[i] - b.hi[i], b.lo[i] - a.hi[i]);

        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers) => OverlapSphere(position, radius, layerMask).Length > 0;

        /// <summary>
        /// Every collider is tested as the axis-aligned box returned by Box(), not by its real
        /// shape as in Unity.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
        {
            var found = new List<Collider>();
            foreach (Collider c in All(layerMask))
            {
                var b = c.Box();
                float d = 0;
                for (int i = 0; i < 3; i++)
                {
                    float p = V(position, i), e = p < b.lo[i] ? b.lo[i] - p : p > b.hi[i] ? p - b.hi[i] : 0;
                    d += e * e;
                }
                if (d <= radius * radius) found.Add(c);
            }
            return found.ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        // Nearest box the ray enters; a box holding the origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            bool hit = false;
            foreach (Collider c in All(layerMask))
            {
                var b = c.Box();
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                int axis = 0;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = V(origin, i), d = V(dir, i);
                    if (d == 0) { miss = o < b.lo[i] || o > b.hi[i]; continue; }
                    float t1 = (b.lo[i] - o) / d, t2 = (b.hi[i] - o) / d;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > enter) { enter = t1; axis = i; }
                    exit = Mathf.Min(exit, t2);
                }
                if (miss || enter < 0 || enter > exit || enter > best) continue;
                best = enter;
                hit = true;
                hitInfo = new RaycastHit { point = origin + dir * enter, normal = Axis(axis, V(dir, axis) > 0 ? -1 : 1), distance = enter, collider = c };
            }
            return hit;
        }

        internal static void ResetState() => pairs.Clear();

        internal static void Simulate(float dt)
        {
            List<Collider> cols = All();
            var bodies = new Dictionary<Collider, Rigidbody>();
            foreach (Collider c in cols) bodies[c] = c.Body();

            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
            {
                Vector3 f = rb.force, imp = rb.impulse;
                rb.force = rb.impulse = Vector3.zero;
                if (rb.isKinematic) continue;
                // Gravity is fixed at -9.81 on y here, whereas Unity uses the settable
                // Physics.gravity.
                if (rb.useGravity) rb.velocity += new Vector3(0, -9.81f * dt, 0);
                rb.velocity += f * (dt / rb.mass) + imp / rb.mass;
                rb.transform.position += rb.velocity * dt;

                // Push out of every solid collider of something else along the shallowest axis.
                foreach (Collider own in cols)
                {
                    if (own.isTrigger || bodies[own] != rb) continue;
                    foreach (Collider other in cols)
                    {
                        if (other.isTrigger || bodies[other] == rb) continue;
                        var a = own.Box();
                        var b = other.Box();
                        int axis = -1;
                        float depth = float.MaxValue;
                        for (int i = 0; i < 3; i++)
                        {
                            float g = -Gap(a, b, i);
                            if (g <= 0) { axis = -1; break; }
                            if (g < depth) { depth = g; axis = i; }
                        }
                        if (axis < 0) continue;
                        float sign = a.lo[axis] + a.hi[axis] < b.lo[axis] + b.hi[axis] ? -1 : 1;
                        rb.transform.position += Axis(axis, sign * depth);
                        // Only the velocity component pointing into the other collider is zeroed,
                        // with no bounce, friction or drag, which Unity's solver would apply.
                        if (V(rb.velocity, axis) * sign < 0) rb.velocity -= Axis(axis, V(rb.velocity, axis));
                    }
                }
            }

            // Pairs with a Rigidbody on at least one side, both ways round.
            var now = new Dictionary<(Collider, Collider), bool>();
            var boxes = new Dictionary<Collider, (float[] lo, float[] hi)>();
            foreach (Collider c in cols) boxes[c] = c.Box();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (bodies[a] == bodies[b]) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    float limit = trigger ? 0 : Touch;
                    // Kinematic bodies count as bodies here, so a kinematic-against-static or
                    // kinematic-against-kinematic solid pair still gets OnCollision messages,
                    // which Unity does not send by default.
                    if (Gap(boxes[a], boxes[b], 0) > limit || Gap(boxes[a], boxes[b], 1) > limit || Gap(boxes[a], boxes[b], 2) > limit) continue;
                    now[(a, b)] = now[(b, a)] = trigger;
                }

            foreach (var p in now)
            {
                string stage = pairs.ContainsKey(p.Key) ? "Stay" : "Enter";
                Send(p.Key.Item1, p.Key.Item2, p.Value, stage, p.Value ? null : Contact(boxes[p.Key.Item1], boxes[p.Key.Item2]));
            }
            // A side that was disabled, deactivated or destroyed gets no exit (nor does its partner).
            var live = new HashSet<Collider>(cols);
            foreach (var p in pairs)
                if (!now.ContainsKey(p.Key) && live.Contains(p.Key.Item1) && live.Contains(p.Key.Item2))
                    Send(p.Key.Item1, p.Key.Item2, p.Value, "Exit", null);
            pairs = now;
        }

        static void Send(Collider to, Collider other, bool trigger, string stage, ContactPoint[] contacts)
        {
            if (!to || !to.gameObject.activeInHierarchy) return;
            // Messages go only to the collider's own GameObject, whereas Unity also sends
            // collision and trigger messages to the GameObject of the attached Rigidbody.
            if (trigger) to.gameObject.SendMessageToComponents("OnTrigger" + stage, other);
            else to.gameObject.SendMessageToComponents("OnCollision" + stage,
                new Collision { gameObject = other.gameObject, collider = other, contacts = contacts ?? new ContactPoint[0] });
        }

        // Contact on the least overlapped axis, its normal pointing from b to a.
        static ContactPoint[] Contact((float[] lo, float[] hi) a, (float[] lo, float[] hi) b)
        {
            int axis = 0;
            for (int i = 1; i < 3; i++) if (Gap(a, b, i) > Gap(a, b, axis)) axis = i;
            float sign = a.lo[axis] + a.hi[axis] < b.lo[axis] + b.hi[axis] ? -1 : 1;
            var p = new float[3];
            for (int i = 0; i < 3; i++)
                p[i] = i == axis ? (sign > 0 ? b.hi[i] : b.lo[i]) : (Mathf.Max(a.lo[i], b.lo[i]) + Mathf.Min(a.hi[i], b.hi[i])) / 2;
            return new[] { new ContactPoint { point = new Vector3(p[0], p[1], p[2]), normal = Axis(axis, sign) } };
        }

        // A ray from the main camera through the mouse: OnMouseOver, and OnMouseDown as button 0 goes down.
        internal static void SendMouseEvents()
        {
            Camera cam = Camera.main;
            // OnMouseEnter, OnMouseExit, OnMouseUp and OnMouseDrag are never sent here, though
            // Unity sends them too.
            if (!cam || !Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit)) return;
            GameObject go = hit.collider.gameObject;
            go.SendMessageToComponents("OnMouseOver", null);
            if (Input.GetMouseButtonDown(0) && go.activeInHierarchy) go.SendMessageToComponents("OnMouseDown", null);
        }
    }
}
