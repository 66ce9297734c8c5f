// Part of the engine stand-in: a navigation agent that walks straight to its destination (no nav mesh).
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        Vector3 target;
        bool hasTarget;

        public Vector3 destination { get => target; set => SetDestination(value); }

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            return hasTarget = true;
        }

        // Horizontal distance left.
        public float remainingDistance => hasTarget ? Flat().magnitude : 0f;

        Vector3 Flat()
        {
            Vector3 d = target - transform.position;
            return new Vector3(d.x, 0, d.z);
        }

        void Update()
        {
            Vector3 d = Flat();
            float dist = d.magnitude;
            if (!hasTarget || isStopped || dist < 1e-4f || speed <= 0) return;
            transform.forward = d / dist;
            transform.position += d * (Mathf.Min(speed * Time.deltaTime, dist) / dist);
        }
    }
}
