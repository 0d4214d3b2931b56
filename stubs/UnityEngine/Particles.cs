// Stand-in for the Unity 4 engine (UnityEngine), written from the game scripts' calls; not Unity's code.
using System;

namespace UnityEngine
{
    /// <summary>Draws no particles: keeps when it last emitted, so its animator knows when the last ones have died.</summary>
    public class ParticleEmitter : Component
    {
        public bool emit = true;
        /// <summary>Host side: a one-shot emitter emits a single burst when it starts, then stops.</summary>
        public bool oneShot;
        public float maxEnergy = 1;
        bool burstDone, started;
        internal float lastEmitTime;

        /// <summary>Emitting now: emit is on and a one-shot emitter has not yet made its burst.</summary>
        internal bool Emitting { get { return emit && !(oneShot && burstDone); } }

        internal override void EngineUpdate() { Track(); }

        /// <summary>Notes this frame's emission; the same in a frame however often it is called.</summary>
        internal void Track()
        {
            if (!started) { started = true; lastEmitTime = Time.time; }
            if (!Emitting) return;
            lastEmitTime = Time.time;
            if (oneShot) burstDone = true;
        }

        internal override void AfterClone(Func<Object, Object> remap) { burstDone = started = false; }
    }

    public class EllipsoidParticleEmitter : ParticleEmitter
    {
    }

    /// <summary>With autodestruct, removes its object once the emitter has stopped and its last particles' lifetime (maxEnergy) is over.</summary>
    public class ParticleAnimator : Component
    {
        public bool autodestruct;

        internal override void EngineUpdate()
        {
            if (!autodestruct) return;
            ParticleEmitter emitter = GetComponent<ParticleEmitter>();
            if (emitter == null) { Object.Destroy(gameObject); return; }
            emitter.Track();
            if (!emitter.Emitting && Time.time - emitter.lastEmitTime >= emitter.maxEnergy) Object.Destroy(gameObject);
        }
    }
}
