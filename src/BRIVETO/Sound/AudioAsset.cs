/*
 * A sound of the game, played by SoundManager as music or as an effect. Nothing is heard here, so
 * it holds no clip.
 */
using UnityEngine;

namespace BRIVETO.Sound
{
    public class AudioAsset : ScriptableObject
    {
    }
}
