// Stand-in for the Unity engine (UnityEngine.Animation): nothing moves; a played clip counts as playing for 0.5 s of game time.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        private const float ClipLength = 0.5f;
        private bool _playing;
        private float _end;

        public bool isPlaying { get { return _playing && Time.time < _end; } }

        public bool Play() { return Play(""); }

        public bool Play(string animation)
        {
            _playing = true;
            _end = Time.time + ClipLength;
            return true;
        }

        public void Stop() { _playing = false; }
    }
}
