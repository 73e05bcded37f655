/*
 * Background music and sound effects, through two audio sources kept across scenes: one loops the
 * music, the other plays each effect once.
 */
using UnityEngine;

namespace BRIVETO.Sound
{
    public static class SoundManager
    {
        private static AudioSource _music;
        private static AudioSource _effects;

        // The music already playing goes on; another replaces it.
        public static void BGM_Play(AudioAsset audio)
        {
            if (audio == null)
            {
                return;
            }
            CreateSources();
            if (_music.isPlaying && _music.clip == audio.Clip)
            {
                return;
            }
            _music.clip = audio.Clip;
            _music.Play();
        }

        public static void BGM_Stop()
        {
            if (_music != null)
            {
                _music.Stop();
            }
        }

        public static void SFX_Play(AudioAsset audio)
        {
            if (audio == null)
            {
                return;
            }
            CreateSources();
            _effects.PlayOneShot(audio.Clip);
        }

        private static void CreateSources()
        {
            if (_music != null)
            {
                return;
            }
            var go = new GameObject("SoundManager");
            Object.DontDestroyOnLoad(go);
            _music = go.AddComponent<AudioSource>();
            _music.loop = true;
            _effects = go.AddComponent<AudioSource>();
        }
    }
}
