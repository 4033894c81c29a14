// Stand-in for Unity 5.6's ParticleSystem (legacy properties and the emission module): emits nothing, keeps the settings and the play state.
using System;

namespace UnityEngine
{
    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }

    public partial class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode;
            public float constantMin, constantMax;
            public MinMaxCurve(float constant) { mode = ParticleSystemCurveMode.Constant; constantMin = 0f; constantMax = constant; }
            public MinMaxCurve(float min, float max) { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; }
            public float constant { get { return constantMax; } set { constantMax = value; } }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        // A handle on the live system: its setters write through, as in Unity.
        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get { return ps.m_EmissionEnabled; } set { ps.m_EmissionEnabled = value; } }
            /// <summary>
            /// The rate is only stored: this stub never emits particles, whereas Unity spawns this
            /// many per second while the system plays.
            /// </summary>
            public MinMaxCurve rateOverTime { get { return ps.m_RateOverTime; } set { ps.m_RateOverTime = value; } }
            public float rateOverTimeMultiplier { get { return ps.m_RateOverTime.constantMax; } set { ps.m_RateOverTime.constantMax = value; } }
            [Obsolete("rate property is deprecated. Use rateOverTime or rateOverDistance instead.")]
            public MinMaxCurve rate { get { return ps.m_RateOverTime; } set { ps.m_RateOverTime = value; } }
        }

        bool m_EmissionEnabled = true;
        MinMaxCurve m_RateOverTime = new MinMaxCurve(10f);
        bool m_PlayOnAwake = true, m_Loop = true;
        Color m_StartColor = Color.white;
        float m_GravityModifier, m_StartSize = 1f, m_StartSpeed = 5f, m_StartLifetime = 5f, m_Duration = 5f;

        // Null until Play/Stop is called: before that the system plays if it plays on awake.
        [NonSerialized] bool? playing;
        [NonSerialized] bool paused;

        public EmissionModule emission { get { return new EmissionModule(this); } }

        [Obsolete("startColor property is deprecated. Use main.startColor instead.")]
        public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
        [Obsolete("gravityModifier property is deprecated. Use main.gravityModifier or main.gravityModifierMultiplier instead.")]
        public float gravityModifier { get { return m_GravityModifier; } set { m_GravityModifier = value; } }
        [Obsolete("startSize property is deprecated. Use main.startSize or main.startSizeMultiplier instead.")]
        public float startSize { get { return m_StartSize; } set { m_StartSize = value; } }
        [Obsolete("startSpeed property is deprecated. Use main.startSpeed or main.startSpeedMultiplier instead.")]
        public float startSpeed { get { return m_StartSpeed; } set { m_StartSpeed = value; } }
        [Obsolete("startLifetime property is deprecated. Use main.startLifetime or main.startLifetimeMultiplier instead.")]
        public float startLifetime { get { return m_StartLifetime; } set { m_StartLifetime = value; } }
        [Obsolete("playOnAwake property is deprecated. Use main.playOnAwake instead.")]
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        [Obsolete("loop property is deprecated. Use main.loop instead.")]
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public float duration { get { return m_Duration; } }

        public bool isPlaying { get { return (playing ?? m_PlayOnAwake) && !paused && gameObject != null && gameObject.activeInHierarchy; } }
        public bool isPaused { get { return paused; } }
        public bool isStopped { get { return !(playing ?? m_PlayOnAwake); } }
        public void Play() { Play(true); }
        public void Play(bool withChildren) { playing = true; paused = false; if (withChildren) ForChildren(p => p.Play(false)); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { playing = false; paused = false; if (withChildren) ForChildren(p => p.Stop(false)); }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { if (isPlaying) paused = true; if (withChildren) ForChildren(p => p.Pause(false)); }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { if (withChildren) ForChildren(p => p.Clear(false)); } // there are no particles to clear
        /// <summary>
        /// Always 0 here, since nothing is ever emitted; in Unity this counts the particles that
        /// are alive.
        /// </summary>
        public int particleCount { get { return 0; } }

        void ForChildren(Action<ParticleSystem> f)
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) f(p);
        }
    }
}
