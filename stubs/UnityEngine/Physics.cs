// Stand-in for the Unity engine's physics (UnityEngine): spheres only. Each frame, overlapping pairs
// where one side has a Rigidbody get trigger or collision messages; Linecast finds the nearest sphere.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Nothing in this stub reads isKinematic, and no body is ever moved; in Unity a kinematic
        /// body is not pushed by physics, and one touching a collider that has no rigidbody gets no
        /// collision messages.
        /// </summary>
        public bool isKinematic;
    }

    public class Collision
    {
        public Transform transform;
        public GameObject gameObject => transform.gameObject;
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        internal static HashSet<(SphereCollider, SphereCollider)> contacts = new HashSet<(SphereCollider, SphereCollider)>();

        static List<SphereCollider> Active() =>
            Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<SphereCollider>()).ToList();

        // As in Unity, a sphere that holds the start point is not hit.
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float length = (end - start).magnitude, nearest = float.MaxValue;
            if (length == 0) return false;
            Vector3 direction = (end - start) / length;
            foreach (var sphere in Active())
            {
                Vector3 m = start - sphere.transform.position;
                float b = Vector3.Dot(m, direction), c = m.sqrMagnitude - sphere.radius * sphere.radius, disc = b * b - c;
                if (c <= 0 || disc < 0) continue;
                float t = -b - (float)System.Math.Sqrt(disc);
                if (t < 0 || t > length || t >= nearest) continue;
                nearest = t;
                hitInfo.transform = sphere.transform;
            }
            return !(hitInfo.transform is null);
        }

        internal static void Step()
        {
            var now = new HashSet<(SphereCollider, SphereCollider)>();
            var all = Active();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    SphereCollider a = all[i], b = all[j];
                    float reach = a.radius + b.radius;
                    if (ReferenceEquals(a.gameObject, b.gameObject) || !HasBody(a) && !HasBody(b)
                        || (a.transform.position - b.transform.position).sqrMagnitude > reach * reach) continue;
                    now.Add((a, b));
                    bool trigger = a.isTrigger || b.isTrigger;
                    // Solid contacts get only OnCollisionEnter here, while Unity also sends
                    // OnCollisionStay and OnCollisionExit.
                    if (!contacts.Contains((a, b))) Tell(a, b, trigger ? "OnTriggerEnter" : "OnCollisionEnter");
                    else if (trigger) Tell(a, b, "OnTriggerStay");
                }
            foreach (var (a, b) in contacts)
                if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger) && all.Contains(a) && all.Contains(b)) Tell(a, b, "OnTriggerExit");
            contacts = now;
        }

        static bool HasBody(Collider c)
        {
            for (Transform t = c.transform; !(t is null); t = t.parent)
                if (t.GetComponent<Rigidbody>() != null) return true;
            return false;
        }

        static void Tell(Collider a, Collider b, string message)
        {
            Notify(a, b, message);
            Notify(b, a, message);
        }

        static void Notify(Collider to, Collider other, string message)
        {
            object arg = message == "OnCollisionEnter" ? new Collision { transform = other.transform } : (object)other;
            foreach (var script in to.gameObject.components.OfType<MonoBehaviour>().ToList()) Host.Send(script, message, arg);
        }
    }
}
