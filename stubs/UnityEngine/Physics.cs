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
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { ignored[layer1, layer2] = ignored[layer2, layer1] = ignore; }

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

        /// <summary>Every collider a sphere meets as it sweeps along the direction (its box grown by the radius on the path), nearest first.</summary>
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            foreach (Collider c in Solid(layerMask))
            {
                Bounds b = c.bounds;
                Bounds grown = new Bounds(b.center, b.size + Vector3.one * (2 * radius));
                float t = 0;
                Vector3 normal = -dir;
                if (!grown.Contains(origin) && !(RayBox(origin, dir, grown, out t, out normal) && t <= distance)) continue;
                hits.Add(new RaycastHit { point = b.ClosestPoint(origin + dir * t), normal = normal, distance = t, collider = c });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        static IEnumerable<Collider> Solid(int layerMask)
        {
            foreach (Collider c in Colliders())
                if (!c.isTrigger && (layerMask & (1 << c.gameObject.layer)) != 0) yield return c;
        }

        /// <summary>Enabled colliders of live scene objects (Engine.All without its copies: these loops run often and change nothing).</summary>
        static IEnumerable<Collider> Colliders()
        {
            List<GameObject> objects = Engine.objects;
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject go = objects[i];
                if (!go.live) continue;
                for (int j = 0; j < go.components.Count; j++)
                    if (go.components[j] is Collider c && c.enabled && !c.destroyed) yield return c;
            }
        }

        /// <summary>Slab test: distance to where the ray enters the box, and the face it enters by.</summary>
        static bool RayBox(Vector3 o, Vector3 d, Bounds b, out float t, out Vector3 normal)
        {
            t = 0;
            normal = Vector3.zero;
            Vector3 lo = b.min, hi = b.max;
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int axis = -1;
            if (!Slab(o.x, d.x, lo.x, hi.x, 0, ref enter, ref exit, ref axis) || !Slab(o.y, d.y, lo.y, hi.y, 1, ref enter, ref exit, ref axis)
                || !Slab(o.z, d.z, lo.z, hi.z, 2, ref enter, ref exit, ref axis)) return false;
            if (axis < 0 || enter > exit || enter < 0) return false;
            t = enter;
            normal[axis] = d[axis] > 0 ? -1 : 1;
            return true;
        }

        static bool Slab(float o, float d, float lo, float hi, int i, ref float enter, ref float exit, ref int axis)
        {
            if (Math.Abs(d) < 1e-9f) return o >= lo && o <= hi;
            float t1 = (lo - o) / d, t2 = (hi - o) / d;
            if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
            if (t1 > enter) { enter = t1; axis = i; }
            if (t2 < exit) exit = t2;
            return enter <= exit;
        }

        // ---- moving boxes ----

        /// <summary>A collider with its world box as corners, taken once per query or step.</summary>
        class Box
        {
            public Collider collider;
            public bool trigger;
            public Vector3 lo, hi;
            public Box(Collider c) { collider = c; trigger = c.isTrigger; Set(c.bounds); }
            public void Set(Bounds b) { lo = b.min; hi = b.max; }
            public void Shift(int axis, float d) { lo[axis] += d; hi[axis] += d; }
        }

        static List<Box> Boxes()
        {
            List<Box> boxes = new List<Box>();
            foreach (Collider c in Colliders()) boxes.Add(new Box(c));
            return boxes;
        }

        /// <summary>Boxes overlap by more than slack on every axis (a negative slack lets boxes that touch within it count).</summary>
        static bool Overlap(Vector3 alo, Vector3 ahi, Vector3 blo, Vector3 bhi, float slack)
        {
            return Math.Min(ahi.x, bhi.x) - Math.Max(alo.x, blo.x) > slack
                && Math.Min(ahi.y, bhi.y) - Math.Max(alo.y, blo.y) > slack
                && Math.Min(ahi.z, bhi.z) - Math.Max(alo.z, blo.z) > slack;
        }

        /// <summary>One object tree in the sense of blocking: one is the other or its ancestor.</summary>
        static bool Related(Collider a, Collider b) { return a.transform.IsChildOf(b.transform) || b.transform.IsChildOf(a.transform); }
        static bool Related(Transform mover, Collider c) { return c.transform.IsChildOf(mover) || mover.IsChildOf(c.transform); }

        static bool Ignored(Collider a, Collider b) { return ignored[a.gameObject.layer, b.gameObject.layer]; }

        /// <summary>CharacterController.Move: y, then x, then z, each stopped by other objects' solid colliders.</summary>
        internal static CollisionFlags Move(CharacterController cc, Vector3 motion)
        {
            List<Box> own = new List<Box> { new Box(cc) { trigger = false } };
            List<Box> others = Boxes();
            Func<Collider, bool> blocks = c => !Related(cc.transform, c) && !Ignored(cc, c);
            CollisionFlags flags = CollisionFlags.None;
            if (MoveAxis(cc.transform, own, others, blocks, 1, motion.y)) flags |= motion.y < 0 ? CollisionFlags.Below : CollisionFlags.Above;
            if (MoveAxis(cc.transform, own, others, blocks, 0, motion.x)) flags |= CollisionFlags.Sides;
            if (MoveAxis(cc.transform, own, others, blocks, 2, motion.z)) flags |= CollisionFlags.Sides;
            return flags;
        }

        /// <summary>
        /// Moves the transform by d along the axis, as far as the own boxes can go: a box stops at the face of a solid box
        /// it would newly overlap or pass through; one it already overlaps stops it only where the move goes deeper into it.
        /// </summary>
        static bool MoveAxis(Transform mover, List<Box> own, List<Box> others, Func<Collider, bool> blocks, int axis, float d)
        {
            float allowed = d;
            bool blocked = false;
            if (d != 0)
                foreach (Box mine in own)
                {
                    if (mine.trigger) continue;
                    // The box swept from where it is to where it would be, so a fast move cannot pass through.
                    Vector3 sweptLo = mine.lo, sweptHi = mine.hi;
                    if (d > 0) sweptHi[axis] += d; else sweptLo[axis] += d;
                    float lo = mine.lo[axis], hi = mine.hi[axis];
                    foreach (Box other in others)
                    {
                        if (other.trigger || !Overlap(sweptLo, sweptHi, other.lo, other.hi, Skin)) continue;
                        float olo = other.lo[axis], ohi = other.hi[axis];
                        // Already inside it: blocked only when the overlap on this axis would grow.
                        if (Overlap(mine.lo, mine.hi, other.lo, other.hi, Skin)
                            && Math.Min(hi + d, ohi) - Math.Max(lo + d, olo) <= Math.Min(hi, ohi) - Math.Max(lo, olo) + Skin) continue;
                        if (!blocks(other.collider)) continue;
                        float contact = d > 0 ? Mathf.Clamp(olo - hi, 0, d) : Mathf.Clamp(ohi - lo, d, 0);
                        if (Math.Abs(contact) < Math.Abs(allowed)) allowed = contact;
                        blocked = true;
                    }
                }
            if (allowed != 0)
            {
                Vector3 step = Vector3.zero;
                step[axis] = allowed;
                mover.position += step;
                foreach (Box b in own) b.Shift(axis, allowed);
            }
            return blocked;
        }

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
                if (!rb.isKinematic) Step(rb, owned[rb], boxes, dt);

            List<KeyValuePair<GameObject, KeyValuePair<string, object>>> sends = new List<KeyValuePair<GameObject, KeyValuePair<string, object>>>();
            Action<GameObject, string, object> send = (go, m, arg) => sends.Add(new KeyValuePair<GameObject, KeyValuePair<string, object>>(go, new KeyValuePair<string, object>(m, arg)));

            HashSet<long> nowTouching = new HashSet<long>();
            foreach (Rigidbody rb in bodies)
                foreach (Box mine in owned[rb])
                {
                    if (mine.trigger) continue;
                    foreach (Box other in boxes)
                    {
                        Collider a = mine.collider, b = other.collider;
                        if (other.trigger || ReferenceEquals(a, b) || !Overlap(mine.lo, mine.hi, other.lo, other.hi, -Skin) || Related(a, b) || Ignored(a, b)) continue;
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
                if (!trig.trigger) continue;
                foreach (Box other in boxes)
                {
                    Collider t = trig.collider, o = other.collider;
                    if (ReferenceEquals(t, o) || !Overlap(trig.lo, trig.hi, other.lo, other.hi, 0) || Ignored(t, o) || t.transform.root == o.transform.root) continue;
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
                foreach (Box b in own) b.Set(b.collider.bounds);
            }
            Func<Collider, bool> blocks = c => !Related(rb.transform, c) && !own.Exists(m => Ignored(m.collider, c));
            foreach (int axis in new[] { 1, 0, 2 })
                if (MoveAxis(rb.transform, own, boxes, blocks, axis, v[axis] * dt))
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
