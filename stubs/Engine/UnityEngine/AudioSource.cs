// Stand-in for Unity's AudioClip and AudioSource: there is no speaker here, so a source prints one
// line when a sound starts or stops ("[audio] play Music.City loop", "[audio] stop Music.City",
// "[audio] once Chest.Open"). Clips are blank and have no length: a looping clip plays until Stop,
// any other ends at once.
using Engine;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        private AudioClip _clip;
        private bool _playing;

        public bool loop { get; set; }

        public bool isPlaying
        {
            get { return _playing && loop; }
        }

        // Another clip stops the one playing, as in Unity.
        public AudioClip clip
        {
            get { return _clip; }
            set
            {
                if (value != _clip)
                {
                    Stop();
                    _clip = value;
                }
            }
        }

        public void Play()
        {
            if (_clip == null)
            {
                return;
            }
            _playing = true;
            Runtime.Out.WriteLine("[audio] play " + _clip.name + (loop ? " loop" : string.Empty));
        }

        public void Stop()
        {
            if (!isPlaying)
            {
                return;
            }
            _playing = false;
            Runtime.Out.WriteLine("[audio] stop " + _clip.name);
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null)
            {
                Runtime.Out.WriteLine("[audio] once " + clip.name);
            }
        }
    }
}
