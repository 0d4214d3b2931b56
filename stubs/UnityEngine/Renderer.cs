// Stand-in for the Unity 4 engine (UnityEngine), written from the game scripts' calls; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Draws nothing; holds its material. Reading .material gives the renderer its own copy first, as in Unity.</summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        Material current;
        bool instanced;

        public Material material
        {
            get
            {
                if (!instanced)
                {
                    current = current != null ? new Material(current) : new Material();
                    instanced = true;
                }
                return current;
            }
            set { current = value; instanced = true; }
        }

        internal override void AfterClone(Func<Object, Object> remap)
        {
            if (instanced && current != null) current = new Material(current);
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Texture mainTexture;
        public Vector2 mainTextureScale = Vector2.one;
        public Vector2 mainTextureOffset;

        /// <summary>Host side: a plain white material.</summary>
        public Material() { name = "Material"; colors["_Color"] = Color.white; }
        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            mainTexture = source.mainTexture;
            mainTextureScale = source.mainTextureScale;
            mainTextureOffset = source.mainTextureOffset;
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
        public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out Color c) ? c : new Color(0, 0, 0, 0); }
    }
}
