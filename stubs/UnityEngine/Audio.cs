// Stand-in for Unity's audio API (AudioClip, AudioSource, AudioSettings): plays nothing, only keeps the playback state on the unscaled clock.
using System;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

    public partial class AudioClip : Object
    {
        float m_Length;
        int m_Samples, m_Channels = 1, m_Frequency = 44100;
        public float length { get { return m_Length; } }
        public int samples { get { return m_Samples; } }
        public int channels { get { return m_Channels; } }
        public int frequency { get { return m_Frequency; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // Only frequency is checked here; Unity's Create also rejects a sample length or
            // channel count below 1.
            if (frequency <= 0) throw new ArgumentException("AudioClip.Create: frequency must be greater than 0");
            return new AudioClip { name = name, m_Samples = lengthSamples, m_Channels = channels, m_Frequency = frequency, m_Length = (float)lengthSamples / frequency };
        }
        // Engine-side helper: a clip of the given length in seconds (44.1 kHz mono).
        public static AudioClip Create(string name, float length)
        {
            return new AudioClip { name = name, m_Samples = (int)Math.Round(length * 44100.0), m_Length = length };
        }
    }

    public static partial class AudioSettings
    {
        // The audio clock: here the unscaled play time.
        public static double dspTime { get { return Time.unscaledTime; } }
    }

    public partial class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, mute, playOnAwake = true;
        public float spatialBlend, minDistance = 1f, maxDistance = 500f, dopplerLevel = 1f;
        public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
        public int priority = 128;

        [NonSerialized] bool playing, paused;
        [NonSerialized] double startTime, pausedAt, oneShotEnd = double.NegativeInfinity;

        static double Now { get { return Time.unscaledTime; } }
        /// <summary>
        /// A negative pitch advances playback here just as its absolute value would, while Unity
        /// plays the clip backwards.
        /// </summary>
        double Speed { get { return Math.Abs((double)pitch); } }
        double Elapsed { get { return Math.Max(0.0, (paused ? pausedAt : Now) - startTime); } }
        bool MainPlaying
        {
            get
            {
                if (!playing || paused || clip == null) return false;
                if (loop || Speed == 0) return true;
                return Elapsed < clip.length / Speed;
            }
        }
        public bool isPlaying { get { return isActiveAndEnabled && (MainPlaying || (!paused && Now < oneShotEnd)); } }

        // Playback position in seconds within the clip.
        public float time
        {
            get
            {
                if (!playing || clip == null || clip.length <= 0) return 0f;
                double pos = Elapsed * Speed;
                return (float)(loop ? pos % clip.length : Math.Min(pos, clip.length));
            }
            set { if (playing && Speed > 0) startTime = (paused ? pausedAt : Now) - value / Speed; }
        }

        /// <summary>
        /// Where Unity also logs a warning for a disabled source, this stub returns without a word.
        /// </summary>
        void Start(double at)
        {
            if (!isActiveAndEnabled) return; // Unity refuses to play a disabled source
            playing = true; paused = false; startTime = at;
        }
        public void Play() { Start(Now); }
        public void Play(ulong delay) { Start(Now + delay / 44100.0); }
        public void PlayDelayed(float delay) { Start(Now + Math.Max(0f, delay)); }
        public void PlayScheduled(double time) { Start(Math.Max(time, Now)); }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null || !isActiveAndEnabled) return;
            double end = Speed == 0 ? double.PositiveInfinity : Now + clip.length / Speed;
            oneShotEnd = Math.Max(oneShotEnd, end);
        }
        public void Stop() { playing = false; paused = false; oneShotEnd = double.NegativeInfinity; }
        public void Pause() { if (!paused) { paused = true; pausedAt = Now; } }
        public void UnPause() { if (paused) { startTime += Now - pausedAt; oneShotEnd += Now - pausedAt; paused = false; } }
    }
}
