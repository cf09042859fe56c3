// Stand-in for UnityEngine's ParticleSystem: play state, duration and start lifetime (Unity is not available here).
namespace UnityEngine
{
    /// No particles are simulated; a played system counts its time and stops once its last particles die (duration plus start lifetime).
    public sealed class ParticleSystem : Component
    {
        [SerializeField] private float m_Duration = 5f;
        [SerializeField] private float m_StartLifetime = 5f;

        private bool playing;
        private float playedTime;

        public MainModule main => new MainModule(this);

        public bool isPlaying => playing;

        public void Play()
        {
            playing = true;
            playedTime = 0f;
        }

        public void Stop()
        {
            playing = false;
        }

        internal override void EngineFrame(float deltaTime)
        {
            if (!playing)
            {
                return;
            }
            playedTime += deltaTime;
            playing = playedTime < m_Duration + m_StartLifetime;
        }

        /// A view onto the system's settings: writes go through to the system, as in Unity.
        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float duration
            {
                get => system.m_Duration;
                set => system.m_Duration = value;
            }

            public MinMaxCurve startLifetime
            {
                get => new MinMaxCurve(system.m_StartLifetime);
                set => system.m_StartLifetime = value.constant;
            }
        }

        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }

            public float constant { get; set; }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }
    }
}
