// Stand-in for the Unity 4 engine (UnityEngine), written from the game scripts' calls; not Unity's code.

namespace UnityEngine
{
    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        // Left/top edges inside, right/bottom edges outside.
        public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
    }
}
