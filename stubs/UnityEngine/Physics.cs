// Stand-in for the Unity engine (UnityEngine): plain headless version, no rendering.
// Plain physics: bodies move by velocity and gravity, box overlaps raise OnCollisionEnter; no rotation,
// and no resolution but one: a falling body stops on the top of a collider without a body.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionZ = 8, FreezeRotation = 112 }

    public static class Physics
    {
        internal const float ContactOffset = 0.01f;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal static void Step(float dt)
        {
            List<Collider> colliders = new List<Collider>();
            List<Rigidbody> moving = new List<Rigidbody>();
            foreach (GameObject go in Engine.AllGameObjects())
                if (go.activeInHierarchy)
                {
                    Rigidbody body = go.GetComponent<Rigidbody>();
                    if (body != null && !body.isKinematic) moving.Add(body);
                    colliders.AddRange(go.GetComponents<Collider>());
                }
            Rigidbody[] bodies = colliders.ConvertAll(c => c.attachedRigidbody).ToArray();
            List<Bounds> ground = new List<Bounds>();
            for (int i = 0; i < colliders.Count; i++)
                if (bodies[i] == null) ground.Add(colliders[i].bounds);
            foreach (Rigidbody body in moving) body.Step(dt, ground);
            Bounds[] boxes = colliders.ConvertAll(c => c.bounds).ToArray();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider, Vector3)> entered = new List<(Collider, Collider, Vector3)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // A pair counts when at least one side has a body, even a kinematic one. Unity
                    // sends no collision messages for a kinematic body touching a static collider
                    // or another kinematic one.
                    if (bodies[i] == null && bodies[j] == null || bodies[i] == bodies[j]) continue;
                    Bounds x = boxes[i], y = boxes[j];
                    Vector3 lo = Vector3.Max(x.min, y.min), hi = Vector3.Min(x.max, y.max);
                    if (lo.x > hi.x + ContactOffset || lo.y > hi.y + ContactOffset || lo.z > hi.z + ContactOffset) continue;
                    now.Add((a, b));
                    if (!contacts.Contains((a, b))) entered.Add((a, b, (lo + hi) * 0.5f));
                }
            // Pairs that part are simply dropped: no OnCollisionStay or OnCollisionExit is sent,
            // unlike Unity.
            contacts = now;
            foreach ((Collider a, Collider b, Vector3 p) in entered)
            {
                Hit(a, b, p);
                Hit(b, a, p);
            }
        }

        static void Hit(Collider self, Collider other, Vector3 point)
        {
            if (!self || !other) return;
            Collision col = new Collision(other, point);
            // Only scripts on the collider's own GameObject hear the hit, unlike Unity, which also
            // tells the attached body's GameObject.
            foreach (MonoBehaviour b in self.GetComponents<MonoBehaviour>()) Engine.Send(b, "OnCollisionEnter", col);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 position { get { return transform.position; } }

        /// <summary>
        /// Moves the transform at once, unlike Unity, which applies the move during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }

        // ForceMode.Force on a body of mass 1; no torque.
        public void AddForceAtPosition(Vector3 force, Vector3 position) { velocity += force * Time.fixedDeltaTime; }

        internal void Step(float dt, List<Bounds> ground)
        {
            Vector3 v = velocity + (useGravity ? Physics.gravity * dt : Vector3.zero);
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            velocity = v;
            transform.position += v * dt;
            if (v.y < 0f) Land(v.y * dt, ground);
        }

        // The highest ground top (a collider without a body) that the step's fall crossed, within the body's x and z.
        void Land(float dy, List<Bounds> ground)
        {
            Collider own = GetComponent<Collider>();
            if (own == null) return;
            Bounds b = own.bounds;
            float top = float.MinValue;
            foreach (Bounds o in ground)
                if (b.min.y - dy >= o.max.y - Physics.ContactOffset && b.min.y < o.max.y
                    && b.max.x > o.min.x && b.min.x < o.max.x && b.max.z > o.min.z && b.min.z < o.max.z) top = Math.Max(top, o.max.y);
            if (top == float.MinValue) return;
            transform.position += Vector3.up * (top - b.min.y);
            velocity = new Vector3(velocity.x, 0f, velocity.z);
        }
    }

    public class Collider : Component
    {
        public Rigidbody attachedRigidbody { get { Rigidbody[] r = GetComponentsInParent<Rigidbody>(); return r.Length > 0 ? r[0] : null; } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        // World box from position and lossy scale; the rotation is ignored.
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, Vector3.Scale(new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)), size));
            }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
    }

    public class Collision
    {
        readonly Collider collider;

        internal Collision(Collider other, Vector3 point)
        {
            collider = other;
            contacts = new[] { new ContactPoint { point = point } };
        }

        public Transform transform { get { return collider.transform; } }
        public GameObject gameObject { get { return collider.gameObject; } }
        public ContactPoint[] contacts { get; }
    }
}
