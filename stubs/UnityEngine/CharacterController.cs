// Stand-in for the Unity 4 engine (UnityEngine), written from the game scripts' calls; not Unity's code.
using System;

namespace UnityEngine
{
    /// <summary>A walking box (center, height, radius) that Move slides axis by axis and stops on what it meets.</summary>
    public class CharacterController : Collider
    {
        public Vector3 center;
        public float height = 2f;
        public float radius = 0.5f;
        public CollisionFlags collisionFlags { get; private set; }

        internal override void Shape(out Vector3 a, out Vector3 b) { a = center; b = new Vector3(height, radius, 0); }

        // The capsule's box stays upright as the object turns, scaled by the object's scale.
        internal override Bounds WorldBox()
        {
            Vector3 scale = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.z));
            float h = Math.Max(height * Math.Abs(scale.y), 2 * r);
            return new Bounds(transform.TransformPoint(center), new Vector3(2 * r, h, 2 * r));
        }

        /// <summary>Moves by y, then x, then z; an axis stops where it would run into another object's collider.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            collisionFlags = Physics.Move(this, motion);
            return collisionFlags;
        }
    }
}
