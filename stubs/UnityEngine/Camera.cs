// Stand-in for the Unity 4 engine (UnityEngine), written from the game scripts' calls; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Draws nothing; projects points and gives its object's scripts the render events.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The first enabled camera on an active scene object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.All<Camera>())
                    if (c.enabled && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        /// <summary>Pixels from the bottom left of the 800x600 screen by a plain perspective; z is the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float focal = Screen.height * 0.5f / (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float depth = p.z == 0 ? 1e-6f : p.z;
            return new Vector3(Screen.width * 0.5f + p.x * focal / depth, Screen.height * 0.5f + p.y * focal / depth, p.z);
        }

        /// <summary>Each enabled camera's object gets OnPreCull, then OnPostRender.</summary>
        internal static void RenderAll()
        {
            foreach (Camera c in new List<Camera>(Engine.All<Camera>()))
            {
                if (!c.enabled || c.destroyed || !c.gameObject.live) continue;
                Engine.Send(c.gameObject, "OnPreCull", null);
                Engine.Send(c.gameObject, "OnPostRender", null);
            }
        }
    }
}
