/*
 * Keeps a name-keyed table of sounds and routes them to two SoundPlayers: effects as non-looping
 * one-shots, music as looping tracks with cross-fades. Initialize creates the table, initializes
 * both players and then loads the inspector's default sounds, in that order because adding a sound
 * needs the table. Calls made after Release throw on the null table.
 */
using System.Collections.Generic;
using Modules.App.Services.Audio.Player;
using UnityEngine;

namespace Modules.App.Services.Audio
{
    public class SoundManager : MonoBehaviour
    {
        [SerializeField] private Sound[] _defaultSounds = new Sound[0];

        [SerializeField] private SoundPlayer _sfxPlayer;
        [SerializeField] private SoundPlayer _musicPlayer;

        private Dictionary<string, Sound> _sounds;

        public void Initialize()
        {
            _sounds = new Dictionary<string, Sound>();

            _sfxPlayer.Initialize();
            _sfxPlayer.SetLoop(false);
            _musicPlayer.Initialize();
            _musicPlayer.SetLoop(true);
            AddDefaultSounds();
        }

        public void Release()
        {
            if (_sounds != null)
            {
                _sounds.Clear();
            }

            _sounds = null;
        }

        public void AddSound(string soundName, AudioClip clip)
        {
            var sound = new Sound {Name = soundName, Clip = clip};
            AddSound(sound);
        }

        public void AddSound(Sound sound)
        {
            if (sound == null)
            {
                return;
            }

            // Dictionary.Add throws on a name already present or on a null name, so every default
            // and added sound needs a unique, non-null name.
            _sounds.Add(sound.Name, sound);
        }

        public void PlaySfx(string soundName)
        {
            PlaySound(soundName, _sfxPlayer, true);
        }

        public void PlayMusic(string soundName, bool continueIfEquals = false)
        {
            bool sholdPlay = true;
            Sound sound = TryGetSound(soundName);
            // With continueIfEquals, a request for the clip already loaded in the music player is
            // ignored, so the track keeps playing instead of fading out and back in.
            if (continueIfEquals)
            {
                AudioClip clip = _musicPlayer.SourceClip;
                if (sound != null && clip != null)
                {
                    if (sound.Clip == clip)
                    {
                        sholdPlay = false;
                    }
                }
            }

            if (sholdPlay)
            {
                // An unknown name gives a null sound here, which SoundPlayer.Play ignores.
                PlaySound(sound, _musicPlayer, false);
            }
        }

        public void PlaySound(string soundName, SoundPlayer soundPlayer, bool isOneShot)
        {
            Sound sound = TryGetSound(soundName);
            if (sound != null)
            {
                PlaySound(sound, soundPlayer, isOneShot);
            }
        }

        public void PlaySound(Sound sound, SoundPlayer soundPlayer, bool isOneShot)
        {
            soundPlayer.Play(sound, isOneShot);
        }

        public void SetMusicMute(bool isMute)
        {
            _musicPlayer.SetPlayerMute(isMute);
        }

        public void SetSfxMute(bool isMute)
        {
            _sfxPlayer.SetPlayerMute(isMute);
        }

        public bool GetMusicMute()
        {
            return _musicPlayer.GetPlayerMute();
        }

        public bool GetSfxMute()
        {
            return _sfxPlayer.GetPlayerMute();
        }

        private Sound TryGetSound(string soundName)
        {
            Sound sound;
            // A missing name leaves the out value null, while a null name makes TryGetValue throw.
            _sounds.TryGetValue(soundName, out sound);
            return sound;
        }

        private void AddDefaultSounds()
        {
            if (_defaultSounds == null)
            {
                return;
            }

            // AddSound skips null entries in the default list.
            for (int i = 0, length = _defaultSounds.Length; i < length; i++)
            {
                var sound = _defaultSounds[i];
                AddSound(sound);
            }
        }
    }
}
