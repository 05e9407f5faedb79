// Stand-in for UnityEngine.AudioSource, AudioClip, AudioListener and AudioReverbFilter: playback kept as state on the
// real-time clock (no sound).
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
    }

    /// <summary>
    /// An empty class here, unlike Unity's AudioListener, which has members such as the static
    /// volume and pause.
    /// </summary>
    public class AudioListener : Behaviour { }

    /// <summary>
    /// An empty class here; Unity's AudioReverbFilter has reverb settings such as reverbPreset and
    /// decayTime.
    /// </summary>
    public class AudioReverbFilter : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, spatialBlend, spread, dopplerLevel = 1f, minDistance = 1f, maxDistance = 500f;
        public bool loop, playOnAwake = true;

        bool started;
        float startClock, position, oneShotsEnd;

        static float Clock => Time.unscaledTime;
        float Elapsed => position + Math.Max(0f, Clock - startClock) * Math.Abs(pitch);

        public bool isPlaying => (started && (loop || clip == null || Elapsed < clip.length)) || Clock < oneShotsEnd;

        public float time
        {
            get => !started || clip == null ? 0f : loop && clip.length > 0f ? Elapsed % clip.length : Elapsed < clip.length ? Elapsed : 0f;
            set { position = value; startClock = Math.Max(startClock, Clock); }
        }

        public void Play() => PlayDelayed(0f);
        public void PlayDelayed(float delay)
        {
            if (clip == null) return;
            started = true; position = 0f; startClock = Clock + delay;
        }
        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null) oneShotsEnd = Math.Max(oneShotsEnd, Clock + clip.length / Math.Max(Math.Abs(pitch), 0.01f));
        }
        public void Stop() { started = false; position = 0f; oneShotsEnd = 0f; }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource s = go.AddComponent<AudioSource>();
            s.clip = clip; s.volume = volume; s.spatialBlend = 1f;
            s.Play();
            Destroy(go, clip.length * Math.Max(Time.timeScale, 0.01f));
        }
    }
}
