// Stand-in for the Unity 4 engine (UnityEngine), written from the game scripts' calls; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Application
    {
        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static int pending = -1;

        public static string loadedLevelName { get; private set; }
        public static int loadedLevel { get; private set; }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(string name)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0) throw new ArgumentException("Scene " + name + " is not in the build");
            pending = index;
        }
        public static void LoadLevel(int index) { pending = index; }

        /// <summary>Both go to the web page that hosts the player; with none they do nothing.</summary>
        public static void ExternalEval(string script) { Host.Page?.Invoke(script, null); }
        public static void ExternalCall(string functionName, params object[] args) { Host.Page?.Invoke(functionName, args); }

        /// <summary>Destroys every object not kept, then builds the scene and wakes its objects.</summary>
        internal static void DoLoad()
        {
            if (pending < 0) return;
            int index = pending;
            pending = -1;
            foreach (GameObject go in Engine.objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keep) Engine.DestroyNow(go);
            loadedLevel = index;
            loadedLevelName = scenes[index].Key;
            Time.timeSinceLevelLoad = 0;
            Engine.building = true;
            try { scenes[index].Value(); }
            finally { Engine.FinishBuilding(); }
        }

        internal static void Reset() { scenes.Clear(); pending = -1; loadedLevelName = null; }
    }
}
