// Stand-in for the Unity 4 engine (UnityEngine), written from the game scripts' calls; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Every collider here is a box; bounds is its world axis-aligned box.</summary>
    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;

        // The last world box and the local values it came from (shape, then each transform up to the root).
        Bounds cached;
        List<Transform> chain = new List<Transform>();
        List<Vector3> seen = new List<Vector3>();
        List<Quaternion> turns = new List<Quaternion>();

        public Bounds bounds
        {
            get
            {
                if (!Unchanged())
                {
                    cached = WorldBox();
                    chain.Clear(); seen.Clear(); turns.Clear();
                    Shape(out Vector3 a, out Vector3 b);
                    seen.Add(a); seen.Add(b);
                    for (Transform t = transform; t != null; t = t.parentTransform)
                    {
                        chain.Add(t); seen.Add(t.localPosition); seen.Add(t.localScale); turns.Add(t.localRotation);
                    }
                }
                return cached;
            }
        }

        bool Unchanged()
        {
            if (chain.Count == 0) return false;
            Shape(out Vector3 a, out Vector3 b);
            if (!Same(a, seen[0]) || !Same(b, seen[1])) return false;
            Transform t = transform;
            for (int i = 0; i < chain.Count; i++, t = t.parentTransform)
            {
                if (!ReferenceEquals(t, chain[i]) || !Same(t.localPosition, seen[2 + 2 * i]) || !Same(t.localScale, seen[3 + 2 * i])) return false;
                Quaternion q = t.localRotation, r = turns[i];
                if (q.x != r.x || q.y != r.y || q.z != r.z || q.w != r.w) return false;
            }
            return t == null;
        }

        static bool Same(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }

        /// <summary>The values of the collider's own that its box depends on.</summary>
        internal virtual void Shape(out Vector3 a, out Vector3 b) { a = b = Vector3.zero; }

        /// <summary>The world box: a unit box turned and scaled with the transform.</summary>
        internal virtual Bounds WorldBox() { return Box(Vector3.zero, Vector3.one); }

        /// <summary>The world axis-aligned box around a local box (center, size).</summary>
        internal Bounds Box(Vector3 center, Vector3 size)
        {
            Transform t = transform;
            Quaternion rot = t.rotation;
            Vector3 half = Vector3.Scale(t.lossyScale, size) * 0.5f;
            Vector3 ax = Abs(rot * new Vector3(half.x, 0, 0)), ay = Abs(rot * new Vector3(0, half.y, 0)), az = Abs(rot * new Vector3(0, 0, half.z));
            return new Bounds(t.TransformPoint(center), (ax + ay + az) * 2f);
        }

        /// <summary>The rigidbody on this object or the nearest parent with one.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }

        internal override void AfterClone(Func<Object, Object> remap)
        {
            chain = new List<Transform>();
            seen = new List<Vector3>();
            turns = new List<Quaternion>();
        }

        static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void Shape(out Vector3 a, out Vector3 b) { a = center; b = size; }
        internal override Bounds WorldBox() { return Box(center, size); }
    }
}
