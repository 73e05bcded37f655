// Stand-in for Unity's UnityEngine.ParticleSystem: no particles are drawn. A system plays from
// Play (or from its creation when it plays on awake) and is alive until main.duration seconds of
// Time.time have passed, or until Stop; a looping one lives until Stop.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] private float _duration = 5f;
        [SerializeField] private bool _loop = true;
        [SerializeField] private bool _playOnAwake = true;

        private readonly float _createdAt = Time.time;
        private bool _started;
        private bool _playing;
        private float _startTime;

        public MainModule main { get { return new MainModule(this); } }

        public bool isPlaying
        {
            get
            {
                if (!_started)
                {
                    return _playOnAwake && Within(_createdAt);
                }
                return _playing && Within(_startTime);
            }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            _started = true;
            _playing = true;
            _startTime = Time.time;
            ForChildren(withChildren, child => child.Play(false));
        }

        public void Stop(bool withChildren)
        {
            _started = true;
            _playing = false;
            ForChildren(withChildren, child => child.Stop(false));
        }

        // There are no particles to take away: nothing changes.
        public void Clear(bool withChildren)
        {
        }

        public bool IsAlive(bool withChildren)
        {
            if (isPlaying)
            {
                return true;
            }
            if (withChildren)
            {
                foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
                {
                    if (child != this && child.IsAlive(false))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private bool Within(float since)
        {
            return _loop || Time.time - since < _duration;
        }

        private void ForChildren(bool withChildren, System.Action<ParticleSystem> action)
        {
            if (!withChildren)
            {
                return;
            }
            foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
            {
                if (child != this)
                {
                    action(child);
                }
            }
        }

        // The system's main settings; a view to the system's own values, as in Unity.
        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system)
            {
                _system = system;
            }

            public float duration
            {
                get { return _system._duration; }
                set { _system._duration = value; }
            }

            public bool loop
            {
                get { return _system._loop; }
                set { _system._loop = value; }
            }
        }
    }
}
