// Stand-in for Unity's PlayableDirector (timeline player) and PlayableAsset: the director's time
// runs on with the frame while playing and it stops at the end of its asset's duration.
using System;

namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused,
        Playing
    }

    public class PlayableAsset : ScriptableObject
    {
        // Length of the timeline in seconds.
        public double duration;
    }

    public class PlayableDirector : MonoBehaviour
    {
        public PlayableAsset playableAsset;
        public bool playOnAwake = true;

        private bool _running;

        public event Action<PlayableDirector> stopped;

        public double time { get; set; }
        public PlayState state { get; private set; }

        public double duration
        {
            get { return playableAsset != null ? playableAsset.duration : 0; }
        }

        public void Play()
        {
            _running = true;
            state = PlayState.Playing;
        }

        public void Pause()
        {
            state = PlayState.Paused;
        }

        // Stops and goes back to the start.
        public void Stop()
        {
            bool wasRunning = _running;
            _running = false;
            state = PlayState.Paused;
            time = 0;
            if (wasRunning)
            {
                stopped?.Invoke(this);
            }
        }

        private void Awake()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        private void Update()
        {
            if (state != PlayState.Playing)
            {
                return;
            }
            time += Time.deltaTime;
            if (time >= duration)
            {
                Stop();
            }
        }
    }
}
