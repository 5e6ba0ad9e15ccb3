// Stand-in for the game engine's (UnityEngine, Unity 4 era) physics: sphere and box colliders
// (boxes axis-aligned), overlap and ray queries by layer mask, and rigid bodies moved in the fixed
// step that report when they come to touch another collider. Only what the game's scripts call.
// Not the real engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        /// <summary>The index of a layer named in the project's settings, or -1.</summary>
        public static int NameToLayer(string layerName)
        {
            int index;
            return Engine.layers.TryGetValue(layerName, out index) ? index : -1;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public Vector3 center;

        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal abstract Vector3 Closest(Vector3 p);
        internal abstract bool Hit(Ray ray, out float distance);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 d = p - WorldCenter;
            return d.magnitude <= WorldRadius ? p : WorldCenter + d.normalized * WorldRadius;
        }

        internal override bool Hit(Ray ray, out float distance)
        {
            Vector3 oc = ray.origin - WorldCenter;
            float r = WorldRadius, b = Vector3.Dot(oc, ray.direction);
            float disc = b * b - (oc.sqrMagnitude - r * r);
            distance = oc.sqrMagnitude <= r * r ? 0 : -b - (float)Math.Sqrt(Math.Max(disc, 0));
            return disc >= 0 && distance >= 0;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The object's rotation is ignored, so the box always lies along the world axes. The
        /// engine's box turns with the object.
        /// </summary>
        Vector3 Half { get { Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }

        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 c = WorldCenter, h = Half;
            return new Vector3(Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), Mathf.Clamp(p.y, c.y - h.y, c.y + h.y), Mathf.Clamp(p.z, c.z - h.z, c.z + h.z));
        }

        internal override bool Hit(Ray ray, out float distance)
        {
            Vector3 c = WorldCenter, h = Half;
            float near = 0f, far = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { c.x - h.x, c.y - h.y, c.z - h.z }, hi = { c.x + h.x, c.y + h.y, c.z + h.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        distance = 0;
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        Vector3 acceleration;
        Vector3? moveTo;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        /// <summary>
        /// Force and Impulse are not divided by any mass here, so they act as on the engine's
        /// default mass of 1.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration)
                acceleration = acceleration + force;
            else
                velocity = velocity + force;
        }

        /// <summary>Moves there in the next physics step.</summary>
        public void MovePosition(Vector3 position) { moveTo = position; }

        /// <summary>
        /// No gravity is added and bodies pass through colliders. In the engine, a body falls
        /// unless gravity is turned off, and it is stopped by what it hits.
        /// </summary>
        internal void Step(float dt)
        {
            if (!isKinematic)
            {
                velocity = velocity + acceleration * dt;
                position = position + velocity * dt;
            }
            acceleration = Vector3.zero;
            if (moveTo.HasValue)
                position = moveTo.Value;
            moveTo = null;
        }
    }

    public static class Physics
    {
        public const int AllLayers = -1;
        internal static HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();

        static List<Collider> Colliders(int layerMask)
        {
            List<Collider> list = new List<Collider>();
            foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
            {
                Collider c = (Collider)o;
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0)
                    list.Add(c);
            }
            return list;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            List<Collider> hits = new List<Collider>();
            foreach (Collider c in Colliders(layerMask))
                if (Vector3.Distance(c.Closest(position), position) <= radius)
                    hits.Add(c);
            return hits.ToArray();
        }

        /// <summary>The nearest collider on the masked layers that the ray meets within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool any = false;
            foreach (Collider c in Colliders(layerMask))
            {
                float d;
                // A ray that starts inside a collider hits it here at distance 0. The engine's
                // raycast ignores colliders it starts inside.
                if (c.Hit(ray, out d) && d <= maxDistance && (!any || d < hitInfo.distance))
                {
                    any = true;
                    hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = c };
                }
            }
            return any;
        }

        static bool Touching(Collider a, Collider b)
        {
            Vector3 p = b.Closest(a.WorldCenter);
            return Vector3.Distance(a.Closest(p), p) < 1e-4f;
        }

        /// <summary>Moves the bodies, then sends OnCollisionEnter to both sides of each new contact.</summary>
        internal static void Step(float dt)
        {
            foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody)))
                ((Rigidbody)o).Step(dt);
            List<Collider> all = Colliders(AllLayers);
            HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
            foreach (Collider a in all)
                if (a.GetComponent<Rigidbody>() != null)
                    foreach (Collider b in all)
                        if (b.gameObject != a.gameObject && Touching(a, b))
                        {
                            Tuple<Collider, Collider> pair = Tuple.Create(a, b);
                            now.Add(pair);
                            if (!contacts.Contains(pair))
                            {
                                // No Collision value is passed from here, and no OnCollisionStay
                                // or OnCollisionExit is ever sent. The engine sends all three and
                                // hands each a Collision.
                                a.gameObject.SendMessage("OnCollisionEnter", SendMessageOptions.DontRequireReceiver);
                                b.gameObject.SendMessage("OnCollisionEnter", SendMessageOptions.DontRequireReceiver);
                            }
                        }
            contacts = now;
        }
    }
}
