// Stand-in for Unity (not Unity's code): plain rigid-body physics with sphere colliders, enough for the scripts
// in src/ to fly, collide and sense what lies ahead as they would in the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Acceleration,
        VelocityChange
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;

        public Quaternion rotation => transform.rotation;

        public void MoveRotation(Quaternion rot) => transform.rotation = rot;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += change(force, mode);
        }

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity += change(torque, mode);
        }

        static Vector3 change(Vector3 v, ForceMode mode) => mode == ForceMode.Acceleration ? v * Time.fixedDeltaTime : v;

        /// <summary>
        /// The bodies here get no gravity, no drag and no cap on spin. Unity instead pulls bodies
        /// down by default, since useGravity starts true, damps spin with angular drag and limits
        /// angularVelocity to 7 rad/s unless maxAngularVelocity is raised.
        /// </summary>
        internal void integrate(float dt)
        {
            transform.position += velocity * dt;
            float speed = angularVelocity.magnitude;
            if (speed > 0)
            {
                transform.rotation = Quaternion.AngleAxis(speed * Mathf.Rad2Deg * dt, angularVelocity) * transform.rotation;
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null)
                    {
                        return rb;
                    }
                }
                return null;
            }
        }

        internal virtual float worldRadius => 0;
        public Bounds bounds => new Bounds(transform.position, Vector3.one * (2 * worldRadius));
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override float worldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;

        public GameObject gameObject => collider.attachedRigidbody != null ? collider.attachedRigidbody.gameObject : collider.gameObject;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 normal;

        public Transform transform => collider.attachedRigidbody != null ? collider.attachedRigidbody.transform : collider.transform;
    }

    public static class Physics
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();

        static (int, int) key(Collider a, Collider b) =>
            a.instanceid < b.instanceid ? (a.instanceid, b.instanceid) : (b.instanceid, a.instanceid);

        public static void IgnoreCollision(Collider a, Collider b) => ignored.Add(key(a, b));

        static IEnumerable<Collider> colliders() =>
            EngineHost.sceneObjects().Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Collider>()).Where(c => c.enabled);

        // Misses the colliders that the sphere overlaps where it starts, as Unity's does.
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float best = float.MaxValue;
            foreach (Collider c in colliders())
            {
                Vector3 tocenter = c.transform.position - origin;
                float reach = radius + c.worldRadius;
                if (tocenter.magnitude < reach)
                {
                    continue;
                }
                float along = Vector3.Dot(tocenter, dir);
                float miss = tocenter.sqrMagnitude - along * along;
                if (along < 0 || miss > reach * reach)
                {
                    continue;
                }
                float t = along - Mathf.Sqrt(reach * reach - miss);
                if (t <= maxDistance && t < best)
                {
                    best = t;
                    Vector3 center = origin + dir * t;
                    Vector3 normal = (center - c.transform.position).normalized;
                    hitInfo = new RaycastHit { collider = c, normal = normal };
                }
            }
            return best < float.MaxValue;
        }

        internal static void reset()
        {
            ignored.Clear();
            touching.Clear();
        }

        internal static void step(float dt)
        {
            foreach (Rigidbody rb in EngineHost.sceneObjects().Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Rigidbody>()))
            {
                rb.integrate(dt);
            }

            Collider[] all = colliders().ToArray();
            Rigidbody[] bodies = all.Select(c => c.attachedRigidbody).ToArray();
            HashSet<(int, int)> now = new HashSet<(int, int)>();
            List<Action> messages = new List<Action>();
            for (int i = 0; i < all.Length; i++)
            {
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i];
                    Collider b = all[j];
                    (int, int) pair = key(a, b);
                    if (a.gameObject == b.gameObject || bodies[i] == bodies[j] || ignored.Contains(pair))
                    {
                        continue;
                    }
                    Vector3 between = b.transform.position - a.transform.position;
                    float depth = a.worldRadius + b.worldRadius - between.magnitude;
                    if (depth < 0)
                    {
                        continue;
                    }
                    // Overlap is only recorded and reported here; the bodies keep their velocities
                    // and pass through each other. Unity's solver instead pushes the bodies apart
                    // and changes their velocities on contact.
                    now.Add(pair);
                    if (touching.Contains(pair))
                    {
                        continue;
                    }
                    if (a.isTrigger || b.isTrigger)
                    {
                        messages.Add(() => sendTrigger("OnTriggerEnter", a, b));
                    }
                    else
                    {
                        Vector3 n = between.normalized;
                        Vector3 point = a.transform.position + n * (a.worldRadius - depth / 2);
                        messages.Add(() => sendCollision(a, b, point, -n));
                        messages.Add(() => sendCollision(b, a, point, n));
                    }
                }
            }
            // Only OnTriggerExit is sent for pairs that stopped touching. No OnCollisionExit,
            // OnCollisionStay or OnTriggerStay message is ever sent here, whereas Unity sends all
            // of these.
            foreach ((int, int) gone in touching.Where(k => !now.Contains(k)))
            {
                Collider a = all.FirstOrDefault(c => c.instanceid == gone.Item1);
                Collider b = all.FirstOrDefault(c => c.instanceid == gone.Item2);
                if (a != null && b != null && (a.isTrigger || b.isTrigger))
                {
                    messages.Add(() => sendTrigger("OnTriggerExit", a, b));
                }
            }
            touching = now;
            messages.ForEach(m => m());
        }

        static GameObject owner(Collider c) => c.attachedRigidbody != null ? c.attachedRigidbody.gameObject : c.gameObject;

        static void sendCollision(Collider self, Collider other, Vector3 point, Vector3 normal)
        {
            Collision collision = new Collision { collider = other, contacts = new[] { new ContactPoint { point = point, normal = normal } } };
            EngineHost.sendMessage(owner(self), "OnCollisionEnter", collision);
        }

        static void sendTrigger(string message, Collider a, Collider b)
        {
            foreach ((Collider self, Collider other) in new[] { (a, b), (b, a) })
            {
                EngineHost.sendMessage(self.gameObject, message, other);
                if (owner(self) != self.gameObject)
                {
                    EngineHost.sendMessage(owner(self), message, other);
                }
            }
        }
    }
}
