// Stand-in for the game engine: audio as bookkeeping. Nothing is heard; a source "plays" for its clip's length.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;

namespace UnityEngine {
    public enum AudioRolloffMode { Logarithmic, Linear }

    public sealed class AudioClip : Object {
        AudioClip() { }

        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        /// <summary>
        /// Channels and the stream flag are ignored; the clip keeps only its sample count and
        /// frequency.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
    }

    public class AudioSource : Behaviour {
        float volumeValue = 1f, pitchValue = 1f, playEnd, oneShotEnd;
        bool playing;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public int priority { get; set; } = 128;
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; } = AudioRolloffMode.Logarithmic;
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public float volume { get => volumeValue; set => volumeValue = Mathf.Clamp01(value); }
        public float pitch { get => pitchValue; set => pitchValue = Mathf.Clamp(value, -3f, 3f); }

        public bool isPlaying => isActiveAndEnabled && ((playing && (loop || Time.time < playEnd)) || Time.time < oneShotEnd);

        public void Play() {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            if (clip == null) return;
            playing = true;
            playEnd = Time.time + Duration(clip);
        }

        public void PlayOneShot(AudioClip clip) {
            if (clip == null) { Debug.LogError("PlayOneShot was called with a null AudioClip."); return; }
            if (isActiveAndEnabled) oneShotEnd = Mathf.Max(oneShotEnd, Time.time + Duration(clip));
        }

        float Duration(AudioClip c) => pitchValue == 0f ? float.PositiveInfinity : c.length / Mathf.Abs(pitchValue);

        void OnDisable() { playing = false; oneShotEnd = 0f; } // a disabled source stops
    }
}

namespace UnityEngine.Audio {
    public class AudioMixer : Object {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        readonly List<AudioMixerGroup> groups = new List<AudioMixerGroup>();

        // Not engine API (the engine loads mixers from assets): the host makes a mixer with its groups' paths,
        // e.g. new AudioMixer("Mixer", "Master", "Master/Interactions", "Master/Interface").
        public AudioMixer(string name, params string[] groupPaths) {
            this.name = name;
            foreach (string path in groupPaths) groups.Add(new AudioMixerGroup(path));
        }

        /// <summary>
        /// Accepts any name and always returns true; Unity returns false for a parameter the mixer
        /// does not expose.
        /// </summary>
        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        /// <summary>
        /// Only finds values set through SetFloat; Unity also reads an exposed parameter that was
        /// never set.
        /// </summary>
        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);

        public AudioMixerGroup[] FindMatchingGroups(string subPath) =>
            groups.Where(g => g.path.Contains(subPath ?? "")).ToArray();
    }

    public class AudioMixerGroup : Object {
        internal readonly string path;

        internal AudioMixerGroup(string path) {
            this.path = path;
            name = path.Substring(path.LastIndexOf('/') + 1);
        }
    }
}
