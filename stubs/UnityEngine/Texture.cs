// Stand-in for the Unity 4 engine (UnityEngine), written from the game scripts' calls; not Unity's code.
using System;

namespace UnityEngine
{
    /// <summary>Blank placeholder art: only a name and a size.</summary>
    public class Texture : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture(string name, int width, int height)
        {
            this.name = name;
            this.width = width;
            this.height = height;
        }
    }
}
