// Part of the engine stand-in: a rigid body that Physics.Simulate moves.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true, isKinematic;
        public float mass = 1f;
        internal Vector3 force, impulse;

        // Applied at the next physics step.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Impulse) impulse += force;
            else this.force += force;
        }
    }
}
