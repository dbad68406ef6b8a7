// Stand-in for the Unity engine (UnityEngine.ParticleSystem): nothing is drawn; a played effect lasts duration + lifetime of game time.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) { this.constant = constant; }
            public float constant { get; }
        }

        public struct MainModule
        {
            private readonly ParticleSystem _system;
            internal MainModule(ParticleSystem system) { _system = system; }
            public float duration { get { return _system._duration; } }
            public bool loop { get { return _system._loop; } }
            public MinMaxCurve startLifetime { get { return new MinMaxCurve(_system._lifetime); } }
        }

        private float _duration = 1f;
        private float _lifetime = 0.5f;
        private bool _loop;
        private bool _playing;
        private float _end;

        public MainModule main { get { return new MainModule(this); } }

        public bool isPlaying { get { return _playing && (_loop || Time.time < _end); } }

        public void Play()
        {
            _playing = true;
            _end = Time.time + _duration + _lifetime;
        }

        public void Stop() { _playing = false; }

        /// <summary>
        /// Does nothing here; in Unity it advances the system by t seconds.
        /// </summary>
        public void Simulate(float t, bool withChildren, bool restart) { }
    }
}
