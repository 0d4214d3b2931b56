// Stand-in for the Unity 4 engine (UnityEngine), written from the game scripts' calls; not Unity's code.
using System;

namespace UnityEngine
{
    /// <summary>Every collider here is a box; bounds is its world axis-aligned box.</summary>
    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;

        public Bounds bounds { get { return WorldBox(); } }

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

        /// <summary>Takes part in raycasts and contacts now: enabled, on a live scene object.</summary>
        internal bool Active { get { return enabled && !destroyed && gameObject.live; } }

        static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Bounds WorldBox() { return Box(center, size); }
    }
}
