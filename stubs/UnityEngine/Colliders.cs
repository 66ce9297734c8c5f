// Part of the engine stand-in: colliders, each counted as the world-aligned box around it (rotation ignored).
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Vector3 center;

        // Half extents before the object's scale.
        internal abstract Vector3 Half();

        // World box as lo/hi per axis.
        internal (float[] lo, float[] hi) Box()
        {
            Vector3 s = transform.lossyScale, c = transform.position + Vector3.Scale(center, s), h = Vector3.Scale(Half(), s);
            h = new Vector3(Mathf.Abs(h.x), Mathf.Abs(h.y), Mathf.Abs(h.z));
            return (new[] { c.x - h.x, c.y - h.y, c.z - h.z }, new[] { c.x + h.x, c.y + h.y, c.z + h.z });
        }

        // The Rigidbody on this object or the nearest parent.
        internal Rigidbody Body()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                Rigidbody rb = t.GetComponent<Rigidbody>();
                if (rb) return rb;
            }
            return null;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Half() => size * 0.5f;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 Half() => new Vector3(radius, radius, radius);
    }

    // Upright: the box is radius wide and height tall.
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2f;
        internal override Vector3 Half() => new Vector3(radius, Mathf.Max(height * 0.5f, radius), radius);
    }
}
