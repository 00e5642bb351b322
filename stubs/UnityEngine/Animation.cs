// Stand-in for the game engine: animators as bookkeeping. Nothing is animated; an animator records the state it plays
// and derives the state's normalized time from Time.time, its speed and the length of the state's clip.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class AnimationClip : Object {
        // Not engine API (the engine loads clips from assets): the host makes a clip of a given length.
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }

        public float length { get; private set; }

        public void SampleAnimation(GameObject go, float time) { } // clips hold no curves here
    }

    public class RuntimeAnimatorController : Object {
        readonly AnimationClip[] clips = new AnimationClip[0];

        protected RuntimeAnimatorController() { }
        // Not engine API (the engine loads controllers from assets): one state per clip, named as the clip.
        public RuntimeAnimatorController(string name, params AnimationClip[] clips) { this.name = name; this.clips = clips; }

        public virtual AnimationClip[] animationClips => (AnimationClip[])clips.Clone();

        internal virtual AnimationClip ClipOfState(string state) => clips.FirstOrDefault(c => c != null && c.name == state);
    }

    public class AnimatorOverrideController : RuntimeAnimatorController {
        readonly Dictionary<string, AnimationClip> overrides = new Dictionary<string, AnimationClip>(); // by original clip name

        public AnimatorOverrideController() { }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public AnimationClip this[string name] {
            set { if (value == null) overrides.Remove(name); else overrides[name] = value; }
        }

        public override AnimationClip[] animationClips =>
            (runtimeAnimatorController?.animationClips ?? new AnimationClip[0]).Select(Overridden).ToArray();

        internal override AnimationClip ClipOfState(string state) => Overridden(runtimeAnimatorController?.ClipOfState(state));

        AnimationClip Overridden(AnimationClip original) =>
            original != null && overrides.TryGetValue(original.name, out AnimationClip c) ? c : original;
    }

    public struct AnimatorStateInfo {
        readonly string state;

        internal AnimatorStateInfo(string state, float normalizedTime, float length) {
            this.state = state; this.normalizedTime = normalizedTime; this.length = length;
        }

        public float normalizedTime { get; }
        public float length { get; }
        public bool IsName(string name) => state != null && (name == state || name == "Base Layer." + state);
    }

    public class Animator : Behaviour {
        RuntimeAnimatorController controller;
        string state;
        float normalized, speedValue = 1f, lastTime;
        bool running; // whether the time since lastTime counts

        public RuntimeAnimatorController runtimeAnimatorController {
            get => controller;
            set { controller = value; state = null; normalized = 0f; } // a new controller starts over
        }

        public float speed {
            set { Advance(isActiveAndEnabled); speedValue = value; }
        }

        // layer is ignored (one layer); normalizedTime -Infinity starts a new state at 0 and keeps a playing one where it is.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) {
            Advance(isActiveAndEnabled);
            if (!float.IsNegativeInfinity(normalizedTime)) normalized = normalizedTime;
            else if (stateName != state) normalized = 0f;
            state = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
            Advance(isActiveAndEnabled);
            return new AnimatorStateInfo(state, normalized, StateLength());
        }

        float StateLength() {
            AnimationClip clip = controller != null && state != null ? controller.ClipOfState(state) : null;
            return clip != null && clip.length > 0f ? clip.length : 1f;
        }

        void Advance(bool runningNow) {
            if (running && state != null) normalized += (Time.time - lastTime) * speedValue / StateLength();
            running = runningNow;
            lastTime = Time.time;
        }

        void OnEnable() => Advance(true);
        void OnDisable() => Advance(false);
    }
}
