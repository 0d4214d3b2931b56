// Stand-in for the Unity 4 engine (UnityEngine), written from the game scripts' calls; not Unity's code.
using System;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    /// <summary>
    /// Only the four arrow keys exist here, unlike Unity's full KeyCode list.
    /// </summary>
    public enum KeyCode { UpArrow = 273, DownArrow, RightArrow, LeftArrow }

    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public enum FocusType { Native, Keyboard, Passive }

    [Flags]
    public enum CollisionFlags
    {
        None = 0, Sides = 1, Above = 2, Below = 4,
        CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4
    }

    public enum ForceMode { Force = 0, Impulse = 1 }

    public enum QualityLevel { Fastest = 0, Fast = 1, Simple = 2, Good = 3, Beautiful = 4, Fantastic = 5 }
}
