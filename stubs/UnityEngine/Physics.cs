// Stand-in for the Unity engine's physics: not the engine. Only what the game listens for: a Rigidbody that
// moves by its velocity in fixed steps, with gravity and a floor at y = 0 (its colliders' bottom rests on
// y = 0) unless kinematic; sphere and box colliders in world space; OnTriggerEnter / OnCollisionEnter sent
// to both sides when two colliders (at least one with a Rigidbody) start to overlap; Physics.Raycast.
// No collision response beyond the floor.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Here the members take 0 to 3 in the order written, while in Unity Force is 0, Impulse 1,
    /// VelocityChange 2 and Acceleration 5, which matters wherever a ForceMode is stored as a
    /// number.
    /// </summary>
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            // The velocity changes at once, even on a kinematic body, while Unity applies the
            // force in the next physics step and a kinematic body ignores it.
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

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

        // World-space axis-aligned box.
        internal abstract void Bounds(out Vector3 _Min, out Vector3 _Max);

        // The closest point of this collider to _Point, in world space.
        internal abstract Vector3 ClosestPoint(Vector3 _Point);

        internal abstract bool Raycast(Ray _Ray, out float _Distance, out Vector3 _Normal);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal Vector3 WorldCenter => transform.TransformPoint(center);

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal override void Bounds(out Vector3 _Min, out Vector3 _Max)
        {
            float r = WorldRadius;
            _Min = WorldCenter - Vector3.one * r;
            _Max = WorldCenter + Vector3.one * r;
        }

        internal override Vector3 ClosestPoint(Vector3 _Point)
        {
            Vector3 d = _Point - WorldCenter;
            float r = WorldRadius;
            return d.sqrMagnitude <= r * r ? _Point : WorldCenter + d * (r / d.magnitude);
        }

        internal override bool Raycast(Ray _Ray, out float _Distance, out Vector3 _Normal)
        {
            Vector3 oc = _Ray.origin - WorldCenter;
            float r = WorldRadius, b = Vector3.Dot(oc, _Ray.direction), c = oc.sqrMagnitude - r * r, disc = b * b - c;
            _Distance = -b - (float)Math.Sqrt(Math.Max(disc, 0f));
            _Normal = (_Ray.GetPoint(_Distance) - WorldCenter) / r;
            return disc >= 0f && _Distance >= 0f;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void Bounds(out Vector3 _Min, out Vector3 _Max)
        {
            _Min = Vector3.one * float.MaxValue;
            _Max = Vector3.one * float.MinValue;
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                Vector3 p = transform.TransformPoint(center + Vector3.Scale(corner, size));
                _Min = new Vector3(Math.Min(_Min.x, p.x), Math.Min(_Min.y, p.y), Math.Min(_Min.z, p.z));
                _Max = new Vector3(Math.Max(_Max.x, p.x), Math.Max(_Max.y, p.y), Math.Max(_Max.z, p.z));
            }
        }

        internal override Vector3 ClosestPoint(Vector3 _Point)
        {
            Vector3 local = transform.InverseTransformPoint(_Point) - center, h = size * 0.5f;
            local = new Vector3(Math.Clamp(local.x, -h.x, h.x), Math.Clamp(local.y, -h.y, h.y), Math.Clamp(local.z, -h.z, h.z));
            return transform.TransformPoint(local + center);
        }

        // Slab test in the box's own space.
        internal override bool Raycast(Ray _Ray, out float _Distance, out Vector3 _Normal)
        {
            Vector3 o = transform.InverseTransformPoint(_Ray.origin) - center;
            Vector3 d = transform.InverseTransformPoint(_Ray.origin + _Ray.direction) - center - o, h = size * 0.5f;
            float near = float.MinValue, far = float.MaxValue;
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z, hi = i == 0 ? h.x : i == 1 ? h.y : h.z;
                if (Math.Abs(di) < 1e-9f)
                {
                    if (Math.Abs(oi) > hi)
                        near = float.MaxValue;
                    continue;
                }
                float t1 = (-hi - oi) / di, t2 = (hi - oi) / di;
                if (Math.Min(t1, t2) > near)
                {
                    near = Math.Min(t1, t2);
                    axis = i;
                }
                far = Math.Min(far, Math.Max(t1, t2));
            }
            var n = new Vector3(axis == 0 ? 1 : 0, axis == 1 ? 1 : 0, axis == 2 ? 1 : 0);
            if (Vector3.Dot(n, d) > 0)
                n = -n;
            _Normal = transform.TransformDirection(n);
            _Distance = near;
            return near <= far && near >= 0f;
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider.attachedRigidbody != null ? collider.attachedRigidbody.transform : collider.transform;
        public GameObject gameObject => transform.gameObject;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        static readonly HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() => s_Touching.Clear();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float best = float.MaxValue;
            foreach (Collider c in ActiveColliders())
            {
                if (c.Raycast(ray, out float distance, out Vector3 normal) && distance < best)
                {
                    best = distance;
                    hitInfo = new RaycastHit { point = ray.GetPoint(distance), normal = normal, collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        static List<Collider> ActiveColliders()
        {
            var list = new List<Collider>();
            foreach (GameObject go in EngineLoop.LiveObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_Components)
                        if (c is Collider collider && collider.enabled)
                            list.Add(collider);
            return list;
        }

        // One fixed step: moves the bodies, then sends the enter messages of the pairs that start to overlap.
        internal static void Step(float _Dt)
        {
            List<Collider> colliders = ActiveColliders();
            foreach (GameObject go in EngineLoop.LiveObjects())
            {
                if (go.activeInHierarchy && go.GetComponent<Rigidbody>() is Rigidbody body && !body.isKinematic)
                    Move(body, colliders, _Dt);
            }
            var touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb || !Overlap(a, b))
                        continue;
                    touching.Add((a, b));
                    if (s_Touching.Contains((a, b)))
                        continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        SendTo(a, "OnTriggerEnter", b);
                        SendTo(b, "OnTriggerEnter", a);
                    }
                    else
                    {
                        // These messages go out whenever either side has a Rigidbody, kinematic or
                        // not, while in Unity a kinematic body that meets a static or kinematic
                        // collider raises no OnCollisionEnter.
                        SendTo(a, "OnCollisionEnter", new Collision { collider = b });
                        SendTo(b, "OnCollisionEnter", new Collision { collider = a });
                    }
                }
            }
            s_Touching.Clear();
            s_Touching.UnionWith(touching);
        }

        static void Move(Rigidbody _Body, List<Collider> _Colliders, float _Dt)
        {
            if (_Body.useGravity)
                _Body.velocity += gravity * _Dt;
            Transform t = _Body.transform;
            t.position += _Body.velocity * _Dt;
            float bottom = float.MaxValue;
            foreach (Collider c in _Colliders)
            {
                if (c.attachedRigidbody != _Body || c.isTrigger)
                    continue;
                c.Bounds(out Vector3 min, out _);
                bottom = Math.Min(bottom, min.y);
            }
            if (bottom == float.MaxValue)
                bottom = t.position.y;
            if (bottom < 0f)
            {
                t.position += Vector3.up * -bottom;
                if (_Body.velocity.y < 0f)
                    _Body.velocity = new Vector3(_Body.velocity.x, 0f, _Body.velocity.z);
            }
        }

        static bool Overlap(Collider _A, Collider _B)
        {
            _A.Bounds(out Vector3 minA, out Vector3 maxA);
            _B.Bounds(out Vector3 minB, out Vector3 maxB);
            if (minA.x > maxB.x || minB.x > maxA.x || minA.y > maxB.y || minB.y > maxA.y || minA.z > maxB.z || minB.z > maxA.z)
                return false;
            if (_A is SphereCollider sa)
                return (_B.ClosestPoint(sa.WorldCenter) - sa.WorldCenter).sqrMagnitude <= sa.WorldRadius * sa.WorldRadius;
            if (_B is SphereCollider sb)
                return (_A.ClosestPoint(sb.WorldCenter) - sb.WorldCenter).sqrMagnitude <= sb.WorldRadius * sb.WorldRadius;
            return true;
        }

        // The message goes to the MonoBehaviours on the collider's object and on its rigidbody's object.
        static void SendTo(Collider _Collider, string _Message, object _Arg)
        {
            GameObject own = _Collider.gameObject, body = _Collider.attachedRigidbody?.gameObject;
            foreach (Component c in own.m_Components.ToArray())
                c.Send(_Message, _Arg);
            if (body != null && body != own)
                foreach (Component c in body.m_Components.ToArray())
                    c.Send(_Message, _Arg);
        }
    }
}
