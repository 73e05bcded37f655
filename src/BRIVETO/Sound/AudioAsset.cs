/*
 * A sound of the game, played by SoundManager as music or as an effect.
 */
using UnityEngine;

namespace BRIVETO.Sound
{
    public class AudioAsset : ScriptableObject
    {
        [SerializeField]
        private AudioClip _clip;

        public AudioClip Clip
        {
            get { return _clip; }
        }
    }
}
