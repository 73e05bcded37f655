/*
 * A sound of the game: the clip that SoundManager plays as music or as an effect.
 */
using UnityEngine;

namespace BRIVETO.Sound
{
    public class AudioAsset : ScriptableObject
    {
        [SerializeField] private AudioClip _clip;
    }
}
