// Stand-in for the Unity engine (UnityEngine): rigid bodies that move by their velocity, colliders as
// boxes, and line and ray casts against those boxes. There is no contact solver: the host delivers
// OnTriggerEnter, OnTriggerStay and OnTriggerExit with SendMessage.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public float mass = 1f;
        public Vector3 velocity;
        public Vector3 angularVelocity;

        /// <summary>A push over one physics step of 0.02 s, as Unity's default force mode gives.</summary>
        public void AddForce(Vector3 force) => velocity += force * (0.02f / mass);
        public void AddTorque(Vector3 torque) => angularVelocity += torque * (0.02f / mass);

        internal void Step(float dt)
        {
            if (isKinematic) return;
            transform.position += velocity * dt;
            Vector3 turn = angularVelocity * (dt * 57.29578f);
            transform.rotation = Quaternion.Euler(turn) * transform.rotation;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        internal virtual Vector3 Size => Vector3.one;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Size => size;
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        internal override Vector3 Size => new Vector3(2 * radius, height, 2 * radius);
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        /// <summary>Hits the nearest enabled collider whose box the segment crosses.</summary>
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit)
        {
            hit = default;
            float best = float.MaxValue;
            foreach (GameObject go in Host.Objects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c is Collider col && col.enabled && Enter(col, start, end, out float t) && t < best)
                    {
                        best = t;
                        hit.collider = col;
                    }
            }
            if (hit.collider is null) return false;
            hit.point = start + (end - start) * best;
            hit.distance = (end - start).magnitude * best;
            return true;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            return Linecast(origin, origin + direction.normalized * maxDistance, out hit);
        }

        /// <summary>Where, as a fraction of the segment, it enters the collider's box (in the box's own frame).</summary>
        static bool Enter(Collider col, Vector3 start, Vector3 end, out float enter)
        {
            Transform t = col.transform;
            Quaternion back = Quaternion.Inverse(t.rotation);
            Vector3 s = t.lossyScale;
            Vector3 a = back * (start - t.position), b = back * (end - t.position);
            a = new Vector3(a.x / s.x, a.y / s.y, a.z / s.z) - col.center;
            b = new Vector3(b.x / s.x, b.y / s.y, b.z / s.z) - col.center;
            Vector3 half = col.Size * 0.5f;
            float t0 = 0f, t1 = 1f;
            enter = 0f;
            float[] from = { a.x, a.y, a.z }, delta = { b.x - a.x, b.y - a.y, b.z - a.z }, h = { half.x, half.y, half.z };
            for (int i = 0; i < 3; i++)
            {
                if (System.Math.Abs(delta[i]) < 1e-9f)
                {
                    if (from[i] < -h[i] || from[i] > h[i]) return false;
                    continue;
                }
                float u = (-h[i] - from[i]) / delta[i], v = (h[i] - from[i]) / delta[i];
                if (u > v) (u, v) = (v, u);
                t0 = System.Math.Max(t0, u);
                t1 = System.Math.Min(t1, v);
                if (t0 > t1) return false;
            }
            enter = t0;
            return true;
        }
    }
}
