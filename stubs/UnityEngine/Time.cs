// Stand-in for the Unity 4 engine (UnityEngine), written from the game scripts' calls; not Unity's code.
namespace UnityEngine
{
    /// <summary>Frames run at a fixed step of 1/30 s; scaled time stops while timeScale is 0.</summary>
    public static class Time
    {
        internal const float step = 1f / 30f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeScale = 1;
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }

        internal static void Advance()
        {
            deltaTime = step * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
            realtimeSinceStartup += step;
        }

        internal static void Reset()
        {
            time = deltaTime = realtimeSinceStartup = timeSinceLevelLoad = 0;
            timeScale = 1;
        }
    }

    public static class Screen
    {
        public static int width { get { return 800; } }
        public static int height { get { return 600; } }
        public static bool lockCursor;
    }

    public static class Debug
    {
        public static void Log(object message) { System.Console.Error.WriteLine(message); }
        public static void LogError(object message) { System.Console.Error.WriteLine("Error: " + message); }
    }
}
