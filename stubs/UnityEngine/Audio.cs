// Stand-in for Unity: sound sources, clips and the mixer; a played sound is written to the log.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        /// <summary>
        /// isPlaying stays true until Stop in this stub, unlike Unity, where it turns false when
        /// the clip ends.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Played(clip);
        }

        public void Stop()
        {
            isPlaying = false;
            Engine.Write("stop " + name);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => Played(clip);

        void Played(AudioClip clip) => Engine.Write("sound " + name + (clip != null ? " " + clip.name : ""));
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            _floats[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => _floats.TryGetValue(name, out value);
    }
}
