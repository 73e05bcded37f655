/*
 * Background music and sound effects; nothing is heard here.
 */
namespace BRIVETO.Sound
{
    public static class SoundManager
    {
        public static void BGM_Play(AudioAsset audio)
        {
        }

        public static void BGM_Stop()
        {
        }

        public static void SFX_Play(AudioAsset audio)
        {
        }
    }
}
