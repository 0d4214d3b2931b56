// Stand-in for the Unity 4 engine (UnityEngine), written from the game scripts' calls; not Unity's code.
namespace UnityEngine
{
    /// <summary>A sound by name and length in seconds; no samples.</summary>
    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>Host side: a clip of that name and length in seconds.</summary>
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    /// <summary>Makes no sound: keeps the play state and position in the clip, advanced by scaled time.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public float time;
        public bool isPlaying { get; private set; }

        /// <summary>Plays the clip from its start (a paused source starts over too).</summary>
        public void Play()
        {
            time = 0;
            isPlaying = clip != null;
        }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; time = 0; }

        internal override void EngineUpdate()
        {
            if (!isPlaying || !enabled) return;
            time += Time.deltaTime;
            if (clip == null || time < clip.length) return;
            if (loop && clip.length > 0) time %= clip.length;
            else Stop();
        }

        /// <summary>A temporary "One shot audio" object at the position that plays the clip once and is removed after its length.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1)
        {
            if (clip == null) return;
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Object.Destroy(go, clip.length);
        }
    }

    public class AudioListener : Behaviour
    {
        /// <summary>The master volume, 0 to 1.</summary>
        public static float volume = 1;
    }
}
