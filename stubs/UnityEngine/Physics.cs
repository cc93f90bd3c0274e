// Stand-in of the Unity engine's physics, kept plain: sphere and world-aligned box colliders, raycasts, rigidbodies
// moved by gravity and velocity, and enter messages when colliders start to touch. There is no collision response.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public struct LayerMask
    {
        public int value { get; set; }
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        /// <summary>
        /// This stub always gives the collider's transform, and a default hit with no collider
        /// throws. Unity gives the transform of the hit collider's attached rigidbody when there is
        /// one, and null when there is no collider.
        /// </summary>
        public Transform transform { get { return collider.transform; } }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        /// <summary>
        /// This stub always gives the collider's own object and transform. Unity's Collision gives
        /// the other rigidbody's object and transform when that collider has one, so the two differ
        /// for a collider on a child of its rigidbody.
        /// </summary>
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public ContactPoint[] contacts { get; internal set; }
    }

    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody body)
                        return body;
                return null;
            }
        }

        internal static Vector3 LossyScale(Transform t)
        {
            Vector3 scale = t.localScale;
            for (Transform p = t.parent; p != null; p = p.parent)
                scale = Vector3.Scale(scale, p.localScale);
            return new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z));
        }

        /// <summary>The point of this collider nearest to p (p itself when inside).</summary>
        internal abstract Vector3 ClosestPoint(Vector3 p);
        internal abstract bool Raycast(Ray ray, out float distance, out Vector3 normal);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;

        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

        internal float WorldRadius
        {
            get
            {
                Vector3 s = LossyScale(transform);
                return radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z));
            }
        }

        internal override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 offset = p - WorldCenter;
            return offset.magnitude <= WorldRadius ? p : WorldCenter + offset.normalized * WorldRadius;
        }

        internal override bool Raycast(Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 toCenter = WorldCenter - ray.origin;
            float along = Vector3.Dot(toCenter, ray.direction);
            float squared = WorldRadius * WorldRadius - (toCenter.sqrMagnitude - along * along);
            distance = along - Mathf.Sqrt(Mathf.Max(squared, 0f));
            normal = (ray.GetPoint(distance) - WorldCenter).normalized;
            return squared >= 0f && distance >= 0f;
        }
    }

    /// <summary>A box that stays aligned with the world's axes, whatever the transform's rotation.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        internal Vector3 Min { get { return transform.TransformPoint(center) - Vector3.Scale(size, LossyScale(transform)) * 0.5f; } }
        internal Vector3 Max { get { return transform.TransformPoint(center) + Vector3.Scale(size, LossyScale(transform)) * 0.5f; } }

        internal override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 min = Min, max = Max;
            return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
        }

        internal override bool Raycast(Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 min = Min, max = Max;
            float near = 0f, far = float.MaxValue;
            normal = Vector3.zero;
            for (int axis = 0; axis < 3; axis++)
            {
                float origin = ray.origin[axis], direction = ray.direction[axis];
                if (Mathf.Abs(direction) < 1e-8f)
                {
                    if (origin < min[axis] || origin > max[axis])
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (min[axis] - origin) / direction, t2 = (max[axis] - origin) / direction;
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                }
                if (t1 > near)
                {
                    near = t1;
                    normal = Vector3.zero;
                    normal[axis] = -Mathf.Sign(direction);
                }
                far = Mathf.Min(far, t2);
            }
            distance = near;
            return near <= far && near > 0f;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public float mass { get; set; } = 1f;
        public float maxAngularVelocity { get; set; } = 7f;

        /// <summary>
        /// This stub changes velocity at once, scaled by mass and Time.fixedDeltaTime as each mode
        /// needs. Unity accumulates the force and applies it during the next physics step, so there
        /// the velocity read right after the call is still unchanged.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.VelocityChange: velocity += force; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                default: velocity += force * Time.fixedDeltaTime / mass; break;
            }
        }
    }

    public static class Physics
    {
        internal static Vector3 defaultGravity = new Vector3(0f, -9.81f, 0f);
        internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        const float MaxTravel = 0.1f;

        public static Vector3 gravity { get; set; } = defaultGravity;

        public static bool Raycast(Ray ray, float maxDistance, int layerMask)
        {
            return Raycast(ray, out RaycastHit hit, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        /// <summary>The nearest collider on the mask's layers within maxDistance; triggers are hit too, those around the origin not.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            float best = maxDistance;
            bool found = false;
            foreach (Collider collider in Colliders())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0)
                    continue;
                if (collider.Raycast(ray, out float distance, out Vector3 normal) && distance <= best)
                {
                    best = distance;
                    found = true;
                    hitInfo = new RaycastHit { point = ray.GetPoint(distance), normal = normal, distance = distance, collider = collider };
                }
            }
            return found;
        }

        static List<Collider> Colliders()
        {
            List<Collider> colliders = new List<Collider>();
            foreach (GameObject gameObject in EngineHost.objects)
                if (gameObject.activeInHierarchy)
                    foreach (Collider collider in gameObject.GetComponents<Collider>())
                        if (collider.enabled)
                            colliders.Add(collider);
            return colliders;
        }

        /// <summary>
        /// One step: v += g·dt, then x += v·dt for each moving body, in parts of at most MaxTravel so that a fast ball
        /// cannot pass through a thin collider unseen (Unity's continuous detection); each part sends the enter
        /// messages of the contacts that start in it, and a handler's change of velocity or position counts from there.
        /// </summary>
        internal static void Step(float dt)
        {
            List<Collider> colliders = Colliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (GameObject gameObject in EngineHost.objects.ToArray())
            {
                Rigidbody body = gameObject.GetComponent<Rigidbody>();
                if (body == null || body.isKinematic || !gameObject.activeInHierarchy)
                    continue;
                body.velocity += gravity * dt;
                int parts = System.Math.Max(1, (int)System.Math.Ceiling(body.velocity.magnitude * dt / MaxTravel));
                for (int part = 0; part < parts && body && !body.isKinematic; part++)
                {
                    body.transform.position += body.velocity * (dt / parts);
                    foreach (Collider own in colliders)
                        if (own && own.attachedRigidbody == body)
                            Contacts(own, colliders, now);
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Contacts(Collider own, List<Collider> colliders, HashSet<(Collider, Collider)> now)
        {
            foreach (Collider other in colliders)
            {
                if (!other || other.attachedRigidbody == own.attachedRigidbody || now.Contains((own, other)) || now.Contains((other, own))
                    || !Touch(own, other, out Vector3 point, out Vector3 normal))
                    continue;
                now.Add((own, other));
                if (touching.Contains((own, other)) || touching.Contains((other, own)))
                    continue;
                if (own.isTrigger || other.isTrigger)
                {
                    Send(own, "OnTriggerEnter", other);
                    Send(other, "OnTriggerEnter", own);
                }
                else
                {
                    Send(own, "OnCollisionEnter", new Collision { collider = other, contacts = new[] { new ContactPoint { point = point, normal = normal } } });
                    Send(other, "OnCollisionEnter", new Collision { collider = own, contacts = new[] { new ContactPoint { point = point, normal = -normal } } });
                }
            }
        }

        /// <summary>Whether the two touch; the contact point lies on b, the normal points from b towards a.</summary>
        static bool Touch(Collider a, Collider b, out Vector3 point, out Vector3 normal)
        {
            Vector3 centre = a is SphereCollider sphere ? sphere.WorldCenter : a.transform.TransformPoint(((BoxCollider)a).center);
            point = b.ClosestPoint(centre);
            normal = (centre - point).normalized;
            if (normal == Vector3.zero)
                normal = Vector3.up;
            if (a is SphereCollider)
                return (point - centre).magnitude <= ((SphereCollider)a).WorldRadius;
            return a.ClosestPoint(point) == point;
        }

        static void Send(Collider collider, string message, object argument)
        {
            collider.gameObject.SendMessage(message, argument);
            Rigidbody body = collider.attachedRigidbody;
            if (body != null && body.gameObject != collider.gameObject)
                body.gameObject.SendMessage(message, argument);
        }
    }
}
