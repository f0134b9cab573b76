// Stand-in for the Unity engine: physics (colliders, rigidbodies, raycasts), as plainly as a ball's flight needs. Each fixed
// step moves the awake bodies under gravity and drag; a body's sphere collider meets the static colliders (box, sphere, a mesh
// collider by its bounds) and sends the collision and trigger messages; ray casts hit the same shapes. Bodies never meet
// each other, nothing turns, and the rest keeps its values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2 }
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class PhysicMaterial : Object
    {
        public float bounciness { get; set; }
        public float dynamicFriction { get; set; } = 0.6f;
        public PhysicMaterial() { }
        public PhysicMaterial(string name) { this.name = name; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public PhysicMaterial sharedMaterial { get; set; }
        public PhysicMaterial material { get => sharedMaterial ??= new PhysicMaterial(); set => sharedMaterial = value; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        internal Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>();
        /// <summary>The shape as an oriented box (centre, turn, half size) or, where radius is not negative, a sphere.</summary>
        internal virtual bool Shape(out Vector3 centre, out Quaternion turn, out Vector3 half, out float radius)
        {
            Bounds b = bounds;
            centre = b.center; turn = Quaternion.identity; half = b.extents; radius = -1f;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
        internal override bool Shape(out Vector3 centre, out Quaternion turn, out Vector3 half, out float radius)
        {
            Vector3 s = transform.lossyScale;
            centre = transform.TransformPoint(center); turn = transform.rotation; radius = -1f;
            half = new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) * 0.5f;
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override bool Shape(out Vector3 centre, out Quaternion turn, out Vector3 half, out float radius)
        {
            Vector3 s = transform.lossyScale;
            centre = transform.TransformPoint(center); turn = Quaternion.identity; half = Vector3.zero;
            radius = this.radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
            return true;
        }
    }

    public class CapsuleCollider : Collider { }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public override Bounds bounds
        {
            get
            {
                if (sharedMesh == null || sharedMesh.vertices.Length == 0) return base.bounds;
                var b = new Bounds(transform.TransformPoint(sharedMesh.vertices[0]), Vector3.zero);
                foreach (Vector3 v in sharedMesh.vertices) b.Encapsulate(transform.TransformPoint(v));
                return b;
            }
        }
        internal override bool Shape(out Vector3 centre, out Quaternion turn, out Vector3 half, out float radius) { base.Shape(out centre, out turn, out half, out radius); return true; }
    }

    public class Rigidbody : Component
    {
        Vector3 v, w;
        public Vector3 velocity { get => v; set { v = value; if (value != Vector3.zero) sleeping = false; } }
        public Vector3 angularVelocity { get => w; set { w = value; if (value != Vector3.zero) sleeping = false; } }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public float maxAngularVelocity { get; set; } = 7f;
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        bool sleeping;
        float calm;   // how long the body has been under the sleep threshold
        HashSet<Collider> touching = new HashSet<Collider>(), inside = new HashSet<Collider>();   // its contacts and trigger overlaps of the last step
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public void Sleep() { sleeping = true; v = Vector3.zero; w = Vector3.zero; }
        public void WakeUp() { sleeping = false; calm = 0f; }
        public bool IsSleeping() => sleeping;
        static Vector3 Delta(Vector3 f, ForceMode mode, float mass) => mode switch
        {
            ForceMode.VelocityChange => f,
            ForceMode.Impulse => f / mass,
            ForceMode.Acceleration => f * Time.fixedDeltaTime,
            _ => f * Time.fixedDeltaTime / mass,
        };
        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z), ForceMode.Force);
        public void AddForce(Vector3 force, ForceMode mode) { if (isKinematic) return; velocity += Delta(force, mode, mass); sleeping = false; }
        public void AddTorque(Vector3 torque) => AddTorque(torque, ForceMode.Force);
        public void AddTorque(Vector3 torque, ForceMode mode) { if (isKinematic) return; angularVelocity += Delta(torque, mode, mass); sleeping = false; }

        /// <summary>The velocity less what the constraints hold still.</summary>
        Vector3 Free(Vector3 d) => new Vector3((constraints & RigidbodyConstraints.FreezePositionX) != 0 ? 0f : d.x,
            (constraints & RigidbodyConstraints.FreezePositionY) != 0 ? 0f : d.y, (constraints & RigidbodyConstraints.FreezePositionZ) != 0 ? 0f : d.z);

        /// <summary>One fixed step of an awake, non-kinematic body: gravity and drag, then its move in steps no longer than its
        /// sphere's radius, pushed out of each static collider it meets; the messages of what it met are queued.</summary>
        internal void Step(float dt, List<Collider> statics, List<(GameObject to, string message, object arg)> messages)
        {
            if (isKinematic || sleeping || !gameObject.activeInHierarchy) return;
            if (useGravity) v += Physics.gravity * dt;
            v = Free(v * Mathf.Clamp01(1f - drag * dt));
            w *= Mathf.Clamp01(1f - angularDrag * dt);
            if (w.magnitude > maxAngularVelocity) w = w.normalized * maxAngularVelocity;
            var sphere = GetComponent<SphereCollider>();
            bool meets = sphere != null && sphere.enabled;
            float r = 0f;
            if (meets) sphere.Shape(out _, out _, out _, out r);
            int steps = meets && r > 0f ? Mathf.Clamp(Mathf.CeilToInt(v.magnitude * dt / r), 1, 200) : 1;
            var touched = new HashSet<Collider>();
            var overlapped = new HashSet<Collider>();
            for (int i = 0; i < steps; i++)
            {
                transform.position += v * (dt / steps);
                if (!meets) continue;
                foreach (Collider other in statics)
                {
                    sphere.Shape(out Vector3 c, out _, out _, out _);
                    float d = Physics.Distance(other, c, out Vector3 normal);
                    if (d >= r + Physics.contactOffset) continue;
                    if (sphere.isTrigger || other.isTrigger) { if (d < r) overlapped.Add(other); continue; }
                    bool rolling = touching.Contains(other) || !touched.Add(other);
                    if (d >= r) continue;
                    transform.position += Free(normal * (r - d));
                    v = Free(Meet(v, normal, sphere, other, dt, rolling));
                }
            }
            Report("OnCollision", sphere, touched, touching, messages);
            Report("OnTrigger", sphere, overlapped, inside, messages);
            touching = touched; inside = overlapped;
            // Unity's sleep threshold: a mass-normalized energy of 0.005, held for a short while.
            calm = 0.5f * v.sqrMagnitude < 0.005f ? calm + dt : 0f;
            if (calm >= 0.4f) Sleep();
        }

        /// <summary>The velocity after meeting a surface of this normal: an impact is reflected by the bounciness above the
        /// bounce threshold (the average of the two materials'); a body only resting on it (no faster into it than gravity made
        /// it this step) just stops going into it. Where it meets the surface anew, the friction (the materials' average) slows
        /// it along the surface, by no more than the 2/7 of its speed that a ball's spin takes when it starts rolling; a body
        /// still touching the surface rolls on it.</summary>
        Vector3 Meet(Vector3 vel, Vector3 n, Collider own, Collider other, float dt, bool rolling)
        {
            float vn = Vector3.Dot(vel, n);
            if (vn >= 0f) return vel;
            Vector3 along = vel - n * vn;
            float resting = useGravity ? Mathf.Max(0f, -Vector3.Dot(Physics.gravity, n)) * dt : 0f;
            if (-vn <= resting + 0.0001f) return along;
            PhysicMaterial a = own.sharedMaterial ?? Physics.defaultMaterial, b = other.sharedMaterial ?? Physics.defaultMaterial;
            float after = -vn > Physics.bounceThreshold ? -vn * (a.bounciness + b.bounciness) * 0.5f : 0f;
            float speed = along.magnitude, slow = rolling ? 0f : Mathf.Min((a.dynamicFriction + b.dynamicFriction) * 0.5f * (after - vn), speed * 2f / 7f);
            return (speed > 0f ? along * (1f - slow / speed) : along) + n * after;
        }

        /// <summary>Queues Enter for what is met now and was not, Stay for what still is, Exit for what no longer is: to this
        /// body's scripts with the other collider, and to the other's with this body's.</summary>
        void Report(string kind, Collider own, HashSet<Collider> now, HashSet<Collider> before, List<(GameObject, string, object)> messages)
        {
            void Send(Collider other, string when)
            {
                bool trigger = kind == "OnTrigger";
                messages.Add((gameObject, kind + when, trigger ? other : Physics.Contact(other, own)));
                messages.Add((other.gameObject, kind + when, trigger ? own : Physics.Contact(own, other)));
            }
            foreach (Collider c in now) Send(c, before.Contains(c) ? "Stay" : "Enter");
            foreach (Collider c in before) if (!now.Contains(c) && c) Send(c, "Exit");
        }
    }

    public class CharacterJoint : Component
    {
        public Rigidbody connectedBody { get; set; }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
    }

    public class Collision
    {
        public Collider collider { get; set; }
        public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public Transform transform => collider != null ? collider.transform : null;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static float bounceThreshold { get; set; } = 2f;
        internal const float contactOffset = 0.01f;   // how near a surface a body still touches it, as Unity's default
        internal static readonly PhysicMaterial defaultMaterial = new PhysicMaterial();

        /// <summary>The fixed step's physics, run after the scripts' FixedUpdate: each awake body moves and meets the static
        /// colliders; then the collision and trigger messages are sent.</summary>
        internal static void Simulate(float dt)
        {
            var all = Engine.AllObjects(typeof(Component), false).ToList();
            var bodies = all.OfType<Rigidbody>().Where(b => !b.isKinematic && !b.IsSleeping()).ToList();
            if (bodies.Count == 0) return;
            var statics = all.OfType<Collider>().Where(c => c.enabled && c.attachedRigidbody == null).ToList();
            var messages = new List<(GameObject to, string message, object arg)>();
            foreach (Rigidbody body in bodies) body.Step(dt, statics, messages);
            foreach (var (to, message, arg) in messages) if (to) to.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>The signed distance from a point to a collider's surface (negative inside) and the surface's outward normal.</summary>
        internal static float Distance(Collider c, Vector3 p, out Vector3 normal)
        {
            normal = Vector3.up;
            if (!c.Shape(out Vector3 centre, out Quaternion turn, out Vector3 half, out float radius)) return float.PositiveInfinity;
            Vector3 d = p - centre;
            if (radius >= 0f)
            {
                if (d.magnitude > 0f) normal = d.normalized;
                return d.magnitude - radius;
            }
            Vector3 local = Quaternion.Inverse(turn) * d;
            Vector3 near = new Vector3(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y), Mathf.Clamp(local.z, -half.z, half.z));
            if (near != local)
            {
                normal = turn * (local - near).normalized;
                return (local - near).magnitude;
            }
            // inside: out through the nearest face
            float x = half.x - Mathf.Abs(local.x), y = half.y - Mathf.Abs(local.y), z = half.z - Mathf.Abs(local.z);
            if (y <= x && y <= z) { normal = turn * new Vector3(0f, Mathf.Sign(local.y), 0f); return -y; }
            if (x <= z) { normal = turn * new Vector3(Mathf.Sign(local.x), 0f, 0f); return -x; }
            normal = turn * new Vector3(0f, 0f, Mathf.Sign(local.z));
            return -z;
        }

        /// <summary>The collision a script gets: the other collider, and the contact on its surface nearest this one.</summary>
        internal static Collision Contact(Collider other, Collider own)
        {
            own.Shape(out Vector3 at, out _, out _, out _);
            float d = Distance(other, at, out Vector3 normal);
            return new Collision { collider = other, contacts = new[] { new ContactPoint { point = at - normal * d, normal = normal } } };
        }

        /// <summary>Where a ray enters a collider's shape (a ray starting inside it misses, as in Unity).</summary>
        static bool Hit(Collider c, Ray ray, out RaycastHit hit)
        {
            hit = default;
            if (!c.Shape(out Vector3 centre, out Quaternion turn, out Vector3 half, out float radius)) return false;
            float t;
            Vector3 normal;
            if (radius >= 0f)
            {
                Vector3 o = ray.origin - centre;
                float b = Vector3.Dot(o, ray.direction), q = o.sqrMagnitude - radius * radius, disc = b * b - q;
                if (q <= 0f || disc < 0f) return false;
                t = -b - Mathf.Sqrt(disc);
                if (t < 0f) return false;
                normal = (ray.origin + ray.direction * t - centre).normalized;
            }
            else
            {
                Quaternion back = Quaternion.Inverse(turn);
                Vector3 o = back * (ray.origin - centre), dir = back * ray.direction;
                float enter = float.NegativeInfinity, leave = float.PositiveInfinity;
                int axis = -1;
                for (int i = 0; i < 3; i++)
                {
                    if (Mathf.Abs(dir[i]) < 1e-9f) { if (Mathf.Abs(o[i]) > half[i]) return false; continue; }
                    float t1 = (-half[i] - o[i]) / dir[i], t2 = (half[i] - o[i]) / dir[i];
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > enter) { enter = t1; axis = i; }
                    leave = Mathf.Min(leave, t2);
                }
                if (axis < 0 || enter > leave || enter < 0f) return false;
                t = enter;
                Vector3 n = Vector3.zero;
                n[axis] = dir[axis] > 0f ? -1f : 1f;
                normal = turn * n;
            }
            hit = new RaycastHit { point = ray.origin + ray.direction * t, normal = normal, distance = t, collider = c };
            return true;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Engine.AllObjects(typeof(Collider), false).Cast<Collider>())
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && Hit(c, ray, out RaycastHit hit) && hit.distance <= maxDistance) hits.Add(hit);
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static RaycastHit[] RaycastAll(Ray ray) => RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers);
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) => RaycastAll(ray, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction) => Raycast(new Ray(origin, direction), out _);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(new Ray(origin, direction), out _, maxDistance);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Raycast(new Ray(origin, direction), out hitInfo, maxDistance);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
    }
}
