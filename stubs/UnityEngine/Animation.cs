// Stand-in for the Unity 4 engine (UnityEngine), written from the game scripts' calls; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Poses nothing: keeps each clip's state (playing, time, weight) and runs the playing ones on once a frame.</summary>
    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState(clip, newName); }

        /// <summary>The state of that name, or null where no clip has it.</summary>
        public AnimationState this[string name] { get { return states.TryGetValue(name, out AnimationState s) ? s : null; } }

        /// <summary>Starts the clip from its beginning at full weight and stops the others on its layer.</summary>
        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null) return false;
            foreach (AnimationState other in states.Values)
                if (other.layer == s.layer) other.enabled = false;
            s.time = 0;
            s.enabled = true;
            s.weight = 1;
            return true;
        }

        /// <summary>Plays the clip at the target weight, leaving the others (no fade: poses are not drawn).</summary>
        public void Blend(string animation, float targetWeight = 1, float fadeLength = 0.3f)
        {
            AnimationState s = this[animation];
            if (s == null) return;
            s.enabled = true;
            s.weight = targetWeight;
        }

        /// <summary>Plays the clip in place of the others on its layer (the queue is not kept: the scripts play now).</summary>
        public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers)
        {
            AnimationState s = this[animation];
            if (s != null)
            {
                foreach (AnimationState other in states.Values)
                    if (other.layer == s.layer) other.enabled = false;
                s.enabled = true;
                s.weight = 1;
            }
            return s;
        }

        internal override void EngineUpdate()
        {
            if (!enabled) return;
            foreach (AnimationState s in states.Values)
            {
                if (!s.enabled) continue;
                s.time += Time.deltaTime * s.speed;
                if (s.time >= s.length && s.wrapMode != WrapMode.Loop) s.enabled = false;
            }
        }

        internal override void AfterClone(Func<Object, Object> remap)
        {
            Dictionary<string, AnimationState> copies = new Dictionary<string, AnimationState>();
            foreach (KeyValuePair<string, AnimationState> pair in states) copies[pair.Key] = pair.Value.Copy();
            states = copies;
        }
    }

    /// <summary>One clip's playback on an Animation.</summary>
    public class AnimationState
    {
        readonly AnimationClip clip;
        public string name { get; private set; }
        public float speed = 1;
        public float weight;
        public float time;
        public WrapMode wrapMode;
        public int layer;
        public bool enabled;
        public float length { get { return clip.length; } }

        internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; }

        /// <summary>Nothing is posed here, so the mixing transforms change nothing.</summary>
        public void AddMixingTransform(Transform mix) { }

        public static implicit operator bool(AnimationState s) { return !ReferenceEquals(s, null); }

        internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
    }

    public class AnimationClip : Object
    {
        public float length { get; private set; }

        /// <summary>Host side: a clip of that name and length in seconds.</summary>
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
    }
}
