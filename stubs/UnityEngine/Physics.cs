// Stand-in for the Unity 4 engine (UnityEngine), written from the game scripts' calls; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
    }

    /// <summary>What OnCollisionEnter receives: the other collider of the contact.</summary>
    public class Collision
    {
        public Collider collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        internal Collision(Collider other) { collider = other; }
    }

    /// <summary>Box physics: rays and sphere sweeps against collider bounds, a plain rigidbody step, contacts and triggers.</summary>
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        // Boxes closer than this touch without overlapping; resting contact sits at this distance or less.
        const float Skin = 0.01f;
        // Rigidbodies turn no faster than this (radians per second).
        const float MaxAngularSpeed = 7f;
        static readonly bool[,] ignored = new bool[32, 32];
        static HashSet<long> touching = new HashSet<long>(), overlapping = new HashSet<long>();

        internal static void Reset()
        {
            gravity = new Vector3(0, -9.81f, 0);
            Array.Clear(ignored, 0, ignored.Length);
            touching.Clear();
            overlapping.Clear();
            QualitySettings.currentLevel = QualityLevel.Fantastic;
            AudioListener.volume = 1;
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { ignored[layer1, layer2] = ignored[layer2, layer1] = ignore; }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignored[layer1, layer2]; }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
        }

        /// <summary>The nearest enabled non-trigger collider in the mask along the ray; a ray starting inside a box misses it.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir.sqrMagnitude == 0) return false;
            bool found = false;
            foreach (Collider c in Solid(layerMask))
                if (RayBox(origin, dir, c.bounds, out float t, out Vector3 normal) && t <= distance && (!found || t < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { point = origin + dir * t, normal = normal, distance = t, collider = c };
                }
            return found;
        }

        /// <summary>Every collider a sphere meets as it sweeps along the direction, nearest first; ones it starts in have distance 0.</summary>
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            foreach (Collider c in Solid(layerMask))
            {
                Bounds b = c.bounds;
                Vector3 near = b.ClosestPoint(origin);
                if ((near - origin).magnitude <= radius)
                {
                    hits.Add(new RaycastHit { point = near, normal = -dir, distance = 0, collider = c });
                    continue;
                }
                Bounds grown = new Bounds(b.center, b.size + Vector3.one * (2 * radius));
                if (dir.sqrMagnitude > 0 && RayBox(origin, dir, grown, out float t, out Vector3 normal) && t <= distance)
                {
                    Vector3 centre = origin + dir * t;
                    Vector3 point = b.ClosestPoint(centre);
                    // The grown box's corners stick out past the swept sphere: skip a corner miss.
                    if ((point - centre).magnitude > radius * 1.0001f) continue;
                    hits.Add(new RaycastHit { point = point, normal = (centre - point).normalized, distance = t, collider = c });
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        static IEnumerable<Collider> Solid(int layerMask)
        {
            foreach (Collider c in Engine.All<Collider>())
                if (c.enabled && !c.isTrigger && (layerMask & (1 << c.gameObject.layer)) != 0) yield return c;
        }

        /// <summary>Slab test: distance to where the ray enters the box, and the face it enters by.</summary>
        static bool RayBox(Vector3 o, Vector3 d, Bounds b, out float t, out Vector3 normal)
        {
            t = 0;
            normal = Vector3.zero;
            Vector3 lo = b.min, hi = b.max;
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (Math.Min(t1, t2) > enter) { enter = Math.Min(t1, t2); axis = i; }
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            if (axis < 0 || enter > exit || enter < 0) return false;
            t = enter;
            normal[axis] = d[axis] > 0 ? -1 : 1;
            return true;
        }

        // ---- moving boxes ----

        /// <summary>Boxes overlap by more than the skin on every axis (slack &lt; 0: touching within -slack counts).</summary>
        static bool Overlap(Bounds a, Bounds b, float slack = Skin)
        {
            Vector3 alo = a.min, ahi = a.max, blo = b.min, bhi = b.max;
            for (int i = 0; i < 3; i++)
                if (Math.Min(ahi[i], bhi[i]) - Math.Max(alo[i], blo[i]) <= slack) return false;
            return true;
        }

        static float Depth(Bounds a, Bounds b, int axis) { return Math.Min(a.max[axis], b.max[axis]) - Math.Max(a.min[axis], b.min[axis]); }

        /// <summary>One object tree in the sense of blocking: one is the other or its ancestor.</summary>
        static bool Related(Collider a, Collider b) { return a.transform.IsChildOf(b.transform) || b.transform.IsChildOf(a.transform); }
        static bool Related(Transform mover, Collider c) { return c.transform.IsChildOf(mover) || mover.IsChildOf(c.transform); }

        static bool Ignored(Collider a, Collider b) { return ignored[a.gameObject.layer, b.gameObject.layer]; }

        class Box
        {
            public Collider collider;
            public Bounds bounds;
        }

        static List<Box> Boxes()
        {
            List<Box> boxes = new List<Box>();
            foreach (Collider c in Engine.All<Collider>())
                if (c.enabled) boxes.Add(new Box { collider = c, bounds = c.bounds });
            return boxes;
        }

        /// <summary>CharacterController.Move: y, then x, then z, each stopped by other objects' solid colliders.</summary>
        internal static CollisionFlags Move(CharacterController cc, Vector3 motion)
        {
            List<Box> own = new List<Box> { new Box { collider = cc, bounds = cc.bounds } };
            List<Box> others = Boxes().FindAll(b => !b.collider.isTrigger && !Related(cc.transform, b.collider) && !Ignored(cc, b.collider));
            CollisionFlags flags = CollisionFlags.None;
            if (MoveAxis(cc.transform, own, others, 1, motion.y)) flags |= motion.y < 0 ? CollisionFlags.Below : CollisionFlags.Above;
            if (MoveAxis(cc.transform, own, others, 0, motion.x)) flags |= CollisionFlags.Sides;
            if (MoveAxis(cc.transform, own, others, 2, motion.z)) flags |= CollisionFlags.Sides;
            return flags;
        }

        /// <summary>
        /// Moves the transform by d along the axis, as far as the own boxes can go: a box stops at the face of another
        /// box it would newly overlap or pass through; a box it already overlaps stops it only where the move goes deeper into it. Updates the own boxes.
        /// </summary>
        static bool MoveAxis(Transform mover, List<Box> own, List<Box> others, int axis, float d)
        {
            if (d == 0 || own.Count == 0) { Shift(mover, own, axis, d); return false; }
            float allowed = d;
            bool blocked = false;
            foreach (Box mine in own)
            {
                if (mine.collider.isTrigger) continue;
                // The box swept from where it is to where it would be, so a fast move cannot pass through.
                Bounds swept = mine.bounds;
                swept.SetMinMax(Vector3.Min(swept.min, swept.min + Axis(axis) * d), Vector3.Max(swept.max, swept.max + Axis(axis) * d));
                Bounds moved = new Bounds(mine.bounds.center + Axis(axis) * d, mine.bounds.size);
                foreach (Box other in others)
                {
                    Bounds ob = other.bounds;
                    if (Overlap(mine.bounds, ob)) { if (Depth(moved, ob, axis) <= Depth(mine.bounds, ob, axis)) continue; }
                    else if (!Overlap(swept, ob)) continue;
                    float contact = d > 0 ? ob.min[axis] - mine.bounds.max[axis] : ob.max[axis] - mine.bounds.min[axis];
                    contact = d > 0 ? Mathf.Clamp(contact, 0, d) : Mathf.Clamp(contact, d, 0);
                    if (Math.Abs(contact) < Math.Abs(allowed)) allowed = contact;
                    blocked = true;
                }
            }
            Shift(mover, own, axis, allowed);
            return blocked;
        }

        static void Shift(Transform mover, List<Box> own, int axis, float d)
        {
            if (d == 0) return;
            mover.position += Axis(axis) * d;
            foreach (Box b in own) b.bounds = new Bounds(b.bounds.center + Axis(axis) * d, b.bounds.size);
        }

        static Vector3 Axis(int axis) { Vector3 v = Vector3.zero; v[axis] = 1; return v; }

        static long Pair(Collider a, Collider b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
        }

        /// <summary>One fixed step: rigidbodies fall and move, then collision and trigger messages go out.</summary>
        internal static void Simulate(float dt)
        {
            List<Box> boxes = Boxes();
            List<Rigidbody> bodies = new List<Rigidbody>(Engine.All<Rigidbody>());
            Dictionary<Rigidbody, List<Box>> owned = new Dictionary<Rigidbody, List<Box>>();
            foreach (Rigidbody rb in bodies) owned[rb] = new List<Box>();
            foreach (Box b in boxes)
            {
                Rigidbody rb = b.collider.attachedRigidbody;
                if (rb != null && owned.ContainsKey(rb)) owned[rb].Add(b);
            }

            foreach (Rigidbody rb in bodies)
                if (!rb.isKinematic && !rb.sleeping) Step(rb, owned[rb], boxes, dt);

            List<KeyValuePair<GameObject, KeyValuePair<string, object>>> sends = new List<KeyValuePair<GameObject, KeyValuePair<string, object>>>();
            Action<GameObject, string, object> send = (go, m, arg) => sends.Add(new KeyValuePair<GameObject, KeyValuePair<string, object>>(go, new KeyValuePair<string, object>(m, arg)));

            HashSet<long> nowTouching = new HashSet<long>();
            foreach (Rigidbody rb in bodies)
                foreach (Box mine in owned[rb])
                {
                    if (mine.collider.isTrigger) continue;
                    foreach (Box other in boxes)
                    {
                        Collider a = mine.collider, b = other.collider;
                        if (b.isTrigger || a == b || Related(a, b) || Ignored(a, b) || !Overlap(mine.bounds, other.bounds, -Skin)) continue;
                        long key = Pair(a, b);
                        if (!nowTouching.Add(key) || touching.Contains(key)) continue;
                        send(rb.gameObject, "OnCollisionEnter", new Collision(b));
                        Rigidbody orb = b.attachedRigidbody;
                        send(orb != null ? orb.gameObject : b.gameObject, "OnCollisionEnter", new Collision(a));
                    }
                }
            touching = nowTouching;

            HashSet<long> nowOverlapping = new HashSet<long>();
            foreach (Box trig in boxes)
            {
                if (!trig.collider.isTrigger) continue;
                foreach (Box other in boxes)
                {
                    Collider t = trig.collider, o = other.collider;
                    if (t == o || t.transform.root == o.transform.root || Ignored(t, o) || !Overlap(trig.bounds, other.bounds, 0)) continue;
                    // Keyed by the trigger first: two overlapping triggers each get their own Enter.
                    long key = ((long)t.GetInstanceID() << 32) | (uint)o.GetInstanceID();
                    nowOverlapping.Add(key);
                    if (!overlapping.Contains(key))
                    {
                        send(t.gameObject, "OnTriggerEnter", o);
                        if (!o.isTrigger) send(o.gameObject, "OnTriggerEnter", t);
                    }
                    send(t.gameObject, "OnTriggerStay", o);
                    if (!o.isTrigger) send(o.gameObject, "OnTriggerStay", t);
                }
            }
            overlapping = nowOverlapping;

            foreach (var s in sends) Engine.Send(s.Key, s.Value.Key, s.Value.Value);
        }

        /// <summary>Gravity, drag, turning, then a move along y, x and z that stops on what it runs into.</summary>
        static void Step(Rigidbody rb, List<Box> own, List<Box> boxes, float dt)
        {
            Vector3 v = rb.velocity;
            if (rb.useGravity) v += gravity * dt;
            if (rb.drag > 0) v *= Math.Max(0, 1 - rb.drag * dt);
            Vector3 w = rb.angularVelocity;
            if (w.magnitude > MaxAngularSpeed) w = w.normalized * MaxAngularSpeed;
            if (w.sqrMagnitude > 0)
            {
                rb.transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * rb.transform.rotation;
                foreach (Box b in own) b.bounds = b.collider.bounds;
            }
            List<Box> others = boxes.FindAll(b => !b.collider.isTrigger && !Related(rb.transform, b.collider) && !own.Exists(m => Ignored(m.collider, b.collider)));
            foreach (int axis in new[] { 1, 0, 2 })
                if (MoveAxis(rb.transform, own, others, axis, v[axis] * dt))
                {
                    if (axis == 1 && v.y < 0)
                    {
                        // Resting on something: it slides and spins down to a stop.
                        float keep = Math.Max(0, 1 - 5 * dt);
                        v.x *= keep;
                        v.z *= keep;
                        w *= keep;
                    }
                    v[axis] = 0;
                }
            rb.velocity = v;
            rb.angularVelocity = w;
        }
    }
}
