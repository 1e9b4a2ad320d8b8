// A stand-in for the Unity engine: box colliders with trigger contacts, raycasts, and particle
// systems whose particles reach the first collider ahead.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An axis-aligned box of the given size around its object's position.
    /// </summary>
    public class Collider : Component
    {
        public Vector3 size = Vector3.one;

        internal bool Overlaps(Collider other)
        {
            Vector3 d = transform.position - other.transform.position;
            return Mathf.Abs(d.x) < (size.x + other.size.x) / 2 && Mathf.Abs(d.y) < (size.y + other.size.y) / 2 && Mathf.Abs(d.z) < (size.z + other.size.z) / 2;
        }

        /// <summary>
        /// How far along the ray the box is entered, or -1 when it is not, or holds the origin.
        /// </summary>
        internal float Enter(Vector3 origin, Vector3 direction)
        {
            float[] o = { origin.x, origin.y, origin.z };
            float[] d = { direction.x, direction.y, direction.z };
            float[] c = { transform.position.x, transform.position.y, transform.position.z };
            float[] s = { size.x, size.y, size.z };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;

            for (int i = 0; i < 3; i++)
            {
                float a = (c[i] - s[i] / 2 - o[i]) / d[i], b = (c[i] + s[i] / 2 - o[i]) / d[i];
                near = System.Math.Max(near, System.Math.Min(a, b));
                far = System.Math.Min(far, System.Math.Max(a, b));
            }

            return near <= far && near > 0 ? near : -1;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Transform transform;
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// The nearest box that the ray enters within maxDistance.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float length = System.MathF.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
            direction = direction * (1 / length);
            float nearest = maxDistance;

            foreach (Collider collider in Colliders())
            {
                float distance = collider.Enter(origin, direction);

                if (distance >= 0 && distance <= nearest)
                {
                    nearest = distance;
                    hitInfo.point = origin + direction * distance;
                    hitInfo.transform = collider.transform;
                }
            }

            return hitInfo.transform != null;
        }

        /// <summary>
        /// Each object gets OnTriggerEnter with the other's collider when two colliders start to
        /// overlap.
        /// </summary>
        internal static void Contacts()
        {
            List<Collider> colliders = Colliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();

            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (colliders[i].Overlaps(colliders[j]))
                    {
                        now.Add((colliders[i], colliders[j]));

                        if (!touching.Contains((colliders[i], colliders[j])))
                        {
                            entered.Add((colliders[i], colliders[j]));
                        }
                    }
                }
            }

            touching = now;

            foreach ((Collider a, Collider b) in entered)
            {
                Host.SendAll(a.gameObject, "OnTriggerEnter", b);
                Host.SendAll(b.gameObject, "OnTriggerEnter", a);
            }
        }

        private static List<Collider> Colliders()
        {
            List<Collider> colliders = new List<Collider>();

            foreach (Component component in Host.Components())
            {
                if (component is Collider)
                {
                    colliders.Add((Collider) component);
                }
            }

            return colliders;
        }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;

        /// <summary>
        /// Set by the scene: the particles hit the first collider ahead within reach.
        /// </summary>
        public bool collides;
        public float reach;

        public void Emit(int count) { }
        public void Clear() { }

        /// <summary>
        /// Each colliding system with its emission on sends OnParticleCollision, with its own
        /// object, to the nearest collider along its forward axis.
        /// </summary>
        internal static void Collisions()
        {
            foreach (Component component in Host.Components())
            {
                ParticleSystem system = component as ParticleSystem;
                RaycastHit hit;

                if (system != null && system.collides && system.enableEmission && system.gameObject.activeInHierarchy
                    && Physics.Raycast(system.transform.position, system.transform.rotation * Vector3.forward, out hit, system.reach))
                {
                    Host.SendAll(hit.transform.gameObject, "OnParticleCollision", system.gameObject);
                }
            }
        }
    }
}
