// Stand-in for the Unity 4 engine (UnityEngine), written from the game scripts' calls; not Unity's code.
namespace UnityEngine
{
    /// <summary>A body that Physics.Simulate moves each fixed step; forces change its velocities at once.</summary>
    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool useGravity = true;
        public bool isKinematic;
        public float drag;

        /// <summary>Force adds F/mass for one fixed step of 1/30 s; Impulse adds F/mass.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity += Change(force, mode); }
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { angularVelocity += Change(torque, mode); }

        /// <summary>An impulse away from the position (lowered by upwardsModifier), fading to nothing at radius (none when radius is 0).</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0)
        {
            Collider c = GetComponent<Collider>();
            Vector3 near = c != null ? c.ClosestPointOnBounds(explosionPosition) : transform.position;
            float distance = (near - explosionPosition).magnitude;
            if (explosionRadius > 0 && distance > explosionRadius) return;
            float fade = explosionRadius > 0 ? 1 - distance / explosionRadius : 1;
            Vector3 dir = (transform.position - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
            AddForce(dir * explosionForce * fade, ForceMode.Impulse);
        }

        /// <summary>Bodies here never sleep, so there is nothing to wake.</summary>
        public void WakeUp() { }

        Vector3 Change(Vector3 f, ForceMode mode)
        {
            Vector3 impulse = f / (mass > 0 ? mass : 1);
            return mode == ForceMode.Impulse ? impulse : impulse * Time.step;
        }
    }
}
