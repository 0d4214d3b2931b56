// Stand-in for the Unity 4 engine (UnityEngine), written from the game scripts' calls; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Plays no poses: keeps each clip's state (time, weight, fades) and advances it once a frame.</summary>
    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        List<KeyValuePair<AnimationState, float>> queue = new List<KeyValuePair<AnimationState, float>>();

        public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState(clip, newName); }

        /// <summary>The state of that name, or null where no clip has it.</summary>
        public AnimationState this[string name] { get { return states.TryGetValue(name, out AnimationState s) ? s : null; } }

        /// <summary>Starts the clip from its beginning at full weight and stops the others on its layer.</summary>
        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null) return false;
            foreach (AnimationState other in states.Values)
                if (other != s && other.layer == s.layer) other.Stop();
            s.Stop();
            s.enabled = true;
            s.weight = 1;
            return true;
        }

        /// <summary>Fades the clip's weight to targetWeight over fadeLength seconds, playing it, without touching the others.</summary>
        public void Blend(string animation, float targetWeight = 1, float fadeLength = 0.3f)
        {
            AnimationState s = this[animation];
            if (s == null) return;
            s.enabled = true;
            s.FadeTo(targetWeight, fadeLength, false);
        }

        /// <summary>PlayNow cross-fades to the clip at once; CompleteOthers waits until the rest of its layer has stopped.</summary>
        public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers)
        {
            AnimationState s = this[animation];
            if (s == null) return null;
            if (queue == QueueMode.PlayNow) CrossFade(s, fadeLength);
            else this.queue.Add(new KeyValuePair<AnimationState, float>(s, fadeLength));
            return s;
        }

        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

        void CrossFade(AnimationState s, float fadeLength)
        {
            foreach (AnimationState other in states.Values)
                if (other != s && other.layer == s.layer && other.enabled) other.FadeTo(0, fadeLength, true);
            if (!s.enabled) { s.time = 0; s.weight = 0; }
            s.enabled = true;
            s.FadeTo(1, fadeLength, false);
        }

        internal override void EngineUpdate()
        {
            if (!enabled) return;
            foreach (AnimationState s in states.Values) s.Advance(Time.deltaTime);
            if (queue.Count > 0)
            {
                AnimationState next = queue[0].Key;
                bool busy = false;
                foreach (AnimationState other in states.Values)
                    if (other != next && other.layer == next.layer && other.enabled) busy = true;
                if (!busy)
                {
                    float fade = queue[0].Value;
                    queue.RemoveAt(0);
                    CrossFade(next, fade);
                }
            }
        }

        internal override void AfterClone(Func<Object, Object> remap)
        {
            Dictionary<string, AnimationState> copies = new Dictionary<string, AnimationState>();
            foreach (KeyValuePair<string, AnimationState> pair in states) copies[pair.Key] = pair.Value.Copy(remap);
            List<KeyValuePair<AnimationState, float>> queued = new List<KeyValuePair<AnimationState, float>>();
            foreach (KeyValuePair<AnimationState, float> q in queue) queued.Add(new KeyValuePair<AnimationState, float>(copies[q.Key.name], q.Value));
            states = copies;
            queue = queued;
        }
    }

    /// <summary>One clip's playback on an Animation: time, speed, weight and how it wraps.</summary>
    public class AnimationState
    {
        readonly AnimationClip clip;
        List<Transform> mixing = new List<Transform>();
        float targetWeight, fadeSpeed;
        bool stopWhenFaded;

        public string name { get; private set; }
        public float speed = 1;
        public float weight;
        public float time;
        public WrapMode wrapMode;
        public int layer;
        public bool enabled;
        public float length { get { return clip != null ? clip.length : 0; } }

        internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; }

        /// <summary>Only the mix transform and its children take this clip (kept; nothing is posed here).</summary>
        public void AddMixingTransform(Transform mix, bool recursive = true) { mixing.Add(mix); }

        public static implicit operator bool(AnimationState s) { return !ReferenceEquals(s, null); }

        internal void Stop() { enabled = false; time = 0; fadeSpeed = 0; }

        internal void FadeTo(float target, float length, bool stop)
        {
            targetWeight = target;
            stopWhenFaded = stop;
            fadeSpeed = length > 0 ? Math.Abs(target - weight) / length : 0;
            if (fadeSpeed > 0) return;
            weight = target;
            if (stop && target == 0) Stop();
        }

        /// <summary>Fades the weight and runs the time on; Once (and Default) stops at the end, Loop and PingPong go round, ClampForever holds.</summary>
        internal void Advance(float dt)
        {
            if (!enabled) return;
            if (fadeSpeed > 0)
            {
                float step = fadeSpeed * dt;
                weight = Math.Abs(targetWeight - weight) <= step ? targetWeight : weight + Math.Sign(targetWeight - weight) * step;
                if (weight == targetWeight)
                {
                    fadeSpeed = 0;
                    if (stopWhenFaded && weight == 0) { Stop(); return; }
                }
            }
            time += dt * speed;
            float len = length;
            if (len <= 0) return;
            if (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong) time = ((time % len) + len) % len;
            else if (wrapMode == WrapMode.ClampForever) time = Mathf.Clamp(time, 0, len);
            else if (time >= len || time < 0) Stop();
        }

        internal AnimationState Copy(Func<Object, Object> remap)
        {
            AnimationState copy = (AnimationState)MemberwiseClone();
            copy.mixing = mixing.ConvertAll(t => (Transform)remap(t));
            return copy;
        }
    }

    public class AnimationClip : Object
    {
        public float length { get; private set; }

        public AnimationClip() { }
        /// <summary>Host side: a clip of that name and length in seconds.</summary>
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
    }
}
