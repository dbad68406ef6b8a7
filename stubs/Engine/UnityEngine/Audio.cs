// Stand-in for the Unity engine (UnityEngine.AudioSource/AudioClip, UnityEngine.Audio.AudioMixer): silent; keeps what is played and set.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip lasts a fixed half second here, while Unity gives the clip's real duration.
        /// </summary>
        public float length { get { return 0.5f; } }

        public bool UnloadAudioData() { return true; }
    }

    public class AudioSource : Behaviour
    {
        // Names of the clips played by any source (Play and PlayOneShot), for tests.
        public static readonly List<string> PlayLog = new List<string>();

        private bool _playing;
        private float _end;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        public bool isPlaying { get { return _playing && clip != null && (loop || Time.unscaledTime < _end); } }

        public void Play()
        {
            if (clip == null) return;
            _playing = true;
            _end = Time.unscaledTime + clip.length;
            PlayLog.Add(clip.name);
        }

        public void Stop() { _playing = false; }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null) PlayLog.Add(clip.name);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }

    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> _values = new Dictionary<string, float>();
        private readonly Dictionary<string, AudioMixerGroup> _groups = new Dictionary<string, AudioMixerGroup>();

        public bool SetFloat(string name, float value)
        {
            _values[name] = value;
            return true;
        }

        // An exposed parameter never set reads as 0 dB.
        public bool GetFloat(string name, out float value)
        {
            if (!_values.TryGetValue(name, out value)) value = 0f;
            // This stub returns true for any name, while Unity returns false for a name that is
            // not an exposed parameter.
            return true;
        }

        // One group per name, made on first request.
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            AudioMixerGroup group;
            if (!_groups.TryGetValue(subPath, out group))
            {
                group = new AudioMixerGroup();
                group.name = subPath;
                _groups[subPath] = group;
            }
            return new[] { group };
        }
    }
}
