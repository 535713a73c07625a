// Stand-in for UnityEngine's AudioSource, AudioClip and ParticleSystem: they keep what was played (AudioSource.Played) and the settings; no sound is made.
using System.Collections.Generic;
namespace UnityEngine
{
    public class AudioClip : Object { public float length; }

    public class AudioSource : Behaviour
    {
        public static readonly List<string> Played = new List<string>();
        public AudioClip clip;
        float vol = 1, pit = 1;
        public float volume { get => vol; set => vol = Mathf.Clamp01(value); }
        public float pitch { get => pit; set => pit = Mathf.Clamp(value, -3, 3); }

        public void Play() => Record(clip);
        public void PlayOneShot(AudioClip clip) => Record(clip);
        void Record(AudioClip c)
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            if (c != null) Played.Add(c.name);
        }
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// isPlaying never turns false here. In Unity it goes false once a non-looping system has
        /// finished.
        /// </summary>
        public bool isPlaying { get; private set; }
        public void Play(bool withChildren = true)
        {
            if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) p.isPlaying = true;
            else isPlaying = true;
        }
    }
}
